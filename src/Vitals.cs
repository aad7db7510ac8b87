/*
 * Tracks the player's health, applying damage after a possible evasion roll plus a flat bonus, and
 * healing, both clamped to the range 0 to totalHealth. TakeDamage never sets isDead. Update sees
 * health at zero, marks death once, disables the CharacterController and removes the capsule,
 * which stops Movement and PlayerFire.
 */
using UnityEngine;

public class Vitals : MonoBehaviour
{
    [Header("Mechanic")]
    public float totalHealth = 40;
    public float currentHealth = 40;
    public bool isDead;

    private CharacterController controller;
    public float enemyDamageFactor;
    private Deck deck;

    void Start()
    {
        currentHealth = totalHealth;
        controller = GetComponent<CharacterController>();
        deck = GetComponent<Deck>();
    }

    public void TakeDamage(float damage)
    {
        // The integer overload returns 0 to 99, so a playerEvasionPercentage of 25 evades 25 rolls
        // out of 100.
        float roll = Random.Range(0, 100);

        if (deck.isPlayerEvasionActive)
        {
            if (roll < deck.playerEvasionPercentage)
            {
                Debug.Log("EVADE!!");
                return;
            }
        }
        
        float damageFinal = damage + enemyDamageFactor;

        // For example, 10 damage with an enemyDamageFactor of 5 removes 15 health, and any result
        // at or below zero sets health to exactly 0.
        if (currentHealth - damageFinal > 0)
        {
            currentHealth -= damageFinal;
        }
        else
        {
            currentHealth = 0;
        }
    }

    public void Heal(float heal)
    {
        // For example, 35 health plus 10 healing with a totalHealth of 40 ends at 40.
        if (currentHealth + heal < totalHealth)
        {
            currentHealth += heal;
        }
        else
        {
            currentHealth = totalHealth;
        }
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }

        if (currentHealth <= 0)
        {
            isDead = true;
            //disable inputs
            controller.enabled = false;
            //disable collider
            Destroy(GetComponent<CapsuleCollider>());
        }
    }
}

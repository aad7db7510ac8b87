/*
 * Asset holding an enemy's health: Initialize fills it to totalHealth, damage and healing clamp it
 * between 0 and totalHealth, and Die reports when it reaches zero.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy", menuName = "Enemy")]
public class EnemyData : ScriptableObject
{
    [Header("Info")]
    public new string name;

    [Header("Mechanic")]
    public float totalHealth;
    public float currentHealth;


    public void Initialize()
    {
        currentHealth = totalHealth;
    }

    public void TakeDamage(float damage)
    {
        // For example, 10 health taking 15 damage ends at 0, not -5.
        if (currentHealth - damage > 0)
            currentHealth -= damage;
        else
            currentHealth = 0;
    }
    public void Heal(float heal)
    {
        if (currentHealth + heal < totalHealth)
            currentHealth += heal;
        else
            currentHealth = totalHealth;
    }

    public bool Die()
    {
        return currentHealth <= 0;
    }
}

/*
 * Makes an enemy shoot its Weapon whenever an object in targetLayer lies within maxAttackRange, as
 * long as the player is alive. Each Update refreshes the range flags by sphere overlap, fires if
 * in range, then calls the weapon's Reload.
 */
using UnityEngine;

public class EnemyFire : MonoBehaviour
{
    public Weapon weapon;

    private Vitals playerVitals;

    public float maxAttackRange;
    public float minAttackRange;

    private bool playerInMaxAttackRange;
    private bool playerInMinAttackRange;

    public LayerMask targetLayer;

    public void Fire()
    {
        // When the clip stash is empty, this call reloads instead of firing.
        if (weapon.data.clipStash == 0)
        {
            weapon.Reload();
        }
        else
        {
            weapon.Fire();
        }
    }

    public void Reload()
    {
        weapon.Reload();
    }

    void AttackTrigger()
    {
        if (playerInMaxAttackRange)
        {
            Fire();
        }
    }

    private void setPlayerRanges()
    {
        playerInMinAttackRange = Physics.CheckSphere(transform.position, minAttackRange, targetLayer);
        playerInMaxAttackRange = Physics.CheckSphere(transform.position, maxAttackRange, targetLayer);
    }

    void Start()
    {
        playerVitals = GameObject.FindWithTag("Player").GetComponent<Vitals>();
    }

    void Update()
    {
        setPlayerRanges();

        if (!playerVitals.isDead)
        {
            AttackTrigger();
        }
        Reload();
    }
}

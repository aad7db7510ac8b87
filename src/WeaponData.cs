/*
 * Holds a weapon's stats, effect prefabs, sounds and ammo state. Fire and Reload only report
 * whether the action is allowed, and Fire also spends one round. The two timer coroutines lock
 * both actions until fireRate or reloadTime has passed. A MonoBehaviour has to start them with
 * StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "Weapon", menuName = "Weapon")]
public class WeaponData : ScriptableObject
{
    [Header("Info")]
    public new string name;

    [Header("Mechanic")]
    public float damage;
    /// <summary>
    /// Base value that Deck's health-based effects scale damage from; damage is the value in
    /// effect.
    /// </summary>
    public float initialDamage;
    public float fireRate;
    public float range;
    public int clipSize;
    /// <summary>
    /// Rounds currently in the clip; Initialize fills it to clipSize.
    /// </summary>
    public int clipStash;
    public float reloadTime;
    public bool canPartialReload;
    public int pellets;
    public float spread;
    public bool isProjectile;
    public Bullet bulletProjectile;
    public HitTrailerController hitTrailer;
    public bool canFire = true;
    private bool canReload = true;

    [Header("Particle")]
    public GameObject muzzleParticle;
    public GameObject stoneParticle;
    public GameObject fleshParticle;
    public GameObject metalParticle;
    public GameObject sandParticle;
    public GameObject woodParticle;

    [Header("Sound")]
    public AudioClip fireSfx;
    public AudioClip reloadSfx;
    public AudioClip emptySfx;

    public void Initialize()
    {
        clipStash = clipSize;
    }

    public IEnumerator FireRateTimer()
    {
        canFire = false;
        yield return new WaitForSeconds(fireRate);
        canFire = true;
    }

    public IEnumerator ReloadTimer()
    {
        canReload = false;
        yield return new WaitForSeconds(reloadTime);
        canReload = true;
    }

    public bool Fire()
    {
        if (!canFire || !canReload)
            return false;
        // An empty clip refuses the shot without consuming anything.
        if (clipStash != 0)
        {
            clipStash--;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Reload()
    {
        if (!canReload || !canFire)
            return false;
        if (clipStash < clipSize)
        {
            // Returns true for any clip that is not full, without refilling it.
            return true;
        }
        else
        {
            return false;
        }
    }

}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [Header("Scriptable Object")] // PROJECT: THE WEAPON SCRIPTABLE OBJECT
    public WeaponData data;
    public bool canShoot;
    public float hitForce = 2.5f;
    AudioSource audioSource;

    [Header("Shooting")]
    public LayerMask layerMask;
    public Transform muzzle;

    Deck playerDeck;
    bool recover = false;
    Vector3 initialPos;

    void Awake()
    {
        // Each weapon edits its own copy of the data asset, so changing ammo, spread or clip on
        // this copy never touches the shared asset or other weapons using it.
        data = Instantiate(data); // CONSTRUCTOR: INSTANTIATING A SCRIPTABLE OBJECT (THEN ALSO INITIALIZE)!!! Instantiating it ensures each prefab has own script with own data - to not affect another weapon.
        data.Initialize();
        audioSource = gameObject.AddComponent<AudioSource>(); // WEAPON - ADDING AUDIO SOURCE TO PLAY SFX!!
        audioSource.volume = 1; // WEAPON - SETTING AUDIO SOURCE TO SEE EACH WEAPON BEING PLAYED OUT
        layerMask = LayerMask.GetMask("Collider"); // CONSTRUCTOR: SETTING LAYERMASK -> GETTING THE "COLLIDER" LAYER
        // The mask is inverted, so raycasts hit every layer except "Collider".
        layerMask = ~layerMask; // ~ inverts this selection, making collider NOT take the shot
        // Needs an object tagged "Player" with a Deck in its children when Awake runs, or this
        // throws.
        playerDeck = GameObject.FindWithTag("Player").GetComponentInChildren<Deck>(); // CONSTRUCTOR: GET DECK FROM PLAYER
        // Recoil eases back to this local position, so the weapon must be at rest when Awake runs.
        initialPos = transform.localPosition;
    }

    void ApplyDamage(RaycastHit hit) // RAYCAST: DETECTING THE RAYCAST ONCONTACT -> DETECTS HIT (PARTICLE AND SOUND EFFECT)
    {
        GameObject particle;
        // switch to spawn certain particles when player hits certain Surfaces (materials)
        if (hit.collider.sharedMaterial != null)
        {
            // Surface is picked by the physics material's name; an unknown name or no material
            // falls back to the stone effect.
            switch (hit.collider.sharedMaterial.name)
            {
                case "Stone":
                    particle = Instantiate(data.stoneParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    break;
                case "Flesh":
                    particle = Instantiate(data.fleshParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    break;
                case "Metal":
                    particle = Instantiate(data.metalParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    break;
                case "Sand":
                    particle = Instantiate(data.sandParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    break;
                case "Wood":
                    particle = Instantiate(data.woodParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    break;
                default:
                    particle = Instantiate(data.stoneParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    break;
            }
        }
        else
        {
            particle = Instantiate(data.stoneParticle, hit.point, Quaternion.LookRotation(hit.normal));
        }

        // Effects are removed after 5 seconds, or earlier if the hit collider is destroyed, since
        // they become its children below.
        Destroy(particle, 5f);

        Enemy enemy = hit.collider.GetComponent<Enemy>(); // RAYCAST: CAN QUICKLY ACCESS ANY CODE ON THE GAMEOBJECT
        if (enemy) // BOOLEAN: IF THE ENEMY HAS THE ENEMY SCRIPT, THEN ENEMY TAKES DAMAGE
        {
            var globalDamage = data.damage;

            // Random.Range with ints excludes 100, so the roll is 0..99: a percentage of 10 crits
            // on 10 of 100 rolls, and 100 or more always crits.
            if(playerDeck.canCriticalDamage && Random.Range(0, 100) < playerDeck.playerCriticalDamagePercentage)
            {
                globalDamage *= playerDeck.playerCriticalDamageMultiplier;
            }
            enemy.TakeDamage(globalDamage, hit, hitForce);
        }

        // Parented after TakeDamage, so if that call destroys the collider's object this frame,
        // the effect still goes with it at the end of the frame.
        particle.transform.SetParent(hit.collider.transform); // TRANSFORM: CHILD - BACK UP - SET ALL PARTICLES AS CHILDREN OF THE HIT COLLIDER -> IF COLLIDER IS DESTROD, THE PARTICLES WILL BE TOO!!
    }


    void RaycastBullets() // FUNCTION: RAYCAST BULLETS
    {
        // Both branches cast the same way; a pellet count of 0 or less still fires one ray through
        // the else branch.
        if (data.pellets > 1) // IF THE WEAPON SHOOTS MORE THAN 1 PELLET, DO THIS:
        {
            for (int i = 0; i < data.pellets; i++) // FOR LOOP: GOES THROUGH THE AMOUNT OF PELLETS (PELLETS PER SHOT) DECLARED IN WEAPON DATA
            {
                float offsetX = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: CAN RANDOMLY OFFSET THE SHOT BY TO GIVE A SPREAD ON THE X AXIS
                float offsetY = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: RANDOM OFFSET AXIX PER AXIS  X,Y,Z -> Y
                float offsetZ = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: RANDOM OFFSET -> Z

                // The offset is added to a unit forward vector without normalizing, so a spread of
                // 0.1 tilts the ray by up to about 0.1 per axis; the ray still reaches the full
                // range.
                var direction = muzzle.forward + new Vector3(offsetX, offsetY, offsetZ); // DECLARING DIRECTION VECTOR3: WEAPON SHOOTING USING THE DECLARED OFFSETS

                // The end point is direction scaled from the world origin, not from the muzzle, so
                // the drawn line only roughly matches the ray.
                Debug.DrawLine(muzzle.position, direction * data.range, Color.green, 0.5f); // DEBUG: DRAWING THE DIRECTION LINE OF THE SHOT -> SHOT SPREAD

                Instantiate(data.hitTrailer, muzzle.position, Quaternion.LookRotation(direction)); // INSTANTIATE: TRAIL / RANGE

                if (Physics.Raycast(muzzle.position, direction, out RaycastHit hit, data.range, layerMask)) // IF STATEMENT: IF THE SHOT HITS SOMETHING (PHYSICS.RAYCAST) DO:
                {
                    ApplyDamage(hit); // TRIGGER METHOD: APPLY DAMAGE -> BULLET TO HIT ALIVE OR INANIMATE OBJECT
                }
            }
        }
        else
        {
            float offsetX = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: CAN RANDOMLY OFFSET THE SHOT BY TO GIVE A SPREAD ON THE X AXIS
            float offsetY = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: RANDOM OFFSET AXIX PER AXIS  X,Y,Z -> Y
            float offsetZ = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: RANDOM OFFSET -> Z

            var direction = muzzle.forward + new Vector3(offsetX, offsetY, offsetZ); // DECLARING DIRECTION VECTOR3: WEAPON SHOOTING USING THE DECLARED OFFSETS

            Debug.DrawLine(muzzle.position, direction * data.range, Color.green, 0.5f); // DEBUG: DRAWING THE DIRECTION LINE OF THE SHOT -> SHOT SPREAD

            Instantiate(data.hitTrailer, muzzle.position, Quaternion.LookRotation(direction)); // INSTANTIATE: TRAIL / RANGE

            if (Physics.Raycast(muzzle.position, direction, out RaycastHit hit, data.range, layerMask)) // IF STATEMENT: IF THE SHOT HITS SOMETHING (PHYSICS.RAYCAST) DO:
            {
                ApplyDamage(hit); // TRIGGER METHOD: APPLY DAMAGE -> BULLET TO HIT ALIVE OR INANIMATE OBJECT
            }
        }
    }

    void ShootProjectile() // FUNCTION: SHOOT PROJECTILE
    {
        // This local Deck hides the field fetched in Awake and repeats the tag search every shot.
        Deck playerDeck = GameObject.FindWithTag("Player").GetComponentInChildren<Deck>(); // Get Deck upgrades relevant to the Weapon.

        // Overwrites the copied data's spread on every projectile shot, and later hitscan shots
        // from this weapon use that value too.
        data.spread = playerDeck.enemyWeaponSpread;

        float offsetX = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: CAN RANDOMLY OFFSET THE SHOT BY TO GIVE A SPREAD ON THE X AXIS
        float offsetY = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: RANDOM OFFSET AXIX PER AXIS  X,Y,Z -> Y
        float offsetZ = Random.Range(-data.spread, data.spread); // DECLARING FLOAT: RANDOM OFFSET -> Z

        var direction = muzzle.forward + new Vector3(offsetX, offsetY, offsetZ); // DECLARING DIRECTION VECTOR3: WEAPON SHOOTING USING THE DECLARED OFFSETS

        Bullet bullet = Instantiate(data.bulletProjectile, muzzle.position, Quaternion.LookRotation(direction)); // INIT: INSTANTIATING THE BULLET -> USING THE MUZZLE TRANSFORM
        bullet.damage = data.damage;

        if (playerDeck.canCriticalDamage && Random.Range(0, 100) < playerDeck.enemyCriticalDamagePercentage)
        {       
            bullet.damage *= playerDeck.enemyCriticalDamageMultiplier;
        }
    }

    public void Fire()
    {
        if(canShoot) // BOOLEAN: WEAPON MUST BE ALLOWED TO SHOOT
        {
            if (data.Fire()) // IF STATEMENT -> EITHER DOES PHYSIC RAYCAST OR INSTANTIATES OBJECT
            {
                // The fire-rate timer starts only after data.Fire() accepts the shot, so a refused
                // shot does not reset the cooldown.
                StartCoroutine(data.FireRateTimer());
                if (data.isProjectile)
                {
                    ShootProjectile(); // TRIGGER: SHOOT PROJECTILE -> SHOOT INSTANTIATED BULLET
                }
                else
                {
                    RaycastBullets();
                }

                audioSource.PlayOneShot(data.fireSfx);
                TriggerRecoil();
            }
            else
            {
                // The empty click also starts the fire-rate timer, which keeps it from sounding
                // every frame while the trigger is held.
                if (data.clipStash == 0 && data.canFire) // IF PLAYER SHOOTS BUT CLIP STASH IS 0.  BUT FIRE IS NOT ON 0, PLAYER SHOOTS EMPTY SFX
                {
                    StartCoroutine(data.FireRateTimer());
                    audioSource.PlayOneShot(data.emptySfx);
                }
            }
        }
    }

    IEnumerator ReloadRoutine() // ENUMERATOR: TO DO RELOAD WITH A DELAY
    {
        if (data.canPartialReload)
        {
            // Adds one round per step, with the total reload time split evenly per round: a reload
            // time of 2 and a clip of 8 wait 0.25 s each, so an empty clip takes 2 s and a
            // half-full one 1 s.
            while (data.clipStash < data.clipSize)
            {
                data.clipStash++;

                audioSource.PlayOneShot(data.reloadSfx);

                yield return new WaitForSeconds(data.reloadTime / data.clipSize);
            }
        }
        else
        {
            audioSource.PlayOneShot(data.reloadSfx);
            yield return new WaitForSeconds(data.reloadTime); // ENUMERATOR: GIVES A DELAY OF "reloadTime" DECLARED IN THE SCRIPTABLE OBJET
            // A full reload fills the clip only after the whole delay; the shown code takes
            // nothing from a reserve.
            data.clipStash = data.clipSize;
        }
    }
    
    public void Reload() // RELOAD
    {
        if (data.Reload()) // IF TROUE => RELOADS
        {
            StartCoroutine(data.ReloadTimer());
            StartCoroutine(ReloadRoutine());
        }

    }

    public void EnableWeapon()
    {
        this.enabled = true;
    }

    public void DisableWeapon()
    {
        canShoot = false;
    }

    public void CanShoot()
    {
        canShoot = true;
    }

    // ALL THE RECOIL FUNCTIONS:
    public void TriggerRecoil()
    {
        recover = true;
        // Kicks the weapon 0.3 units back along its local z; Update then eases it toward
        // initialPos.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.3f);
    }

    void Update()
    {
        if (!enabled) return;

        // Sound pitch follows the time scale, so shots drop in pitch during slow motion.
        audioSource.pitch = Time.timeScale; // AUDIO SOURCE: STORAGE SOURCE FOR PLAYING THE SFX

        // EVERYTHING BELOW -> ALL THE RECOIL FUNCTIONS:

        if (!recover) return; // BOOLEAN: CAN RECOVER FROM THE RECOIL THE WEAPON

        // Moves 10 × deltaTime of the remaining gap each frame; at 60 fps that is about a sixth,
        // so most of the 0.3 kick is gone within about a quarter second.
        transform.localPosition = Vector3.Lerp(transform.localPosition, initialPos, Time.deltaTime * 10f); // TRANSFORM: LERP THRU RECOIL TO INITIAL POSTION

        // Vector3 equality is approximate, so the lerp's slow approach still ends recovery.
        if(transform.localPosition == initialPos) // IF TRANSFORM POSITION OF LOCAL HANDS EQUALS INITIAL POSITION -> OF WEAPON
            recover = false;
    }
}

/*
 * Applies the effects of the player's held cards to the player's Movement, Vitals, Weapon data and
 * TimeManager. Update walks the cards list every frame and dispatches on each card's name string
 * to a matching method. Most effects are one-shot: a private flag lets them apply on the first
 * frame the card is held and makes them do nothing afterwards. Relief and Tension instead rescale
 * weapon damage whenever current health differs from the value last seen, and Mind keeps checking
 * jump input for slow motion.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck : MonoBehaviour 
{
    public List<CardData> cards;
    public List<CardData> graveyard;
    public bool hasCollectedAllCards;

    public float movementJumpHeight = 2f;
    public float lifestealFactor = 0.5f;
    public float hpRefreshOnKill = 20f;
    public float playerCriticalDamagePercentage = 25f;
    public float enemyCriticalDamagePercentage = 17f;
    public float playerCriticalDamageMultiplier = 3f;
    public float enemyCriticalDamageMultiplier = 2f;
    public float playerEvasionPercentage = 25f;
    public float fullHPDamageBonus = 20f;
    public float lowHPDamageBonus = 20f;
    public float tensionThreshold = 0.15f;
    public float pleasureDamageFactor = 20f;
    public float painDamageFactor = 20f;
    public float painEnemyDamageFactor = 20f;
    [Range (0f, 1f)]public float pleasureLifestealFactor = 1f;
    public float justEnemyBulletSpread = 0.1f;
    public float unjustEnemyBulletSpread = 0.02f;
    public float enemyWeaponSpread = 0.08f;
    public CharacterController controller;
    public Movement movement;
    public Weapon weapon;
    public Enemy[] enemies;
    public Vitals vitals;
    public TimeManager timeManager;

    public bool isLifestealEnabled = false;
    public bool isBloodlustEnabled = false;
    public bool isPlayerEvasionActive;
    public bool canCriticalDamage;
    private bool isBodyTriggered;
    private bool isMindTriggered;
    private bool isDeathTriggered;
    private bool isLifeTriggered;
    /// <summary>
    /// Health seen at the last Relief or Tension recompute; both methods read and write it, so
    /// damage is only recomputed when health moves.
    /// </summary>
    private float lastCurrentHealth;
    private bool isPleasureTriggered;
    private bool isPainTriggered;
    private bool isOrderTriggered;
    private bool isChaosTriggered;
    private bool isJustTriggered;
    private bool isUnjustTriggered;

    private void Start()
    {
        vitals = GetComponent<Vitals>();
        movement = GetComponent<Movement>();
        weapon = GetComponentInChildren<Weapon>();
        enemies = GameObject.FindWithTag("Enemy").GetComponents<Enemy>();
    }

    void Mind()
    {
        if (!isMindTriggered)
        {
            // The jump height is set once, so later changes to movementJumpHeight do not reach
            // Movement.
            movement.jumpHeight = movementJumpHeight;
            isMindTriggered = true;
        }

        // Each grounded jump not blocked by the stand-up check starts slow motion, checked on
        // every frame the card is held.
        if (movement.isGrounded && Input.GetButtonDown("Jump") && !movement.isStandUpBlocked)
            timeManager.DoSlowmotion();
    }

    void Body()
    {
        if (isBodyTriggered)
            return;
        // Both values double together, so the health ratio is unchanged: 60 of 100 becomes 120 of
        // 200.
        vitals.totalHealth *= 2f;
        vitals.currentHealth *= 2f;
        isBodyTriggered = true;
    }

    void Life()
    {
        if (isLifeTriggered)
            return;
        isLifeTriggered = true;
        isLifestealEnabled = true;
    }

    void Death()
    {
        if (isDeathTriggered)
            return;
        isDeathTriggered = true;
        isBloodlustEnabled = true;
    }

    void Relief()
    {
        if (lastCurrentHealth == vitals.currentHealth)
            return;
        lastCurrentHealth = vitals.currentHealth;
        // Damage scales with remaining health from initialDamage, not from the current damage, so
        // repeated calls do not compound: with 50 of 100 health and initialDamage 40, damage
        // becomes 20; at full health it is 40 plus fullHPDamageBonus.
        float factor = vitals.currentHealth / vitals.totalHealth;
        weapon.data.damage = weapon.data.initialDamage * factor;
        if (factor == 1f)
            weapon.data.damage += fullHPDamageBonus;
    }

    void Tension()
    {
        if (lastCurrentHealth == vitals.currentHealth)
            return;
        lastCurrentHealth = vitals.currentHealth;
        // factor is the missing share of health; 10 of 100 health gives 0.9, so initialDamage 40
        // becomes 76, plus lowHPDamageBonus because 0.1 is below the default threshold 0.15.
        float factor = (vitals.totalHealth - vitals.currentHealth) / vitals.totalHealth;
        if (factor == 0)
            return;
        weapon.data.damage = weapon.data.initialDamage * (1f + factor);

        // Bonus applies only while less than tensionThreshold of health remains.
        if(1f - factor < tensionThreshold)
            weapon.data.damage += lowHPDamageBonus;

    }
    void Pleasure()
    {
        if (isPleasureTriggered)
            return;
        isPleasureTriggered = true;
        // Both damage and initialDamage drop, so later Relief or Tension rescaling keeps the
        // reduction.
        weapon.data.damage -= pleasureDamageFactor;
        weapon.data.initialDamage -= pleasureDamageFactor;
        lifestealFactor += pleasureLifestealFactor;
    }
    void Pain()
    {
        if (isPainTriggered)
            return;
        isPainTriggered = true;
        weapon.data.damage += painDamageFactor;
        weapon.data.initialDamage += painDamageFactor;
        // Assigns rather than adds, so the enemy factor becomes painEnemyDamageFactor whatever its
        // earlier value.
        vitals.enemyDamageFactor = painEnemyDamageFactor;
    }

    void Something() {
    }

    void Nothing()
    {
    }

    void Order()
    {
        if (isOrderTriggered)
            return;
        isOrderTriggered = true;
        isPlayerEvasionActive = true;
    }
    void Chaos()
    {
        if (isChaosTriggered)
            return;
        isChaosTriggered = true;
        canCriticalDamage = true;
    }
    void Just()
    {
        if (isJustTriggered)
            return;
        // Just and Unjust each write enemyWeaponSpread once; if both cards are held, the one later
        // in cards wins, since both run on the first frame in list order.
        enemyWeaponSpread = justEnemyBulletSpread;
        isJustTriggered = true;
    }

    void Unjust()
    {
        if (isUnjustTriggered)
            return;
        enemyWeaponSpread = unjustEnemyBulletSpread;
        isUnjustTriggered = true;
    }

    void Update()
    {
        // An empty deck skips the loop, and names that match no case are ignored by the switch.
        if (cards.Count == 0)
            return;
        foreach (CardData card in cards)
        {
            switch (card.name)
            {
                case "Mind":
                    Mind();
                    break;
                case "Body":
                    Body();
                    break;
                case "Life":
                    Life();
                    break;
                case "Death":
                    Death();
                    break;
                case "Relief":
                    Relief();
                    break;
                case "Tension":
                    Tension();
                    break;
                case "Pleasure":
                    Pleasure();
                    break;
                case "Pain":
                    Pain();
                    break;
                case "Something":
                    Something();
                    break;
                case "Nothing":
                    Nothing();
                    break;
                case "Order":
                    Order();
                    break;
                case "Chaos":
                    Chaos();
                    break;
                case "Just":
                    Just();
                    break;
                case "Unjust":
                    Unjust();
                    break;
            }
        }
    }
}

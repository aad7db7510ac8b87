/*
 * Covers game-wide rules: death and the level reload, Vitals damage and healing, Deck card
 * effects, slow motion, fire and card display. Tests call Vitals and Deck members directly or add
 * cards by name, step frames, and assert on fields; several check values after many frames to show
 * an effect applied once rather than every frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : LevelTest
{
    [Fact]
    public void Death_StopsThePlayerShowsLoadingAndReloadsLevel1Once()
    {
        Frames(1);
        Input.SetAxis("Horizontal", 1);
        Frames(6);
        vitals.TakeDamage(100);
        Frames(1);
        Vector3 deathPosition = player.transform.position;
        Assert.Equal(0f, vitals.currentHealth);
        Assert.True(vitals.isDead);
        Assert.False(player.GetComponent<CharacterController>().enabled);
        Assert.Null(player.GetComponent<CapsuleCollider>());
        Assert.All(player.GetComponentsInChildren<Rigidbody>(), b => Assert.False(b.isKinematic));
        Assert.False(player.GetComponentInChildren<Animator>().enabled);
        Assert.True(Find<GameManager>().loadingScreen.activeSelf);
        Assert.Equal("Level_1", PlayerPrefs.GetString("level"));

        Frames(60);
        // Horizontal stays at 1 through these 60 frames, so an unchanged position shows input no
        // longer moves the dead body.
        Assert.Equal(deathPosition, player.transform.position);
        Assert.True(player.GetComponentInChildren<Animator>().GetFloat("Horizontal") < 0.5f);
        Input.SetAxis("Horizontal", 0);
        Frames(250);
        // A destroyed Unity object compares as false, so this checks the old player was removed by
        // the reload.
        Assert.False(player);
        GameObject fresh = GameObject.FindWithTag("Player");
        Assert.Equal(40f, fresh.GetComponent<Vitals>().currentHealth);
        Assert.False(Find<GameManager>().loadingScreen.activeSelf);
        Assert.Single(Object.FindObjectsOfType<Enemy>());
        // Sixty more frames returning the same tagged player show the reload did not start again.
        Frames(60);
        Assert.Equal(fresh, GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void Vitals_DamageFactorEvasionAndHealCap()
    {
        Frames(1);
        vitals.enemyDamageFactor = 2;
        vitals.TakeDamage(5);
        // With enemyDamageFactor 2, a hit of 5 takes 40 down to 33; a heal of 100 then stops at
        // the total of 40.
        Assert.Equal(33f, vitals.currentHealth);
        vitals.Heal(100);
        Assert.Equal(40f, vitals.currentHealth);
        AddCard("Order");
        deck.playerEvasionPercentage = 100;
        Frames(1);
        vitals.TakeDamage(5);
        Assert.Equal(40f, vitals.currentHealth);
        deck.isPlayerEvasionActive = false;
        vitals.TakeDamage(1000);
        Assert.Equal(0f, vitals.currentHealth);
    }

    [Fact]
    public void Deck_OneShotCardsApplyOnce()
    {
        foreach (string card in new[] { "Body", "Life", "Death", "Pleasure", "Pain", "Order", "Chaos", "Just", "Something", "Nothing", "Joker" })
            AddCard(card);
        // Thirty frames with every card in place would stack any per-frame effect, so the exact
        // values below, such as 80 health rather than a growing figure, show each card applied
        // once.
        Frames(30);
        Assert.Equal((80f, 80f), (vitals.totalHealth, vitals.currentHealth));
        Assert.True(deck.isLifestealEnabled && deck.isBloodlustEnabled && deck.isPlayerEvasionActive && deck.canCriticalDamage);
        Assert.Equal((10f, 10f), (shotgun.data.damage, shotgun.data.initialDamage));
        Assert.Equal(1.5f, deck.lifestealFactor);
        Assert.Equal(20f, vitals.enemyDamageFactor);
        Assert.Equal(0.1f, deck.enemyWeaponSpread);
        AddCard("Unjust");
        Frames(1);
        Assert.Equal(0.02f, deck.enemyWeaponSpread);
    }

    [Fact]
    public void Deck_ReliefAndTensionFollowHealth()
    {
        AddCard("Relief");
        Frames(1);
        Assert.Equal(30f, shotgun.data.damage);
        // Relief ties damage to health: 30 at the full 40, 5 at 20.
        vitals.currentHealth = 20;
        Frames(1);
        Assert.Equal(5f, shotgun.data.damage);

        deck.cards.Clear();
        AddCard("Tension");
        // The low-health bonus comes only once less than 15% of health remains.
        vitals.currentHealth = 38;
        Frames(1);
        Assert.Equal(10.5f, shotgun.data.damage, 3);
        // 4 of 40 is 10%, below the 15% line, so the bonus applies and damage goes from 10.5 to
        // 39.
        vitals.currentHealth = 4;
        Frames(1);
        Assert.Equal(39f, shotgun.data.damage, 3);
    }

    [Fact]
    public void SlowMotion_MindJumpSlowsTimeWhichComesBack()
    {
        AddCard("Mind");
        Frames(2);
        Assert.Equal(2f, player.GetComponent<Movement>().jumpHeight);
        Input.Press("Jump");
        Frames(1);
        Input.Release("Jump");
        Assert.Equal(0.05f, Time.timeScale, 2);
        // fixedDeltaTime follows the time scale at a fifth of it, e.g. 0.05 gives 0.01.
        Assert.Equal(Time.timeScale * 0.2f, Time.fixedDeltaTime);
        Frames(100);
        Assert.InRange(Time.timeScale, 0.8f, 0.9f);
        Frames(20);
        Assert.Equal(1f, Time.timeScale);
        Frames(60);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Fire_ParticlesPutItOutButNotOtherColliders()
    {
        ParticleSystem flames = Find<ExtinguishableFire>().fireParticleSystem;
        Transform hose = Find<ParticleCollision>().transform;
        // Euler(90, 0, 0) points the emitter's forward straight down, so the flames keep burning;
        // Euler(0, 90, 0) below points it along +x and the fire goes out within two frames.
        hose.rotation = Quaternion.Euler(90, 0, 0);
        Frames(10);
        Assert.True(flames.isPlaying);
        hose.rotation = Quaternion.Euler(0, 90, 0);
        Frames(2);
        Assert.False(flames.isPlaying);
    }

    [Fact]
    public void Card_ShowsItsDataAndHovers()
    {
        Card card = Find<Card>();
        card.Initialize();
        Assert.Equal(card.data.description, card.description.text);
        Assert.Equal(card.data.layers, card.layers.Take(2).Select(l => l.material));
        Assert.Equal(new[] { true, true, false }, card.layers.Select(l => l.gameObject.activeSelf));
        Frames(90);
        // The card bobs on a cosine of Time.time with 0.1 amplitude and tilts up to 10 degrees
        // around a yaw of 180.
        Assert.Equal(Mathf.Cos(Time.time) * 0.1f, card.transform.localPosition.y, 4);
        Vector3 expected = Quaternion.Euler(Mathf.Cos(Time.time) * 10, 180 + Mathf.Sin(Time.time) * 10, 0) * Vector3.forward;
        Assert.True(Vector3.Distance(expected, card.transform.forward) < 0.01f);
    }
}

/*
 * Tests the level's enemy: chasing and fleeing, jumping an off-mesh link, firing and reloading,
 * damage and death, healing the player through cards, and a zone that spawns a second enemy. Each
 * test sets state, runs Frames and then asserts, so the expected numbers depend on the frame
 * counts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : LevelTest
{
    NavMeshAgent agent => enemy.GetComponent<NavMeshAgent>();
    Rigidbody body => enemy.GetComponent<Rigidbody>();
    Weapon rifle => enemy.GetComponentInChildren<Weapon>();

    // A hit from the player's side, as the shotgun's ray reports it.
    static RaycastHit Hit => new RaycastHit { normal = new Vector3(-1, 0, 0) };

    [Fact]
    public void EnemyMovement_ChasesFleesStandsAndFacesThePlayer()
    {
        Frames(30);
        Assert.InRange(enemy.transform.position.x, 28.2f, 28.4f);
        // Turned 180 degrees about y toward the player on its left.
        Assert.True(enemy.transform.forward.z < -0.99f);

        enemy.transform.position = new Vector3(10, 0, 2);
        Frames(30);
        Assert.InRange(enemy.transform.position.x, 11.5f, 12f);
        Assert.True(enemy.transform.position.z < 1f);

        enemy.transform.position = new Vector3(20, 0, 0);
        Frames(30);
        Assert.Equal(20f, enemy.transform.position.x);
        Assert.True(enemy.GetComponentInChildren<Animator>().GetFloat("Horizontal") < enemy.speed);

        // Once seen, the player is faced at any range: 0 degrees when to its right.
        enemy.transform.position = new Vector3(-60, 0, 0);
        Frames(30);
        Assert.True(enemy.transform.forward.z > 0.99f);
    }

    [Fact]
    public void EnemyMovement_JumpsAtAnOffMeshLinkAndLands()
    {
        enemy.transform.position = new Vector3(20, 0, 0);
        Frames(1);
        // The link flag is held for exactly one engine step, so only a single jump starts.
        agent.isOnOffMeshLink = true;
        Engine.Step();
        agent.isOnOffMeshLink = false;
        Assert.False(agent.enabled);
        Assert.False(body.isKinematic);
        // The jump hands motion to the Rigidbody, moving upward and toward the player at smaller
        // x.
        Assert.True(body.velocity.y > 0 && body.velocity.x < 0);
        Frames(20);
        Assert.False(agent.enabled);
        Frames(20);
        Assert.True(agent.enabled);
        Assert.True(body.isKinematic);
    }

    [Fact]
    public void EnemyFire_AimsFiresBulletsAndReloadsInRange()
    {
        // From its start the enemy fires nothing in 120 frames, so it is out of range there.
        Frames(120);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());

        // No spread, the Chaos card, a critical damage percentage of 100 and a damage factor of 1
        // fix the bullet's damage at 10 and its course along -x.
        deck.enemyWeaponSpread = 0;
        AddCard("Chaos");
        deck.enemyCriticalDamagePercentage = 100;
        vitals.enemyDamageFactor = 1;
        enemy.transform.position = new Vector3(12, 0, 0);
        Frames(2);
        Bullet bullet = Find<Bullet>();
        Assert.Equal(10f, bullet.damage);
        Assert.True(Vector3.Distance(bullet.transform.forward, new Vector3(-1, 0, 0)) < 0.05f);
        // clipStash reads 2 right after the first shot, falls to 0 within 180 more frames and is
        // back to 2 after 150 more, which is the reload.
        Assert.Equal(2, rifle.data.clipStash);
        Frames(60);
        Assert.Equal(29f, vitals.currentHealth);
        // A destroyed bullet counts as false through Object's bool conversion.
        Assert.False(bullet);
        Frames(120);
        Assert.Equal(7f, vitals.currentHealth);
        Assert.Equal(0, rifle.data.clipStash);
        Frames(150);
        Assert.Equal(2, rifle.data.clipStash);

        // A dead player is not fired at.
        vitals.TakeDamage(100);
        Frames(200);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void EnemyDamage_LowersItsOwnHealthAndDeathFreesTheRagdoll()
    {
        int died = 0;
        enemy.onDie.AddListener(() => died++);
        Frames(1);
        // Hit's normal faces -x and the knock-back goes to +x: 6 on the agent here, and 20 on the
        // body when a hit kills.
        enemy.TakeDamage(30, Hit, 2.5f);
        Assert.Equal(70f, enemy.data.currentHealth);
        // The spawner's enemy still totals 100, so the damage changed only this enemy's data.
        Assert.Equal(100f, Find<Spawner>().enemy.GetComponent<Enemy>().data.totalHealth);
        Assert.Equal(6f, agent.velocity.x);
        Assert.Equal(0, died);

        enemy.TakeDamage(100, Hit, 2.5f);
        Assert.Equal(0f, enemy.data.currentHealth);
        Assert.True(enemy.isDead);
        Assert.Equal(1, died);
        Assert.False(agent.enabled);
        Assert.False(body.isKinematic);
        Assert.Equal(20f, body.velocity.x);
        // Destroy takes effect at the end of the frame, so one frame passes before the capsule is
        // expected to be gone.
        Frames(1);
        Assert.Null(enemy.GetComponent<CapsuleCollider>());
        // Tree lists the enemy itself first, so Skip(1) drops its own body and checks only the
        // ragdoll parts' bodies.
        Assert.All(enemy.GetComponentsInChildren<Rigidbody>().Skip(1), b => Assert.False(b.isKinematic));
        Assert.All(enemy.GetComponentsInChildren<Collider>(), c => Assert.True(c.enabled));
        Assert.False(enemy.GetComponentInChildren<Animator>().enabled);
        Assert.False(enemy.GetComponentInChildren<EnemyAim>().enabled);
        Assert.False(enemy.GetComponentInChildren<EnemyFire>().enabled);
    }

    [Fact]
    public void EnemyDamage_LifestealAndBloodlustHealThePlayerUpToTotal()
    {
        AddCard("Life");
        AddCard("Death");
        Frames(1);
        vitals.currentHealth = 10;
        enemy.TakeDamage(30, Hit, 2.5f);
        // From 10, the 30-point hit heals the player by 15 and the killing hit heals by another
        // 15.
        Assert.Equal(25f, vitals.currentHealth);
        enemy.TakeDamage(100, Hit, 2.5f);
        Assert.Equal(40f, vitals.currentHealth);
    }

    [Fact]
    public void TriggerZone_SpawnsAnEnemyThatChasesAimsAndFires()
    {
        Spawner spawner = Find<Spawner>();
        TriggerEvents zone = Find<TriggerEvents>();
        int stays = 0, exits = 0;
        zone.onTriggerStay.AddListener(() => stays++);
        zone.onTriggerExit.AddListener(() => exits++);
        // Only the tagged player sets the zone off.
        Box("Default", zone.transform.position + new Vector3(0, 1, 1.5f), Vector3.one);
        Frames(60);
        Assert.Equal(0, stays);

        Input.SetAxis("Horizontal", 1);
        // 57 frames of walking right bring the player into the zone, and the spawn follows within
        // the next 30.
        Frames(57);
        Input.SetAxis("Horizontal", 0);
        Assert.True(stays > 0);
        Assert.Empty(spawner.GetComponentsInChildren<Enemy>());
        Frames(30);
        Enemy spawned = spawner.GetComponentInChildren<Enemy>();
        Assert.NotNull(spawned);
        // Instantiate points the copy's references at the copy, so the spawned EnemyFire holds the
        // spawned Weapon and not the original's.
        Assert.Equal(spawned.GetComponentInChildren<Weapon>(), spawned.GetComponentInChildren<EnemyFire>().weapon);

        Input.SetAxis("Horizontal", 1);
        Frames(30);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(0, exits);
        Frames(30);
        Assert.Equal(1, exits);
        Assert.Single(spawner.GetComponentsInChildren<Enemy>());
        Assert.True(spawned.transform.position.x < 44);

        spawned.transform.position = player.transform.position + new Vector3(12, 0, 0);
        Frames(30);
        Assert.Equal(2, spawned.GetComponentInChildren<Weapon>().data.clipStash);
        spawned.TakeDamage(100, Hit, 2.5f);
        Assert.True(spawned.isDead);
        Assert.False(enemy.isDead);
    }
}

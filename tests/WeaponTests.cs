/*
 * Exercises the shotgun through its WeaponData: tests set fields such as spread, pellets or
 * clipStash directly, hold or release Fire1 and Reload, step frames, and check clip counts,
 * spawned trailers and decals, enemy health and the last sound played. The data property reads
 * shotgun.data each time, so changes go straight to the weapon.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : LevelTest
{
    WeaponData data => shotgun.data;

    [Fact]
    public void Shooting_FiresPelletsAtTheFireRateIntoTheEnemy()
    {
        data.spread = 0;
        Frames(1);
        Input.Press("Fire1");
        Frames(1);
        Assert.Equal(5, data.clipStash);
        Assert.Equal(6, Object.FindObjectsOfType<HitTrailerController>().Length);
        Assert.Equal(40f, enemy.data.currentHealth);
        Assert.All(enemy.GetComponentsInChildren<DecalDestroyer>(), d => Assert.Equal("FleshImpact", d.gameObject.name));
        Assert.Equal(data.fireSfx, shotgun.GetComponent<AudioSource>().lastOneShot);
        // Fire1 stays held: the clip is still 5 after 26 frames and 4 after 36, so the second shot
        // comes between them at the fire rate, by which time the trailers are gone.
        Frames(25);
        Assert.Equal(5, data.clipStash);
        Assert.Empty(Object.FindObjectsOfType<HitTrailerController>());
        Frames(10);
        Assert.Equal(4, data.clipStash);
        Assert.True(enemy.isDead);
        Input.Release("Fire1");
        Frames(330);
        Assert.Empty(Object.FindObjectsOfType<DecalDestroyer>());
    }

    [Fact]
    public void Shooting_ImpactFollowsTheSurfaceSkipsTheColliderLayerAndChaosCrits()
    {
        // Down at the stone ground.
        Input.mousePosition = new Vector3(960, 0, 0);
        Frames(60);
        Input.Press("Fire1");
        Frames(1);
        Input.Release("Fire1");
        Assert.Equal(6, Object.FindObjectsOfType<DecalDestroyer>().Count(d => d.gameObject.name == "StoneImpact"));

        // Level with the enemy, through a wall on the Collider layer.
        Box("Collider", new Vector3(10, 1, 0), new Vector3(1, 4, 4));
        Input.mousePosition = new Vector3(1900, 540, 0);
        data.spread = 0;
        data.pellets = 1;
        Frames(60);
        Input.Press("Fire1");
        Frames(1);
        // The asserts fit 10 damage per pellet from 100 health: six pellets leave 40 in the test
        // above, one leaves 90 here, and with a certain critical the next pellet takes 30.
        Assert.Equal(90f, enemy.data.currentHealth);

        AddCard("Chaos");
        deck.playerCriticalDamagePercentage = 100;
        Frames(35);
        Assert.Equal(60f, enemy.data.currentHealth);
    }

    [Fact]
    public void Reloading_EmptyClickPartialAndFullReload()
    {
        data.clipStash = 0;
        Input.Press("Fire1");
        Frames(1);
        Input.Release("Fire1");
        Assert.Equal(data.emptySfx, shotgun.GetComponent<AudioSource>().lastOneShot);
        Assert.Empty(Object.FindObjectsOfType<HitTrailerController>());

        Frames(40);
        Input.Press("Reload");
        Frames(1);
        Input.Release("Reload");
        // One frame of Reload adds a single shell and the rest load over time, 3 after 30 frames
        // and 6 after 60 more.
        Assert.Equal(1, data.clipStash);
        // No fire while reloading.
        Input.Press("Fire1");
        Frames(30);
        Assert.Equal(3, data.clipStash);
        Input.Release("Fire1");
        Frames(60);
        Assert.Equal(6, data.clipStash);

        data.canPartialReload = false;
        data.clipStash = 2;
        Input.Press("Reload");
        Frames(60);
        // Without partial reload the clip holds at 2 for 60 frames, then jumps to a full 6 within
        // 15 more.
        Assert.Equal(2, data.clipStash);
        Frames(15);
        Assert.Equal(6, data.clipStash);
    }

    [Fact]
    public void Weapon_RecoilsAndIsDisabledUntilCanShoot()
    {
        Vector3 rest = shotgun.transform.localPosition;
        Input.Press("Fire1");
        Frames(1);
        // Firing kicks the weapon 0.3 back along local z, and it settles to rest within 28 frames.
        Assert.Equal(rest.z - 0.3f, shotgun.transform.localPosition.z, 1);
        Frames(28);
        Assert.True(Vector3.Distance(shotgun.transform.localPosition, rest) < 0.01f);

        shotgun.DisableWeapon();
        Frames(60);
        // Fire1 is still held from the recoil check, so the unchanged clip over 60 frames shows
        // the disabled weapon ignoring it until CanShoot.
        Assert.Equal(5, data.clipStash);
        shotgun.CanShoot();
        Frames(1);
        Assert.Equal(4, data.clipStash);
    }
}

/*
 * Drives the player through the inherited LevelTest helpers: each test sets input axes, buttons or
 * the mouse position, steps the game with Frames, then asserts on Movement, CharacterController,
 * Animator, camera and HUD state. The properties look the components up on every access, so they
 * read whatever the player object holds at that moment, and each test builds on the state its
 * earlier steps left.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : LevelTest
{
    Movement movement => player.GetComponent<Movement>();
    CharacterController controller => player.GetComponent<CharacterController>();
    Animator animator => player.GetComponentInChildren<Animator>();

    // The highest the player gets over the frames after Jump is pressed.
    float JumpTop(int frames)
    {
        // Jump is pressed once and never released here, so callers release it themselves when a
        // later step needs it.
        Input.Press("Jump");
        // Starting at zero keeps the result from dropping below ground height even if the player
        // dips under zero; the peak is sampled once per frame, so it can read slightly under the
        // true apex.
        float top = 0;
        for (int i = 0; i < frames; i++)
        {
            Frames(1);
            top = Math.Max(top, player.transform.position.y);
        }
        return top;
    }

    [Fact]
    public void PlayerStandsOnTheGround()
    {
        Frames(30);
        Assert.Equal(0f, player.transform.position.y, 3);
        Assert.True(movement.isGrounded);
    }

    [Fact]
    public void Movement_RunsJumpsToItsHeightAndLands()
    {
        Input.SetAxis("Horizontal", 1);
        Frames(60);
        Assert.InRange(player.transform.position.x, 9.9f, 10.1f);
        Input.SetAxis("Horizontal", 0);
        Assert.InRange(JumpTop(60), 0.4f, 0.55f);
        Assert.Equal(0f, player.transform.position.y, 3);
        Assert.Equal(0f, player.transform.position.z);
        Assert.Contains("jumped", animator.triggers);
    }

    [Fact]
    public void Movement_CeilingBlocksTheJumpAndStopsARisingHead()
    {
        Input.SetAxis("Horizontal", -1);
        Frames(60);
        Input.SetAxis("Horizontal", 0);
        // The assertions expect that walking left for 60 frames leaves the player where a jump
        // can't start: Jump is held for 30 frames yet y stays at zero with isStandUpBlocked set.
        Input.Press("Jump");
        Frames(30);
        Assert.True(movement.isStandUpBlocked);
        Assert.Equal(0f, player.transform.position.y, 3);

        Input.Release("Jump");
        Input.SetAxis("Horizontal", 1);
        Frames(60);
        Input.SetAxis("Horizontal", 0);
        // A box on the Ground layer 2.8 units above the player caps the next jump to 0.1–0.3,
        // against 0.4–0.55 for the free jump in the test above.
        Box("Ground", player.transform.position + new Vector3(0, 2.8f, 0), Vector3.one);
        Assert.InRange(JumpTop(40), 0.1f, 0.3f);
        Assert.Equal(0f, player.transform.position.y, 3);
    }

    [Fact]
    public void Movement_SlideLowersTheControllerUntilTheHeadIsFree()
    {
        Frames(5);
        Input.Press("Crouch");
        Frames(1);
        Assert.Contains("slide", animator.triggers);
        Assert.True(controller.height < 2f);
        // Keeping center.y at half the height keeps the capsule's bottom at the controller's local
        // origin while it shrinks, e.g. height 1.2 gives center 0.6.
        Assert.Equal(controller.height / 2, controller.center.y);
        Frames(60);
        Assert.Equal(2f, controller.height, 2);
    }

    [Fact]
    public void AimAndFacing_FollowTheCursorsSide()
    {
        Transform model = player.GetComponentInChildren<PlayerRagdollController>().transform;
        Transform pivot = player.GetComponentInChildren<Aim>().transform;
        Input.mousePosition = new Vector3(200, 300, 0);
        Frames(120);
        Assert.Equal(-1f, movement.direction);
        Assert.True(Vector3.Distance(model.forward, new Vector3(-1, 0, 0)) < 0.01f);
        // With the camera at a negative z, passing minus its z as depth puts the cursor point on
        // the z = 0 plane, and zeroing z below compares only the in-plane aim direction.
        Vector3 cursor = Camera.main.ScreenToWorldPoint(new Vector3(200, 300, -Camera.main.transform.position.z));
        Vector3 toCursor = cursor - pivot.position;
        toCursor.z = 0;
        Assert.True(Vector3.Distance(pivot.forward, toCursor.normalized) < 0.01f);

        Input.mousePosition = new Vector3(1800, 540, 0);
        Frames(60);
        Assert.Equal(1f, movement.direction);
        Assert.True(Vector3.Distance(model.forward, Vector3.right) < 0.01f);

        // Both freeze while the controller is disabled.
        controller.enabled = false;
        // Capturing the rotation first lets the assert demand exact equality after 30 frames with
        // the cursor on the opposite side.
        Quaternion aim = pivot.rotation;
        Input.mousePosition = new Vector3(200, 300, 0);
        Frames(30);
        Assert.Equal(1f, movement.direction);
        Assert.Equal(aim, pivot.rotation);
    }

    [Fact]
    public void Camera_FollowsThePlayerAndTiltsTowardTheCursor()
    {
        Transform camera = Camera.main.transform;
        Input.SetAxis("Horizontal", 1);
        Frames(30);
        Input.SetAxis("Horizontal", 0);
        Assert.True(camera.position.x < player.transform.position.x - 1);
        Frames(180);
        Assert.Equal(player.transform.position.x, camera.position.x, 2);
        Assert.Equal(-20f, camera.position.z);
        Vector3 forward = camera.forward;
        Assert.InRange(Math.Atan2(forward.x, forward.z) * 180 / Math.PI, 20, 30);
        Input.mousePosition = new Vector3(1900, 1080, 0);
        Frames(60);
        Assert.InRange(Math.Asin(camera.forward.y) * 180 / Math.PI, 10, 30);
    }

    [Fact]
    public void Hud_ShowsHealthAmmoAndChanges()
    {
        HUD hud = Find<HUD>();
        Frames(2);
        // The counters are written with two digits, so six shows as 06.
        Assert.Equal(("40", "06", "06"), (hud.health.text, hud.stash.text, hud.clipSize.text));
        vitals.TakeDamage(5);
        Frames(2);
        Assert.Equal(("35", "-5"), (hud.health.text, hud.damage.text));
        vitals.Heal(3);
        Frames(2);
        Assert.Equal(("38", "+3"), (hud.health.text, hud.heal.text));
        Assert.True(hud.damage.color.a < 1f);

        // Fire on an empty clip flashes the counter in the damage colour.
        shotgun.data.clipStash = 0;
        Input.Press("Fire1");
        Frames(1);
        Assert.True(hud.stash.color.g < 0.1f && hud.stash.color.r > 0.9f);
    }
}

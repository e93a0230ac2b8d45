/*
 * Drives the player from the base class's Player helper with held keys, on-screen button calls and
 * single frames. The tests check run speed, facing flips through the x scale, ground dust, jump
 * height against hold time, and ceilings. Calling Host.Hold with no keys releases input.
 */
using UnityEngine;
using Xunit;

public class MovementTests : SceneTest
{
    [Fact]
    public void ArrowsRunAndFlipTheFacingAndSpaceJumps()
    {
        GameObject player = Player();
        GameObject dust = Make("Dust");
        GameObject checker = Make("GroundChecker", 0, 0, player.transform);
        Add<BoxCollider>(checker, b => { b.isTrigger = true; b.size = new Vector3(0.8f, 0.2f, 1); });
        // The checker sees only the Ground layer and is expected to show the dust while the player
        // runs on the ground.
        Add<PlayerGroundChecker>(checker, g => { g.myLayerMask = 1 << Ground; g.myParticles = dust; g.myMovementScript = player.GetComponent<PlayerMovementScript>(); });
        Run(0.5f);
        Assert.Equal(1f, player.transform.position.y, 2);
        Assert.False(dust.activeSelf);

        Host.Hold(KeyCode.RightArrow);
        Run(1f);
        // Holding right for one second is expected to cover 5 to 7 units.
        Assert.InRange(player.transform.position.x, 5, 7);
        Assert.True(player.transform.localScale.x > 0);
        Assert.True(dust.activeSelf);

        // A moves left like the left arrow, and the facing flips to a negative x scale.
        Host.Hold(KeyCode.A);
        Run(0.5f);
        Assert.True(player.transform.localScale.x < 0);
        Assert.Equal(PlayerMovementScript.MoveState.Left, player.GetComponent<PlayerMovementScript>().GetPlayerDirection());

        Host.Hold();
        Run(1f);
        // One second after release the player has stopped, and half a second later x is unchanged
        // to three decimals.
        float stopped = player.transform.position.x;
        Run(0.5f);
        Assert.Equal(stopped, player.transform.position.x, 3);
        Assert.False(dust.activeSelf);

        Host.Hold(KeyCode.Space);
        Run(0.2f);
        Host.Hold();
        Assert.True(player.transform.position.y > 2.5f);
        Assert.True(player.GetComponent<Animator>().GetBool("Jump"));
    }

    [Fact]
    public void HoldingSpaceJumpsHigherThanATap()
    {
        GameObject player = Player();
        Run(0.3f);
        // Each Peak call lasts 2.5 seconds, so the player lands from the tap before the held jump
        // starts.
        float tapPeak = Peak(player, 0.05f);
        float heldPeak = Peak(player, 1f);
        Assert.True(heldPeak > tapPeak + 0.25f, heldPeak + " vs " + tapPeak);
    }

    static float Peak(GameObject player, float holdSeconds)
    {
        float peak = 0;
        Host.Hold(KeyCode.Space);
        // Steps of 1/60 over 2.5 seconds give about 150 frames. Space is released once t reaches
        // holdSeconds, so a 0.05 hold lasts about three frames.
        for (float t = 0; t < 2.5f; t += 1f / 60f)
        {
            if (t >= holdSeconds) Host.Hold();
            Host.RunFrame();
            peak = Mathf.Max(peak, player.transform.position.y);
        }
        return peak;
    }

    [Fact]
    public void OnScreenButtonsMoveLikeTheKeys()
    {
        GameObject player = Player();
        PlayerMovementScript movement = player.GetComponent<PlayerMovementScript>();
        Run(0.3f);
        movement.OnPointerDownMoveLeft();
        Run(0.5f);
        movement.OnPointerUpMoveLeft();
        Assert.True(player.transform.position.x < -2.5f);
        movement.OnPointerDownMoveRight();
        Run(1f);
        movement.OnPointerUpMoveRight();
        Assert.True(player.transform.position.x > 2.5f);
    }

    [Fact]
    public void ACeilingCutsTheJumpShort()
    {
        GameObject player = Player();
        // The ceiling block is centred at y = 3.5, and the player is expected to stay at or below
        // y = 2.01.
        Block("Ceiling", 0, 3.5f, 4, 1);
        Run(0.3f);
        Host.Hold(KeyCode.Space);
        Run(0.5f);
        Assert.True(player.transform.position.y <= 2.01f);
        // After the hit, vertical motion must be zero or downward, so the jump is cut rather than
        // paused.
        Assert.True(player.GetComponent<PlayerMovementScript>().moveDirection.y <= 0);
    }
}

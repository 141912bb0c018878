/*
 * Checks the game through the same text commands the example reads. xUnit creates a new GameTests
 * for each test, and its constructor calls Program.Build, so every test starts from a fresh scene
 * at time 0.1. Results are read straight from positions, tags, parents and the controller's
 * fields.
 */
using System;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: they share the stand-in's scene.
public class GameTests
{
    readonly GameObject player, stone, heavy;
    readonly PlayerController controller;

    /// <summary>
    /// The fields are looked up after Build, because each Build replaces every object.
    /// </summary>
    public GameTests()
    {
        Program.Build();
        player = GameObject.Find("Player");
        stone = GameObject.Find("Stone");
        heavy = GameObject.Find("HeavyStone");
        controller = player.GetComponent<PlayerController>();
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Program.Run(line);
    }

    static void At(GameObject o, float x, float y, float z)
    {
        var p = o.transform.position;
        // Rounding to two places absorbs the float error that summing 0.1-second steps leaves.
        Assert.Equal((x, y, z), (MathF.Round(p.x, 2), MathF.Round(p.y, 2), MathF.Round(p.z, 2)));
    }

    [Fact]
    public void PlayerWalksAtItsSpeedAndStaysAtZero()
    {
        Run("axis Horizontal 1", "axis Vertical -1", "wait 1");
        // Ten frames at speed 1.5 give 1.5 on each axis, so the expected diagonal move is not
        // normalised.
        At(player, 1.5f, 0f, -1.5f);
        controller.speed = 0f;
        Run("wait 1");
        At(player, 1.5f, 0f, -1.5f);
    }

    [Fact]
    public void LightStoneIsPickedUpAndFollowsThePlayer()
    {
        Run("enter Stone Player");
        Assert.True(player.GetComponent<UnityEngine.UI.Image>().enabled);
        Run("press Interaction", "wait 0.1");
        Assert.Equal((0f, true, true), (controller.speed, controller.isHolding, controller.animator.GetBool("isHolding")));
        Assert.Equal(("LightStone", false), (stone.tag, stone.GetComponent<Collider>().enabled));
        // After one frame the stone is still in place; it reaches the pick-up point only after the
        // next wait.
        At(stone, 2f, 0f, 2f);
        Run("press Interaction", "wait 0.7");
        Assert.Equal("PickUpItemPosition", stone.transform.parent.gameObject.name);
        At(stone, 0f, 1f, 0.5f);
        Run("axis Horizontal 1", "wait 1");
        // Parented under PickUpItemPosition, the stone moves 1.5 with the player and keeps its
        // offset.
        At(stone, 1.5f, 1f, 0.5f);
        Run("exit Stone Player");
        Assert.False(player.GetComponent<UnityEngine.UI.Image>().enabled);
    }

    [Fact]
    public void HeavyStoneOrASecondStoneIsNotPickedUp()
    {
        Run("enter HeavyStone Player", "press Interaction", "wait 1");
        Assert.False(controller.isHolding);
        Run("enter SnowmanTop Player", "press Interaction", "wait 1", "enter Stone Player", "press Interaction", "wait 1");
        // While the snowman top is held, pressing near Stone leaves the stone as it was.
        Assert.Equal(("Untagged", null), (stone.tag, stone.transform.parent));
    }

    [Fact]
    public void HeldStoneIsPutDownAsAFence()
    {
        Run("enter Stone Player", "press Interaction", "wait 1", "press Interaction", "wait 0.1");
        Assert.Equal((0f, true), (controller.speed, controller.isHolding));
        Run("wait 0.7");
        // After 0.8 seconds in all, the stone rests at StonePuter's (0, 0, 1).
        At(stone, 0f, 0f, 1f);
        Assert.Equal(("Fence", true, null), (stone.tag, stone.GetComponent<Collider>().enabled, stone.transform.parent));
        Assert.Equal((1.5f, false), (controller.speed, controller.isHolding));
        Run("press Interaction", "wait 0.1");
        Assert.True(controller.isHolding);
    }

    [Fact]
    public void HeavyStoneIsHandedToPlayer2OnlyWhenNearAndAble()
    {
        Run("press Interaction2", "wait 0.5");
        At(heavy, 4f, 0f, 4f);
        // Overrides the value that Player2Controller.Start copied in during Build.
        Player2Controller.canLiftHeavy = false;
        Run("enter HeavyStone Player2", "press Interaction2", "wait 0.5");
        At(heavy, 4f, 0f, 4f);
        Player2Controller.canLiftHeavy = true;
        Run("press Interaction2", "wait 0.5");
        // Player2 at (5, 0, 0) holds the stone 2 above itself, which gives (5, 2, 0).
        At(heavy, 5f, 2f, 0f);
    }

    [Fact]
    public void SoundsPlayByNameAndWalkWaitsForSilence()
    {
        var source = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        Run("sound jingle", "sound walk");
        Assert.Equal(("jingle_bells", true), (source.lastPlayed.name, source.isPlaying));
        // The walk sound, skipped while the jingle played, is expected to play once 1.1 seconds
        // have passed.
        Run("wait 1.1", "sound walk");
        Assert.Equal("snow_walking", source.lastPlayed.name);
        Run("sound stop");
        Assert.False(source.isPlaying);
        // An unknown name leaves the last clip unchanged.
        Run("sound snowball", "sound other");
        Assert.Equal("snowball", source.lastPlayed.name);
    }

    [Fact]
    public void TopBallIsPutOnTheSnowmanOnlyNearBothStones()
    {
        var top = GameObject.Find("SnowmanTop");
        Run("enter SnowmanTop Player", "press Interaction", "wait 0.1");
        Assert.Equal((0f, true), (controller.speed, controller.isHolding));
        Run("wait 0.7");
        At(top, 0f, 1f, 0.5f);
        // Only the heavy stone is still near, since the middle one was left again, so this press
        // does not place the top.
        Run("enter SnowmanTop MiddleStone", "exit SnowmanTop MiddleStone", "enter SnowmanTop HeavyStone");
        Run("press Interaction", "wait 1");
        Assert.Equal("PickUpItemPosition", top.transform.parent.gameObject.name);
        Run("enter SnowmanTop MiddleStone", "press Interaction", "wait 1");
        // The expected y is the height of 1.5 that Build gives the top, over the middle stone's x
        // and z.
        At(top, 4f, 1.5f, 4f);
        Assert.Equal((1.5f, false, null), (controller.speed, controller.isHolding, top.transform.parent));
        Run("press Interaction", "wait 0.1", "press Interaction", "wait 1");
        Assert.True(controller.isHolding);
    }
}

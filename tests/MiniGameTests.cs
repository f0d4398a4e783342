/*
 * Tests the mini-games that take over the camera and input: the hand drill, the pump lever and the
 * base MiniGame. Each test plays a scripted session and continues it with Run. It checks camera
 * and cursor lines in the log, which objects are active, and fields read straight off the
 * mini-game components. Circle builds cursor paths around the drill's hand, and the direction and
 * grab point of a path decide whether drilling happens.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class MiniGameTests
{
    /// <summary>
    /// PickUp(3) takes the hand drill, and 3 + 11 leaves the player at the drill site at x = 14.
    /// </summary>
    private static readonly string[] ToDrill = PickUp(3).Append(Walk(11)).ToArray();

    /// <summary>Mouse0 held while the cursor circles the hand (at the screen's middle) clockwise, or not,
    /// from where the hand points at the start (up the screen).</summary>
    private static string[] Circle(int turns, int sign = -1) => Enumerable.Range(0, turns * 16 + 1)
        .Select(k => Math.PI / 2 + sign * k * Math.PI / 8)
        .Select(a => $"Mouse0 @{960 + 200 * Math.Cos(a):F0},{540 + 200 * Math.Sin(a):F0}").ToArray();

    [Fact]
    public void TheHandDrillSinksTheGroundUntilTheGameCompletesThenTheGroundRisesBack()
    {
        var output = Play(ToDrill.Append("Mouse0").ToArray());
        Assert.EndsWith("[camera] DrillCamera\n[cursor] None\n", output);
        Assert.True(Find("DrillInGame").activeSelf && Find("DrillPlane").activeSelf && !Find("Player").activeSelf);

        Run(new[] { "", "Mouse0 @960,540" }.Concat(Circle(2)).ToArray());
        var drill = Get<HandDrillMiniGame>("DrillSite");
        // Two clockwise turns push the target depth to its maximum.
        Assert.Equal(drill.maxDepth, drill.targetDepth);
        Assert.True(At("DrillGround").y < -0.5f);
        // The in-game drill rides one unit above the sinking ground.
        Near(At("DrillGround").y + 1, At("DrillInGame").y);

        // Holding Mouse0 for 80 frames lets the current depth catch up to the completion fraction.
        // That ends the game and switches back to the player camera.
        Assert.Contains("[camera] PlayerCamera", Run("Mouse0 x80"));
        Assert.True(drill.completed && Find("Player").activeSelf && !Find("DrillInGame").activeSelf);
        Assert.Equal(1f, At("DrillInGame").y);
        Assert.True(drill.currentDepth >= drill.maxDepth * drill.completionDepthFraction);

        // After 40 more frames the ground is still rising with dust shown. After 60 more it is
        // back at 0 with the dust hidden.
        Run("x40");
        Assert.True(Find("RaiseDust").activeSelf);
        Run("x60");
        Near(0f, At("DrillGround").y);
        Assert.False(Find("RaiseDust").activeSelf);
    }

    [Fact]
    public void OnlyAClockwiseTwistOfTheGrabbedHandDrills()
    {
        // Circle(2, 1) runs the other way round and must leave the target depth at 0.
        Play(ToDrill.Concat(new[] { "Mouse0", "", "Mouse0 @960,540" }).Concat(Circle(2, 1)).ToArray());
        Assert.Equal(0f, Get<HandDrillMiniGame>("DrillSite").targetDepth);
        // The grab at @1400,540 is off the hand at the screen's centre, so even a clockwise circle
        // drills nothing.
        Run(new[] { "", "Mouse0 @1400,540" }.Concat(Circle(2)).ToArray());
        Assert.Equal(0f, Get<HandDrillMiniGame>("DrillSite").targetDepth);
        Assert.EndsWith("[camera] PlayerCamera\n[cursor] Locked\n", Run("Escape"));
        Assert.Equal(0f, Get<HandDrillMiniGame>("DrillSite").targetDepth);
    }

    [Fact]
    public void TheDrillSiteStartsNothingWithoutTheHandDrill()
    {
        // The shovel is carried instead of the drill, so the click at x = 14 must print no camera
        // switch.
        Assert.DoesNotContain("[camera]", Play(PickUp(0).Append(Walk(14)).Append("Mouse0").ToArray()));
    }

    [Fact]
    public void ThePumpCountsLeverPullsLiftsThePistonAndResetsItOnTheNextStart()
    {
        // PickUp(4) takes the LeverKey, and 4 + 12 puts the pump at x = 16. Starting resets the
        // piston to 0.5.
        var output = Play(PickUp(4).Concat(new[] { Walk(12), "Mouse0" }).ToArray());
        Assert.EndsWith("PompMiniGame started\nReset Y to initial: 0.5\n[camera] PumpCamera\n[cursor] None\n", output);
        output = Run("", "Mouse0", "Mouse0 MouseY=30", "Mouse0 MouseY=-60", "Mouse0 MouseY=60", "Mouse0 MouseY=-60", "Mouse0 MouseY=-100");
        Assert.Equal("[cursor] Locked\nLever pulls: 1/5\nLever pulls: 2/5\nLever pulls: 3/5\n", output);
        Near(1f, At("PumpPiston").y);
        // The final drag of -100 leaves the lever at -60 rather than further, so the angle is held
        // to that bound.
        Near(-60f, Get<PompMiniGame>("Pump").currentAngle);

        output = Run("Mouse0 MouseY=60", "Mouse0 MouseY=30", "Mouse0 MouseY=-60", "");
        // The fifth pull ends the game and restores the player camera. The piston has risen from 1
        // to 1.5 over the last two pulls.
        Assert.Equal("Lever pulls: 4/5\nLever pulls: 5/5\n[camera] PlayerCamera\n", output);
        Near(1.5f, At("PumpPiston").y);
        Assert.True(Find("Player").activeSelf);

        // The pump does not freeze the camera, so the drag has tilted it: look level at the pump again.
        var pitch = Find("PlayerCamera").transform.localEulerAngles.x;
        // Invariant formatting keeps the decimal point a dot in the MouseY line whatever the
        // machine's culture.
        Assert.StartsWith("PompMiniGame started\nReset Y to initial: 0.5\n", Run(FormattableString.Invariant($"MouseY={pitch:F3}"), "Mouse0"));
        Near(0.5f, At("PumpPiston").y);
        Assert.EndsWith("[camera] PlayerCamera\n[cursor] Locked\n", Run("Escape"));
    }

    [Fact]
    public void AMiniGameFreezesPlayerAndCameraUntilItStopsAndRaisesSuccess()
    {
        MiniGame game = null;
        // A bare MiniGame is added before the load so that its events can be observed directly.
        Play(() => game = Graybox.Obj("MiniGame", default).AddComponent<MiniGame>());
        var successes = 0;
        game.OnMiniGameSuccessEvent += () => successes++;
        game.OnStart();
        Run("Vertical=1 MouseX=30 MouseY=30 x3");
        // Three frames raise success three times while the game runs.
        Assert.Equal(3, successes);
        Assert.Equal(Vector3.zero, At("Player"));
        Assert.Equal(Vector3.zero, Find("PlayerCamera").transform.eulerAngles);
        game.OnStop();
        Run("Vertical=1 x5");
        // After OnStop, five frames of forward input move one unit again.
        Near(1f, At("Player").z);
    }
}

/*
 * Tests the watcher, a NavMesh agent that patrols its move points and builds up a spotting time
 * while the player is in the oil zone and in its sight. Tests record positions frame by frame with
 * single-frame Runs and match the SPOTTING and ResetSpotter log lines. A thrown stone resets the
 * watcher, but only when it is thrown at it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game;

public class WatcherTests
{
    [Fact]
    public void LeftAloneTheWatcherPausesThenWalksToItsMovePoints()
    {
        Play();
        var start = At("Watcher");
        // Each single-frame Run advances one frame, giving a 600-frame path.
        var path = Enumerable.Range(0, 600).Select(_ => { Run(""); return At("Watcher"); }).ToList();
        var firstMove = path.FindIndex(p => p != start);
        // The watcher waits before moving, and the first change must fall between frame 98 and
        // frame 202.
        Assert.InRange(firstMove, 98, 202);
        Assert.Contains(path.Skip(firstMove), p => Get<SpotterView>("Watcher").MovePoints.Any(m => Vector3.Distance(m.position, p) < 0.001f));
        // The first step is one frame at speed 3.5.
        Near(3.5f * Time.deltaTime, Vector3.Distance(path[firstMove], start));
    }

    [Fact]
    public void InTheOilZoneAndInSightThePlayerIsSpottedAndReported()
    {
        var output = Play(Walk(-4));
        Assert.DoesNotContain("SPOTTING", output);
        // Stepping one unit forward from x = -4 brings the player into sight. The count then rises
        // 0.02 per frame, reaching the SpotTime of 4 after 200 frames.
        output = Run("Vertical=1 x5", "x200");
        Assert.Contains("SPOTTING: 0.02\n", output);
        Assert.Matches(new Regex("SPOTTING: 4.0\\d*\nSnitched\n$"), output);
        Assert.Equal(0f, Get<UnityEngine.AI.NavMeshAgent>("Watcher").speed);
        // Once stopped at speed 0, the watcher prints Snitched on every further frame.
        Assert.Equal(string.Concat(Enumerable.Repeat("Snitched\n", 3)), Run("x3"));
    }

    [Fact]
    public void InTheOilZoneOutOfSightNothingIsSpotted()
    {
        // 29 frames left puts the player at x = -5.8, inside the zone but out of sight.
        Assert.DoesNotContain("SPOTTING", Play("Horizontal=-1 x29", "Vertical=1 x5", "x20"));
    }

    [Fact]
    public void AThrownStoneResetsTheWatcherAndIsUsedUp()
    {
        // The watcher's only move point lies straight behind it: it has set off towards it when spotting stops it.
        Play(() => Get<SpotterView>("Watcher").Set("movePoints", new[] { Find("MovePoint3").transform }),
            Walk(-4), "MouseY=-50", "Interact", "Interact MouseY=50");
        var start = At("Watcher");
        // Interact is held to keep the stone, for up to 300 frames until the watcher leaves its
        // start.
        for (var frame = 0; frame < 300 && At("Watcher") == start; frame++) Run("Interact");
        Run("Interact Vertical=1 x5", "Interact x10");
        // The held stone rides with the camera at about 1.6 high.
        Near(1.6f, At("Stone1").y, 0.05f);
        Assert.Same(Find("PlayerCamera").transform, Find("Stone1").transform.parent);
        Assert.NotEqual(start, At("Watcher"));
        var output = Run("Interact Mouse0");
        // Mouse0 throws the stone. The loop waits up to 30 frames for the hit to log ResetSpotter.
        for (var frame = 0; frame < 30 && !output.Contains("ResetSpotter"); frame++) output += Run("");
        Assert.Equal(start, At("Watcher"));
        output += Run("x30");
        var reset = output.IndexOf("ResetSpotter\n");
        Assert.True(reset > 0);
        // After the reset, spotting starts again from one frame's 0.02.
        Assert.StartsWith("ResetSpotter\nSPOTTING: 0.02\n", output[reset..]);
        Assert.Null(Find("Stone1"));
        Assert.Equal(start, At("Watcher"));
    }

    [Fact]
    public void ALandedStoneCarriedIntoTheWatcherDoesNothing()
    {
        // The stone is thrown at the floor, lands within 10 frames, and is picked up again, so it
        // is carried rather than thrown.
        Play(Walk(-4), "MouseY=-50", "Interact", "Interact Mouse0", "x10", "Interact", "Interact MouseY=50");
        Assert.Same(Find("PlayerCamera").transform, Find("Stone1").transform.parent);
        var output = Run("Interact Vertical=1 x25", "Interact x5");
        Assert.True(Vector3.Distance(At("Stone1"), At("WatcherBody")) < 1);
        // Walking 25 frames forward brings the carried stone within one unit of the watcher
        // without resetting it.
        Assert.DoesNotContain("ResetSpotter", output);
    }
}

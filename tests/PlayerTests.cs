/*
 * Tests the first-person controller through scripted frames: walking, jumping, mouse look with its
 * clamp, picking up tools within reach, and switching and dropping inventory slots. Positions are
 * checked with Near, which allows 0.01 of float error.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class PlayerTests
{
    [Fact]
    public void WalksAtSpeedJumpsAndFallsBack()
    {
        Play("Vertical=1 x5");
        // Five frames of forward input move exactly one unit.
        Near(1f, At("Player").z);
        Run("Jump", "x9");
        Assert.True(At("Player").y > 1.5f);
        Run("x100");
        Near(0f, At("Player").y);
        // Landing after 100 frames leaves z unchanged, so the jump adds no drift.
        Near(1f, At("Player").z);
    }

    [Fact]
    public void MouseTurnsTheBodyAndTiltsTheCameraUpToClampAngle()
    {
        Play("MouseX=90", "MouseY=-30");
        Near(90f, Find("Player").transform.eulerAngles.y);
        // A negative MouseY tilts the camera down to a positive pitch: -30 gives 30.
        Near(30f, Find("PlayerCamera").transform.localEulerAngles.x);
        Run("MouseY=-100");
        // A further -100 would reach 130, but the pitch stops at the clamp of 80.
        Near(80f, Find("PlayerCamera").transform.localEulerAngles.x);
        Run("Vertical=1 x5");
        // After the 90° turn, forward input moves along +x instead of +z.
        Near(1f, At("Player").x);
    }

    [Fact]
    public void InteractPicksUpOnlyAToolUnderTheCrosshairWithinReach()
    {
        var output = Play("Interact", "", "Vertical=-1 x15", "MouseY=-34", "Interact", "");
        // The second Interact comes after backing 15 frames, or three units, off, so the tool is
        // out of reach and no slot text appears.
        Assert.DoesNotContain("Slot1Text", output);
        Assert.Contains("[text] Slot1Text: Shovel", Run("Vertical=1 x15", "Interact", ""));
        // A picked-up tool is parented under Hands.
        Assert.Same(Find("Hands").transform, Find("Shovel").transform.parent);
    }

    [Fact]
    public void InventorySwitchesSlotsAndDropsTheHeldTool()
    {
        var output = Play(PickUp(0).Concat(PickUp(1)).ToArray());
        Assert.Contains("[text] Slot1Text: Shovel", output);
        Assert.Contains("[text] Slot2Text: Bucket1", output);
        Assert.True(Get<Bucket1>("Bucket1").enabled && Find("Bucket1").activeSelf && !Find("Shovel").activeSelf);
        // The newest pickup becomes the held tool, and its slot is enlarged to 1.1.
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), Find("Slot2").transform.localScale);

        Run("Alpha1");
        Assert.True(Find("Shovel").activeSelf && !Find("Bucket1").activeSelf && !Get<Bucket1>("Bucket1").enabled);
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), Find("Slot1").transform.localScale);
        Assert.Equal(Vector3.one, Find("Slot2").transform.localScale);

        // Drop empties the slot's text. After 50 frames the tool has fallen to rest at 0.3,
        // unparented and disabled.
        Assert.Contains("[text] Slot1Text: \n", Run("Drop", "x50"));
        Assert.Null(Find("Shovel").transform.parent);
        Assert.False(Get<Shovel>("Shovel").enabled);
        Near(0.3f, At("Shovel").y);
        Assert.Contains("[text] Slot1Text: Shovel", Run("Horizontal=1 x2", "MouseY=-34", "Interact", ""));
    }
}

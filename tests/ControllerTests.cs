/*
 * Each test builds a small scene around one object named "Player" and drives frames through Run
 * with input scripts. It then asserts on positions, angles, logged output or event counts to check
 * that PlayerController walks, jumps and lands, CameraController turns and clamps, and
 * InteractController fires once per press.
 */
using System;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The standalone controllers, each on its own small scene.</summary>
public class ControllerTests
{
    private static T Scene<T>(Func<GameObject, T> build)
    {
        // The build result leaves the Host.Load callback through this captured local, so the test
        // gets back the component it made.
        T built = default;
        Host.Load(() => built = build(new GameObject("Player")));
        return built;
    }

    [Fact]
    public void PlayerControllerMovesJumpsAndFallsBack()
    {
        var player = Scene(go => go.AddComponent<PlayerController>().Set("controller", Graybox.Box<CharacterController>(go, new Vector3(1, 2, 1), Vector3.up)));
        Run("Horizontal=1 x5");
        // Five frames of full Horizontal input are expected to carry the player one unit along x.
        Near(1f, player.transform.position.x);
        Run("Jump", "x9");
        Assert.True(player.transform.position.y > 1.5f);
        Run("x100");
        Near(0f, player.transform.position.y);
    }

    [Fact]
    public void CameraControllerTurnsAndClampsThePitch()
    {
        var camera = new GameObject("Camera");
        var body = Scene(go =>
        {
            camera.transform.SetParent(go.transform);
            return go.AddComponent<CameraController>().Set("cameraTransform", camera.transform);
        });
        Assert.Equal("[cursor] Locked\n", Run("MouseX=90 MouseY=100"));
        Near(90f, body.transform.eulerAngles.y);
        // A MouseY of 100 is expected to clamp to an 80-degree pitch, which localEulerAngles
        // reports in the 0 to 360 range as 280.
        Near(360f - 80f, camera.transform.localEulerAngles.x);
    }

    [Fact]
    public void InteractControllerStartsOnPressAndStopsOnRelease()
    {
        ResourceMarketView target = null;
        Scene(go =>
        {
            go.transform.position = new Vector3(0, 1, 0);
            var stand = Graybox.Obj("Stand", new Vector3(0, 1, 0.8f), null, Graybox.InteractableLayer);
            Graybox.Box<BoxCollider>(stand, new Vector3(1, 1, 0.4f));
            target = stand.AddComponent<ResourceMarketView>();
            return go.AddComponent<InteractController>();
        });
        var calls = 0;
        target.OnInteractEvent += () => calls++;
        // Holding Interact for three frames counts as one press, so the event fires only once.
        Run("Interact x3");
        Assert.Equal(1, calls);
        // A frame without input releases the key, so the next press fires again.
        Run("", "Interact");
        Assert.Equal(2, calls);
        // With the stand moved away, the same release-and-press sequence is expected to fire
        // nothing.
        target.transform.position = new Vector3(0, 1, 2);
        Run("", "Interact", "");
        Assert.Equal(2, calls);
    }
}

/*
 * Turns look input into rotations stored in shared CameraData: horizontal input yaws the player,
 * and vertical input pitches the camera.
 */
using UnityEngine;

public class CameraService
{
    private CameraData _data;
    private PlayerConfig _config;

    public CameraService(CameraData data, PlayerConfig config)
    {
        _data = data;
        _config = config;
    }

    public void HandleRotation(Vector2 input, float deltaTime)
    {
        float pitch = input.y * _config.Sensitivity * deltaTime;
        float yaw = input.x * _config.Sensitivity * deltaTime;

        _data.PlayerRotation += new Vector3(0f, yaw, 0f);
        _data.CameraRotation -= new Vector3(pitch, 0f, 0f);

        // Limits the whole vector's length to ClampAngle, which bounds pitch to that many degrees
        // either way when the other components are zero.
        _data.CameraRotation = Vector3.ClampMagnitude(_data.CameraRotation, _config.ClampAngle);
    }

    public void StopAndFreezeCamera(bool state)
    {
        _data.IsFrozen = state;
    }
}

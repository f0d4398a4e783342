/*
 * Player tuning values, deserialized from a JSON resource by the installers.
 */
using System;

[Serializable]
public class PlayerConfig
{
    public float Speed;
    public float JumpForce;
    public float Gravity;
    public float ClampAngle;
    public float Sensitivity;
    public float InteractRayDistance;
}

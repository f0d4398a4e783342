/*
 * Shared player state: velocity carried between frames, the latest grounded reading and a freeze
 * flag.
 */
using UnityEngine;

public class PlayerData
{
    public Vector3 Velocity;
    public bool IsGrounded;
    public bool IsFrozen;
}

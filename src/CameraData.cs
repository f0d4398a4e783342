/*
 * Shared camera state: player and camera rotations and a freeze flag.
 */
using UnityEngine;

public class CameraData
{
    public Vector3 PlayerRotation;
    public Vector3 CameraRotation;
    
    public bool IsFrozen;
}

/*
 * Applies stored rotations: world angles to this body, local angles to the camera.
 */
using UnityEngine;

public class CameraView : MonoBehaviour
{
    [SerializeField] private Transform cameraTransform;

    public void RotatePlayer(Vector3 playerRotation, Vector3 cameraRotation)
    {
        transform.eulerAngles = playerRotation;
        cameraTransform.localEulerAngles = cameraRotation;
    }
}

/*
 * Mouse-look for a first-person rig. Each frame the mouse axes, scaled by sensitivity and frame
 * time, accumulate into yaw and pitch; yaw turns this object about the vertical axis and pitch
 * tilts the camera transform locally.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CameraController : MonoBehaviour
{
    [SerializeField] private float sensitivity = 50f;
    [SerializeField] private float clampAngle = 80f;
    
    [SerializeField] private Transform cameraTransform;
    
    private float _pitch;
    private float _yaw;
    
    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void Update()
    {
        Rotate();
    }

    private void Rotate()
    {
        // Subtracting makes moving the mouse up lower the pitch, which tilts the camera upward.
        _pitch -= Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;
        _yaw += Input.GetAxis("Mouse X") * sensitivity * Time.deltaTime;

        // Pitch stays within ±clampAngle, so the default of 80 stops just short of straight up or
        // down.
        _pitch = Mathf.Clamp(_pitch, -clampAngle, clampAngle);
        
        transform.rotation = Quaternion.Euler(0, _yaw, 0);
        cameraTransform.localRotation = Quaternion.Euler(_pitch, 0, 0);
    }
}

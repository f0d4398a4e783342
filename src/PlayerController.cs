/*
 * Character movement on a CharacterController. Each frame it reads the grounded state, sets
 * horizontal velocity from raw input relative to this transform's facing, applies a jump and
 * gravity to the vertical part, and moves by velocity times frame time.
 */
using Player.Interaction;
using UnityEngine;
using UnityEngine.Serialization;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private CharacterController controller;

    [SerializeField] private float speed = 10f;
    [SerializeField] private float jumpForce = 5f;

    [SerializeField] private float gravity = -9.81f;
    
    private Vector3 _moveDirection;
    private Vector3 _velocity;
    private bool _isGrounded;
    
    private void Update()
    {
        _isGrounded = controller.isGrounded;
        
        HandleMovementXZ();
        HandleJump();
        ApplyGravity();
    
        controller.Move(_velocity * Time.deltaTime);
    }
    

    private void HandleMovementXZ()
    {
        var horizontal = Input.GetAxisRaw("Horizontal");
        var vertical = Input.GetAxisRaw("Vertical");
        
        // Normalising stops diagonals from being faster: input (1,1) still gives exactly speed,
        // not 1.41 × speed.
        _moveDirection = (transform.right * horizontal + transform.forward * vertical).normalized * speed;

        // The vertical component is kept so that gravity and jumps carry over between frames.
        _velocity = new Vector3(_moveDirection.x, _velocity.y, _moveDirection.z);
    }
    
    private void HandleJump()
    {
        if (Input.GetButtonDown("Jump") && _isGrounded)
        {
            // Uses v = √(2·g·h) with jumpForce as the height; 5 and -9.81 give about 9.9 upward.
            _velocity.y = Mathf.Sqrt(jumpForce * -2f * gravity);
        }
    }
    
    private void ApplyGravity()
    {
        if (_isGrounded && _velocity.y < 0f)
        {
            // A small fixed downward speed replaces the growing fall speed on the ground and keeps
            // the controller pressed down so it keeps reporting grounded.
            _velocity.y = -2f;
        }
        
        _velocity.y += gravity * Time.deltaTime;
    }
}

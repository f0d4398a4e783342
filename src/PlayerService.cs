/*
 * Velocity math on the shared player data. HandleMovement runs horizontal movement, jump and
 * gravity in that order on the stored velocity, then writes the result back for the presenter to
 * apply.
 */
using UnityEngine;

public class PlayerService
{
    private readonly PlayerConfig _config;
    private readonly PlayerData _data;
    
    public PlayerService(PlayerConfig config, PlayerData data)
    {
        _config = config;
        _data = data;
    }
    
    public void HandleMovement(Vector2 input, bool jumpPressed, Vector3 forward, Vector3 right, float deltaTime)
    {
        var velocity = _data.Velocity;
        
        velocity = HandleMovementXZ(velocity, input, forward, right);
        velocity = HandleJump(velocity, jumpPressed);
        // Gravity runs after the jump, so a fresh jump's positive y escapes the grounded -2 reset
        // and only loses one frame of gravity.
        velocity = ApplyGravity(velocity, deltaTime);
        
        _data.Velocity = velocity;
    }

    public void SetIsGrounded(bool isGrounded)
    {
        _data.IsGrounded = isGrounded;
    }

    public void StopAndFreezePlayer(bool state)
    {
        _data.IsFrozen = state;
        // Velocity is zeroed on both freeze and unfreeze, so movement restarts from rest.
        _data.Velocity = Vector3.zero;
    }
    
    private Vector3 HandleMovementXZ(Vector3 velocity, Vector2 input, Vector3 forward, Vector3 right)
    {
        var speed = _config.Speed;
        
        // Normalised before scaling, so diagonal input (1,1) moves at Speed, not 1.41 × Speed.
        var dir = (right * input.x + forward * input.y).normalized * speed;
        var newVelocity = new Vector3(dir.x, velocity.y, dir.z);
        return newVelocity;
    }

    private Vector3 HandleJump(Vector3 velocity, bool jumpPressed)
    {
        if (jumpPressed && _data.IsGrounded)
        {
            // Uses v = √(2·g·h) with JumpForce as the height; JumpForce 5 and Gravity -9.81 give
            // about 9.9.
            velocity.y = Mathf.Sqrt(_config.JumpForce * -2f * _config.Gravity);
        }

        return velocity;
    }

    private Vector3 ApplyGravity(Vector3 velocity, float deltaTime)
    {
        if (_data.IsGrounded && velocity.y < 0f)
        {
            // While grounded, a small fixed downward speed replaces the built-up fall speed.
            velocity.y = -2f;
        }

        velocity.y += _config.Gravity * deltaTime;
        return velocity;
    }
}

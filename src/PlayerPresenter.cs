/*
 * Player loop. Each Tick, unless frozen, it reads movement and jump input plus the view's facing
 * and grounded state. It lets the service compute the new velocity into the shared data, then
 * moves the view by it. Freezing sets the flag, zeroes velocity and disables the character
 * controller; unfreezing re-enables it.
 */
using UnityEngine;
using Zenject;

public class PlayerPresenter : ITickable
{
    private readonly PlayerView _view;
    private readonly PlayerService _service;
    private readonly PlayerData _data;

    public PlayerPresenter(PlayerView view, PlayerService service, PlayerData data)
    {
        _view = view;
        _service = service;
        _data = data;
    }
    
    public void Tick()
    {
        if (_data.IsFrozen)
            return;
        
        var horizontal = Input.GetAxisRaw("Horizontal");
        var vertical = Input.GetAxisRaw("Vertical");
        var input = new Vector2(horizontal, vertical);

        var jumpPressed = Input.GetButtonDown("Jump");

        var forward = _view.Forward;
        var right = _view.Right;

        // Grounded state must be stored before HandleMovement, which reads it for both jumping and
        // gravity.
        _service.SetIsGrounded(_view.IsGrounded);
        _service.HandleMovement(input, jumpPressed, forward, right, Time.deltaTime);

        _view.MovePlayer(_data.Velocity);
    }

    public void StopAndFreezePlayer(bool state)
    {
        _service.StopAndFreezePlayer(state);
        _view.SetEnabledController(!state);
    }
}

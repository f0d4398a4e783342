/*
 * Zenject-driven camera loop. Initialize locks the cursor. Each Tick, unless the shared data is
 * frozen, it passes the mouse delta and frame time to the service, then hands the player and
 * camera rotations held in the shared data to the view.
 */
using UnityEngine;
using Zenject;

public class CameraPresenter : ITickable, IInitializable
{
    private readonly CameraService _service;
    private readonly CameraData _data;
    private readonly CameraView _view;

    public CameraPresenter(CameraService service, CameraData data, CameraView view)
    {
        _service = service;
        _data = data;
        _view = view;
    }
    
    public void Initialize()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void Tick()
    {
        // While frozen, neither input nor the view is touched, so the rotations stay put.
        if (_data.IsFrozen)
            return;
        
        var mouseX = Input.GetAxis("Mouse X");
        var mouseY = Input.GetAxis("Mouse Y");
        var input = new Vector2(mouseX, mouseY);
        
        _service.HandleRotation(input, Time.deltaTime);
        
        _view.RotatePlayer(_data.PlayerRotation, _data.CameraRotation);
    }

    /// <summary>
    /// Only forwards the request; Tick itself just reads the IsFrozen flag.
    /// </summary>
    public void StopAndFreezeCamera(bool state)
    {
        _service.StopAndFreezeCamera(state);
    }
}

/*
 * Wraps a mini-game. OnStart freezes the player and camera through their presenters and OnStop
 * releases them. Update raises OnMiniGameSuccessEvent on each frame HandleTry reports true.
 */
using System;
using UnityEngine;
using Zenject;

public class MiniGame : MonoBehaviour
{
    [SerializeField] private Transform cameraIngamePos;
    
    private PlayerPresenter _player;
    private CameraPresenter _camera;
    
    public event Action OnMiniGameSuccessEvent;
    
    [Inject]
    public void Construct(PlayerPresenter player, CameraPresenter cam)
    {
        _player = player;
        _camera = cam;
    }

    private void Update()
    {
        if (HandleTry())
        {
            OnSuccess();
        }
    }

    public void OnStart()
    {
        // The player freeze zeroes the velocity and disables the character controller; the camera
        // freeze goes to the camera service.
        _player.StopAndFreezePlayer(true);
        _camera.StopAndFreezeCamera(true);
    }

    public void OnStop()
    {
        _player.StopAndFreezePlayer(false);
        _camera.StopAndFreezeCamera(false);
    }
    
    private bool HandleTry()
    {
        return true;
    }

    private void OnSuccess()
    {
        OnMiniGameSuccessEvent?.Invoke();
    }
}

/*
 * Drives a patrolling spotter each frame. When its agent stops, the service counts a random pause
 * and then picks a new random destination, which the presenter passes to the agent. If the player
 * is in both the oil zone and the sight trigger, the spotter is marked as spotted and halts while
 * the service fills the spot timer. A flying Draggable hitting the body trigger resets everything
 * and sends the spotter back to its start position.
 */
using System;
using UnityEngine;
using Zenject;

public class SpotterPresenter : IInitializable, ITickable, IDisposable
{
    private readonly SpotterService _spotterService;
    private readonly SpotterData _data;
    private readonly SpotterView _view;
    private readonly SpotterTriggerOilView _triggerOilView;
    private readonly SpotterTriggerSightView _triggerSightView;
    private readonly SpotterTriggerBodyView _triggerBodyView;

    public event Action HasSpottedEvent;
    public event Action ResetEvent;

    public SpotterPresenter(SpotterService spotterService, SpotterData data, SpotterView view, SpotterTriggerOilView triggerOilView, SpotterTriggerSightView triggerSightView, SpotterTriggerBodyView triggerBodyView)
    {
        _spotterService = spotterService;
        _data = data;
        _view = view;
        _triggerOilView = triggerOilView;
        _triggerSightView = triggerSightView;
        _triggerBodyView = triggerBodyView;
    }

    public void Initialize()
    {
        // The starting destination is where the spotter already stands.
        _data.Destination = _view.transform.position;
        _triggerBodyView.HitEvent += ResetSpotter;
        _data.MovePoints = _view.MovePoints;
    }

    public void Tick()
    {
        // Snitching is final until a body hit resets the spotter; nothing else runs meanwhile.
        if (_data.HasSnitched)
        {
            Debug.Log("Snitched");
            return;
        }
        
        if (_view.IsStopped())
        {
            _spotterService.HandleStop();
        }

        // Compares against the agent's current destination, so the path is only reassigned when
        // the data holds a new point.
        if (_data.CanMove && _view.GetDestination() != _data.Destination)
        {
            _view.SetDestination(_data.Destination);
            _view.SetAgentSpeed(3.5f);
        }
        
        // Spotting needs the player in both triggers at once. The event fires once, until a reset
        // clears HasSpotted.
        if (_triggerOilView.HasPlayerInZone && _triggerSightView.HasPlayerInSight && !_data.HasSpotted)
        {
            _data.HasSpotted = true;
            HasSpottedEvent?.Invoke();
        }

        // Once spotted, the spotter keeps halting and timing every frame, even if the player
        // leaves both triggers.
        if (_data.HasSpotted)
        {
            _view.SetAgentSpeed(0);
            _spotterService.HandleSpot();
        }
    }

    public void Dispose()
    {
        _triggerBodyView.HitEvent -= ResetSpotter;
    }

    /// <summary>
    /// The warp comes before the destination is set to the start, so the agent stands at its start
    /// with nowhere further to walk.
    /// </summary>
    private void ResetSpotter()
    {
        Debug.Log("ResetSpotter");
        
        _spotterService.ResetSpotter();
        _view.ResetSpotter();
        
        _view.SetAgentSpeed(3.5f);
        _data.Destination = _view.StartPos;
        _view.SetDestination(_data.Destination);
        
        ResetEvent?.Invoke();
    }

}

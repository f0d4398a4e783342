/*
 * Timing logic on the shared spotter data. HandleStop counts a random pause while the agent is
 * stopped, then takes a random point from NPCRandomMovement as the new destination and allows
 * movement. HandleSpot blocks movement and fills the spot timer until it reaches SpotTime, which
 * marks the spotter as snitched. Progress is reported as SpotTimer divided by SpotTime.
 */
using System;
using UnityEngine;

public class SpotterService
{
    private readonly SpotterData _data;
    private readonly NPCRandomMovement _randomService;
    private readonly SpotterConfig _config;

    private Coroutine _waitRoutine;

    public event Action<float> OnSpotProgress;
    
    public SpotterService(SpotterData data, NPCRandomMovement randomService, SpotterConfig config)
    {
        _data = data;
        _randomService = randomService;
        _config = config;
    }

    public void HandleStop()
    {
        // A zero timer marks the start of a pause, so the pause length is drawn once per pause; a
        // range of 2 to 5 might give 3.2 s.
        if (_data.StopTimer == 0)
        {
            _data.StopTime = UnityEngine.Random.Range(_config.MinTimeBeforeMove, _config.MaxTimeBeforeMove);
        }

        StopTimer();
    }

    private void StopTimer()
    {
        _data.StopTimer += Time.deltaTime;

        if (_data.StopTimer >= _data.StopTime)
        {
            SetRandomDestination();
            // Returning to zero makes the next stop draw a fresh pause length.
            ResetStopTimer();
            _data.CanMove = true;
        }
    }

    private void ResetStopTimer()
    {
        _data.StopTimer = 0;
    }

    private void SetRandomDestination()
    {
        var destination = _randomService.GetRandomPoint();
        _data.Destination = destination;
    }

    public void HandleSpot()
    {
        // Clearing the stop timer while spotting means that after a reset, any pause starts over
        // with a new length.
        ResetStopTimer();
        SpotTimer();
        _data.CanMove = false;
        Debug.Log($"SPOTTING: {_data.SpotTimer}");
    }

    private void SpotTimer()
    {
        var spotTime = _config.SpotTime;
        _data.SpotTimer += Time.deltaTime;

        if (_data.SpotTimer >= spotTime)
        {
            _data.HasSnitched = true;
        }
        
        // For example, SpotTime 3 after 1.5 s of spotting reports 0.5.
        OnSpotProgress?.Invoke(_data.SpotTimer / spotTime);
    }

    private void ResetTimer()
    {
        _data.SpotTimer = 0;
        
        // Reports 0 so listeners see the progress emptied.
        OnSpotProgress?.Invoke(_data.SpotTimer / _config.SpotTime);
    }

    public void ResetSpotter()
    {
        ResetTimer();
        _data.HasSnitched = false;
        _data.HasSpotted = false;
        // Setting CanMove lets the presenter push destinations to the agent again.
        _data.CanMove = true;
    }
}

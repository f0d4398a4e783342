/*
 * Mutable spotter state shared by the presenter and the service: spotting flags, timers, move
 * points and the current destination.
 */
using UnityEngine;

public class SpotterData
{
    public bool HasSpotted;
    public bool HasSnitched;
    /// <summary>
    /// Starts true so the spotter may walk from the first Tick.
    /// </summary>
    public bool CanMove = true;

    public float SpotTimer;

    public float StopTimer;
    public float StopTime;
    
    public Transform[] MovePoints;
    
    public Vector3 Destination;
}

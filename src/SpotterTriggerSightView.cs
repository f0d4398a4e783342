/*
 * Tracks whether the player is inside the spotter's sight trigger: any collider with a PlayerView
 * sets the flag on entering and clears it on leaving.
 */
using UnityEngine;

public class SpotterTriggerSightView : MonoBehaviour
{
    /// <summary>
    /// Read every frame by the spotter presenter, alongside the oil zone flag.
    /// </summary>
    public bool HasPlayerInSight { get; private set; }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out PlayerView player))
        {
            HasPlayerInSight = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.TryGetComponent(out PlayerView player))
        {
            HasPlayerInSight = false;
        }
    }
}

/*
 * Tracks whether the player is inside this trigger zone: any collider with a PlayerView sets the
 * flag on entering and clears it on leaving.
 */
using UnityEngine;

public class SpotterTriggerOilView : MonoBehaviour
{
    /// <summary>
    /// Read every frame by the spotter presenter as one of its two spotting conditions.
    /// </summary>
    public bool HasPlayerInZone { get; private set; }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out PlayerView player))
        {
            HasPlayerInZone = true;
        }
    }
    
    private void OnTriggerExit(Collider other)
    {
        if (other.TryGetComponent(out PlayerView player))
        {
            HasPlayerInZone = false;
        }
    }
}

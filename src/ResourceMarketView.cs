using System;
using UnityEngine;
using Player;

public class ResourceMarketView : MonoBehaviour, IInteractable
{
    public event Action OnInteractEvent;
    /// <summary>
    /// Only the press raises the event, so each press toggles the market.
    /// </summary>
    public void OnInteractStart()
    {
        OnInteractEvent?.Invoke();
    }

    public void OnInteractUpdate(){}

    public void OnInteractStop()
    {
    }
}

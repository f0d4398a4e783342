using System;
using UnityEngine;
using Player;

public class ResourceMarketView : MonoBehaviour, IInteractable
{
    public event Action OnInteractEvent;
    /// <summary>
    /// Start and stop both raise the same event, so a press and release toggle the market twice.
    /// </summary>
    public void OnInteractStart()
    {
        OnInteractEvent?.Invoke();
    }

    public void OnInteractUpdate(){}

    public void OnInteractStop()
    {
        OnInteractEvent?.Invoke();
    }
}

/*
 * Body hit trigger. A Draggable entering it while flying raises HitEvent and is destroyed; one
 * that is carried or resting is ignored.
 */
using System;
using UnityEngine;

public class SpotterTriggerBodyView : MonoBehaviour
{
    public event Action HitEvent;

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out Draggable draggable))
        {
            if (!draggable.IsFlying)
                return;
            
            HitEvent?.Invoke();
            draggable.DestroyCobble();
        }
    }
}

/*
 * Press-and-hold interaction. Pressing Interact with nothing held casts a ray forward from this
 * transform, up to rayDistance on layerMask. An IInteractable on the hit collider becomes current
 * and gets OnInteractStart. It receives OnInteractUpdate every physics step until Interact is
 * released, which calls OnInteractStop and clears it.
 */
using Player;
using UnityEngine;

public class InteractController : MonoBehaviour
{
    [SerializeField] private float rayDistance = 1;
    /// <summary>
    /// By default only layer 7 is hit.
    /// </summary>
    [SerializeField] private LayerMask layerMask = 1 << 7;
    
    private IInteractable _currentInteractable;
    
    private void Update()
    {
        HandleInteractable();
        HandleCurrentInteractable();
    }

    private void FixedUpdate()
    {
        if (_currentInteractable == null)
            return;
        
        _currentInteractable.OnInteractUpdate();
    }
    
    private void HandleInteractable()
    {
        // Only one interaction runs at a time; new presses are ignored until the current one is
        // released.
        if (_currentInteractable != null)
            return;
        
        if (!Input.GetButtonDown("Interact"))
            return;

        GetObjectOnRay(layerMask, out IInteractable interactable);

        if (interactable == null)
            return;

        _currentInteractable = interactable;
        
        interactable.OnInteractStart();
    }
    
    private void HandleCurrentInteractable()
    {
        if (_currentInteractable == null)
            return;
        
        if (Input.GetButtonUp("Interact"))
        {
            _currentInteractable.OnInteractStop();
            _currentInteractable = null;
        }
    }
    
    public T GetObjectOnRay<T>(LayerMask layerMask, out T component) where T : class
    {
        var ray = new Ray(transform.position, transform.forward);
        
        
        // The hit is judged by its collider rather than by Raycast's return value; on a miss the
        // collider is null.
        Physics.Raycast(ray, out var raycastHit, rayDistance, layerMask);
    
        if (raycastHit.collider == null)
        {
            component = null;
            return default;
        }
        
        // On a hit object without a T, TryGetComponent leaves component null, which the caller
        // treats as nothing found.
        raycastHit.collider.TryGetComponent(out component);
        return component;
    }
}

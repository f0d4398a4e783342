/*
 * Declares a fillable container contract and two tools that act on what the interaction ray hits
 * on the interactable layer. LeverKey only passes the hit to a pump mini-game. Bucket starts a
 * well mini-game while it is not full, and otherwise returns any IToolTarget for the base tool to
 * use. When the mini-game succeeds, the bucket is refilled with oil.
 */
using UnityEngine;
using UnityEngine.Events;

public interface IContainerTool
{
    ResourceType Type { get; }
    float Amount { get; }
    float Size { get; }
    bool IsFilled => Amount >= Size;

    void FillContainer(float amount);
    void EmptyContainer();
}

public class LeverKey : Tool
{
    protected override bool CanBeUsed(out IToolTarget objOnUse)
    {
        Vector3 rayOrigin = _interactView.InteractRayOrigin; 
        Vector3 rayDir = _interactView.InteractRayDirection; 

        if (Physics.Raycast(rayOrigin, rayDir, out RaycastHit hit, Mathf.Infinity, _layerConfig.InteractableLayer))
        {
            if (hit.collider.TryGetComponent<PompMiniGame>(out PompMiniGame pompGame))
            {
                // Every path returns false, so the base tool never calls OnUse for this key.
                pompGame.Interact();
                objOnUse = null;
                return false;
            }
        }
        objOnUse = null;
        return false;
    }
}

public class Bucket : Tool, IContainerTool
{
    public ResourceType resourceType;
    
    [Header("Runtime")]
    public float amount;
    
    [Header("Bucket Settings")]
    public float size = 10f;

    public UnityEvent OnFill;
    public UnityEvent OnEmpty;

    public ResourceType Type => resourceType;
    public float Amount => amount;
    public float Size => size;

    public bool IsFilled => Amount >= Size;

    protected override bool CanBeUsed(out IToolTarget objOnUse)
    {
        Vector3 rayOrigin = _interactView.InteractRayOrigin; 
        Vector3 rayDir = _interactView.InteractRayDirection; 

        if (Physics.Raycast(rayOrigin, rayDir, out RaycastHit hit, Mathf.Infinity, _layerConfig.InteractableLayer))
        {

            // A full bucket skips the well and falls through to the IToolTarget check on the same
            // collider.
            if (hit.collider.GetComponent<WellMiniGame>() != null && !IsFilled)
            {
                hit.collider.GetComponent<WellMiniGame>().Interact();
                objOnUse = null;
                return false;
            }
            else if (hit.collider.TryGetComponent<IToolTarget>(out IToolTarget target))
            {
                objOnUse = target;
                return true;
            }
        }
        objOnUse = null;
        return false;
    }

    public void FillContainer(float newAmount)
    {
        if (IsFilled || newAmount <= 0f)
            return;

        // Caps the fill at Size: with amount 7, Size 10 and newAmount 5, the result is 10.
        amount = Mathf.Min(amount + newAmount, Size);
        OnFill?.Invoke();
    }

    public void EmptyContainer()
    {
        amount = 0;
        OnEmpty?.Invoke();
    }

    public void FillWithOilFromWell()
    {
        resourceType = ResourceType.Oil;
        // Emptying first discards any earlier load, so for a positive Size the fill below goes
        // from zero to exactly Size, raising OnEmpty and then OnFill.
        EmptyContainer();
        FillContainer(Size);
    }
    public void OnMiniGameSuccess()
    {
        FillWithOilFromWell();
  
    }
}

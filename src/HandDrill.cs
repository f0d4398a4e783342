/*
 * Chooses what a hand drill acts on from the interaction ray on the interactable layer. A hand
 * drill mini-game is started directly and returns false. Any other IToolTarget is returned for the
 * base tool to use, and hitting nothing gives false with a null target.
 */
using UnityEngine;

public class HandDrill : Tool
{
    protected override bool CanBeUsed(out IToolTarget objOnUse)
    {
        Vector3 rayOrigin = _interactView.InteractRayOrigin;
        Vector3 rayDir = _interactView.InteractRayDirection;

        if (Physics.Raycast(rayOrigin, rayDir, out RaycastHit hit, Mathf.Infinity, _layerConfig.InteractableLayer))
        {
            var miniGameTarget = hit.collider.GetComponent<HandDrillMiniGame>();
            if (miniGameTarget != null)
            {
                miniGameTarget.Interact();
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
}

/*
 * Lets a bucket tool act on a target hit by ray on the resource container layer.
 */
using UnityEngine;


public class Bucket1 : Tool
{
    protected override bool CanBeUsed(out IToolTarget objOnUse)
    {
        return _raycastService.GetObjectOnRay<IToolTarget>(_layerConfig.ResourceContainerLayer, out objOnUse) != null;
    }
}

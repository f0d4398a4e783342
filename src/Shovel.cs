/*
 * Lets a shovel act on an IToolTarget hit by the ray on the dirt layer.
 */
using UnityEngine.Serialization;

public class Shovel : Tool
{
    protected override bool CanBeUsed(out IToolTarget objOnUse)
    {
        bool canDig = _raycastService.GetObjectOnRay<IToolTarget>(_layerConfig.DirtLayer, out objOnUse) != null;
        
        return canDig;
    }
}

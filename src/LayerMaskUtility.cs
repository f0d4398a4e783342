/*
 * Combines any number of layer masks with bitwise OR; no arguments give an empty mask.
 */
using UnityEngine;

public static class LayerMaskUtility
{
    public static LayerMask GetMask(params LayerMask[] layers)
    {
        LayerMask mask = 0;
        foreach (LayerMask layer in layers)
        {
            mask |= layer;
        }
        return mask;
    }
}

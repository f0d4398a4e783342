/*
 * Supplies the physics layer masks for dirt, resource containers, interactables and tools.
 */
using UnityEngine;

namespace Config
{
    public interface ILayerConfig
    {
        LayerMask DirtLayer { get; }
        LayerMask ResourceContainerLayer { get; }
        LayerMask InteractableLayer { get; }
        LayerMask ToolLayer { get; }
    }
}

/*
 * Holds layer names read from JSON and turns them into LayerMask values when the container calls
 * Initialize.
 */
using System;
using Config;
using UnityEngine;
using Zenject;

[Serializable]
public class LayerConfig : ILayerConfig, IInitializable
{
    public string DirtLayerName;
    public string ResourceContainerLayerName;
    public string InteractableLayerName;
    public string ToolLayerName;

    public LayerMask DirtLayer { get; private set; }
    public LayerMask ResourceContainerLayer { get; private set; }
    public LayerMask InteractableLayer { get; private set; }
    public LayerMask ToolLayer { get; private set; }

    /// <summary>
    /// Until this runs, the mask properties keep their default empty value, so code that reads them
    /// earlier gets a zero mask.
    /// </summary>
    public void Initialize()
    {
        DirtLayer = LayerMask.GetMask(DirtLayerName);
        ResourceContainerLayer = LayerMask.GetMask(ResourceContainerLayerName);
        InteractableLayer = LayerMask.GetMask(InteractableLayerName);
        ToolLayer = LayerMask.GetMask(ToolLayerName);
    }
}

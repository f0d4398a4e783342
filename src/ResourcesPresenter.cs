/*
 * Sends resource changes to the service and shows totals read from ResourcesData as whole numbers,
 * one UI label per type. Initialize must run before any refresh, because it builds the
 * type-to-label map and subscribes RefreshText to the service's change event.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class ResourcesPresenter : IInitializable
{
    private ResourcesData _data;
    private ResourcesService _service;
    private ResourcesView _view;

    private Dictionary<ResourceType, ResourcesUIView> uIViews;

    [Inject]
    public ResourcesPresenter(ResourcesData data, ResourcesService service, ResourcesView view)
    {
        _data = data;
        _service = service;
        _view = view;
    }

    public void Initialize()
    {
        // Only Oil, Gas and Money have labels; refreshing any other type throws
        // KeyNotFoundException.
        uIViews = new()
        {
            {ResourceType.Oil, _view.oilUIView },
            {ResourceType.Gas, _view.gasUIView },
            {ResourceType.Money, _view.moneyUIView},
        };

        _service.OnResourceChanged += RefreshText;
    }

    public void AddResource(ResourceType resourceType, float amount)
    {
        _service.AddResource(resourceType, amount);
        RefreshText(resourceType, amount);
    }

    private void RefreshText(ResourceType resourceType, float amount)
    {
        _data.Get(resourceType, out float storedAmount);
        // Shows the stored total, not the passed amount, truncated toward zero, so 12.9 displays
        // as 12.
        int amountToInt = (int)storedAmount;
        uIViews[resourceType].RefreshText(amountToInt.ToString());
    }

    public void GetResource(ResourceType resourceType, out float amount)
    {
        _data.Get(resourceType, out amount);
    }
}

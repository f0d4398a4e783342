/*
 * Links a market object's interact event and the market UI's sell event to resource changes
 * through the presenter. Handlers are hooked in Initialize and removed in Dispose. Selling
 * converts all stored oil into money at a fixed price.
 */
using System;
using UnityEngine;
using Zenject;
using Market;


public class ResourceMarket : IInitializable, IDisposable
{
    private ResourceMarketView _view;
    private MarketUIView _uiView;
    private ResourcesPresenter _presenter;

    private bool _isOpened = false;

    private float oilPrice = 30;

    public ResourceMarket(ResourceMarketView view,MarketUIView uiView, ResourcesPresenter presenter)
    {
        _view = view;
        _uiView = uiView;
        _presenter = presenter;
    } 

    public void Initialize()
    {
        _view.OnInteractEvent += OnInteract;
        _uiView.OnSellEvent += SellResource;
    }

    public void Dispose()
    {
        _view.OnInteractEvent -= OnInteract;
        _uiView.OnSellEvent -= SellResource;
    }

    private void OnInteract()
    {
        // Each interact press toggles the panel.
        _isOpened = !_isOpened;
        _uiView.CallUI(_isOpened);
    }

    public void SellResource()
    {
        _presenter.GetResource(ResourceType.Oil, out float amountOil);
        // All stored oil is sold at once: 4 oil at price 30 adds 120 money, then subtracts 4 oil
        // to leave zero.
        float oilToSell = amountOil * oilPrice;
        _presenter.AddResource(ResourceType.Money, oilToSell);
        _presenter.AddResource(ResourceType.Oil, -amountOil);
    }
}

/*
 * Registers the market and spotter pieces with the scene's Zenject container. Views come from
 * components already placed in the scene hierarchy. The movement, presenter, service and data
 * objects are created by the container, one shared instance each.
 */
using Market;
using UnityEngine;
using Zenject;

public class GrayboxInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        BindSpotter();
        Container.Bind<MarketUIView>().FromComponentInHierarchy().AsSingle();
        Container.Bind<ResourceMarketView>().FromComponentInHierarchy().AsSingle();
        // Also registered under its interfaces, so the market gets any container lifecycle calls
        // that those interfaces define.
        Container.BindInterfacesAndSelfTo<ResourceMarket>().AsSingle();
    }

    private void BindSpotter()
    {
        Container.Bind<NPCRandomMovement>().AsSingle();
        Container.BindInterfacesAndSelfTo<SpotterPresenter>().AsSingle();
        Container.Bind<SpotterService>().AsSingle();
        Container.Bind<SpotterData>().AsSingle();
        Container.Bind<SpotterTriggerBodyView>().FromComponentInHierarchy().AsSingle();
        Container.Bind<SpotterTriggerOilView>().FromComponentInHierarchy().AsSingle();
        Container.Bind<SpotterTriggerSightView>().FromComponentInHierarchy().AsSingle();
        Container.Bind<SpotterView>().FromComponentInHierarchy().AsSingle();
    }
}

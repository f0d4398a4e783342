/*
 * Binds the player, camera, interaction and resources features into the scene's Zenject container.
 * Each feature gets a presenter, service and data object, plus a view found in the scene
 * hierarchy. The installer then loads the player and layer settings, and every binding is a single
 * shared instance.
 */
using Player;
using Player.Interaction;
using UnityEngine;
using Zenject;

public class SceneInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        BindPlayer();
        BindCamera();
        BindInteraction();
        BindResources();
        BindConfigs();
    }

    private void BindPlayer()
    {
        // BindInterfacesAndSelfTo also registers the presenter under each interface it implements,
        // so container lifecycle interfaces reach it; the service and data are plain singletons
        // the container constructs.
        Container.BindInterfacesAndSelfTo<PlayerPresenter>().AsSingle();
        Container.Bind<PlayerService>().AsSingle();
        Container.Bind<PlayerData>().AsSingle();
        Container.Bind<PlayerView>().FromComponentInHierarchy().AsSingle();
    }

    private void BindCamera()
    {
        Container.BindInterfacesAndSelfTo<CameraPresenter>().AsSingle();
        Container.Bind<CameraService>().AsSingle();
        Container.Bind<CameraData>().AsSingle();
        Container.Bind<CameraView>().FromComponentInHierarchy().AsSingle();
    }

    private void BindInteraction()
    {
        Container.BindInterfacesAndSelfTo<InteractPresenter>().AsSingle();
        Container.Bind<InteractService>().AsSingle();
        Container.Bind<InteractData>().AsSingle();
        Container.Bind<InteractView>().FromComponentInHierarchy().AsSingle();
        // RaycastService is the one extra binding beyond the presenter, service, data and view
        // set.
        Container.Bind<RaycastService>().AsSingle();
    }

    private void BindResources()
    {
        Container.BindInterfacesAndSelfTo<ResourcesPresenter>().AsSingle();
        Container.Bind<ResourcesService>().AsSingle();
        Container.Bind<ResourcesData>().AsSingle();
        Container.Bind<ResourcesView>().FromComponentInHierarchy().AsSingle();
    }
    private void BindConfigs()
    {
        // Reads the same two resource files as ProjectInstaller, which gives this container its
        // own freshly deserialized instances.
        var playerConfigJson = Resources.Load<TextAsset>("Configs/player_config");
        var playerConfigData = JsonUtility.FromJson<PlayerConfig>(playerConfigJson.text);
        Container.Bind<PlayerConfig>().FromInstance(playerConfigData).AsSingle();

        var layerConfigJson = Resources.Load<TextAsset>("Configs/layer_config");
        var layerConfigData = JsonUtility.FromJson<LayerConfig>(layerConfigJson.text);
        Container.BindInterfacesAndSelfTo<LayerConfig>().FromInstance(layerConfigData).AsSingle();

    }
}

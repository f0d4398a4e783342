/*
 * Loads player, layer and spotter settings from JSON text assets under Resources/Configs and binds
 * each deserialized object as a single instance.
 */
using UnityEngine;
using Zenject;

public class ProjectInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        BindConfigs();
    }

    private void BindConfigs()
    {
        var playerConfigJson = Resources.Load<TextAsset>("Configs/player_config");
        var playerConfigData = JsonUtility.FromJson<PlayerConfig>(playerConfigJson.text);
        Container.Bind<PlayerConfig>().FromInstance(playerConfigData).AsSingle();

        var layerConfigJson = Resources.Load<TextAsset>("Configs/layer_config");
        var layerConfigData = JsonUtility.FromJson<LayerConfig>(layerConfigJson.text);
        // Binding its interfaces too lets the container call LayerConfig.Initialize, which fills
        // in the layer masks.
        Container.BindInterfacesAndSelfTo<LayerConfig>().FromInstance(layerConfigData).AsSingle();
        
        var spotterConfigJson = Resources.Load<TextAsset>("Configs/spotter_config");
        var spotterConfigData = JsonUtility.FromJson<SpotterConfig>(spotterConfigJson.text);
        Container.BindInterfacesAndSelfTo<SpotterConfig>().FromInstance(spotterConfigData).AsSingle();
    }
}

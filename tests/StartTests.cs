/*
 * Tests start-up. It checks the Zenject bindings of the project and scene contexts and the console
 * entry point. The first test loads only a ProjectContext with its installer. The second plays the
 * full scene, so the scene and project containers can be compared. The third feeds Program.Main a
 * script through standard input.
 */
using System;
using System.IO;
using Player.Interaction;
using UnityEngine;
using Xunit;
using Zenject;
using static Game;

public class StartTests
{
    [Fact]
    public void ProjectContextBindsTheShippedConfigs()
    {
        Host.Load(() =>
        {
            var go = new GameObject("ProjectContext");
            go.AddComponent<ProjectContext>().Installers.Add(go.AddComponent<ProjectInstaller>());
        });
        var container = ProjectContext.Instance.Container;
        var player = container.Resolve<PlayerConfig>();
        // These are the shipped PlayerConfig values: speed, jump force, gravity, clamp angle,
        // sensitivity and interact ray distance.
        Assert.Equal((10f, 5f, -9.81f, 80f, 50f, 4f),
            (player.Speed, player.JumpForce, player.Gravity, player.ClampAngle, player.Sensitivity, player.InteractRayDistance));
        var layers = container.Resolve<LayerConfig>();
        // The same LayerConfig instance answers both the class and the interface.
        Assert.Same(layers, container.Resolve<Config.ILayerConfig>());
        // The layer masks are single bits: dirt 6, resource containers 9, interactables 7 and
        // tools 8.
        Assert.Equal((1 << 6, 1 << 9, 1 << 7, 1 << 8),
            ((int)layers.DirtLayer, (int)layers.ResourceContainerLayer, (int)layers.InteractableLayer, (int)layers.ToolLayer));
        Assert.Equal(4f, container.Resolve<SpotterConfig>().SpotTime);
    }

    [Fact]
    public void SceneBindingsComeBeforeTheProjectsAndViewsComeFromTheScene()
    {
        Play();
        var scene = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
        var project = ProjectContext.Instance.Container;
        // The scene binds its own PlayerConfig, which wins over the project's. SpotterConfig comes
        // only from the project, so both resolve the same instance.
        Assert.NotSame(project.Resolve<PlayerConfig>(), scene.Resolve<PlayerConfig>());
        Assert.Same(project.Resolve<SpotterConfig>(), scene.Resolve<SpotterConfig>());
        // The view is the component already on PlayerCamera, not a new instance.
        Assert.Same(Get<InteractView>("PlayerCamera"), scene.Resolve<InteractView>());
        Assert.Contains(scene.Resolve<InteractPresenter>(), scene.ResolveLocal<IFixedTickable>());
        // Presenters exist only in the scene container, so the project container cannot resolve
        // them.
        Assert.Throws<ZenjectException>(() => project.Resolve<PlayerPresenter>());
    }

    [Fact]
    public void TheStartRunsOnEmptyInputAndOnAScript()
    {
        foreach (var script in new[] { "", "Vertical=1 x3\nJump\nMouseX=5 @10,10\nshow Player\nclick Sell\n" })
        {
            var stdin = Console.In;
            // Standard input is swapped for the script and restored in the finally block, so later
            // reads see the real input even if Main throws.
            Console.SetIn(new StringReader(script));
            string output;
            try { output = Capture(Program.Main); }
            finally { Console.SetIn(stdin); }
            Assert.DoesNotContain("Error", output);
            // An empty script must lock no cursor and show nothing. A non-empty one must do both.
            Assert.Equal(script != "", output.Contains("[cursor] Locked"));
            Assert.Equal(script != "", output.Contains("[show] Player active=True"));
        }
    }
}

// Stand-in for the rest of UnityEngine that the scripts call: Camera, Debug, LayerMask, Resources,
// TextAsset, JsonUtility, CanvasGroup and the inspector attributes.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>A 60-degree perspective camera on a 1920 x 1080 screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Host.Find<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        private float Scale => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) / (Screen.height / 2f);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x / (local.z * Scale), Screen.height / 2f + local.y / (local.z * Scale), local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * Local(position) * position.z;

        public Ray ScreenPointToRay(Vector3 position) => new(transform.position, transform.rotation * Local(position));

        private Vector3 Local(Vector3 screen) =>
            new((screen.x - Screen.width / 2f) * Scale, (screen.y - Screen.height / 2f) * Scale, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Layer names come from the project's layer settings (ProjectSettings/TagManager.json).</summary>
    public struct LayerMask
    {
        private static string[] _layers;
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };

        public static int NameToLayer(string layerName)
        {
            _layers ??= JsonSerializer.Deserialize<string[]>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.json")));
            return Array.IndexOf(_layers, layerName);
        }

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads the files shipped under Resources/ next to the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return typeof(T) == typeof(TextAsset) && File.Exists(file)
                ? (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) }
                : null;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

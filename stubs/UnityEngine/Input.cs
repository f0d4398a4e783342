// Stand-in for Unity's Input, Cursor and Time. The host sets what is held each frame; a name held now and
// not in the frame before is down, one held before and not now is up.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape, Alpha1, Alpha2, Alpha3, Alpha4, Mouse0 }

    public enum CursorLockMode { None, Locked }

    public static class Input
    {
        private static HashSet<string> _held = new(), _before = new();
        private static Dictionary<string, float> _axes = new();

        public static Vector3 mousePosition { get; private set; }

        internal static void Reset()
        {
            _held = new HashSet<string>();
            _before = new HashSet<string>();
            _axes = new Dictionary<string, float>();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }

        /// <summary>Stand-in only: the buttons, keys and axes held in the next frame, and the cursor.</summary>
        public static void SetFrame(IEnumerable<string> held, IDictionary<string, float> axes, Vector3? cursor)
        {
            _before = _held;
            _held = new HashSet<string>(held);
            _axes = new Dictionary<string, float>(axes);
            if (cursor is Vector3 position) mousePosition = position;
        }

        public static float GetAxis(string axisName) => _axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetButton(string name) => _held.Contains(name);
        public static bool GetButtonDown(string name) => _held.Contains(name) && !_before.Contains(name);
        public static bool GetButtonUp(string name) => !_held.Contains(name) && _before.Contains(name);

        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());

        public static bool GetMouseButton(int button) => GetButton("Mouse" + button);
        public static bool GetMouseButtonDown(int button) => GetButtonDown("Mouse" + button);
        public static bool GetMouseButtonUp(int button) => GetButtonUp("Mouse" + button);
    }

    public static class Screen
    {
        public const int width = 1920;
        public const int height = 1080;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }
}

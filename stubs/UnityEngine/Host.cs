// Stand-in for the Unity engine's host side: the loaded scene's objects and the player loop that sends
// Awake, Start, FixedUpdate, the physics step, mouse events and Update, one frame per call to Frame.
// It is not a Unity class; the start and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<GameObject> Objects = new();
        private static readonly List<Object> PendingDestroy = new();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new();
        private static bool _loading;
        private static Collider _mouseTarget;

        /// <summary>Forgets the scene and all per-run state, then builds a new scene: objects made by build are
        /// awoken only after build returns, in the order they were made, as a loaded scene is.</summary>
        public static void Load(Action build)
        {
            Objects.Clear();
            PendingDestroy.Clear();
            Physics.Reset();
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            _mouseTarget = null;
            _loading = true;
            try { build(); }
            finally { _loading = false; }
            foreach (var go in SceneObjects.ToList())
                Activated(go);
        }

        /// <summary>The active camera the player sees through, the one mouse events go through.</summary>
        public static Camera CameraInUse => Find<Camera>(false).FirstOrDefault(c => c.enabled);

        public static IEnumerable<GameObject> SceneObjects => Objects.Where(o => o.inScene && !o.destroyed);

        public static void Frame()
        {
            foreach (var b in Live())
                if (b.awoken && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in Live()) Send(b, "FixedUpdate");
            Physics.Step(Time.fixedDeltaTime);
            MouseEvents();
            foreach (var b in Live()) Send(b, "Update");
            foreach (var obj in PendingDestroy.ToList()) Remove(obj);
            PendingDestroy.Clear();
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static IEnumerable<T> Find<T>(bool includeInactive) => SceneObjects
            .Where(o => includeInactive || o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Enabled behaviours on active objects, in the order the objects were made.</summary>
        private static List<Behaviour> Live() => SceneObjects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();

        /// <summary>Awakes the components of an object that became active, and of its active children.</summary>
        internal static void Activated(GameObject go)
        {
            if (_loading || !go.activeInHierarchy) return;
            foreach (var component in go.components.ToList()) Awake(component);
            foreach (var child in go.transform.children.ToList()) Activated(child.gameObject);
        }

        internal static void Awake(Component component)
        {
            if (_loading || component is not Behaviour b || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) PendingDestroy.Add(obj);
        }

        private static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (var component in go.components) component.destroyed = true;
                foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
                go.transform.SetParent(null);
                Objects.Remove(go);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
        }

        /// <summary>Sends a message to one component, as Unity calls its script methods by name.</summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            var type = target.GetType();
            if (!Messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.DeclaredOnly);
                Messages[(type, message)] = method;
            }
            if (method == null || target.destroyed) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a script and goes on with the frame.
                Debug.LogError($"{e.InnerException?.GetType().Name}: {e.InnerException?.Message} ({type.Name}.{message})");
                if (ThrowScriptErrors) throw e.InnerException!;
            }
        }

        /// <summary>Tests set this so that an exception in a script fails them.</summary>
        public static bool ThrowScriptErrors;

        internal static void SendToObject(GameObject go, string message, object argument, bool enabledOnly)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
                if (!enabledOnly || b.enabled)
                    Send(b, message, argument);
        }

        /// <summary>OnMouseDown, OnMouseDrag and OnMouseUp go to the collider under the cursor, as seen by the
        /// camera in use.</summary>
        private static void MouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var camera = CameraInUse;
                _mouseTarget = camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out var hit)
                    ? hit.collider
                    : null;
                if (_mouseTarget != null) SendToObject(_mouseTarget.gameObject, "OnMouseDown", null, true);
            }
            else if (Input.GetMouseButton(0) && _mouseTarget != null)
                SendToObject(_mouseTarget.gameObject, "OnMouseDrag", null, true);
            else if (Input.GetMouseButtonUp(0) && _mouseTarget != null)
            {
                SendToObject(_mouseTarget.gameObject, "OnMouseUp", null, true);
                _mouseTarget = null;
            }
        }
    }
}

// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject. Only the members the scripts call, behaving as Unity documents them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object equals null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity's ToString gives the name followed by the type in parentheses, but this stub gives
        /// the bare name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object => Host.Find<T>(false).FirstOrDefault();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();

        /// <summary>Copies the original's object with its components and children under parent, keeping the
        /// local position, and points references inside the copy at the copied objects.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null);

        /// <summary>As above, with the copy placed at position and rotation in the world.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Copy(original, parent, t => (t.position, t.rotation) = (position, rotation));

        private static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            // The copy takes every instance field, including private fields Unity would not
            // serialize, and it shares lists and other non-Object reference values with the
            // original. Unity copies only serialized fields and gives the copy its own copies of
            // serialized data.
            foreach (var (from, to) in map.Where(p => p.Key is Component && p.Key is not Transform))
                foreach (var field in Serializer.Fields((Component)from))
                {
                    var value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                }
            copy.transform.SetParent(parent, false);
            place?.Invoke(copy.transform);
            Host.Activated(copy);
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, activeSelfField = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(x => x is not Transform))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children.ToList())
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool activeSelfField = true;
        internal bool inScene = true;

        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.Register(this);
        }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Deactivating sends nothing to the components here, whereas Unity calls OnDisable on
            // the active, enabled behaviours.
            if (activeSelfField == value) return;
            activeSelfField = value;
            if (value) Host.Activated(this);
        }

        /// <summary>Stand-in only: takes the object out of the scene, as a prefab asset is.</summary>
        public GameObject AsPrefab()
        {
            inScene = false;
            return this;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Serializer.Fill(component);
            if (activeInHierarchy) Host.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public bool CompareTag(string value) => tag == value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public bool CompareTag(string value) => gameObject.CompareTag(value);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) return;
                found.AddRange(t.gameObject.components.OfType<T>());
                foreach (var child in t.children) Walk(child);
            }
            Walk(transform);
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public sealed class Coroutine
    {
    }

    /// <summary>What Unity's serializer leaves in a component loaded from a scene: null arrays made empty, and
    /// null UnityEvent and [Serializable] class fields created.</summary>
    internal static class Serializer
    {
        /// <summary>The instance fields a component's own classes declare, below Component.</summary>
        public static IEnumerable<FieldInfo> Fields(Component component)
        {
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                     BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }

        public static void Fill(Component component)
        {
            foreach (var field in Fields(component))
            {
                if (field.GetValue(component) != null) continue;
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                var fieldType = field.FieldType;
                if (fieldType.IsArray)
                    field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                else if (typeof(Events.UnityEvent).IsAssignableFrom(fieldType) ||
                         (fieldType.IsClass && fieldType.IsSerializable && fieldType != typeof(string) &&
                          !typeof(Object).IsAssignableFrom(fieldType) && !typeof(Delegate).IsAssignableFrom(fieldType)))
                    field.SetValue(component, Activator.CreateInstance(fieldType, true));
            }
        }
    }
}

// A small working replacement for Zenject, written from the scripts' calls: containers with a parent,
// Bind / BindInterfacesAndSelfTo with FromInstance, FromComponentInHierarchy and AsSingle, constructor and
// [Inject] method injection, InstantiatePrefab, and the contexts that run installers and drive IInitializable,
// ITickable, IFixedTickable and IDisposable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Provides dependency injection for the scripts. Contexts run their installers to fill a
    /// container whose parent is the project context's. A binding is resolved from the container's
    /// own bindings first, then from the parent's. A binding builds its instance from the
    /// constructor marked [Inject], or else the one with the most parameters, then calls the
    /// [Inject] methods. Contexts call Initialize, then forward Update and FixedUpdate to the bound
    /// tickables.
    /// </summary>
    public interface IInitializable { void Initialize(); }
    public interface ITickable { void Tick(); }
    public interface IFixedTickable { void FixedTick(); }

    /// <summary>
    /// This attribute is limited to constructors and methods, so fields and properties are never
    /// injected here, unlike Zenject, whose [Inject] also marks fields, properties and parameters
    /// for injection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    public class DiContainer
    {
        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new();

        public DiContainer(DiContainer parent = null) => _parent = parent;

        public Binding Bind<T>() => Add(typeof(T), new[] { typeof(T) });

        public Binding BindInterfacesAndSelfTo<T>() => Add(typeof(T), typeof(T).GetInterfaces().Prepend(typeof(T)).ToArray());

        private Binding Add(Type concrete, Type[] contracts)
        {
            var binding = new Binding(this, concrete, contracts);
            _bindings.Add(binding);
            return binding;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>This container's own binding comes first, then the parent's.</summary>
        public object Resolve(Type type)
        {
            if (type == typeof(DiContainer)) return this;
            // When several bindings match, the last one wins here, unlike Zenject, which throws a
            // ZenjectException when a single resolve finds more than one match.
            var binding = _bindings.LastOrDefault(b => b.Contracts.Contains(type));
            if (binding != null) return binding.Get();
            return _parent != null ? _parent.Resolve(type) : throw new ZenjectException($"Unable to resolve '{type.Name}'");
        }

        /// <summary>The instances of this container's own bindings to T, in binding order.</summary>
        public List<T> ResolveLocal<T>() => _bindings.Where(b => b.Contracts.Contains(typeof(T))).Select(b => (T)b.Get()).ToList();

        internal object Instantiate(Type type)
        {
            var constructors = type.GetConstructors();
            var constructor = constructors.FirstOrDefault(c => c.GetCustomAttribute<InjectAttribute>() != null) ??
                              constructors.OrderByDescending(c => c.GetParameters().Length).First();
            var instance = constructor.Invoke(Arguments(constructor));
            Inject(instance);
            return instance;
        }

        /// <summary>Copies the prefab at position and rotation, and injects every MonoBehaviour of the copy.</summary>
        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            var copy = UnityEngine.Object.Instantiate((GameObject)prefab, position, rotation, parentTransform);
            foreach (var behaviour in copy.transform.GetComponentsInChildren<MonoBehaviour>(true)) Inject(behaviour);
            return copy;
        }

        /// <summary>Calls every [Inject] method of the object, base classes first.</summary>
        public void Inject(object instance)
        {
            var types = new List<Type>();
            for (var t = instance.GetType(); t != null; t = t.BaseType) types.Insert(0, t);
            foreach (var method in types.SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Public |
                                                                      BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
                if (method.GetCustomAttribute<InjectAttribute>() != null)
                    method.Invoke(instance, Arguments(method));
        }

        private object[] Arguments(MethodBase method) => method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
    }

    public class Binding
    {
        private readonly DiContainer _container;
        private readonly Type _concrete;
        private Func<object> _create;
        private bool _single;
        private object _instance;

        internal Type[] Contracts { get; }

        internal Binding(DiContainer container, Type concrete, Type[] contracts)
        {
            _container = container;
            _concrete = concrete;
            Contracts = contracts;
            _create = () => _container.Instantiate(_concrete);
        }

        public Binding FromInstance(object instance)
        {
            _create = () => instance;
            return this;
        }

        /// <summary>The first such component in the scene, active or not.</summary>
        public Binding FromComponentInHierarchy()
        {
            _create = () => Host.SceneObjects.SelectMany(o => o.components)
                                .FirstOrDefault(_concrete.IsInstanceOfType) ??
                            throw new ZenjectException($"No {_concrete.Name} in the scene");
            return this;
        }

        public Binding AsSingle()
        {
            _single = true;
            return this;
        }

        internal object Get()
        {
            if (_instance != null) return _instance;
            var instance = _create();
            if (_single) _instance = instance;
            return instance;
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }

        public virtual void InstallBindings()
        {
        }
    }

    /// <summary>Runs its installers on a container whose parent is the parent context's.</summary>
    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new();
        public DiContainer Container { get; private set; }

        private List<ITickable> _tickables = new();
        private List<IFixedTickable> _fixedTickables = new();

        protected void Install(DiContainer parent)
        {
            Container = new DiContainer(parent);
            foreach (var installer in Installers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
        }

        protected void InitializeAll()
        {
            foreach (var initializable in Container.ResolveLocal<IInitializable>()) initializable.Initialize();
            _tickables = Container.ResolveLocal<ITickable>();
            _fixedTickables = Container.ResolveLocal<IFixedTickable>();
        }

        private void Update() => _tickables.ForEach(t => t.Tick());
        private void FixedUpdate() => _fixedTickables.ForEach(t => t.FixedTick());

        public void Dispose() => Container.ResolveLocal<IDisposable>().ForEach(d => d.Dispose());
    }

    /// <summary>The project-wide context: installs and initializes at Awake.</summary>
    public class ProjectContext : Context
    {
        public static ProjectContext Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            Install(null);
            InitializeAll();
        }
    }

    /// <summary>The scene's context: installs at Awake under the project context and injects every
    /// MonoBehaviour of the scene before their own Awake, then initializes at Start.</summary>
    public class SceneContext : Context
    {
        private void Awake()
        {
            Install(ProjectContext.Instance?.Container);
            foreach (var behaviour in Host.SceneObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (behaviour is not Context && behaviour is not MonoInstaller)
                    Container.Inject(behaviour);
        }

        private void Start() => InitializeAll();
    }
}

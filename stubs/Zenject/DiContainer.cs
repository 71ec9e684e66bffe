// Stand-in for Zenject (dependency injection for Unity): the container with its bindings,
// constructor injection, [Inject] on fields, properties and methods, and prefab instantiation
// that fills the copy's injections before its Awake and OnEnable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class InjectAttribute : Attribute
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly Dictionary<Type, Func<object>> _bindings = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        private readonly HashSet<object> _injected = new HashSet<object>(ReferenceEqualityComparer.Instance);
        private readonly List<Type> _creating = new List<Type>();

        public DiContainer()
        {
            Bind<DiContainer>().FromInstance(this);
        }

        public ConcreteBinder<TContract> Bind<TContract>()
        {
            if (_bindings.ContainsKey(typeof(TContract)))
                throw new ZenjectException($"'{typeof(TContract)}' is already bound in the container.");
            var binder = new ConcreteBinder<TContract>();
            _bindings[typeof(TContract)] = () => Provide(binder);
            return binder;
        }

        private object Provide<TContract>(ConcreteBinder<TContract> b)
        {
            if (b.m_Find != null)
            {
                // Made or found once, on first use, and kept.
                b.m_Instance = b.m_Find(this);
                b.m_HasInstance = true;
                b.m_Find = null;
                return b.m_Instance;
            }
            if (b.m_HasInstance)
            {
                // An instance given to the container gets its own injections once, on first use.
                if (b.m_Instance != null && _injected.Add(b.m_Instance)) Inject(b.m_Instance);
                return b.m_Instance;
            }
            if (!b.m_Single) return Create(b.m_Concrete, null, false);
            return _singles.TryGetValue(b.m_Concrete, out var single) ? single : Create(b.m_Concrete, null, true);
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (_bindings.TryGetValue(type, out var provide)) return provide();
            throw new ZenjectException($"Unable to resolve '{type}': nothing is bound to it in the container.");
        }

        public T Instantiate<T>() => (T)Create(typeof(T), null, false);

        public T Instantiate<T>(IEnumerable<object> extraArgs) => (T)Create(typeof(T), extraArgs, false);

        /// <summary>Calls the [Inject] constructor, else the public one with the most parameters,
        /// then fills the [Inject] members. Extra arguments are used by type before the container.</summary>
        private object Create(Type type, IEnumerable<object> extraArgs, bool single)
        {
            if (type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type))
                throw new ZenjectException($"Cannot instantiate '{type}': an abstract type, an interface or an engine object needs FromInstance or a prefab.");
            if (_creating.Contains(type))
                throw new ZenjectException("Circular dependency: " + string.Join(" -> ", _creating.Append(type).Select(t => t.Name)));
            var extras = extraArgs?.ToList() ?? new List<object>();
            _creating.Add(type);
            try
            {
                var ctor = type.GetConstructors().OrderByDescending(c => c.IsDefined(typeof(InjectAttribute)))
                               .ThenByDescending(c => c.GetParameters().Length).FirstOrDefault()
                           ?? throw new ZenjectException($"'{type}' has no public constructor.");
                var obj = ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, Arguments(ctor, extras), null);
                if (single)
                {
                    // Stored before its members are filled, so singles may refer to each other by [Inject] members.
                    _singles[type] = obj;
                    _creating.Remove(type);
                }
                Inject(obj, extras);
                return obj;
            }
            finally
            {
                _creating.Remove(type);
            }
        }

        private object[] Arguments(MethodBase method, List<object> extras) =>
            method.GetParameters().Select(p => Value(p.ParameterType, extras)).ToArray();

        private object Value(Type type, List<object> extras)
        {
            var extra = extras.FirstOrDefault(type.IsInstanceOfType);
            if (extra == null) return Resolve(type);
            extras.Remove(extra);
            return extra;
        }

        /// <summary>Fills the [Inject] fields, properties and methods of an object, of any
        /// visibility, those of its base classes first.</summary>
        public void Inject(object injectable) => Inject(injectable, new List<object>());

        private void Inject(object obj, List<object> extras)
        {
            var types = new List<Type>();
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType) types.Insert(0, t);
            foreach (var t in types)
            {
                foreach (var f in t.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute))))
                    f.SetValue(obj, Value(f.FieldType, extras));
                foreach (var p in t.GetProperties(Members).Where(p => p.IsDefined(typeof(InjectAttribute))))
                {
                    var value = Value(p.PropertyType, extras);
                    if (p.SetMethod != null) p.SetValue(obj, value);
                    else t.GetField($"<{p.Name}>k__BackingField", Members)?.SetValue(obj, value);
                }
            }
            foreach (var m in types.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(InjectAttribute))))
                m.Invoke(obj, BindingFlags.DoNotWrapExceptions, null, Arguments(m, extras), null);
        }

        /// <summary>Copies a prefab under the parent; its MonoBehaviours (inactive ones too) are
        /// injected before they get Awake and OnEnable.</summary>
        public GameObject InstantiatePrefab(Object prefab, Transform parent)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject
                         ?? throw new ZenjectException("InstantiatePrefab needs a GameObject or a component of one.");
            var wasActive = source.m_ActiveSelf;
            GameObject copy;
            source.m_ActiveSelf = false;
            try
            {
                copy = Object.Instantiate(source, parent);
            }
            finally
            {
                source.m_ActiveSelf = wasActive;
            }
            foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true)) Inject(behaviour);
            if (wasActive) copy.SetActive(true);
            return copy;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parent)
        {
            var copy = InstantiatePrefab(prefab, parent);
            var component = copy.GetComponentInChildren<T>(true);
            if (component == null) throw new ZenjectException($"The prefab '{prefab.name}' has no {typeof(T).Name}.");
            return component;
        }
    }

    /// <summary>How a bound contract is made: To a concrete type (the contract itself by default)
    /// or FromInstance; AsSingle shares one instance per concrete type, else a new one is made each time.</summary>
    public class ConcreteBinder<TContract>
    {
        internal Type m_Concrete = typeof(TContract);
        internal object m_Instance;
        internal bool m_HasInstance;
        internal bool m_Single;
        internal Func<DiContainer, object> m_Find;

        public ConcreteBinder<TContract> To<TConcrete>() where TConcrete : TContract
        {
            m_Concrete = typeof(TConcrete);
            return this;
        }

        public ConcreteBinder<TContract> FromInstance(TContract instance)
        {
            m_Instance = instance;
            m_HasInstance = true;
            return this;
        }

        /// <summary>The first such component in the scene, found when first resolved.</summary>
        public ConcreteBinder<TContract> FromComponentInHierarchy()
        {
            m_Find = container =>
            {
                var found = Object.FindObjectsOfType<Component>().OfType<TContract>().FirstOrDefault();
                if (found == null) throw new ZenjectException($"No {typeof(TContract).Name} in the scene.");
                container.Inject(found);
                return found;
            };
            return this;
        }

        /// <summary>A copy of the prefab at the resource path, made (and injected) when first resolved.</summary>
        public ConcreteBinder<TContract> FromComponentInNewPrefabResource(string resourcePath)
        {
            m_Find = container => container.InstantiatePrefabForComponent<TContract>(
                Resources.Load<GameObject>(resourcePath) ?? throw new ZenjectException($"No prefab at '{resourcePath}'."), null);
            return this;
        }

        public ConcreteBinder<TContract> AsSingle()
        {
            m_Single = true;
            return this;
        }
    }
}

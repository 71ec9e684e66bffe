// Stand-in for the Unity engine's GameObject: name, tag, layer, active state, its Transform and
// components. AddComponent sends Awake, then OnEnable when the object is active.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal string m_Scene = UnityEngine.SceneManagement.SceneManager.s_Active;
        public UnityEngine.SceneManagement.Scene scene => new UnityEngine.SceneManagement.Scene(m_Scene);

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_IsAsset = Host.LoadingAsset;
            var t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            transform = t;
            Host.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a script sets a tag that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy =>
            m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = Host.ActiveStates(this);
            m_ActiveSelf = value;
            Host.ActivationChanged(before);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            if (component is Transform newTransform)
            {
                // A transform of another kind (a RectTransform) takes the place of the plain one.
                transform.CopyTo(newTransform);
                newTransform.m_GameObject = this;
                m_Components[m_Components.IndexOf(transform)] = newTransform;
                transform = newTransform;
                return newTransform;
            }
            component.m_GameObject = this;
            m_Components.Add(component);
            Host.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.m_Components.OfType<T>());
            foreach (var child in go.transform.m_Children) Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }
}

// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (with coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableSent;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public override string name
        {
            get => m_GameObject.name;
            set => m_GameObject.name = value;
        }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy) Host.SetEnabledState(this, value);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_Awoken && !m_Destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield, then on the engine's frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Host.StartCoroutine(this, routine);
        }

        /// <summary>
        /// This overload and the next one stop a matching coroutine no matter which behaviour
        /// started it, whereas Unity's StopCoroutine acts only on coroutines that this behaviour
        /// started.
        /// </summary>
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(c => c.m_Routine == routine);
        public void StopAllCoroutines() => Host.StopCoroutines(c => c.m_Owner == this);
    }
}

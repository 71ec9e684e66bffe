// Stand-in only: the Unity engine's player loop, played by tests and the example. It is not an
// engine type. Host.Step runs one frame: fixed steps (FixedUpdate, physics), Update, coroutines,
// tweens and timers, LateUpdate, trigger checks, end-of-frame coroutines and destruction. It also
// holds the input that the player would give (keys, mouse buttons, mouse position, clicks) and
// the settings of the run (resources folder, data folder, editor flag).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<(float time, Object obj)> s_Timed = new List<(float, Object)>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int s_AssetDepth;
        private static bool s_InFrame;
        private static float s_FixedAccumulator;

        /// <summary>Lines the game logged, errors included, in order.</summary>
        public static readonly List<string> Logged = new List<string>();

        /// <summary>Exceptions thrown by the game's messages and coroutines (logged, as the engine does).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Whether the game asked to quit (Application.Quit).</summary>
        public static bool QuitRequested;

        /// <summary>Loads a scene by name in place of the loaded ones.</summary>
        public static void LoadScene(string sceneName) => UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);

        /// <summary>The scenes of the build settings, in order: a scene's buildIndex is its place here
        /// (-1 when it is not in the build).</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        /// <summary>Addresses that Application.OpenURL was asked to open.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>The folder that Resources.Load reads; by default Resources beside the program.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Other stand-ins' per-frame work (tweens, timers), run after Update and before the
        /// coroutines, as those libraries' dispatchers run in the engine's Update.</summary>
        internal static event Action OnFrame;

        /// <summary>Other stand-ins' state to clear when the host starts afresh.</summary>
        internal static event Action OnReset;

        internal static bool LoadingAsset => s_AssetDepth > 0;

        public static bool IsEditor
        {
            set => Application.isEditor = value;
        }

        public static string PersistentDataPath
        {
            set
            {
                Application.s_PersistentDataPath = value;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>Clears the scene, time, input and every cache, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects) go.m_Destroyed = true;
            foreach (var c in s_Components) c.m_Destroyed = true;
            s_Objects.Clear();
            s_Components.Clear();
            BuildScenes.Clear();
            s_Coroutines.Clear();
            s_Timed.Clear();
            s_PendingDestroy.Clear();
            s_FixedAccumulator = 0f;
            s_InFrame = false;
            Logged.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Physics2D.Reset();
            UnityEngine.SceneManagement.SceneManager.Reset();
            QuitRequested = false;
            Resources.Reset();
            PlayerPrefs.Unload();
            OnReset?.Invoke();
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            s_InFrame = true;
            Time.BeginFrame(dt);
            Input.BeginFrame();
            RunStarts();
            s_FixedAccumulator += Math.Min(Time.deltaTime, Time.maximumDeltaTime);
            var frameDelta = Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                RunCoroutines(Coroutine.Phase.Fixed);
            }
            Time.deltaTime = frameDelta;
            RunStarts();
            Broadcast("Update");
            OnFrame?.Invoke();
            RunCoroutines(Coroutine.Phase.Update);
            foreach (var timed in s_Timed.Where(t => t.time <= Time.time).ToList())
            {
                s_Timed.Remove(timed);
                DestroyNow(timed.obj);
            }
            Broadcast("LateUpdate");
            // Trigger checks run once per frame here, after LateUpdate, whereas Unity's physics
            // sends trigger messages within each fixed step, right after the simulation.
            Physics2D.CheckTriggers();
            RunCoroutines(Coroutine.Phase.EndOfFrame);
            s_InFrame = false;
            // Objects queued for destruction during the frame go only after the end-of-frame
            // coroutines here; Unity finishes such destruction before rendering, so before
            // WaitForEndOfFrame resumes.
            foreach (var obj in s_PendingDestroy.ToList()) DestroyNow(obj);
            s_PendingDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (var t = 0f; t < seconds - 1e-5f; t += dt) Step(dt);
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void ReleaseKey(KeyCode key) => Input.Release(key);
        public static void PressMouseButton(int button) => Input.Press(KeyCode.Mouse0 + button);
        public static void ReleaseMouseButton(int button) => Input.Release(KeyCode.Mouse0 + button);
        public static void MoveMouse(Vector3 screenPosition) => Input.mousePosition = screenPosition;

        /// <summary>A left click on an object, as the event system sends it: to the first object up
        /// from it that handles clicks.</summary>
        public static void Click(GameObject target) =>
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(PointerData(target)), true);

        /// <summary>The pointer moving onto an object.</summary>
        public static void PointerEnter(GameObject target) =>
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(PointerData(target)), true);

        private static PointerEventData PointerData(GameObject target) =>
            new PointerEventData(EventSystem.current) { pointerPress = target, position = Input.mousePosition };

        /// <summary>Sends an event to the handlers on an active object, or (bubbling) on the first
        /// object up from it that has any.</summary>
        internal static void Send<THandler>(GameObject target, Action<THandler> send, bool bubble)
        {
            if (!target || !target.activeInHierarchy) return;
            for (var t = target.transform; t != null; t = bubble ? t.parent : null)
            {
                var handlers = t.gameObject.GetComponents<THandler>()
                    .Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (var handler in handlers) Call(() => send(handler));
                return;
            }
        }

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset) s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(o => !o.m_Destroyed).ToList();

        internal static IEnumerable<T> SceneComponents<T>() => s_Components.Where(c => !c.m_Destroyed).OfType<T>().ToList();

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.m_IsAsset) return;
            s_Components.Add(c);
            if (c.gameObject.activeInHierarchy) AwakeAndEnable(c);
        }

        private static void AwakeAndEnable(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                SendMessage(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy) SetEnabledState(b, true);
        }

        internal static void SetEnabledState(Behaviour b, bool enabled)
        {
            if (b.m_EnableSent == enabled) return;
            b.m_EnableSent = enabled;
            SendMessage(b, enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>The objects of a tree with whether each is active now, to compare after a change.</summary>
        internal static List<(GameObject go, bool active)> ActiveStates(GameObject root)
        {
            var states = new List<(GameObject, bool)>();
            foreach (var go in Tree(root)) states.Add((go, go.activeInHierarchy));
            return states;
        }

        internal static void ActivationChanged(List<(GameObject go, bool active)> before)
        {
            foreach (var (go, wasActive) in before)
            {
                if (go.m_IsAsset || go.m_Destroyed || go.activeInHierarchy == wasActive) continue;
                if (go.activeInHierarchy)
                {
                    foreach (var c in go.m_Components.ToList()) AwakeAndEnable(c);
                }
                else
                {
                    foreach (var b in go.m_Components.OfType<Behaviour>().ToList()) SetEnabledState(b, false);
                    StopCoroutines(c => c.m_Owner.gameObject == go);
                }
            }
        }

        private static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.m_Children.ToList())
            foreach (var go in Tree(child.gameObject))
                yield return go;
        }

        internal static Object Clone(Object original, Transform parent, bool setPose, (Vector3 position, Quaternion rotation)? pose)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) ScriptableObject.SendCreated(copy);
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root;
            s_AssetDepth++;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                s_AssetDepth--;
            }

            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.m_Parent = parent;
                parent.m_Children.Add(root.transform);
            }
            if (setPose)
            {
                root.transform.position = pose.Value.position;
                root.transform.rotation = pose.Value.rotation;
            }
            var isAsset = parent != null && parent.gameObject.m_IsAsset;
            var tree = Tree(root).ToList();
            foreach (var go in tree)
            {
                go.m_IsAsset = isAsset;
                Register(go);
                if (!isAsset) s_Components.AddRange(go.m_Components);
            }
            foreach (var go in tree.Where(g => !isAsset && g.activeInHierarchy))
            foreach (var c in go.m_Components.ToList())
                AwakeAndEnable(c);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform.GetType() != typeof(Transform)) copy.AddComponent(source.transform.GetType());
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.m_Components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.m_GameObject = copy;
                copy.m_Components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.m_Children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj) return;
            // When no frame is running, a Destroy with no delay takes effect at once, whereas
            // Unity always defers Destroy until after the current update loop.
            if (delay > 0f) s_Timed.Add((Time.time + delay, obj));
            else if (s_InFrame) s_PendingDestroy.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToList();
                foreach (var g in tree.Where(g => g.activeInHierarchy))
                foreach (var b in g.m_Components.OfType<Behaviour>())
                    SetEnabledState(b, false);
                foreach (var g in tree)
                {
                    foreach (var c in g.m_Components.Where(c => c.m_Awoken)) SendMessage(c, "OnDestroy");
                    foreach (var c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
                StopCoroutines(c => c.m_Owner.m_Destroyed);
                s_Components.RemoveAll(c => c.m_Destroyed);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
            }
            else if (obj is Component component)
            {
                if (component is Transform) throw new InvalidOperationException("Destroying the transform component is not permitted.");
                if (component is Behaviour b) SetEnabledState(b, false);
                if (component.m_Awoken) SendMessage(component, "OnDestroy");
                component.m_Destroyed = true;
                component.gameObject.m_Components.Remove(component);
                s_Components.Remove(component);
                StopCoroutines(c => c.m_Owner == component);
            }
            else
            {
                if (obj is ScriptableObject) SendMessage(obj, "OnDestroy");
                obj.m_Destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in s_Coroutines.Where(c => which(c)).ToList())
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.m_Done)
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
                return;
            }
            c.m_Wait = c.m_Routine.Current;
            c.m_Frame = Time.frameCount;
            c.m_WaitStart = Time.time;
            c.m_WaitStartUnscaled = Time.unscaledTime;
            if (c.m_Wait is IEnumerator nested && !(nested is CustomYieldInstruction)) c.m_Wait = StartCoroutine(c.m_Owner, nested);
        }

        private static void RunCoroutines(Coroutine.Phase phase)
        {
            foreach (var c in s_Coroutines.ToList())
                if (!c.m_Done && c.IsReady(phase))
                    Advance(c);
        }

        private static void RunStarts()
        {
            foreach (var b in s_Components.OfType<Behaviour>().ToList())
            {
                if (b.m_Started || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                if (SendMessage(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var c in s_Components.ToList())
                if (c is Behaviour b && b.m_Started && b.isActiveAndEnabled)
                    SendMessage(c, message);
        }

        /// <summary>Calls a message method by name on the object's class or its bases, any visibility.</summary>
        internal static object SendMessage(object target, string message, params object[] args)
        {
            var method = FindMessage(target.GetType(), message);
            if (method == null) return null;
            object result = null;
            Call(() => result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
            return result;
        }

        internal static MethodInfo FindMessage(Type type, string message)
        {
            if (s_Messages.TryGetValue((type, message), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message);
            return s_Messages[(type, message)] = found;
        }

        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

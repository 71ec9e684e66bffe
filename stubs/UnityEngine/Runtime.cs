// Stand-in for the Unity engine's runtime services: Time, Input and KeyCode, Application,
// Debug and Random (Screen is in Screen.cs). Their state is driven by UnityEngine.Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Here this advances only with frames and equals unscaledTime, whereas Unity measures real
        /// elapsed time regardless of frames.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // BeginFrame applies no limit of maximumDeltaTime to deltaTime, whereas Unity caps
            // deltaTime at that value.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode
    {
        Tab = 9,
        Escape = 27,
        Space = 32,
        A = 97, D = 100, E = 101, F = 102, H = 104, L = 108, Q = 113, R = 114, S = 115, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F8 = 289,
        Mouse0 = 323, Mouse1
    }

    /// <summary>Keys and mouse buttons as the host presses them; a press counts as "down" during
    /// the next frame only, a release as "up".</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_NextDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_NextUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        internal static void Press(KeyCode key)
        {
            if (s_Held.Add(key)) s_NextDown.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (s_Held.Remove(key)) s_NextUp.Add(key);
        }

        internal static void BeginFrame()
        {
            (s_Down, s_NextDown) = (s_NextDown, s_Down);
            (s_Up, s_NextUp) = (s_NextUp, s_Up);
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_NextDown.Clear();
            s_NextUp.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        LinuxEditor
    }

    public static class Application
    {
        internal static string s_PersistentDataPath;

        public static bool isEditor { get; internal set; }
        /// <summary>
        /// Always true in this stub, whereas Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;

        /// <summary>The game's version, from its project settings.</summary>
        public static string version => "1.3.1";

        /// <summary>There is no player to close: the request is recorded (Host.QuitRequested).</summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
            Debug.Log("Application.Quit");
        }
        public static RuntimePlatform platform => isEditor ? RuntimePlatform.LinuxEditor : RuntimePlatform.LinuxPlayer;

        /// <summary>The data folder; the host may set it, by default it is under the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = s_PersistentDataPath ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Skyless");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>No browser here: the address is recorded (Host.OpenedUrls) and printed.</summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }

        internal static void Reset()
        {
            isEditor = false;
            s_PersistentDataPath = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString());
        public static void Log(object message, Object context) => Write(message?.ToString());
        /// <summary>
        /// Warnings and errors are told apart only by a text prefix on the line, where Unity keeps
        /// the message as given and marks its log type.
        /// </summary>
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogError(object message, Object context) => Write("Error: " + message);

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception);
            Write("Exception: " + exception);
        }

        private static void Write(string line)
        {
            Host.Logged.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// Never exactly 1 here, since NextDouble excludes 1, while Unity's Random.value includes
        /// both 0 and 1.
        /// </summary>
        public static float value => (float)s_Random.NextDouble();

        public static void InitState(int seed) => s_Random = new System.Random(seed);

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)s_Random.NextDouble();

        /// <summary>An int from min included to max excluded (min when they are equal).</summary>
        public static int Range(int min, int max) => max <= min ? min : s_Random.Next(min, max);
    }
}

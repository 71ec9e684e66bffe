// Stand-in for the Unity engine's display settings: Screen, Resolution and QualitySettings. There is
// no display: the screen offers a fixed list of resolutions and SetResolution picks the current one;
// the quality levels are a fixed list of names.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        private static readonly Resolution[] s_Resolutions =
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1366, height = 768 },
            new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 }
        };

        static Screen() => Host.OnReset += Reset;

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions => (Resolution[])s_Resolutions.Clone();
        public static Resolution currentResolution => new Resolution { width = width, height = height };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        private static void Reset() => SetResolution(1920, 1080, true);
    }

    public static class QualitySettings
    {
        private static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_Level = 3;

        static QualitySettings() => Host.OnReset += () => s_Level = 3;

        public static string[] names => (string[])s_Names.Clone();

        public static int GetQualityLevel() => s_Level;

        /// <summary>A level outside the list is clamped to it.</summary>
        public static void SetQualityLevel(int index) => s_Level = Math.Clamp(index, 0, s_Names.Length - 1);
    }
}

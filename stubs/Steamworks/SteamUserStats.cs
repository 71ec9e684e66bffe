// Stand-in for Steamworks.NET (the Steam platform API): no Steam client runs here and no user is
// signed in. The stats are kept locally, in SteamStats.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static Dictionary<string, float> s_Stats;

        static SteamUserStats() => Host.OnReset += () => s_Stats = null;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "SteamStats.json");

        /// <summary>The stats held locally, read back from the file on first use.</summary>
        internal static Dictionary<string, float> Stats => s_Stats ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(FilePath))
            : new Dictionary<string, float>();

        /// <summary>Writes the stats to the local file. Returns false, as Steam does when no user is
        /// logged on: nothing reaches the platform.</summary>
        public static bool StoreStats()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Stats));
            return false;
        }
    }
}

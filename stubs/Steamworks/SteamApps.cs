// Stand-in for Steamworks.NET's app ownership: no Steam client runs here, so no DLC is owned. Only
// a test may mark one owned (Owned is internal to the stand-in and its tests).
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public struct AppId_t
    {
        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public uint m_AppId;
    }

    public static class SteamApps
    {
        internal static readonly HashSet<uint> Owned = new HashSet<uint>();

        static SteamApps() => Host.OnReset += Owned.Clear;

        public static bool BIsDlcInstalled(AppId_t appID) => Owned.Contains(appID.m_AppId);
    }
}

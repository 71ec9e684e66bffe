// Stand-in for Unity user reporting's plugin: the current client and the coroutine that updates it.
// The client also runs on every engine frame by itself (Host.OnFrame).
using System.Collections;
using Unity.Cloud.UserReporting.Client;
using UnityEngine;

namespace Unity.Cloud.UserReporting.Plugin
{
    public static class UnityUserReporting
    {
        private static UserReportingClient s_Client;

        static UnityUserReporting()
        {
            Host.OnFrame += () => s_Client?.Update();
            Host.OnReset += () => (s_Client, FailNextSend) = (null, false);
        }

        /// <summary>Stand-in only (tests): the next send fails after its progress, writing nothing.</summary>
        public static bool FailNextSend { get; set; }

        public static UserReportingClient CurrentClient => s_Client ??= new UserReportingClient();

        public static void Configure(UserReportingClientConfiguration configuration) => s_Client = new UserReportingClient();
    }

    /// <summary>Run as a coroutine, updates the current client once; Reset lets it run again.</summary>
    public class UnityUserReportingUpdater : IEnumerator
    {
        private bool m_Ran;

        public object Current => null;

        public bool MoveNext()
        {
            if (!m_Ran) UnityUserReporting.CurrentClient.Update();
            m_Ran = true;
            return false;
        }

        public void Reset() => m_Ran = false;
    }
}

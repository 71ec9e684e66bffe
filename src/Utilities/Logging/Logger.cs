using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Utilities.Logging
{
    /// <summary>
    /// Writes to the engine's log.
    /// </summary>
    public class Logger : ILogger
    {
        public void Log(string message)
        {
            Debug.Log(message);
        }
    }
}

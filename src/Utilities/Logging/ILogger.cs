namespace Skyless.Assets.Code.Skyless.Utilities.Logging
{
    /// <summary>
    /// Where the game writes notes for its developers.
    /// </summary>
    public interface ILogger
    {
        void Log(string message);
    }
}

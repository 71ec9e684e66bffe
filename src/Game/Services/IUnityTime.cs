namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The engine's frame times, in seconds.
    /// </summary>
    public interface IUnityTime
    {
        float DeltaTime();
        float FixedDeltaTime();
    }
}

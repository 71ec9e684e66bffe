using UniRx;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface ITime
    {
        /// <summary>One tick for each second of game time that passes while the game is not paused.</summary>
        IObservable<long> WhenTicks { get; }
    }
}

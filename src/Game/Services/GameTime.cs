/*
 * Emits one tick per second of real time and drops any tick that arrives while GamePaused is true.
 * The count keeps rising through a pause, so the emitted values then skip numbers.
 */
using System;
using UniRx;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class GameTime : ITime
    {
        public GameTime(IGameState gameState)
        {
            WhenTicks = Observable.Interval(TimeSpan.FromSeconds(1)).Where(_ => !gameState.GamePaused.Value);
        }

        public UniRx.IObservable<long> WhenTicks { get; }
    }
}

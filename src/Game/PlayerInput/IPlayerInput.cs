using UniRx;

namespace Skyless.Assets.Code.Skyless.Game.PlayerInput
{
    /// <summary>
    /// The player's controls, read each frame while input is enabled.
    /// </summary>
    public interface IPlayerInput
    {
        /// <summary>Each control pressed this frame.</summary>
        IObservable<ControlVelocity> WhenKeyDown { get; }

        /// <summary>Each control released this frame.</summary>
        IObservable<ControlVelocity> WhenKeyUp { get; }

        /// <summary>Each control held down, every frame.</summary>
        IObservable<ControlVelocity> WhenKeyHeld { get; }

        /// <summary>Every control, pushed or not, every frame.</summary>
        IObservable<ControlVelocity> WhenUpdate { get; }

        ControlVelocity GetInput(ControlOption option);
        void DisableInput();
        void EnableInput();
    }
}

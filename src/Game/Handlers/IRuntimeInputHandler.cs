namespace Skyless.Assets.Code.Skyless.Game.Handlers
{
    /// <summary>
    /// Handles the player's control bindings while the game runs.
    /// </summary>
    public interface IRuntimeInputHandler
    {
        /// <summary>Puts the default bindings back: the controller's only, or all of them.</summary>
        void ForceControlReset(bool controllerOnly);
    }
}

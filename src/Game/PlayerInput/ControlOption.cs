namespace Skyless.Assets.Code.Skyless.Game.PlayerInput
{
    /// <summary>
    /// What the player can do with a key or axis.
    /// </summary>
    public enum ControlOption
    {
        Horizontal,
        Vertical,
        LateralThrustLeft,
        LateralThrustRight,
        Cruise,
        Fire1,
        Fire2,
        Interact,
        Horn,
        LightToggle,
        Scout,
        ToggleTipBox,
        Pause,
        GiveFeedback
    }
}

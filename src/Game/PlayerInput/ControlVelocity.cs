namespace Skyless.Assets.Code.Skyless.Game.PlayerInput
{
    /// <summary>
    /// How far a control is pushed: 0 at rest, 1 pressed, -1 to 1 for an axis.
    /// </summary>
    public struct ControlVelocity
    {
        public ControlVelocity(ControlOption option, float velocity)
        {
            Option = option;
            Velocity = velocity;
        }

        public ControlOption Option { get; }
        public float Velocity { get; }
    }
}

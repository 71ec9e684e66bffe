namespace Skyless.Assets.Code.Skyless.Game.Enums
{
    /// <summary>
    /// How fast the locomotive is going, by band of its top speed.
    /// </summary>
    public enum PlayerMomentum
    {
        None,
        Slow,
        Medium,
        Fast
    }
}

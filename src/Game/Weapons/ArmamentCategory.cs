namespace Skyless.Assets.Code.Skyless.Game.Weapons
{
    /// <summary>
    /// How a weapon fires: a standard gun shoots ahead, a mine is dropped behind.
    /// </summary>
    public enum ArmamentCategory
    {
        Standard,
        Mine
    }
}

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums
{
    /// <summary>
    /// A region's rings from its centre outward; each value is the ring's index.
    /// </summary>
    public enum RingPosition
    {
        Inner = 0,
        Middle = 1,
        Outer = 2
    }
}

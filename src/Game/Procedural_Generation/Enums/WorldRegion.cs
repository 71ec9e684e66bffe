namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums
{
    /// <summary>
    /// The kinds of region in the world; the Blue Kingdom has its own shape and messages.
    /// </summary>
    public enum WorldRegion
    {
        Default,
        BlueKingdom
    }
}

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    /// <summary>
    /// Normal, overheated (heat at the maximum), or recovering from an overheat.
    /// </summary>
    public enum OverheatState
    {
        Normal,
        Overheat,
        Recover
    }
}

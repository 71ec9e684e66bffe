namespace Skyless.Assets.Code.Skyless.Game.Data
{
    /// <summary>
    /// Where a captain's story stands: still playing, dead, or retired.
    /// </summary>
    public enum CharacterStatus
    {
        Active,
        GameEnded,
        Retired
    }
}

namespace Skyless.Assets.Code.Skyless.Game.Helpers
{
    /// <summary>
    /// The object tags that the game checks; each member's name is the tag's name.
    /// </summary>
    public enum TagName
    {
        Player
    }
}

namespace Skyless.Assets.Code.Skyless.Game.Enums
{
    /// <summary>
    /// What the player is looking at; Traversal is flying the ship with no panel open.
    /// </summary>
    public enum PanelType
    {
        Traversal
    }
}

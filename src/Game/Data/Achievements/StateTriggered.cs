namespace Skyless.Assets.Code.Skyless.Game.Data.Achievements
{
    /// <summary>
    /// What has changed that an achievement may count.
    /// </summary>
    public enum StateTriggered
    {
        Regions
    }
}

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The downloadable content the player owns on their platform.
    /// </summary>
    public interface IDlcService
    {
        /// <summary>Gives the captain the items of each DLC the platform says is owned, those they
        /// do not have yet.</summary>
        void AssignDlcItems();
    }
}

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The scout, which reveals what lies ahead of the ship.
    /// </summary>
    public interface IScoutService
    {
        /// <summary>Readies the service; nothing is scouted yet.</summary>
        void InitScoutService();
    }
}

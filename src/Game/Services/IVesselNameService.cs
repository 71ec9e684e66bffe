namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The name the captain gives their locomotive.
    /// </summary>
    public interface IVesselNameService
    {
        /// <summary>Readies the service; the name needs nothing more.</summary>
        void InitVesselNameService();
    }
}

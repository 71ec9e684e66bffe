namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The strange effects the skies may lay on the ship.
    /// </summary>
    public interface IExoticEffectService
    {
        /// <summary>Readies the service; no effect is laid yet.</summary>
        void Init();
    }
}

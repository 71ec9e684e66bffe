namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The shipyard of a port, where locomotives are bought.
    /// </summary>
    public interface IShipyardController
    {
        /// <summary>Readies the controller; no shipyard is open yet.</summary>
        void InitController();
    }
}

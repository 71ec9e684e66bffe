namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The shops of a port.
    /// </summary>
    public interface IShopController
    {
        /// <summary>Readies the controller; no shop is open yet.</summary>
        void InitController();
    }
}

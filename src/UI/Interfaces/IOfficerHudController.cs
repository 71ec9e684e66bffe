namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The officers' part of the HUD.
    /// </summary>
    public interface IOfficerHudController
    {
        void DisplayHud(IFooterController footer);
    }
}

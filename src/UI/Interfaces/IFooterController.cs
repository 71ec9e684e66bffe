namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The strip along the foot of the screen, naming where the captain is.
    /// </summary>
    public interface IFooterController
    {
        void DisplayFooter();
    }
}

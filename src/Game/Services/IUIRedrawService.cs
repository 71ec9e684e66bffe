namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Asks the interface to redraw what shows the captain's equipment.
    /// </summary>
    public interface IUIRedrawService
    {
    }
}

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The ship's hold, where the captain's cargo is kept.
    /// </summary>
    public interface IHoldController
    {
    }
}

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The developers' debug screen.
    /// </summary>
    public interface IDebugController
    {
    }
}

/*
 * An empty implementation of the redraw service interface, holding no state.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class UIRedrawService : IUIRedrawService
    {
    }
}

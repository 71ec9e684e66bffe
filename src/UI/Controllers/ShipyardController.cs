/*
 * Implements IShipyardController; InitController does nothing and the class holds no state.
 */
using Skyless.Assets.Code.Skyless.UI.Interfaces;

namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    public class ShipyardController : IShipyardController
    {
        public void InitController()
        {
        }
    }
}

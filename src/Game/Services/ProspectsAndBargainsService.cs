/*
 * Init does nothing, and the service holds no state.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class ProspectsAndBargainsService : IProspectsAndBargainsService
    {
        public void Init()
        {
        }
    }
}

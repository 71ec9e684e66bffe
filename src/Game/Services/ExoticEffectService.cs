/*
 * Init does nothing, and the service keeps no state.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class ExoticEffectService : IExoticEffectService
    {
        public void Init()
        {
        }
    }
}

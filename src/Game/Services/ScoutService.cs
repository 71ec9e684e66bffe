/*
 * InitScoutService does nothing, and the service holds no state.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class ScoutService : IScoutService
    {
        public void InitScoutService()
        {
        }
    }
}

/*
 * A vessel name service whose init method does nothing and keeps no state.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class VesselNameService : IVesselNameService
    {
        public void InitVesselNameService()
        {
        }
    }
}

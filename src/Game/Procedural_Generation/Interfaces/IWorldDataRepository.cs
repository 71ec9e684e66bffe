using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces
{
    /// <summary>
    /// The fixed data of the world: where each region lies.
    /// </summary>
    public interface IWorldDataRepository
    {
        List<RegionData> GetAllRegions();
        RegionData GetRegion(Region region);
    }
}

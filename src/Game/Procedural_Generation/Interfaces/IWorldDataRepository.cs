using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces
{
    /// <summary>
    /// The fixed data of the world: where each region lies and the scenes in it.
    /// </summary>
    public interface IWorldDataRepository
    {
        List<RegionData> GetAllRegions();
        RegionData GetRegion(Region region);

        /// <summary>The data of a placed scene; an empty scene where the segment holds none.</summary>
        SceneData GetScene(SkylessScene scene);
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// The regions of the world, in their fixed order.
    /// </summary>
    public class WorldData : ScriptableObject
    {
        public List<RegionData> Regions = new List<RegionData>();
    }
}

using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// A region of the captain's world, cut into segments: one row of segments per ring.
    /// </summary>
    public class Region
    {
        public Region(RegionData regionData)
        {
            Id = regionData.Id;
            WorldRegion = regionData.WorldRegion;
        }

        public string Id;
        public WorldRegion WorldRegion;
        public List<List<Segment>> Segments = new List<List<Segment>>();

        public IEnumerable<Segment> SegmentList()
        {
            return Segments.SelectMany(row => row);
        }
    }
}

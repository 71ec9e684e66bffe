using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// A region of the captain's world, cut into segments: one row of segments per ring, each
    /// holding the scene the region's data places there.
    /// </summary>
    public class Region
    {
        /// <summary>The settings change nothing in a region's shape.</summary>
        public Region(RegionData regionData, IConfiguration configuration) : this(regionData)
        {
        }

        public Region(RegionData regionData)
        {
            Id = regionData.Id;
            WorldRegion = regionData.WorldRegion;
            var rings = GeographyConstants.GetRegionDimentions(WorldRegion).Rings;
            for (var ring = 0; ring < rings.Length; ring++)
            {
                Segments.Add(Enumerable.Range(0, rings[ring].Segments).Select(i => new Segment(this, new SegmentPosition(ring, i))).ToList());
            }
            foreach (var placement in regionData.Scenes)
            {
                var segment = Segments[placement.Ring][placement.Index];
                segment.SkylessScene = new SkylessScene(segment, placement.Scene, Vector2.zero, false);
            }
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

using Skyless.Assets.Code.Skyless.Game.Config;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// One segment of a region, at a ring and index, with the scene placed in it.
    /// </summary>
    public class Segment
    {
        public Segment(Region parentRegion, SegmentPosition position)
        {
            ParentRegion = parentRegion;
            Position = position;
        }

        public Region ParentRegion;
        public SegmentPosition Position;
        public SkylessScene SkylessScene;

        /// <summary>Whether the chart shows the segment.</summary>
        public bool Discovered;

        /// <summary>The segment's turn about the region's centre, in degrees counter-clockwise from
        /// straight up: each index a segment's width further round its ring.</summary>
        public float GetRotation()
        {
            return Position.Index * 360f / GeographyConstants.GetRegionDimentions(ParentRegion.WorldRegion).Rings[Position.Ring].Segments;
        }
    }
}

using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;

namespace Skyless.Assets.Code.Skyless.Game.Config
{
    /// <summary>
    /// The shape of each kind of region: its rings from the centre out, each with its outer radius
    /// and the number of segments it is cut into. The inner ring is one whole segment.
    /// </summary>
    public static class GeographyConstants
    {
        private static readonly RegionDimensions DefaultRegion = new RegionDimensions(
            new RingDimensions(1000f, 1), new RingDimensions(2500f, 8), new RingDimensions(4000f, 12));

        private static readonly RegionDimensions BlueKingdom = new RegionDimensions(
            new RingDimensions(800f, 1), new RingDimensions(2000f, 6), new RingDimensions(3200f, 8));

        public static RegionDimensions GetRegionDimentions(WorldRegion region)
        {
            return region == WorldRegion.BlueKingdom ? BlueKingdom : DefaultRegion;
        }
    }

    public class RegionDimensions
    {
        public readonly RingDimensions[] Rings;

        public RegionDimensions(params RingDimensions[] rings)
        {
            Rings = rings;
        }
    }

    public class RingDimensions
    {
        public readonly float Radius;
        public readonly int Segments;

        public RingDimensions(float radius, int segments)
        {
            Radius = radius;
            Segments = segments;
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// The regions of a captain's world and where in it the captain is: the region, the segment,
    /// and the port when docked.
    /// </summary>
    public class GeneratedWorld
    {
        public List<Region> Regions = new List<Region>();
        public string CurrentRegionId;
        public string CurrentPortId;
        public SegmentPosition CurrentSegmentPosition;
        public string LocationName;

        public Region GetCurrentRegion()
        {
            return Regions.FirstOrDefault(r => r.Id == CurrentRegionId);
        }

        public Segment GetCurrentSegment()
        {
            var comparer = new SegmentPositionComparer();
            return GetCurrentRegion()?.SegmentList().FirstOrDefault(s => comparer.Equals(s.Position, CurrentSegmentPosition));
        }

        public void UpdateCharacterPosition(Segment segment)
        {
            CurrentRegionId = segment.ParentRegion.Id;
            CurrentSegmentPosition = segment.Position;
        }
    }
}

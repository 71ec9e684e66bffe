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
    }
}

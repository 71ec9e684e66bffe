namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// The scene placed in a segment.
    /// </summary>
    public class SkylessScene
    {
        public SkylessScene(Segment parentSegment)
        {
            ParentSegment = parentSegment;
        }

        public Segment ParentSegment;
    }
}

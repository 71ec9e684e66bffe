using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IAmbientColourService
    {
        /// <summary>The sky takes the colour of the scene of the segment the ship has come into.</summary>
        void SegmentChange(Segment segment);
    }
}

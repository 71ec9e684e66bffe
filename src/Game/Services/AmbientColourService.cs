/*
 * Sets the main camera's background to the ambient colour of the scene a segment holds; a null
 * segment, a segment with no scene, or no main camera leaves the background as it was.
 */
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class AmbientColourService : IAmbientColourService
    {
        public void SegmentChange(Segment segment)
        {
            var scene = segment?.SkylessScene?.SceneData;
            if (scene != null && Camera.main != null)
                Camera.main.backgroundColor = scene.AmbientColour;
        }
    }
}

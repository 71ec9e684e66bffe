using System.Collections.Generic;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// A scene that a segment can hold: its view (a prefab view), its landmarks, its sound and light.
    /// </summary>
    public class SceneData : ScriptableObject
    {
        public string Prefab;

        /// <summary>The place of the scene's region in the world data.</summary>
        public int Region;
        public List<LandmarkData> LandmarkDatas = new List<LandmarkData>();
        public AudioClip Ambience;
        public float AmbienceVolumeDb;
        public Color AmbientColour = Color.black;
    }
}

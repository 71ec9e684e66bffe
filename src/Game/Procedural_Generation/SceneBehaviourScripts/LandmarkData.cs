using System;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// A landmark of a scene: where it lies in the scene, whether it is the scene's major port,
    /// and the region it is a gate to, if any.
    /// </summary>
    [Serializable]
    public class LandmarkData
    {
        public string Name;
        public Vector2 LocalPosition;
        public bool MajorPort;
        public string WarpTo;
    }
}

using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Procgen;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// The root of a scene's objects in the world, with its zones.
    /// </summary>
    public class SceneBehaviour : MonoBehaviour
    {
        public SceneData ScenesData;
        public List<NodeZone> NodeZones = new List<NodeZone>();
    }
}

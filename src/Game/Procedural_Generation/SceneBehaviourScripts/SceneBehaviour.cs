using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Procgen;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// The root of a scene's objects in the world, with its zones and where a ship starts in it.
    /// A scene played on its own in the editor starts a play-test around itself.
    /// </summary>
    public class SceneBehaviour : MonoBehaviour
    {
        public SceneData ScenesData;
        public List<NodeZone> NodeZones = new List<NodeZone>();
        public Vector3 StartPosition;

        [Inject] private IPlaytestService _playtestService;

        /// <summary>The scene of the captain's world that these objects show.</summary>
        private SkylessScene _skylessScene;

        private void Start()
        {
            if (_playtestService.Playtesting())
                _playtestService.InitialisePlaytesting(this);
        }

        public void SceneDataHandover(SkylessScene scene)
        {
            _skylessScene = scene;
        }
    }
}

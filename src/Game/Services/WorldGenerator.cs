using System;
using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Each segment's scene view is placed at the region's centre (and the scene's offset), turned
    /// to the segment, and its parallax layers take their start there. As a region's scenes take
    /// the engine a while to load, the region is finished half a second after it is loaded: then
    /// the zones of its scenes are known.
    /// </summary>
    public class WorldGenerator : IWorldGenerator
    {
        private readonly IWorldDataRepository _worldData;
        private readonly IInstantiator _instantiator;
        private readonly MetaNodeGraph _metaNodeGraph;
        private const float LoadSeconds = 0.5f;
        private readonly List<GameObject> _placed = new List<GameObject>();

        public WorldGenerator(IWorldDataRepository worldData, IInstantiator instantiator, MetaNodeGraph metaNodeGraph)
        {
            _worldData = worldData;
            _instantiator = instantiator;
            _metaNodeGraph = metaNodeGraph;
        }

        public void LoadRegion(Region region, Action onLoaded, Action onFinished)
        {
            _placed.ForEach(Object.Destroy);
            _placed.Clear();
            var centre = _worldData.GetRegion(region).Position;
            foreach (var segment in region.SegmentList())
            {
                var scene = segment.SkylessScene;
                if (scene?.SceneData == null)
                    continue;
                var instance = _instantiator.Instantiate<SceneBehaviour>(null, Resources.Load<GameObject>(scene.SceneData.Prefab));
                instance.transform.SetPositionAndRotation(centre + scene.Offset, Quaternion.Euler(0f, 0f, segment.GetRotation()));
                scene.AssignScriptInstance(instance);
                _placed.Add(instance.gameObject);
                foreach (var layer in instance.GetComponentsInChildren<ParallaxLayer>())
                    layer.InitPosition();
            }
            onLoaded();
            Observable.Timer(TimeSpan.FromSeconds(LoadSeconds)).Subscribe(_ =>
            {
                _metaNodeGraph.Init();
                foreach (var segment in region.SegmentList().Where(s => s.SkylessScene?.ScriptInstance != null))
                    _metaNodeGraph.Setup(segment.SkylessScene);
                onFinished();
            });
        }
    }
}

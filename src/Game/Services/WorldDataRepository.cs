/*
 * Holds the region list read from a Unity resource and a blank scene that stands in for scenes
 * without data. Load must run first: until then the list is empty and the blank scene is null.
 */
using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The regions of the asset Data/WorldData, read by Load.
    /// </summary>
    public class WorldDataRepository : IWorldDataRepository
    {
        /// <summary>
        /// Starts empty, so before Load runs GetAllRegions returns an empty list and GetRegion
        /// throws.
        /// </summary>
        private List<RegionData> _regions = new List<RegionData>();
        private SceneData _emptyScene;

        public void Load()
        {
            _regions = Resources.Load<WorldData>("Data/WorldData").Regions;
            _emptyScene = ScriptableObject.CreateInstance<SceneData>();
        }

        public List<RegionData> GetAllRegions()
        {
            // The stored list itself is returned, so a caller's changes alter this repository's
            // regions.
            return _regions;
        }

        public RegionData GetRegion(Region region)
        {
            // Matches by Id, not by reference. First throws when no loaded region has that id.
            return _regions.First(r => r.Id == region.Id);
        }

        public SceneData GetScene(SkylessScene scene)
        {
            // A null scene, or one without SceneData, yields the shared blank scene.
            return scene?.SceneData ?? _emptyScene;
        }
    }
}

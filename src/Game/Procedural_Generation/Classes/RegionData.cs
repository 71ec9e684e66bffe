using System;
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// Where a region lies in the world, how far it reaches, its sky, and the scenes placed in its
    /// segments.
    /// </summary>
    [Serializable]
    public class RegionData
    {
        public string Id;
        public string Name;
        public Vector2 Position;
        public float Radius;
        public WorldRegion WorldRegion;
        public Material SkyboxMaterial;
        public List<ScenePlacement> Scenes = new List<ScenePlacement>();

        [Serializable]
        public class ScenePlacement
        {
            public int Ring;
            public int Index;
            public SceneData Scene;
        }
    }
}

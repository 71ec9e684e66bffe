using System;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// Where a region lies in the world and how far it reaches.
    /// </summary>
    [Serializable]
    public class RegionData
    {
        public string Id;
        public string Name;
        public Vector2 Position;
        public float Radius;
        public WorldRegion WorldRegion;
    }
}

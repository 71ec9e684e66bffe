using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Procgen;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The zones of the scenes loaded in the world, each with the ships that live in it.
    /// </summary>
    public class MetaNodeGraph
    {
        private readonly List<NodeZone> _zones = new List<NodeZone>();

        public void Init()
        {
            _zones.Clear();
        }

        /// <summary>Takes in the zones of a scene placed in the world.</summary>
        public void Setup(SkylessScene scene)
        {
            _zones.AddRange(scene.ScriptInstance.NodeZones);
        }

        /// <summary>The zone whose area holds the point; null when none does.</summary>
        public NodeZone GetGraphForPoint(Vector3 point)
        {
            _zones.RemoveAll(z => z == null);
            return _zones.FirstOrDefault(z => z.GetComponent<Collider2D>().OverlapPoint(point));
        }
    }
}

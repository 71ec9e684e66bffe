using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Helpers;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Game.Spawning;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Procgen
{
    /// <summary>
    /// An area of a scene with a mood (horror, wonder, a port's safety) of some strength, and the
    /// ships that live in it.
    /// </summary>
    public class NodeZone : MonoBehaviour
    {
        public enum ETerrorEffect
        {
            None,
            Horror,
            Port,
            Wonder
        }

        public ETerrorEffect TerrorEffect;
        public float Charge = 1f;
        public List<Actor> Actors = new List<Actor>();

        [Inject] private ILocomotiveService _locomotive;

        /// <summary>Its spawners fill it with their ships.</summary>
        public void InitiateSpawning()
        {
            foreach (var spawn in GetComponentsInChildren<NodeZoneAgentSpawn>())
                spawn.Tick();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.HasTag(TagName.Player))
                _locomotive.PlayerActor.UpdateNodeZone(this);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.HasTag(TagName.Player))
                _locomotive.PlayerActor.UpdateNodeZone(this, true);
        }
    }
}

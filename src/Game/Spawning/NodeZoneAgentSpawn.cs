/*
 * On each Tick, spawns agents under the nearest parent node zone until Count have been made. It
 * places each agent at this object's position and adds it to the zone's actors. The counter
 * persists between ticks, so a later tick spawns more only if Count has risen.
 */
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Procgen;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Spawning
{
    /// <summary>
    /// Makes Count ships of its kind for its zone, once, at its position.
    /// </summary>
    public class NodeZoneAgentSpawn : MonoBehaviour
    {
        public AgentController AgentPrefab;
        public int Count = 1;

        [Inject] private IInstantiator _instantiator;
        private int _spawned;

        public void Tick()
        {
            var zone = GetComponentInParent<NodeZone>();
            // With Count 3, the first Tick makes three agents and every later Tick makes none.
            for (; _spawned < Count; _spawned++)
            {
                var agent = _instantiator.Instantiate<AgentController>(zone.transform, AgentPrefab.gameObject);
                agent.transform.position = transform.position;
                zone.Actors.Add(agent);
            }
        }
    }
}

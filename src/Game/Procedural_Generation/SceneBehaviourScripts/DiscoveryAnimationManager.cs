using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// Animates a discovery; harvesting it plays its harvest animation and then acts.
    /// </summary>
    public class DiscoveryAnimationManager : MonoBehaviour
    {
        public Animator Animator;

        public virtual void TriggerHarvest(Action<KeyValuePair<DiscoveryBehaviour, int>> action, KeyValuePair<DiscoveryBehaviour, int> discoveryBehaviour)
        {
            Animator.SetTrigger("Harvest");
            action(discoveryBehaviour);
        }
    }
}

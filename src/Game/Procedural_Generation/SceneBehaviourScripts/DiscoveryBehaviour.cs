using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Helpers;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// Something in the world the ship can interact with while it is near: harvesting it starts
    /// its story event, or, for a gate, the ship warps to the region it leads to.
    /// </summary>
    public class DiscoveryBehaviour : MonoBehaviour
    {
        public DiscoveryAnimationManager AnimationManager;
        public int EventId;
        public string WarpToRegion;

        [Inject] protected IAvailableDiscoveries Discoveries;
        [Inject] protected ILocomotiveService Locomotive;
        [Inject] private IStoryletController _storyletController;

        public virtual void Interact()
        {
            if (!string.IsNullOrEmpty(WarpToRegion))
                Locomotive.PlayerActor.Warp(WarpToRegion);
            else
                AnimationManager.TriggerHarvest(d => _storyletController.GoToDiscoveryMustEvent(d.Value), new KeyValuePair<DiscoveryBehaviour, int>(this, EventId));
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.HasTag(TagName.Player))
                Discoveries.Add(this);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.HasTag(TagName.Player))
                Discoveries.Remove(this);
        }
    }
}

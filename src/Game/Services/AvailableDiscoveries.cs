/*
 * Tracks the discoveries whose triggers the player is inside, in order of entry; the latest one
 * still alive is the one interaction reaches. Interaction is blocked while full steam is engaged
 * and, unless parallel, while the key from the last interaction is still marked down.
 */
using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class AvailableDiscoveries : IAvailableDiscoveries
    {
        private readonly List<DiscoveryBehaviour> _inRange = new List<DiscoveryBehaviour>();
        private bool _keyDown;
        private bool _fullSteam;

        public void Add(DiscoveryBehaviour discovery)
        {
            // Removing first keeps each discovery in the list only once and moves one the player
            // re-enters to the end, where it becomes current.
            _inRange.Remove(discovery);
            _inRange.Add(discovery);
        }

        public void Remove(DiscoveryBehaviour discovery)
        {
            _inRange.Remove(discovery);
        }

        public DiscoveryBehaviour GetCurrentDiscoveryBehaviour()
        {
            // Unity's null check is true for destroyed objects, so this drops discoveries
            // destroyed while in range; LastOrDefault then gives a live one or null.
            _inRange.RemoveAll(d => d == null);
            return _inRange.LastOrDefault();
        }

        public bool CanInteract(bool parallel)
        {
            return GetCurrentDiscoveryBehaviour() != null && !_fullSteam && (parallel || !_keyDown);
        }

        public void InteractWith(bool parallel)
        {
            // A discovery must be in range, which CanInteract checks, before this is called.
            _keyDown = true;
            GetCurrentDiscoveryBehaviour().Interact();
        }

        public void SetKeyDownFalse()
        {
            _keyDown = false;
        }

        public void OnFullSteamModeEngaged()
        {
            _fullSteam = true;
        }

        public void OnFullSteamModeDisengaged()
        {
            _fullSteam = false;
        }

        public void ClearDiscoveries()
        {
            _inRange.Clear();
        }

        public void ResetDiscoveries()
        {
            // Unlike ClearDiscoveries, this also clears the key and full-steam flags.
            _inRange.Clear();
            _keyDown = false;
            _fullSteam = false;
        }
    }
}

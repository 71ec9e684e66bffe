using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The discoveries near enough to the ship to interact with; the last one come near is the current one.
    /// </summary>
    public interface IAvailableDiscoveries
    {
        void Add(DiscoveryBehaviour discovery);
        void Remove(DiscoveryBehaviour discovery);
        DiscoveryBehaviour GetCurrentDiscoveryBehaviour();

        /// <summary>True when there is a current discovery, the ship is not at full steam, and the
        /// interact key has been let go since the last interaction (unless parallel).</summary>
        bool CanInteract(bool parallel);
        void InteractWith(bool parallel);
        void SetKeyDownFalse();
        void OnFullSteamModeEngaged();
        void OnFullSteamModeDisengaged();

        /// <summary>Forgets the current discovery.</summary>
        void ClearDiscoveries();

        /// <summary>Starts afresh: no discoveries and the key let go.</summary>
        void ResetDiscoveries();
    }
}

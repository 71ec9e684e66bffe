using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using Skyless.Assets.Code.Skyless.Game.Enums;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.BehaviourScripts
{
    /// <summary>
    /// A port: interacting docks the ship there, and the captain is then in port until they leave.
    /// </summary>
    public class PortBehaviour : DiscoveryBehaviour
    {
        public string PortId;
        public int SettingId;
        public bool IsMajorPort;
        public Animator DockAnimation;
        public RandomClip DockingAudio;

        [Inject] private ICharacterService _characterService;
        [Inject] private IGameState _gameState;

        public override void Interact()
        {
            Locomotive.PlayerActor.PrepareToDock(this, (port, major) => _characterService.CurrentCharacter.GeneratedWorld.CurrentPortId = port.PortId, IsMajorPort);
        }

        /// <summary>Leaves the port.</summary>
        public void Undock()
        {
            _characterService.CurrentCharacter.GeneratedWorld.CurrentPortId = null;
            Locomotive.PlayerActor.SetAsUndocked(this);
        }

        /// <summary>The ship's move into (or out of) the dock is over: the captain is in port while it is docked.</summary>
        public void FinishedDockingSequence()
        {
            _gameState.IsDocked.Value = Locomotive.PlayerActor.CurrentDockingState() == DockingState.Docked;
        }
    }
}

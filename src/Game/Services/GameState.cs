/*
 * Holds flags of the game's state that other code shares: reactive properties, which notify
 * subscribers when they change, and plain properties, which are only read and set. The constructor
 * ties pausing to Unity's time scale.
 */
using UniRx;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class GameState : IGameState
    {
        /// <summary>
        /// Property initialisers run before the constructor body, so GamePaused exists here. A
        /// ReactiveProperty sends its current value on subscribe, so this runs at once with false:
        /// TimeStopped starts false and Time.timeScale is set to 1.
        /// </summary>
        public GameState()
        {
            // While the game is paused, time is stopped; both come back when it resumes.
            GamePaused.Subscribe(paused =>
            {
                TimeStopped = paused;
                // A ReactiveProperty sends only real changes, so setting GamePaused to its current
                // value leaves the time scale alone. Resuming always sets 1, not any scale in use
                // before pausing.
                Time.timeScale = paused ? 0f : 1f;
            });
        }

        public ReactiveProperty<bool> CannotChangeStorylet { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> GamePaused { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> GamepadActive { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> HasViewedChartWarning { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> HeatBarHalved { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> InCharacterProgression { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> InFeedbackMenu { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> InJettisonModal { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> InPauseMenu { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsDocked { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> ReturningToTitleScreen { get; } = new ReactiveProperty<bool>();

        /// <summary>
        /// Setting these plain flags notifies no one; readers see only the value at the moment they
        /// read it.
        /// </summary>
        public bool AgentDebugVisible { get; set; }
        public Vector3 CharacterCreationEntrance { get; set; }
        public bool CursorOverUI { get; set; }
        public bool EnteringTutorial { get; set; }
        public bool Fading { get; set; }
        public bool FocusedOnTutorial { get; set; }
        public bool FullScreenPanelOpen { get; set; }
        public bool HasViewedIdents { get; set; }
        public bool HavePortToWarpTo { get; set; }
        public bool InChart { get; set; }
        public bool InDeathScreen { get; set; }
        public bool InDebugScreen { get; set; }
        public bool InModal { get; set; }
        public bool InterfaceRecentlySelected { get; set; }
        public bool InWarpAnimation { get; set; }
        public bool IsFullSteamModeEngaged { get; set; }
        public bool LoadingGame { get; set; }
        public bool PlayerHeadlightOff { get; set; }
        public bool PlayTestMode { get; set; }
        public bool RecentlyInChart { get; set; }
        public bool ReturningFromFirstTimeCharacterCreation { get; set; }
        public bool SteamActive { get; set; }
        /// <summary>
        /// Kept in step with GamePaused by the constructor, but setting it directly does not change
        /// the time scale.
        /// </summary>
        public bool TimeStopped { get; set; }
        public bool TitleScreen { get; set; }
        public bool ViewedIntro { get; set; }
    }
}

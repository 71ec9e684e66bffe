/*
 * Declares the eleven ReactiveProperty flags, whose changes subscribers can watch, and twenty-five
 * plain get/set properties that are read and written directly.
 */
using UniRx;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// What the game is doing right now; the flags others watch are reactive.
    /// </summary>
    public interface IGameState
    {
        ReactiveProperty<bool> CannotChangeStorylet { get; }
        /// <summary>
        /// GameTime drops its ticks and TutorialService shows no advice while this is true.
        /// </summary>
        ReactiveProperty<bool> GamePaused { get; }
        ReactiveProperty<bool> GamepadActive { get; }
        ReactiveProperty<bool> HasViewedChartWarning { get; }
        ReactiveProperty<bool> HeatBarHalved { get; }
        ReactiveProperty<bool> InCharacterProgression { get; }
        ReactiveProperty<bool> InFeedbackMenu { get; }
        /// <summary>
        /// JettisonController sets this to false when equipment is lost to mechanical problems.
        /// </summary>
        ReactiveProperty<bool> InJettisonModal { get; }
        ReactiveProperty<bool> InPauseMenu { get; }
        ReactiveProperty<bool> IsDocked { get; }
        ReactiveProperty<bool> ReturningToTitleScreen { get; }

        /// <summary>
        /// The properties below are plain, so setting one notifies nobody and code that depends on
        /// it has to read it again. Reading them needs no subscription.
        /// </summary>
        bool AgentDebugVisible { get; set; }
        Vector3 CharacterCreationEntrance { get; set; }
        bool CursorOverUI { get; set; }
        bool EnteringTutorial { get; set; }
        bool Fading { get; set; }
        bool FocusedOnTutorial { get; set; }
        bool FullScreenPanelOpen { get; set; }
        bool HasViewedIdents { get; set; }
        bool HavePortToWarpTo { get; set; }
        bool InChart { get; set; }
        bool InDeathScreen { get; set; }
        bool InDebugScreen { get; set; }
        bool InModal { get; set; }
        bool InterfaceRecentlySelected { get; set; }
        bool InWarpAnimation { get; set; }
        bool IsFullSteamModeEngaged { get; set; }
        bool LoadingGame { get; set; }
        bool PlayerHeadlightOff { get; set; }
        bool PlayTestMode { get; set; }
        bool RecentlyInChart { get; set; }
        bool ReturningFromFirstTimeCharacterCreation { get; set; }
        bool SteamActive { get; set; }
        bool TimeStopped { get; set; }
        bool TitleScreen { get; set; }
        bool ViewedIntro { get; set; }
    }
}

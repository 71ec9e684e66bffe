/*
 * Drives a gate's warp sequence and its sounds, on top of the discovery animation base. PlayWarp
 * stores a callback, marks the warp as outgoing and fires the Warp trigger; OnWarpLoad later runs
 * that callback. PlayGateSFX acts only while the warp is outgoing, and ExitAnimation clears that
 * flag, replays the entry state part-way through and plays the arrival sound. While the component
 * is enabled it listens to the game's pause state, pausing whichever gate sound will pause and
 * resuming that same sound afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using Skyless.Assets.Code.Skyless.Audio.Services;
using Skyless.Assets.Code.Skyless.Game;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI;
using Skyless.Assets.Code.Skyless.Utilities.ExtensionMethods;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Art.Managers
{
    public class GateAnimationManager : DiscoveryAnimationManager
    {
        [Inject]
        private ILocomotiveService locomotiveService;

        [Inject]
        private IMusicService _musicService;

        [Inject]
        private IGameState _gameState;

        /// <summary>
        /// Callback handed to PlayWarp; it stays set after it runs, so each OnWarpLoad call invokes
        /// it again until the next PlayWarp replaces it.
        /// </summary>
        private Action WarpAction = null;

        /// <summary>
        /// True from PlayWarp until ExitAnimation; PlayGateSFX does nothing while it is false.
        /// </summary>
        private bool WarpFrom = false;

        public RandomClip LeaveSound;

        public RandomClip ArriveSound;

        /// <summary>
        /// The one sound paused by OnTimeFrozen, kept so OnTimeUnfrozen resumes exactly that sound;
        /// null when nothing is paused.
        /// </summary>
        private RandomClip _pausedSound = null;

        /// <summary>
        /// Normalized start time for the entry state, so 0.7 begins it 70% of the way through.
        /// </summary>
        public float ExitAnimationTime = 0.7f;

        private IList<IDisposable> _disposables = new List<IDisposable>();

        private void OnEnable()
        {
            _pausedSound = null;

            // Appends this enable's pause bindings to the list; OnDisable disposes and clears the
            // list, so repeated enable and disable cycles do not pile up subscriptions.
            _disposables = _disposables.Concat(_gameState.GamePaused.BindTriggersReturnDisposables(OnTimeFrozen, OnTimeUnfrozen)).ToList();
        }

        private void OnDisable()
        {
            for (int i = 0, count = _disposables.Count; i < count; i++)
            {
                _disposables[i].Dispose();
            }
            _disposables.Clear();
        }

        public void PlayGateSFX()
        {
            if (WarpFrom)
            {
                _musicService.StopMusic(UI.Constants.FadeTimes.Medium);//sctually kill the music
                _musicService.ResetTimer();

                if (LeaveSound != null)
                    LeaveSound.PlayRandom();
            }
        }

        /// <summary>
        /// Runs the harvest action at once with the given pair, with no other step before it.
        /// </summary>
        public override void TriggerHarvest(Action<KeyValuePair<DiscoveryBehaviour,int>> action, KeyValuePair<DiscoveryBehaviour, int> discoveryBehaviour)
        {
            action(discoveryBehaviour);
        }

        public void PlayWarp(Action action)
        {
            WarpFrom = true;
            WarpAction = action;
            Animator.SetTrigger("Warp");
        }

        public void VanishPlayer()
        {
            locomotiveService.PlayerActor.HideShip();
        }

        public void OnWarpLoad()
        {
            if (WarpAction != null)
                WarpAction();
        }

        public void ExitAnimation()
        {
            WarpFrom = false;
            // Layer -1 lets the Animator look up the named state without naming a layer.
            Animator.Play("Gate_entry", -1, ExitAnimationTime);

            if (ArriveSound != null)
                ArriveSound.PlayRandom();
        }

        private void OnTimeFrozen()
        {
            if (_pausedSound != null)
                return;

            // The leave sound is tried first, and the result of SetAudioSourcePaused decides
            // whether a sound counts as paused; if both calls return false, _pausedSound stays
            // null and the next freeze tries again.
            if (LeaveSound != null && LeaveSound.SetAudioSourcePaused(true))
            {
                _pausedSound = LeaveSound;
            }
            else if (ArriveSound != null && ArriveSound.SetAudioSourcePaused(true))
            {
                _pausedSound = ArriveSound;
            }
        }

        private void OnTimeUnfrozen()
        {
            if (_pausedSound != null)
            {
                _pausedSound.SetAudioSourcePaused(false);
                _pausedSound = null;
            }
        }
    }
}

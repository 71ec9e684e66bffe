/*
 * Feeds cached ship movement values to the ship's Animator, an optional full-steam Animator and a
 * parallax component. Setters such as SetProperties, SetDockingAnim and SetFullSteamChargingState
 * only store values, and Update writes all of them every frame, so the last values set before a
 * frame win. Heat damage and warp go out as triggers instead: heat damage only when its state
 * changes, and PlayWarp keeps a callback that OnWarpLoad later runs.
 */
using System;
using Skyless.Assets.Code.Skyless.Art.Animations.Agent_Scripts;
using Skyless.Assets.Code.Skyless.Game;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Art.Managers
{
    public class PlayerAnimationManager : MonoBehaviour
    {
        private const string TURN = "Turn";
        private const string PARALLAX = "Parallax";
        private const string ACCELERATE = "Accelerate";
        private const string THRUST = "Thrust";
        private const string ARMED = "Armed";

        private const string HEAT_ON = "HeatDamageOn";
        private const string HEAT_OFF = "HeatDamageOff";

        private const string FULL_STEAM_ENGAGEMENT = "FullSteamEngagement";
        private const string FULL_STEAM_ENGAGE_CHARGING = "FullSteamEngageCharging";
        private const string FULL_STEAM_DISENGAGE_CHARGING = "FullSteamDisengageCharging";
        private const string FULL_STEAM_ENGAGED = "OnFullSteamEngaged";
        private const string FULL_STEAM_DISENGAGED = "OnFullSteamDisengaged";

        /// <summary>
        /// Starts false and becomes true only in OnWeaponsReady; nothing here sets it back.
        /// </summary>
        public bool WeaponsReady { get; private set; }

        public Transform PrimaryWeapon;

        public Transform SecondaryWeapon;

        private float _paramTurn;
        private float _paramAcceleration;
        private float _paramThrust;
        private bool _paramArmed;
        private float _paramFullSteamEngagement;
        private bool _paramFullSteamEngageCharging;
        private bool _paramFullSteamDisengageCharging;

        public Animator Animator;

        public Animator FullSteamAnimator;

        public ShipParallax Parallax;

        /// <summary>
        /// Callback from PlayWarp, run by each later OnWarpLoad call until it is replaced.
        /// </summary>
        private Action WarpAction = null;

        public void SetProperties(float rotation, float acelleration, float thrust, float fullSteamEngagement)
        {
            _paramTurn = rotation;
            _paramAcceleration = acelleration;
            _paramThrust = thrust;
            _paramFullSteamEngagement = fullSteamEngagement;
        }

        public void SetFullSteamChargingState(bool engageCharging, bool disengageCharging)
        {
            _paramFullSteamEngageCharging = engageCharging;
            _paramFullSteamDisengageCharging = disengageCharging;
        }

        /// <summary>
        /// Also clears both charging flags, so the next Update writes false to both charging bools
        /// after the engaged trigger.
        /// </summary>
        public void OnFullSteamEngaged()
        {
            if (FullSteamAnimator != null)
                FullSteamAnimator.SetTrigger(FULL_STEAM_ENGAGED);
            SetFullSteamChargingState(false, false);
        }

        public void OnFullSteamDisengaged()
        {
            if (FullSteamAnimator != null)
                FullSteamAnimator.SetTrigger(FULL_STEAM_DISENGAGED);
            SetFullSteamChargingState(false, false);
        }

        /// <summary>
        /// Fixed docking pose with no turn or thrust and full acceleration; only the full-steam
        /// value comes from the caller.
        /// </summary>
        public void SetDockingAnim(float fullSteamEngagement)
        {
            _paramTurn = 0;
            _paramAcceleration = 1;
            _paramThrust = 0;
            _paramFullSteamEngagement = fullSteamEngagement;
        }

        private void Update()
        {
            Animator.SetFloat(TURN, _paramTurn);
            Animator.SetFloat(ACCELERATE, _paramAcceleration);
            Animator.SetFloat(THRUST, _paramThrust);
            Animator.SetBool(ARMED, _paramArmed);
            // Without a Parallax reference this logs a warning every frame, but the Animator
            // values above are still written.
            if (Parallax == null)
            {
                Debug.Log("WARNING: Ship Parallax not working!");
            }
            else
            {
                // The offset is thrust minus turn, so turn 0.5 with thrust 0.2 gives -0.3.
                Parallax.SetOffset(-_paramTurn + _paramThrust);
            }

            // The full-steam Animator is optional, and its three values are written only when it
            // is assigned.
            if (FullSteamAnimator != null)
            {
                FullSteamAnimator.SetFloat(FULL_STEAM_ENGAGEMENT, _paramFullSteamEngagement);
                FullSteamAnimator.SetBool(FULL_STEAM_ENGAGE_CHARGING, _paramFullSteamEngageCharging);
                FullSteamAnimator.SetBool(FULL_STEAM_DISENGAGE_CHARGING, _paramFullSteamDisengageCharging);
            }
        }

        /// <summary>
        /// Remembers which heat trigger was sent last, so SetHeatDamageAnim fires HeatDamageOn or
        /// HeatDamageOff only when the state flips; calling it with true twice fires one trigger.
        /// </summary>
        private bool _showingHeatDamage;

        public void SetHeatDamageAnim(bool takingHeatDamage)
        {
            if (!_showingHeatDamage && takingHeatDamage)
            {
                _showingHeatDamage = true;
                Animator.SetTrigger(HEAT_ON);
            }
            else if (_showingHeatDamage && !takingHeatDamage)
            {
                _showingHeatDamage = false;
                Animator.SetTrigger(HEAT_OFF);
            }
        }

        public void OnWeaponsReady()
        {
            WeaponsReady = true;
        }

        public void PlayWarp(Action action)
        {
            WarpAction = action;
            Animator.SetTrigger("Warp");
        }

        public void OnWarpLoad()
        {
            if (WarpAction != null)
                WarpAction();
        }
        
        /// <summary>
        /// Fires WarpOff and leaves the stored WarpAction as it is.
        /// </summary>
        public void PlayWarpOff()
        {
            Animator.SetTrigger("WarpOff");
        }
    }
}

/*
 * Draws the heat bar with a full steam boost segment stacked on it, and drives the overheat alarm
 * and the near-overheat warning sound. The Heat setter shows rises at once, while LateUpdate eases
 * the shown value down toward the real one every frame and then refreshes the red flash, the
 * warning sound and both fill amounts. The full steam callbacks walk the bar size animator through
 * ready, engaging, engaged and disengaging, each through SetExclusiveFSMTrigger.
 * SetFullSteamChargePercentage feeds the progress used for the segment width and the flash speed.
 * Init should run first to clear the fills, bind the tooltip and reset this state.
 */
using System;
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Player;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.HUD
{
    public class HeatPresenter : Presenter, IHeatPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/HUD/HeatBar";

        /// <summary>
        /// Supplies NearOverheat, the shown heat above which the warning sound plays.
        /// </summary>
        [Inject]
        IConfiguration _config;
        
        public Image Bar;
        public Image FullSteamBar;
        public Image FullSteamTargetMarker;

        public GameObject TooltipObj;
        public GameObject OverheatedIndicator;

        public Animator BarSizeAnimator;
        public Animator BarAnimator;
        public Animator IndicatorAnimator;
        public Animator FullRedAnimator;

        public AudioLooper AlarmLoop;
        public AudioLooper WarningSFX;
        /// <summary>
        /// Lets Overheated and Cooled switch AlarmLoop only on a change, so it is switched on once
        /// per overheat however often Overheated is called.
        /// </summary>
        bool _alarmStarted;

        
        // FSM triggers based on valid transitions: ready <-> engaging <-> engaged <-> disengaging

        static readonly int ANIM_HALF_BAR = Animator.StringToHash("HalfBar");
        static readonly int ANIM_FSM_ENGAGING_START = Animator.StringToHash("BeginEngaging");
        static readonly int ANIM_FSM_ENGAGING_STOP = Animator.StringToHash("StopEngaging");
        static readonly int ANIM_FSM_ENGAGING_COMPLETE = Animator.StringToHash("CompleteEngaging");
        static readonly int ANIM_FSM_DISENGAGING_START = Animator.StringToHash("BeginDisengaging");
        static readonly int ANIM_FSM_DISENGAGING_STOP = Animator.StringToHash("StopDisengaging");
        static readonly int ANIM_FSM_DISENGAGING_COMPLETE = Animator.StringToHash("CompleteDisengaging");
        static readonly int ANIM_FSM_FLASH_SPEED = Animator.StringToHash("FlashSpeed");

        /// <summary>
        /// Flash speed at full charge; with this default, a charge of 0.5 gives Lerp(1, 3, 0.5) =
        /// 2.
        /// </summary>
        public float MaxFullSteamFlashSpeed = 3.0f;

        /// <summary>
        /// Easing factor for LateUpdate: at 60 frames per second the step is about 0.167, so the
        /// shown heat closes about a sixth of the remaining gap each frame.
        /// </summary>
        public float HeatFollowSpeed = 10.0f;

        /// <summary>
        /// Share of the bar that the boost segment fills once fully engaged, taken from
        /// OnFullSteamEngageStart.
        /// </summary>
        float _fullSteamEngagedPercent;

        float _fullSteamPercent;   // pos only - used for full stopping, boost chargup etc.

        bool _fullSteamEngaged;

        bool _fullSteamDisengaging;

        /// <summary>
        /// Heat as drawn, which can sit above _actualHeat while it eases down.
        /// </summary>
        float _visibleHeat = 0.0f;

        float _actualHeat = 0.0f;

        int _maxHeat = 0;

        /// <summary>
        /// Rises are shown at once so the warnings are not late, while falls only move _actualHeat
        /// and are eased in by LateUpdate; with 80 shown, setting 50 keeps 80 shown until later
        /// frames lower it.
        /// </summary>
        public int Heat
        {
            set
            {
                _actualHeat = value;
                if (value > _visibleHeat)
                {
                    _visibleHeat = value;
                }
                UpdateHeat();
            }
        }

        public int MaxHeat
        {
            set
            {
                _maxHeat = value;
                UpdateHeat();
            }
        }

        public void Init()
        {
            Bar.fillAmount = 0;
            FullSteamBar.fillAmount = 0;
            Tooltip.Bind(TooltipObj, "Mechanical Problems!", HeatTooltip);
            ResetFSMState();
        }

        /// <summary>
        /// FullRed holds 2 for the overheat flash, 1 for the critical flash and 0 for none. Below
        /// 100 shown heat, the two checks step it down one level per call, because the check for 1
        /// runs before 2 is turned into 1. A value of 2 therefore takes two calls, normally two
        /// frames, to reach 0, and swapping the checks would drop it straight to 0.
        /// </summary>
        private void UpdateHeat()
        {
            // cancel critical flash if we've cooled
            if (_visibleHeat < 100 && FullRedAnimator.GetInteger("FullRed") == 1)
            {
                FullRedAnimator.SetInteger("FullRed", 0);
            }

            // cancel overheat flash if we've cooled off
            if (_visibleHeat < 100 && FullRedAnimator.GetInteger("FullRed") == 2)
            {
                FullRedAnimator.SetInteger("FullRed", 1);
            }

            // Keyed to shown heat, so the warning keeps playing while the bar eases down past
            // NearOverheat.
            bool warningActive = _visibleHeat > _config.NearOverheat;
            WarningSFX.ToggleAudio(warningActive);
        }

        /// <summary>
        /// Raises FullRed to 2, and UpdateHeat lowers it again only once shown heat is below 100.
        /// </summary>
        public void Overheated()
        {
            // trigger indicator flash
            BarAnimator.SetInteger("Pulse", 1);
            FullRedAnimator.SetInteger("FullRed", 2);

            if (!_alarmStarted)
            {
                _alarmStarted = true;
                AlarmLoop.ToggleAudio(true);
            }
        }

        /// <summary>
        /// Leaves FullRed alone, so UpdateHeat steps it down as shown heat drops.
        /// </summary>
        public void Cooled()
        {
            // cancel indicator flash at all costs
            BarAnimator.SetInteger("Pulse", 0);

            if (_alarmStarted)
            {
                _alarmStarted = false;
                AlarmLoop.ToggleAudio(false);
            }
        }

        private String HeatTooltip()
        {
            return "You no longer meet the requirements to use all your locomotive equipment. This will halve your maximum heat: to fix it, change your equipment in port or raise your abilities to meet all the requirements.";
        }

        public void HideHeatUiObject()
        {
            gameObject.SetActive(false);
        }

        public void ShowHeatUiObject()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The size animator is optional; without it the half bar state and all full steam
        /// animation are skipped, but the fill amounts still follow the flags.
        /// </summary>
        public void SetHalfBar(bool half)
        {
            if(BarSizeAnimator != null)
            {
                BarSizeAnimator.SetBool(ANIM_HALF_BAR, half);
            }
        }

        /// <summary>
        /// Clears both flags so the segment grows from 0 with the charge percentage until
        /// OnFullSteamEngageComplete.
        /// </summary>
        public void OnFullSteamEngageStart(float engagedHeatPercent)
        {
            // engage indicates we are ready and have passed the require heat
            _fullSteamEngagedPercent = engagedHeatPercent;
            _fullSteamDisengaging = false;
            _fullSteamEngaged = false;
            SetExclusiveFSMTrigger(ANIM_FSM_ENGAGING_START);
        }

        public void OnFullSteamEngageStop()
        {
            // cancel engage - back to ready
            SetExclusiveFSMTrigger(ANIM_FSM_ENGAGING_STOP);
        }

        public void OnFullSteamEngageComplete()
        {
            // engage done
            _fullSteamDisengaging = false;
            _fullSteamEngaged = true;
            SetExclusiveFSMTrigger(ANIM_FSM_ENGAGING_COMPLETE);
        }

        /// <summary>
        /// Leaves _fullSteamEngaged set; while disengaging, the segment shrinks as the charge
        /// rises, through 1 minus the charge.
        /// </summary>
        public void OnFullSteamDisengageStart()
        {
            // start manual disengage
            _fullSteamDisengaging = true;
            SetExclusiveFSMTrigger(ANIM_FSM_DISENGAGING_START);
        }

        public void OnFullSteamDisengageStop()
        {
            // abort manual disengage, back to engage
            _fullSteamDisengaging = false;
            SetExclusiveFSMTrigger(ANIM_FSM_DISENGAGING_STOP);
        }

        public void OnFullSteamDisengageComplete()
        {
            // we are disengaged, back to ready
            _fullSteamDisengaging = false;
            _fullSteamEngaged = false;
            SetExclusiveFSMTrigger(ANIM_FSM_DISENGAGING_COMPLETE);
        }


        /// <summary>
        /// Animator triggers stay set until a transition consumes them, so the other five are reset
        /// to stop a stale one from firing a later, wrong transition.
        /// </summary>
        private void SetExclusiveFSMTrigger(int targetTrigger)
        {
            if(BarSizeAnimator == null)
            {
                return;
            }
            int[] allTriggers =
            {
                ANIM_FSM_ENGAGING_START, ANIM_FSM_ENGAGING_STOP, ANIM_FSM_ENGAGING_COMPLETE,
                ANIM_FSM_DISENGAGING_START, ANIM_FSM_DISENGAGING_STOP, ANIM_FSM_DISENGAGING_COMPLETE,
            };
            
            for (int i = 0; i < allTriggers.Length; ++i)
            {
                if (allTriggers[i] == targetTrigger)
                {
                    BarSizeAnimator.SetTrigger(allTriggers[i]);
                }
                else
                {
                    BarSizeAnimator.ResetTrigger(allTriggers[i]);
                }
            }
        }

        /// <summary>
        /// The flags are cleared even without an animator; with one, every trigger is reset and
        /// none is set, so no transition is requested.
        /// </summary>
        private void ResetFSMState()
        {
            _fullSteamEngagedPercent = 0.0f;
            _fullSteamPercent = 0.0f;
            _fullSteamEngaged = false;
            _fullSteamDisengaging = false;

            if (BarSizeAnimator == null)
            {
                return;
            }

            int[] allTriggers =
            {
                ANIM_FSM_ENGAGING_START, ANIM_FSM_ENGAGING_STOP, ANIM_FSM_ENGAGING_COMPLETE,
                ANIM_FSM_DISENGAGING_START, ANIM_FSM_DISENGAGING_STOP, ANIM_FSM_DISENGAGING_COMPLETE,
            };
            
            for (int i = 0; i < allTriggers.Length; ++i)
            {
                BarSizeAnimator.ResetTrigger(allTriggers[i]);
            }
        }

        /// <summary>
        /// Expected in 0 to 1; Mathf.Lerp clamps, so values outside that range give the end speeds,
        /// though the raw value is stored.
        /// </summary>
        public void SetFullSteamChargePercentage(float percent)
        {
            _fullSteamPercent = percent;

            if (BarSizeAnimator != null)
            {
                // Flash animation speed scales to the full steam progress amount to indicate and accentuate what is happening
                float flashSpeed = Mathf.Lerp(1.0f, MaxFullSteamFlashSpeed, percent);
                BarSizeAnimator.SetFloat(ANIM_FSM_FLASH_SPEED, flashSpeed);
            }
        }

        /// <summary>
        /// Easing comes first so UpdateHeat and the fills use this frame's shown heat.
        /// </summary>
        private void LateUpdate()
        {
            _visibleHeat = Mathf.Lerp(_visibleHeat, _actualHeat, Time.deltaTime * HeatFollowSpeed);
            UpdateHeat();
            UpdateHeatBarFillAmounts();
        }

        /// <summary>
        /// Example with an engaged share of 0.25 and a charge of 0.6: engaging gives Lerp(0, 0.25,
        /// 0.6) = 0.15, disengaging uses 1 - 0.6 = 0.4 for 0.1, and fully engaged gives 0.25
        /// whatever the charge.
        /// </summary>
        void UpdateHeatBarFillAmounts()
        {
            float fullSteamFillAmount = 0.0f;
            if (_fullSteamEngaged && !_fullSteamDisengaging)
            {
                // fully engaged and boosting
                fullSteamFillAmount = _fullSteamEngagedPercent;
            }
            else
            {
                // here the bar is either engaging or disengaging full throttle boost PLUS the player may be holding boost
                fullSteamFillAmount = Mathf.Lerp(0.0f, _fullSteamEngagedPercent, (_fullSteamDisengaging ? (1.0f- _fullSteamPercent) : _fullSteamPercent));
            }
            if (FullSteamBar != null && Bar != null)
            {
                FullSteamBar.fillAmount = fullSteamFillAmount;
                // The segment is converted into heat units and stacked on the shown heat: shown
                // 40, max 100 and segment 0.2 give (40 + 20) / 100 = 0.6.
                Bar.fillAmount = (_visibleHeat + (fullSteamFillAmount * _maxHeat))/_maxHeat;
            }
        }
    }
}

/*
 * Drives the player's ship. It turns input into thrust and steering targets and runs a three-state
 * engine model with a charge-to-engage full steam boost. It also tracks heat and fuel use, and
 * handles weapons, docking, warping between regions and keeping the ship inside region bounds.
 * EnablePlayer wires most behaviour up as UniRx subscriptions to input, character qualities and
 * game state, and collects them in _disposables so DisablePlayer and OnDestroy can tear them down.
 * Update, LateUpdate and FixedUpdate then advance the per-frame state those subscriptions set.
 * AddLocomotive supplies the animation and audio managers that much of this code dereferences
 * without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;
using Priderel.Core.QAssoc;
using Priderel.Core.Result;
using Priderel.Interfaces.Enums;
using ModestTree;
using Skyless.Assets.Code.Skyless.Art.Animations.Triggers;
using Skyless.Assets.Code.Skyless.Art.Managers;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using Skyless.Assets.Code.Skyless.Audio.Managers;
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using Skyless.Assets.Code.Skyless.Data;
using Skyless.Assets.Code.Skyless.Game.BehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Data.Achievements;
using Skyless.Assets.Code.Skyless.Game.Enums;
using Skyless.Assets.Code.Skyless.Game.Helpers;
using Skyless.Assets.Code.Skyless.Game.Messages;
using Skyless.Assets.Code.Skyless.Game.Player;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Game.Weapons;
using Skyless.Assets.Code.Skyless.Procgen;
using Skyless.Assets.Code.Skyless.UI;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.Utilities.ExtensionMethods;
using Skyless.Assets.Code.Skyless.Utilities.Randomisation;
using Sirenix.OdinInspector;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Zenject;
using Object = UnityEngine.Object;
using Time = UnityEngine.Time;
using Event = Priderel.Core.Event;
using IInstantiator = Skyless.Assets.Code.Skyless.Game.Services.IInstantiator;

/// <summary>
/// Controls the player object and lets the player control their ship.
/// </summary>
public class PlayerController : Actor
{
    #region Injection

    /// <summary>
    /// Fields marked [Inject] are filled by the Zenject container; this class never assigns them
    /// itself.
    /// </summary>
    [Inject]
    public IConfiguration _config;

    [Inject] private ICharacterUpdateHandler _characterUpdateHandler;
    [Inject] private ICharacterObservable _charOb;
    [Inject] private IEquipmentMessageController _equipmentMessageController;
    [Inject] private IEquipmentService _equipmentService;
    private bool _playerReady;
    private int _speedIndex;
    [Inject]
    private IPlayerInput _playerInput;

    [Inject]
    private PlayerCamera _playerCamera;

    [Inject]
    public ICharacterService _characterService;

    [Inject]
    public IWellKnownQualityProvider _wellKnownQualityProvider;

    [Inject]
    private ITime _time;

    [Inject]
    private IUnityTime _unityTime;

    [Inject]
    private IInstantiator _instantiator;

    [Inject]
    public IRandomUtility _random;

    [Inject]
    private IQualityRepository _qualityRepository;

    [Inject]
    public IHeatConsequenceLibrary _heatConsequenceLibrary;

    [Inject] 
    private IAvailableDiscoveries _availableDiscoveries;

    [Inject]
    private MetaNodeGraph _metaNodeGraph;

    [Inject] 
    private IWorldDataRepository _worldDataRepository;

    [Inject]
    private IOnScreenMessageService _onScreenMessageService;

    [Inject]
    private IStoryletController _storyletController;

    [Inject]
    private IUIDirector _uiDirector;

    [Inject]
    private IWorldGenerator _worldGenerator;

    [Inject]
    private IStoryletDecksLibrary _storyletDecksLibrary;

    [Inject]
    private IEventRepository _eventRepository;

    [Inject]
    private IAmbientColourService _ambientColourService;

    [Inject]
    private IJettisonController _jettisonController;

    [Inject]
    private ITutorialService _tutorialService;

    [Inject]
    private IHUDController _hudController;

    [Inject]
    private IAchievementService _achievementService;

    #endregion

    /// <summary>
    /// Recomputed from ForwardVel in every UpdateAudioAndAnimation pass that gets past its
    /// readiness checks, and reset to None by EnablePlayer.
    /// </summary>
    [HideInInspector]
    public PlayerMomentum CurrentMomentum;

    [HideInInspector]
    public Transform Trans;

    /// <summary>
    /// Qualities whose changes may raise an ambient on-screen message. Each member maps to one case
    /// in CheckObservedQuality and one subscription in SetupAmbientMessageObserveable.
    /// </summary>
    private enum AmbientObservedQualities
    {
        Fuel,
        Supplies,
        Level,
        Crew,
        Terror,
        DiningWithTheDead,
        CriticalDamage,
        FullSteamModeEngaged
    }
    
    /// <summary>
    /// Engine mode. Inactive when the equipped engine's requirements fail, PassiveBoost when they
    /// pass (passive multipliers apply and full steam can be charged), ActiveBoost while full steam
    /// mode is engaged. Only CheckEngineRequirements, EngageEngineActiveBoost and
    /// DisengageEngineActiveBoost assign it.
    /// </summary>
    private enum EngineState
    {
        Inactive,
        PassiveBoost,
        ActiveBoost
    }

    /// <summary>
    /// Inspector-editable list of item names.
    /// </summary>
    [BoxGroup("IneligibleEquipment")]
    public List<string> ItemsThatAreIneligible = new List<string>();

    [Space]

    [TitleGroup("Ambient Messages")]
    public AmbientMessageHandler AmbientMessages;

    [Space]

    [Header("Hardpoints & Containers")]

    public Transform PrefabContainer;

    /// <summary>
    /// Momentum band limits as fractions of MaxSpeed. With MaxSpeed 500, Slow covers forward
    /// velocity up to 100, Fast starts at 425, and anything between is Medium.
    /// </summary>
    private float SlowSpeedUpperLimit => MaxSpeed /100 * 20;
    private float MediumSpeedUpperLimit => MaxSpeed / 100 * 85;

    /// <summary>
    /// Fractional heat built up by lateral thrusting. FixedUpdate passes only its whole part to
    /// HeatIncrease and keeps the remainder here, and LateUpdate adds it when projecting an
    /// overheat.
    /// </summary>
    private float HeatBank;

    private PlayerAnimationManager _playerAnimationManager;
    private ActorAudioManager _actorAudioManager;
    
    /// <summary>
    /// Replaced with a fresh empty dictionary each time EnablePlayer runs.
    /// </summary>
    public Dictionary<int, GameObject> AvailableDiscoveries = new Dictionary<int, GameObject>();

    [Header("Skybox properties")]
    public MeshRenderer Skybox;

    public TriggerSoundAndAnimation LevelUpAnimation;

    public QualityNotification QualityNotificationPrototype;

    public MeshRenderer SkyboxMeshRenderer;

    /// <summary>
    /// Divisor that turns world position into a skybox texture offset, so a larger value scrolls
    /// the skybox more slowly; x = 6000 with 3000 gives an offset of 2.
    /// </summary>
    public float TraversalSpeed = 3000f;

    /// <summary>
    /// Subscription that feeds every input update to InputUpdate. It is kept apart from
    /// _disposables and disposed on its own.
    /// </summary>
    private IDisposable _updateDisposable;

    /// <summary>
    /// Name of the port scene WarpToPort looks for; SetPositionAndRotationAfterWarp clears it once
    /// the ship has been moved.
    /// </summary>
    public string WarpPortName;
    /// <summary>
    /// Handle to the running WarpToPort coroutine, so TryToWarp can stop an earlier warp before
    /// starting another.
    /// </summary>
    private Coroutine _warpCoroutine;

    /// <summary>
    /// Guards Destroy in DisablePlayer so the object is destroyed only once, even though
    /// subscriptions are disposed on every call.
    /// </summary>
    private bool _disabled;

    /// <summary>
    /// Zone reference kept by this class.
    /// </summary>
    private NodeZone currentNodeZone;

    IList<IDisposable> _disposables = new List<IDisposable>();

    /// <summary>
    /// Quality range checked in WarpGate to decide whether a warp uses the first-journey unwarp
    /// sequence.
    /// </summary>
    [SerializeField]
    private EditableQualityRequirement _aeRelayFirstJourneyRequirement;
    
    [ReadOnly]
    [BoxGroup("Debug Properties")]
    public bool InCombat;
    [ReadOnly]
    [BoxGroup("Debug Properties")]
    public int terrorState = 1;

    /// <summary>
    /// Time.time when Cruise went down, or -1 while no press is being timed. The full steam charge
    /// branch in InputUpdate only runs when this is above -1, so setting it back to -1 halts
    /// charging until the next press.
    /// </summary>
    private float _cruiseButtonStartTime = -1;

    /// <summary>
    /// Docking progress. PreparedToDock moves it to Docking and SetAsDocked to Docked;
    /// ThrustOutOfDock holds Undocking for a fixed time before returning it to Undocked.
    /// </summary>
    private DockingState _dockingState;

    /// <summary>
    /// Pools of out-of-bounds warnings; CheckRegionBounds picks one at random, using the second
    /// pool in the Blue Kingdom region.
    /// </summary>
    [BoxGroup("Leaving Region Strings")]
    public string[] LeavingRegionStrings;

    [BoxGroup("Leaving Region Strings Blue Kingdom")]
    public string[] LeavingRegionStringsBK;

    [Inject] 
    private ISFXService _sfxService;

    [Inject]
    private IControllerService _controllerService;

    /// <summary>
    /// Cruise presses released sooner than this many seconds toggle cruise control in KeyUp;
    /// presses held longer start charging full steam mode in InputUpdate.
    /// </summary>
    [Title("Full Steam Mode", bold: true, horizontalLine: true)]
    [LabelText("Charge Delay")]
    public float FullSteamChargeDelay = 0.3f;
    [LabelText("Fast Acceleration")]
    public bool FullSteamFastAcceleration = true;
    [LabelText("Camera Shake Strength")]
    public float FullSteamCameraShakeStrength = 15;
    [LabelText("Camera Shake Duration")]
    public float FullSteamCameraShakeDuration = 0.6f;
    /// <summary>
    /// Seconds after a disengage before charging may start again; held presses during this window
    /// can only play the unavailable sound.
    /// </summary>
    [LabelText("Cooldown After Disengage")]
    public float FullSteamCooldownAfterDisengage = 5;
    [LabelText("Play 'Unavailable' SFX During Cooldown")]
    public bool FullSteamPlayUnavailableSFXDuringCooldown = false;
    [LabelText("SFX Unavailable")]
    public RandomClip SFXFullSteamUnavailable;
    [LabelText("SFX Gain Charge")]
    public AudioSource SFXFullSteamGainCharge;
    [LabelText("SFX Lose Charge")]
    public AudioSource SFXFullSteamLoseCharge;
    [LabelText("SFX Engaged Loop")]
    public AudioSource SFXFullSteamLoop;
    [LabelText("SFX On Engaged")]
    public RandomClip SFXFullSteamEngaged;
    [LabelText("SFX On Disengaged")]
    public AudioSource SFXFullSteamDisengaged;
    [LabelText("SFX Disengaging")]
    public AudioSource SFXFullSteamDisengaging;
    /// <summary>
    /// Seconds a charge sound takes to fade one full volume unit. Zero makes volume changes
    /// instant.
    /// </summary>
    [LabelText("Charge SFX Crossfade Length")]
    public float FSMChargeSFXCrossfadeDuration = 0.05f;
    [LabelText("Charge SFX Max Volume")]
    public float FSMChargeSFXMaxVolume = 0.8f;

    /// <summary>
    /// Near-overheat warning source, which selects between NearOverheat and NotNearOverheat.
    /// </summary>
    private AudioSource _overheatWarningSfxSource;
    
    /// <summary>
    /// Set once the fire triggers are let go while overheated. FireWeapon clears it, so while
    /// overheated every shot needs a fresh release before WeaponFiringUpdate will fire again.
    /// </summary>
    private bool _overheatCanFire = false;
    private bool _weaponsReleased = false;
    /// <summary>
    /// Trigger values from the previous FireKeyCheck, so a falling analogue trigger counts as a
    /// release even before it reaches zero.
    /// </summary>
    private float _oldFireOne;
    private float _oldFireTwo;

    /// <summary>
    /// Cruise-blocking flag.
    /// </summary>
    private bool _cruiseBlocked = false;

    /// <summary>
    /// Short input timeout set after a UI selection or a chart visit. It blocks firing, light
    /// toggling and cruise taps so those inputs don't reach the ship; Update counts
    /// _recentPauseCoolDown down and clears it.
    /// </summary>
    private bool _recentlyPaused;
    private float _recentPauseCoolDown;

    /// <summary>
    /// Current engine mode.
    /// </summary>
    private EngineState _engineState = EngineState.Inactive;
    /// <summary>
    /// While true, a neutral vertical stick no longer zeroes _targetSpeed, so the ship keeps
    /// ForwardThrust as its target.
    /// </summary>
    private bool _cruiseControlEnabled;
    /// <summary>
    /// Cruise must be pressed again after engaging before holding it charges disengagement, so the
    /// hold that engaged full steam does not immediately start to undo it.
    /// </summary>
    private bool _cruiseButtonPressedSinceFullSteamEngaged;
    /// <summary>
    /// Keeps disengage charging to once per frame when Cruise and throttle-down both arrive.
    /// LateUpdate decays the charge only on frames where this stayed false, then resets it.
    /// </summary>
    private bool _fullSteamDisengageChargedThisFrame;
    /// <summary>
    /// One meter with two uses. In PassiveBoost it fills toward the engine's ActiveHeatRequired to
    /// engage; in ActiveBoost it fills toward the same amount to disengage. Both engaging and
    /// disengaging zero it.
    /// </summary>
    private float _fullSteamChargeHeat;
    /// <summary>
    /// True while the gain-charge sound is selected; LateUpdate lets the engage meter decay only
    /// while this is false.
    /// </summary>
    private bool _fullSteamCharging;
    /// <summary>
    /// EnablePlayer resets this to minus the cooldown, so Time.time minus it meets the cooldown
    /// from time zero: with a 5 second cooldown, 0 - (-5) = 5.
    /// </summary>
    private float _timeFSMLastDisengaged = -5;
    /// <summary>
    /// Sources paused by this class when time froze, so unfreezing resumes only those and leaves
    /// sources that were already stopped alone.
    /// </summary>
    private List<AudioSource> _pausedAudioSources = new List<AudioSource>();
    /// <summary>
    /// Volumes CrossfadeFullSteamChargeSFX steps the two charge sounds toward;
    /// PlayFullSteamChargeSFX sets one to the max and the other to zero.
    /// </summary>
    private float _targetVolumeFSMGainCharge;
    private float _targetVolumeFSMLoseCharge;
    /// <summary>
    /// Limits the overheated-thruster sound to once per half second; Update counts it down to zero.
    /// </summary>
    private float _overheatThrustSFXCoolDown;

    /// <summary>
    /// Length of the InterfaceRecentlySelected window after a UI selection; _selectedCooldown stays
    /// true while SelectedUiCooldown runs, so only one runs at a time.
    /// </summary>
    private float _cooldownDelay = 0.2f;
    private bool _selectedCooldown;

    /// <summary>
    /// Axis values strictly between -0.25 and 0.25 count as neutral. A value of exactly ±0.25
    /// matches no branch in InputUpdate and leaves the previous target unchanged.
    /// </summary>
    private const float Deadzone = 0.25f;

    private bool storyletFired;
    private bool HeatThresholdHit;
    /// <summary>
    /// Region names recorded in Warp and read by WarpGate to find the return landmark;
    /// destRegionData is the destination's data, used later to switch the skybox.
    /// </summary>
    private string currentRegion;
    private string destRegion;
    private RegionData destRegionData;

    /// <summary>
    /// Passed to TerrorIncrease every frame, and mirrored to the game state's PlayerHeadlightOff
    /// flag by ToggleLights.
    /// </summary>
    [HideInInspector]
    public bool LightsOn = true;
    
    /// <summary>
    /// Heat side effects currently applied; FireWeapon checks them for disabled weapons, and
    /// ApplyManifestEffect changes the lateral thruster multipliers.
    /// </summary>
    [HideInInspector]
    public List <HeatQualitativeConsequence.ManifestEffect> ActiveEffects = new List<HeatQualitativeConsequence.ManifestEffect>();

    GameObject[] _headlightGameObjects;

    /// <summary>
    /// Last levels seen for terror and dining quality, so their ambient messages only appear when a
    /// level rises.
    /// </summary>
    private int _previousTerrorLevel = 0;
    private int _previousDiningWithDeadLevel = 0;
    /// <summary>
    /// Hull level at the last change, so OnHullChanged can tell damage from repair.
    /// </summary>
    private int _previousHull;

    /// <summary>
    /// Caches the transform that movement, skybox and docking code use through Trans.
    /// </summary>
    private void Awake()
    {
        _callbackDock = null;
        Trans = GetComponent<Transform>();
        _disabled = false;
    }

    /// <summary>
    /// Returning to the title screen resets the player, and each time IsDocked becomes true the
    /// unequipped-but-ineligible equipment check runs.
    /// </summary>
    protected override void Start()
    {
        _disposables.Add(_gameState.ReturningToTitleScreen.Where(x => x).Subscribe(y => { ResetPlayer(); }));
        _disposables.Add(_gameState.IsDocked.Where(x => x).Subscribe(y => CheckIneligibleEquipmentOnDock()));
        base.Start();
    }

    /// <summary>
    /// Picks and shows a weighted ambient message for a quality change; the work is all side
    /// effects and the return value is always null.
    /// </summary>
    private Action<CharacterQPossession> CheckObservedQuality(AmbientObservedQualities qualityToCheck, int level)
    {
        /*Unless the game has been paused while on screen + Dont show messages while docked*/
        if (_gameState.GamePaused.Value && !_gameState.InDebugScreen || _gameState.IsDocked.Value)
        {
            return null;
        }

        // The early return reads as (paused and not in the debug screen) or docked. Terror and
        // dining levels seen while gated are not stored: previous terror 2, a rise to 4 while
        // docked, then a change to 3 after undocking still counts as a rise from 2 and shows a
        // message.
        switch (qualityToCheck)
        {
            // Fuel, supplies, level and crew show a message on every change, up or down.
            case AmbientObservedQualities.Fuel:
                DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                    _wellKnownQualityProvider.Fuel()));
                break;
            case AmbientObservedQualities.Supplies:
                DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                    _wellKnownQualityProvider.Supplies()));
                break;
            case AmbientObservedQualities.Level:
                DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                    _wellKnownQualityProvider.Level()));
                break;
            case AmbientObservedQualities.Crew:
                DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                    _wellKnownQualityProvider.Crew()));
                break;
            case AmbientObservedQualities.Terror:
                //If the provided terror level is greater than the previous terror level, the terror has increased. Otherwise it has decreased.
                if (level > _previousTerrorLevel)
                {
                    DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                        _wellKnownQualityProvider.Terror()));
                }

                _previousTerrorLevel = level;
                break;
            case AmbientObservedQualities.DiningWithTheDead:
                if (level > _previousDiningWithDeadLevel)
                {
                    DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                        _wellKnownQualityProvider.DiningWithTheDead()));
                }

                _previousDiningWithDeadLevel = level;
                break;
            // Critical damage and full steam mode only show a message when the new level is
            // exactly 1, not when they return to 0.
            case AmbientObservedQualities.CriticalDamage:
                if (level == 1)
                {
                    DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                        _wellKnownQualityProvider.CriticalDamage()));
                }

                break;
            case AmbientObservedQualities.FullSteamModeEngaged:
                if (level == 1)
                {
                    DisplayAmbientMessage(AmbientMessages.ReturnWeightedMessageForQuality(_random, _characterService,
                        _wellKnownQualityProvider.FullSteamModeEngaged()));
                }

                break;
        }
        return null;
    }

    /// <summary>
    /// If any of the strings are not empty, display the ambient message.
    /// </summary>
    /// <param name="result"></param>
    private void DisplayAmbientMessage(AmbientMessageData result)
    {
        // Needs at least one message and a non-empty first entry; later entries are passed through
        // unchecked.
        if (result.Messages.Count > 0 && !string.IsNullOrEmpty(result.Messages[0]))
        {
            _onScreenMessageService.Display(result.Messages, result.HideDate);
        }
    }

    /// <summary>
    /// Sets up the observables for displaying ambient quality messages.
    /// </summary>
    private void SetupAmbientMessageObserveable()
    {
        // Seeds the stored levels with the current ones, so the first change after enabling
        // compares against real values rather than zero.
        _previousTerrorLevel = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Terror());
        _previousDiningWithDeadLevel = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.DiningWithTheDead());

        // Each subscription passes the quality's effective level on to CheckObservedQuality.
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.Fuel(),
            x => CheckObservedQuality(AmbientObservedQualities.Fuel, x.EffectiveLevel)));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.Supplies(),
            x => CheckObservedQuality(AmbientObservedQualities.Supplies, x.EffectiveLevel)));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.Level(),
            x => CheckObservedQuality(AmbientObservedQualities.Level, x.EffectiveLevel)));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.Crew(),
            x => CheckObservedQuality(AmbientObservedQualities.Crew, x.EffectiveLevel)));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.Terror(),
            x => CheckObservedQuality(AmbientObservedQualities.Terror, x.EffectiveLevel)));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.DiningWithTheDead(),
            x => CheckObservedQuality(AmbientObservedQualities.DiningWithTheDead, x.EffectiveLevel)));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.CriticalDamage(),
            x => CheckObservedQuality(AmbientObservedQualities.CriticalDamage, x.EffectiveLevel)));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.FullSteamModeEngaged(),
            x => CheckObservedQuality(AmbientObservedQualities.FullSteamModeEngaged, x.EffectiveLevel)));
    }

    private void SetupMechanicalProblemsObserveable()
    {
        // Any quality level change re-syncs the mechanical problems quality, so it follows
        // eligibility changes whatever quality caused them.
        _disposables.Add(_charOb.WhenQualityLevelChange.Subscribe(x => CheckForIneligibleEquipment(x)));
    }

    /// <summary>
    /// This function is called everytime you change any of your equipment, and compares the current eligible + ineligible equipment list to see if you have any equipment
    /// that has become ineligible.
    /// </summary>
    public void CheckForIneligibleEquipment(CharacterQPossession characterQPossession)
    {
        //Get the previous amount of ineligible equipment and the current amount.
        int ineligibleCount = _characterService.CurrentCharacter.IneligibleThings.Count;
        // The mechanical problems level is kept equal to the number of ineligible things: with 2
        // ineligible items and a level of 0, it is set to 2. An equal level is left untouched.
        int mechanicalProblemsLevel = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.MechanicalProblems());

        if (mechanicalProblemsLevel != ineligibleCount)
        {
            _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.MechanicalProblems(), ineligibleCount);
        }

    }

    private void CheckIneligibleEquipmentOnDock()
    {
        // While a full-screen panel is open the check is deferred; the coroutine polls each frame
        // and then calls this method again, so the panel test runs once more.
        if (_gameState.FullScreenPanelOpen)
        {
            StartCoroutine(CheckIneligibleEquipmentAfterLoad());
            return;
        }
        // Engines are left out of both the alert and the removal.
        var ineligibleEquipment = _characterService.CurrentCharacter.IneligibleThings
            .Where(x => x.Category != Category.Engine).ToList();
        if (ineligibleEquipment.Any())
        {
            AlertPlayerToIneligibleEquipment(ineligibleEquipment);
        }
    }

    private void AlertPlayerToIneligibleEquipment(List<Slot> ineligibleEquipment)
    {
        // When docked with the jettison modal open, that modal is closed first. The game is then
        // paused and the message shown, with RemoveIneligibleEquipment run as its callback on the
        // same list.
        if (_gameState.IsDocked.Value && _gameState.InJettisonModal.Value)
        {
            _jettisonController.CloseForMechanicalProblems();
        }
        // Force-notify pushes true even when already paused, so pause subscribers such as
        // OnTimeFrozen run again.
        _gameState.GamePaused.SetValueAndForceNotify(true);
        _equipmentMessageController.Basic("Mechanical Problems!", "Regrettably, you no longer meet the requirements for some of your locomotive equipment. It has been unequipped and returned to your hold.",
            RemoveIneligibleEquipment,
            ineligibleEquipment);
    }

    private IEnumerator CheckIneligibleEquipmentAfterLoad()
    {
        while (_gameState.FullScreenPanelOpen)
        {
            yield return null;
        }
        CheckIneligibleEquipmentOnDock();
    }

    private void RemoveIneligibleEquipment(List<Slot> ineligibleEquipment)
    {
        // Non-engine items are unequipped, then the mechanical problems level is recounted.
        ineligibleEquipment.Where(x => x.Category != Category.Engine).ForEach(UnequipItem);
        CheckForIneligibleEquipment(null);
        // Hull is clamped down to MaxHull and crew down to Quarters whenever they exceed those
        // limits after the unequip.
        if (_characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Hull()) > _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.MaxHull()))
        {
            _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Hull(), _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.MaxHull()));
        }
        if (_characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Crew()) > _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Quarters()))
        {
            _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Crew(), _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Quarters()));
        }

        // Unpauses only when no UI panel remains open.
        if (_uiDirector.PanelsEmpty())
        {
            _gameState.GamePaused.SetValueAndForceNotify(false);
        }
    }

    private void UnequipItem(Slot item)
    {
        Result successResult = _equipmentService.TryUnequip(item);
        // The unequip sound plays only for a successful unequip and not while entering the
        // tutorial.
        if (successResult.IsSuccess && !_gameState.EnteringTutorial)
        {
            _sfxService.Play(_sfxService.SFXList.Unequip);
        }
    }

    private void SetupEngineObserveable()
    {
        // Crew changes re-check engine requirements, hull changes go to OnHullChanged and heat bar
        // halving to OnHeatBarHalvedChanged; _previousHull is seeded so the first hull change
        // compares against the current value.
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.Crew(), x => CheckEngineRequirements()));
        _disposables.Add(_charOb.ObserveQualityChange(_wellKnownQualityProvider.Hull(), x => OnHullChanged()));
        _disposables.Add(_gameState.HeatBarHalved.Subscribe(x => OnHeatBarHalvedChanged()));
        _previousHull = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Hull());
    }

    /// <summary>
    /// Returns true if you are over crewing your currently <b>Equipped</b> engine.
    /// </summary>
    /// <returns></returns>
    private bool AreEngineRequirementsMet()
    {
        Engine engine = _equipmentService.GetEquippedEngine();
        // Both the engine's own requirements and an un-halved heat bar are needed.
        return engine.OpenFor(_characterService.CurrentCharacter) && !_gameState.HeatBarHalved.Value;
    }

    /// <summary>
    /// Checks if the engine requirements are met. If they are, and it's inactive, set it to passive since all bonuses are now available,
    /// else if the engine was previously in passive and cannot activate passive anymore, make it inactive again.
    /// If the engine was previously in active mode, stop full steam mode.
    /// </summary>
    private void CheckEngineRequirements()
    {
        // Never enters ActiveBoost itself. Failing requirements while active forces a disengage
        // with the overheat penalty, which drives heat to the maximum.
        if (AreEngineRequirementsMet())
        {
            if (_engineState == EngineState.Inactive)
            {
                _engineState = EngineState.PassiveBoost;
            }
        }
        else
        {
            if (_engineState == EngineState.PassiveBoost)
            {
                _engineState = EngineState.Inactive;
            }
            else if (_engineState == EngineState.ActiveBoost)
            {
                DisengageEngineActiveBoost(true);
            }
        }
    }
    
    /// <summary>
    /// Sets terrorState directly, bypassing the zone rules in UpdateNodeZone.
    /// </summary>
    public void UpdateHaloTerrorState(int newState)
    {
        terrorState = newState;
    }

    public void UpdateNodeZone(NodeZone nodeZone, bool leaving = false)
    {
        // Leaving a zone that has a terror effect restores the neutral state 1. Leaving a zone
        // with no effect falls through and leaves terrorState as it was.
        if (leaving && nodeZone.TerrorEffect != NodeZone.ETerrorEffect.None)
        {
            terrorState = 1;
        }
        else if (nodeZone.Charge > 0f)
        {
            switch (nodeZone.TerrorEffect)
            {
                case NodeZone.ETerrorEffect.Horror:
                    terrorState = 2;
                    break;
                case NodeZone.ETerrorEffect.Port:
                    terrorState = 0;
                    break;
                case NodeZone.ETerrorEffect.Wonder:
                    terrorState = -1;
                    break;
            }
        }
        else if (nodeZone.TerrorEffect != NodeZone.ETerrorEffect.None)
        {
            terrorState = 1;
        }

        // The tutorial service sees None whenever the zone is being left, whatever its effect.
        _tutorialService.UpdateTerrorEffect(leaving ? NodeZone.ETerrorEffect.None : nodeZone.TerrorEffect);
    }

    /// <summary>
    /// When this object is destroyed it needs to dispose of the update observable otherwise
    /// we'll get a null reference exception.
    /// </summary>
    public void OnDestroy()
    {
        // Stops the looping terror and wonder sounds and disposes every subscription this class
        // holds.
        StopAudio();
        _interactionPromptDisposable?.Dispose();
        _updateDisposable?.Dispose();
        _disposables.ForEach(x => x.Dispose());
    }

    public void ResetPlayer()
    {
        // Clears the intro-viewed flag, stops looping sounds and hands off to DisablePlayer.
        _gameState.ViewedIntro = false;
        StopAudio();
        Debug.Log("Resetting Player!");
        DisablePlayer();
    }
    
    private void StopAudio()
    {
        _sfxService.SetTerrorLoop(false);
        _sfxService.SetWonderLoop(false);
    }

    private void DisablePlayer()
    {
        // Assumes EnablePlayer has run, since _updateDisposable is dereferenced directly.
        // Subscriptions are disposed on every call, but the object is destroyed only once.
        _updateDisposable.Dispose();
        _disposables.ForEach(x => x.Dispose());
        _disposables = new List<IDisposable>();
        if (_disabled)
        {
            return;
        }
       _disabled = true;
        Destroy(gameObject);
    }

    public void EnablePlayer(Vector3 position)
    {
        // The skybox is switched to the current region's material before the ship is placed and
        // activated.
        Region r = _characterService.CurrentCharacter.GeneratedWorld.GetCurrentRegion();
        RegionData d = _worldDataRepository.GetRegion(r);
        SwitchSkybox(d);
        Trans.position = position;
        CurrentMomentum = PlayerMomentum.None;
        gameObject.SetActive(true);
        // Every input update goes to InputUpdate through this separate subscription.
        _updateDisposable = _playerInput.WhenUpdate.Subscribe(x => InputUpdate(x));

        //Disposables.
        _disposables = new List<IDisposable>();
        _disposables.Add(_playerInput.WhenKeyUp.Subscribe(x => KeyUp(x)));
        _disposables.Add(_playerInput.WhenKeyDown.Subscribe(x => KeyDown(x)));
        // Light toggle and interact are bound through the controller service to the traversal
        // panel rather than added to _disposables.
        _controllerService.BindActionToPanel(PanelType.Traversal, ControlOption.LightToggle, LightToggle);

        // The horn sounds for as long as the horn key is held.
        _disposables.Add(_playerInput.WhenKeyDown.Where(x => x.Option == ControlOption.Horn).Subscribe(y => { BeginHorn(); }));
        _disposables.Add(_playerInput.WhenKeyUp.Where(x => x.Option == ControlOption.Horn).Subscribe(y => { EndHorn(); }));

        //Weapon Disposables.
        _disposables.Add(_playerInput.WhenUpdate.Where(x => x.Option == ControlOption.Fire1 || x.Option == ControlOption.Fire2).Subscribe(y => { FireKeyCheck(); }));

        // FireKeyCheck tracks trigger release on every update of either fire option. Key down
        // starts a shot through WeaponKeyDown, held keys call WeaponFiringUpdate, and key up
        // clears that slot's firing flag.
        _disposables.Add(_playerInput.WhenKeyDown.Where(x => x.Option == ControlOption.Fire1)
            .Subscribe(y => { WeaponKeyDown(true); }));

        _disposables.Add(_playerInput.WhenKeyHeld.Where(x => x.Option == ControlOption.Fire1).Subscribe(y => { WeaponFiringUpdate(); }));

        _disposables.Add(_playerInput.WhenKeyUp.Where(x => x.Option == ControlOption.Fire1).Subscribe(y => { FiringPrimaryWeapon = false; }));

        _disposables.Add(_playerInput.WhenKeyDown.Where(x => x.Option == ControlOption.Fire2)
            .Subscribe(y => { WeaponKeyDown(false); }));

        _disposables.Add(_playerInput.WhenKeyHeld.Where(x => x.Option == ControlOption.Fire2).Subscribe(y => { WeaponFiringUpdate(); }));

        _disposables.Add(_playerInput.WhenKeyUp.Where(x => x.Option == ControlOption.Fire2).Subscribe(y => { FiringSecondaryWeapon = false; }));
        
        _controllerService.BindActionToPanel(PanelType.Traversal, ControlOption.Interact, TryingToInteract);

        // _actorReady gates InputUpdate, FixedUpdate and UpdateAudioAndAnimation, so none of them
        // act before this point.
        _actorReady = true;

        // Layer name passed to weapons in WeaponKeyDown.
        TargetLayer = "Agent";

        // Weapon equipment changes re-instantiate the matching armament, and engine changes
        // re-check engine requirements.
        _disposables.Add(_charOb.WhenEquipmentChange
            .Where(x => EquipmentHelper.IsForWeapon(x) && x.Type == SlotType.Primary)
            .Subscribe(x => { EquipArmament(true, x.EquippedItem); }));
        _disposables.Add(_charOb.WhenEquipmentChange
            .Where(x => EquipmentHelper.IsForWeapon(x) && x.Type == SlotType.Secondary)
            .Subscribe(x => { EquipArmament(false, x.EquippedItem); }));
        _disposables.Add(_charOb.WhenEquipmentChange
            .Where(x => x.Category == Category.Engine)
            .Subscribe(x => { CheckEngineRequirements(); }));

        // Equips the current armaments; EquipArmament reads _playerAnimationManager, so
        // AddLocomotive must already have supplied it.
        EquipArmament(true, _characterService.GetArmament(SlotType.Primary));
        EquipArmament(false, _characterService.GetArmament(SlotType.Secondary));

        // In-combat state starts cleared; CombatCheck only writes the quality when the state
        // changes afterwards.
        _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.InCombat(), 0);

        InCombat = false;

        // Buffer(1) emits each tick as a one-item list, so CombatCheck and RandomDrawsUpdate run
        // once per tick.
        _disposables.Add(_time.WhenTicks.Buffer(1).Subscribe(x => CombatCheck()));
        
        _disposables.Add(_time.WhenTicks.Buffer(1).Subscribe(x => RandomDrawsUpdate()));

        // Every heat change fires exactly one handler from each pair: heat at NearOverheat but
        // below MaxHeat calls both NearOverheat and DroppedBeneathMaxHeat.
        _disposables.Add(_charOb.WhenHeatChange.Where(x => x >= _config.MaxHeat).Subscribe(x => ReachedMaxHeat()));
        _disposables.Add(_charOb.WhenHeatChange.Where(x => x < _config.MaxHeat).Subscribe(x => DroppedBeneathMaxHeat()));

        _disposables.Add(_charOb.WhenHeatChange.Where(x => x >= _config.NearOverheat).Subscribe(x => NearOverheat()));
        _disposables.Add(_charOb.WhenHeatChange.Where(x => x < _config.NearOverheat).Subscribe(x => NotNearOverheat()));

        AvailableDiscoveries = new Dictionary<int, GameObject>();

        SetupAmbientMessageObserveable();
        SetupMechanicalProblemsObserveable();

        // Full steam state and the paused-source list are reset so a re-enabled player starts
        // uncharged and off cooldown.
        _gameState.IsFullSteamModeEngaged = false;
        _timeFSMLastDisengaged = -FullSteamCooldownAfterDisengage;
        _pausedAudioSources.Clear();
        // Concat and ToList build a new list, so the pause and unpause trigger subscriptions join
        // the others for disposal.
        _disposables = _disposables.Concat(_gameState.GamePaused.BindTriggersReturnDisposables(
            OnTimeFrozen, OnTimeUnfrozen)).ToList();

        // The engine is re-equipped before the engine observers are set up and checked, so the
        // initial engine state is decided against it.
        _characterService.ForceReequipEngine(_hudController);
        SetupEngineObserveable();
        CheckEngineRequirements();
    }

    /// <summary>
    /// Null until the first RandomDrawsUpdate; afterwards it holds the remaining time for each deck
    /// id, counted down by one per tick.
    /// </summary>
    private Dictionary<int, float> DeckTimers;

    /// <summary>
    /// Checks every second to see if anything new should be added to the available discoveries.
    /// </summary>
    private void RandomDrawsUpdate()
    {
        // Timers do not advance while there is no character, time is stopped, a game is loading,
        // the ship is docked or a warp is animating.
        if (_characterService.CurrentCharacter == null || _gameState.TimeStopped ||
            _gameState.LoadingGame || _gameState.IsDocked.Value || _gameState.InWarpAnimation)
            return;

        // The first call only fills the timers with random starts between each deck's min and max
        // time and decrements nothing. A repeated deck id in the periods would make Dictionary.Add
        // throw.
        if (DeckTimers == null)
        {
            DeckTimers = new Dictionary<int, float>();
            foreach (DeckPeriod d in _storyletDecksLibrary.GetDeckPeriods())
            {
                DeckTimers.Add(d.Deck, UnityEngine.Random.Range(d.MinTime, d.MaxTime));
            }
        }
        else
        {
            foreach (DeckPeriod d in _storyletDecksLibrary.GetDeckPeriods())
            {
                DeckTimers[d.Deck]--;
                if (DeckTimers[d.Deck] <= 0)
                {
                    // When a timer runs out, root events of that deck that are open for the
                    // character are collected, weighted by their Distribution, and one is picked
                    // and sent to the storylet controller.
                    IList<Event> eventsInDeck = _eventRepository.GetRootEventsForCharacterAndDeck(_characterService.CurrentCharacter, d.Deck);
                    if (eventsInDeck.Count != 0)
                    {
                        List<Weighted<Event>> weighted = new List<Weighted<Event>>();
                        foreach (Event @event in eventsInDeck)
                        {
                            if (@event.OpenFor(_characterService.CurrentCharacter))
                            {
                                weighted.Add(new Weighted<Event>(@event.Distribution, @event));
                            }
                        }

                        if (weighted.Count > 0)
                        {
                            Event e = _random.GetByRandomWeighted(weighted.Cast<IWeighted<Event>>());
                            _storyletController.GoToDiscoveryMustEvent(e.Id);
                        }
                    }

                    // The timer restarts from the library's time for the deck whether or not an
                    // event was fired.
                    DeckTimers[d.Deck] = _storyletDecksLibrary.GetTime(d.Deck);
                }
            }
        }
    }
    
    /// <summary>
    /// Blocked during the input timeout. While overheated it does nothing until FireKeyCheck has
    /// seen the triggers released.
    /// </summary>
    private void WeaponFiringUpdate()
    {
        if (!_recentlyPaused)
        {
            if (_characterService.CurrentCharacter.OverheatState == OverheatState.Overheat && !_weaponsReleased)
            {
                _weaponsReleased = false;
                return;
            }

            // Each slot with positive trigger input fires, so both can fire in the same call.
            if (_playerInput.GetInput(ControlOption.Fire1).Velocity > 0f)
            {
                FireWeapon(true);
            }

            if (_playerInput.GetInput(ControlOption.Fire2).Velocity > 0f)
            {
                FireWeapon(false);
            }
        }
    }

    /// <summary>
    /// While overheated, a release needs both triggers falling or at 0.05 or below: Fire1 dropping
    /// from 0.8 to 0.5 with Fire2 at 0 counts. Outside overheat, weapons always count as released.
    /// </summary>
    private void FireKeyCheck()
    {
        if (!_recentlyPaused)
        {
            if (_characterService.CurrentCharacter.OverheatState == OverheatState.Overheat)
            {
                if (_playerInput.GetInput(ControlOption.Fire1).Velocity < _oldFireOne ||
                _playerInput.GetInput(ControlOption.Fire1).Velocity <= 0.05f)
                {
                    if (_playerInput.GetInput(ControlOption.Fire2).Velocity < _oldFireTwo ||
                        _playerInput.GetInput(ControlOption.Fire2).Velocity <= 0.05f)
                    {
                        _weaponsReleased = true;
                    }
                }

                // The previous values are only stored while overheated.
                _oldFireOne = _playerInput.GetInput(ControlOption.Fire1).Velocity;
                _oldFireTwo = _playerInput.GetInput(ControlOption.Fire2).Velocity;
            }
            else
            {
                _weaponsReleased = true;
            }
        }
    }
    private void BeginHorn()
    {
        _actorAudioManager.StartHorn();
    }

    private void EndHorn()
    {
        _actorAudioManager.EndHorn();
    }
    
    private void NearOverheat()
    {
        if (_overheatWarningSfxSource == null)
        {
            NearOverheatingSfx();
        }
    }

    private void NotNearOverheat()
    {
        if (_overheatWarningSfxSource != null)
        {
            StopPlayingNearOverheatingSfx();
        }
    }

    /// <summary>
    /// The heat-damage animation follows the MaxHeat threshold set up in EnablePlayer.
    /// </summary>
    private void ReachedMaxHeat()
    {
        _playerAnimationManager.SetHeatDamageAnim(true);
    }

    private void DroppedBeneathMaxHeat()
    {
        _playerAnimationManager.SetHeatDamageAnim(false);
    }

    /// <summary>
    /// Read-only access to the docking progress.
    /// </summary>
    public DockingState CurrentDockingState()
    {
        return _dockingState;
    }

    public void LightToggle()
    {
        // Blocked in the chart, just after it, and during the input timeout; ToggleLights applies
        // its own further checks.
        if (!_gameState.InChart && !_gameState.RecentlyInChart && !_recentlyPaused)
        {
            ToggleLights();
        }
    }

    public void KeyDown(ControlVelocity controlVelocity)
    {
        // Thrusters need fuel left in the current unit, normal heat and an undocked ship. If the
        // engine says so, active boost also disables them.
        if (_characterService.CurrentCharacter.PercentageThroughFuel > 0f)
        {
            if (_characterService.CurrentCharacter.OverheatState == OverheatState.Normal)
            {
                Engine engine = _equipmentService.GetEquippedEngine();
                if (_dockingState == DockingState.Undocked)
                {
                    if (!engine.ActiveBoostDisablesLateralThrusters || _engineState != EngineState.ActiveBoost)
                    {
                        switch (controlVelocity.Option)
                        {
                            case ControlOption.LateralThrustLeft:
                                // _thrustBlocked from the base class can stop a thruster from
                                // turning on.
                                _leftLateralOn = !_thrustBlocked;
                                break;
                            case ControlOption.LateralThrustRight:
                                _rightLateralOn = !_thrustBlocked;
                                break;
                            default: break;
                        }
                    }
                }
            }
            else if (_dockingState == DockingState.Undocked)
            {
                // When overheated, lateral keys only play a warning sound, at most once per half
                // second.
                if (controlVelocity.Option == ControlOption.LateralThrustLeft ||
                    controlVelocity.Option == ControlOption.LateralThrustRight)
                {
                    if (_overheatThrustSFXCoolDown <= 0f)
                    {
                        _actorAudioManager.TriggerLateralThrustersOverheated();
                        _overheatThrustSFXCoolDown = 0.5f;
                    }
                }
            }
        }

        if (controlVelocity.Option == ControlOption.Cruise)
        {
            // Cruise presses are timed for KeyUp and the charge logic in InputUpdate. A press
            // during active boost arms disengage charging.
            _cruiseButtonStartTime = Time.time;
            if (_engineState == EngineState.ActiveBoost)
            {
                _cruiseButtonPressedSinceFullSteamEngaged = true;
            }
        }
    }

    public void KeyUp(ControlVelocity controlVelocity)
    {
        // Releasing a lateral key always turns that thruster off, whatever the heat or fuel.
        switch (controlVelocity.Option)
        {
            case ControlOption.LateralThrustLeft:
                _leftLateralOn = false;
                break;

            case ControlOption.LateralThrustRight:
                _rightLateralOn = false;
                break;
            
            case ControlOption.Cruise:
                // Press at 10.0 s and release at 10.2 s with a 0.3 s delay gives t = 0.2, a tap.
                // The start time is cleared either way.
                float t = Time.time - _cruiseButtonStartTime;
                _cruiseButtonStartTime = -1;
                if (t < FullSteamChargeDelay)
                {
                    // Taps are ignored while paused, during the input timeout or with a UI element
                    // selected.
                    if (_gameState.GamePaused.Value || _recentlyPaused || EventSystem.current.currentSelectedGameObject != null)
                    {
                        break;
                    }

                    // A tap toggles cruise; it cannot switch cruise on during active boost.
                    if (_cruiseControlEnabled)
                    {
                        _cruiseControlEnabled = false;
                        _targetSpeed = 0f;
                    }
                    else if (_engineState != EngineState.ActiveBoost)
                    {
                        _cruiseControlEnabled = true;
                        _targetSpeed = ForwardThrust;
                    }
                }
                else if (_engineState == EngineState.PassiveBoost && _fullSteamChargeHeat > 0)
                {
                    // Releasing a long hold while the engage meter holds charge switches to the
                    // lose-charge sound. That also clears _fullSteamCharging, so LateUpdate starts
                    // decaying the meter.
                    PlayFullSteamChargeSFX(false);
                }
                break;
        }
    }

    /// <summary>
    /// Called to update the actor when input changes.
    /// </summary>
    /// <param name="controlVelocity"></param>
    public void InputUpdate(ControlVelocity controlVelocity)
    {
        //Let's see if a UI element is selected.
        if (EventSystem.current.currentSelectedGameObject != null && !_gameState.TitleScreen ||
            _gameState.RecentlyInChart)
        {
            //Something is clearly selected, so let's go into timeout mode so moving the mouse won't lead to movement.
            if (!_recentlyPaused)
            {
                // A new UI selection starts a 0.4 s timeout; a timeout already running is not
                // extended.
                _recentlyPaused = true;
                _recentPauseCoolDown = 0.4f;
            }
        }

        // With no fuel left in the current unit, heat above 100 or a warp animating, every
        // movement target is zeroed and nothing else is processed.
        if (_characterService.CurrentCharacter.PercentageThroughFuel == 0 ||
            _characterService.CurrentCharacter.Heat > 100 || _gameState.InWarpAnimation)
        {
            _targetSpeed = 0;
            _angularThruster = 0;
            _leftLateralOn = false;
            _rightLateralOn = false;
            return;
        }

        if (_actorReady && !_gameState.TitleScreen && !_gameState.LoadingGame &&
            !_gameState.TimeStopped)
        {
            // With a gamepad, input is ignored while a UI element is selected.
            if (_gameState.GamepadActive.Value && EventSystem.current.currentSelectedGameObject != null)
            {
                return;
            }
            var engine = _equipmentService.GetEquippedEngine();
            if (controlVelocity.Option == ControlOption.Cruise && _dockingState == DockingState.Undocked)
            {
                // Overheating wipes any engage or disengage charge.
                if (_characterUpdateHandler.IsPlayerOverheated())
                {
                    _fullSteamChargeHeat = 0;
                }
                else if (_engineState == EngineState.ActiveBoost)
                {
                    // In active boost, holding Cruise after a fresh press charges disengagement.
                    if (_cruiseButtonPressedSinceFullSteamEngaged && controlVelocity.Velocity > 0f)
                    {
                        ChargeEngineActiveBoostDisengagement(engine);
                    }
                }
                else if (controlVelocity.Velocity > 0f && engine.HasActiveBoost &&
                    _cruiseButtonStartTime > -1 && Time.time - _cruiseButtonStartTime >= FullSteamChargeDelay)
                {
                    // Available fuel is the whole fuel units plus the fraction of the current one.
                    // Starting needs ActiveMinFuelToChargeEngage, and an ongoing charge is cut off
                    // below ActiveChargeCutoffFuelAmount.
                    var fuel = _characterService.CurrentCharacter.PercentageThroughFuel + 
                        _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Fuel());
                    var insufficientInitialFuel = _fullSteamChargeHeat == 0 && fuel < engine.ActiveMinFuelToChargeEngage;
                    var insufficientChargeFuel = _fullSteamChargeHeat > 0 && fuel < engine.ActiveChargeCutoffFuelAmount;
                    if (insufficientInitialFuel || insufficientChargeFuel || !AreEngineRequirementsMet())
                    {
                        // Clearing the start time stops this branch until Cruise is pressed again.
                        _cruiseButtonStartTime = -1;
                        if (SFXFullSteamUnavailable != null)
                        {
                            SFXFullSteamUnavailable.PlayRandom();
                        }
                        // A charge in progress switches to the lose-charge sound, so the meter
                        // then decays; otherwise both charge sounds are stopped.
                        if (_fullSteamCharging)
                        {
                            PlayFullSteamChargeSFX(false);
                        }
                        else
                        {
                            StopFullSteamChargeSFX();
                        }
                        if (insufficientInitialFuel)
                        {
                            _onScreenMessageService.Display(new List<string> { "You do not have enough fuel to engage Full Steam Mode!" });
                        }
                    }
                    else
                    {
                        // Charging only proceeds once the post-disengage cooldown has passed.
                        if (Time.time - _timeFSMLastDisengaged >= FullSteamCooldownAfterDisengage)
                        {
                            if (_fullSteamChargeHeat == 0)
                            {
                                // The HUD is told at the start of a charge what share of the heat
                                // bar the charge will take: 30 required of 100 max gives 0.3.
                                _hudController.OnFullSteamEngageStart(engine.ActiveHeatRequired / _config.MaxHeat);
                            }
                            PlayFullSteamChargeSFX(true);
                            // The meter grows per input update by rate times frame time: at 40 per
                            // second and 0.02 s, 0.8 per call, so 20 required takes about 25
                            // calls.
                            _fullSteamChargeHeat += engine.ActiveEngageHeatPerSecond * Time.deltaTime;
                            if (_fullSteamChargeHeat >= engine.ActiveHeatRequired)
                            {
                                EngageEngineActiveBoost();
                            }
                            // Flags the charging animation as engaging rather than disengaging.
                            _playerAnimationManager.SetFullSteamChargingState(true, false);
                        }
                        else if (FullSteamPlayUnavailableSFXDuringCooldown && SFXFullSteamUnavailable != null && !SFXFullSteamUnavailable.IsAudioSourcePlaying)
                        {
                            SFXFullSteamUnavailable.PlayRandom();
                        }
                    }
                }
            }

            if (controlVelocity.Option == ControlOption.Vertical)
            {
                // In active boost, pulling back past the deadzone charges disengagement instead of
                // setting reverse thrust.
                if (_engineState == EngineState.ActiveBoost)
                {
                    if (controlVelocity.Velocity < -Deadzone)
                    {
                        ChargeEngineActiveBoostDisengagement(engine);
                    }
                }
                else if (controlVelocity.Velocity < Deadzone && controlVelocity.Velocity > -Deadzone && !_cruiseControlEnabled)
                {
                    _targetSpeed = 0;
                }
                else if (controlVelocity.Velocity < -Deadzone)
                {
                    _targetSpeed = -BackwardThrust;
                    _cruiseControlEnabled = false;
                }
                else if (controlVelocity.Velocity > Deadzone)
                {
                    _targetSpeed = ForwardThrust;
                    _cruiseControlEnabled = false;
                }
            }            

            if (controlVelocity.Option == ControlOption.Horizontal)
            {
                // The same neutral band applies to steering, leaving the turn thruster at zero
                // between -Deadzone and Deadzone.
                if (controlVelocity.Velocity < Deadzone && controlVelocity.Velocity > -Deadzone)
                {
                    _angularThruster = 0;
                }
                else if (controlVelocity.Velocity < -Deadzone)
                {
                    // Steering is all-or-nothing: any deflection past the deadzone gives a full -1
                    // or 1.
                    _angularThruster = -1;
                }
                else if (controlVelocity.Velocity > Deadzone)
                {
                    _angularThruster = 1;
                }
            }
        }
    }

    /// <summary>
    /// Tell everything that the player is in full steam mode.
    /// </summary>
    private void EngageEngineActiveBoost()
    {
        // The charge meter is zeroed here so it can be reused as the disengage meter.
        _engineState = EngineState.ActiveBoost;
        _gameState.IsFullSteamModeEngaged = true;
        _fullSteamChargeHeat = 0f;
        _fullSteamCharging = false;
        // The target is ForwardThrust with fast acceleration or MaxSpeed without, then scaled by
        // the engine's active speed multiplier: 200 with a multiplier of 1.5 gives 300.
        _targetSpeed = FullSteamFastAcceleration ? ForwardThrust : MaxSpeed;
        _targetSpeed *= _equipmentService.GetEquippedEngine().ActiveMaxSpeedMultiplier;
        _cruiseButtonPressedSinceFullSteamEngaged = false;
        _cruiseControlEnabled = false;
        if (SFXFullSteamEngaged != null)
        {
            SFXFullSteamEngaged.PlayRandom();
        }
        if (SFXFullSteamLoop != null)
        {
            SFXFullSteamLoop.Play();
        }
        StopFullSteamChargeSFX();

        Engine engine = _equipmentService.GetEquippedEngine();
        _playerAnimationManager.OnFullSteamEngaged();
        _hudController.OnFullSteamEngageComplete();
        // Engaging costs a percentage of fuel set by the engine.
        _characterUpdateHandler.FuelReductionPercentage(engine.ActiveEngagementFuelCost);
        _availableDiscoveries.OnFullSteamModeEngaged();
        _playerCamera.ShakeCamera(FullSteamCameraShakeStrength, FullSteamCameraShakeDuration);

        // Setting this quality to 1 also raises the full steam ambient message through the
        // observer set up in SetupAmbientMessageObserveable.
        _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.FullSteamModeEngaged(), 1);
    }

    /// <summary>
    /// Reset all properties that were set for full steam mode.
    /// </summary>
    /// <param name="overheat"></param>
    private void DisengageEngineActiveBoost(bool overheat)
    {
        _engineState = EngineState.Inactive;
        _gameState.IsFullSteamModeEngaged = false;
        _targetSpeed = 0f;
        _fullSteamChargeHeat = 0f;
        _cruiseButtonStartTime = -1;
        // Starts the cooldown that InputUpdate checks before allowing another charge.
        _timeFSMLastDisengaged = Time.time;

        if (SFXFullSteamLoop != null)
        {
            SFXFullSteamLoop.Stop();
        }
        if (SFXFullSteamDisengaging != null)
        {
            SFXFullSteamDisengaging.Stop();
        }
        if (SFXFullSteamDisengaged != null)
        {
            SFXFullSteamDisengaged.Play();
        }
        StopFullSteamChargeSFX();

        // Re-checking right after setting Inactive returns the engine to PassiveBoost at once if
        // its requirements still pass.
        CheckEngineRequirements();
        if (overheat)
        {
            // A forced disengage adds heat equal to MaxHeat, pushing the ship into overheat.
            _characterUpdateHandler.HeatIncrease(_config.MaxHeat, true);
        }
        _playerAnimationManager.OnFullSteamDisengaged();
        _hudController.OnFullSteamDisengageComplete();
        _availableDiscoveries.OnFullSteamModeDisengaged();

        // Clearing the quality lets other observers see full steam mode has ended.
        _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.FullSteamModeEngaged(), 0);
    }

    /// <summary>
    /// Charge the early disengagement of the Active Boost with the throttle down input.
    /// The charge is only increased once per frame, even if multiple inputs are triggering the disengagement. The charge decays in LateUpdate.
    /// If the charge is full, Full Steam Mode will be disengaged.
    /// </summary>
    /// <param name="engine"></param>
    private void ChargeEngineActiveBoostDisengagement(Engine engine)
    {
        if (!_fullSteamDisengageChargedThisFrame)
        {
            _fullSteamDisengageChargedThisFrame = true;

            if (_fullSteamChargeHeat == 0f)
            {
                _hudController.OnFullSteamDisengageStart();
            }
            // Uses the engine's disengage rate; the engage meter has its own rate.
            _fullSteamChargeHeat += engine.ActiveDisengageHeatPerSecond * Time.deltaTime;
            _playerAnimationManager.SetFullSteamChargingState(false, true);
            if (_fullSteamChargeHeat >= engine.ActiveHeatRequired)
            {
                // A full meter disengages without the overheat penalty; otherwise the disengaging
                // sound is started if it isn't already playing.
                DisengageEngineActiveBoost(false);
            }
            else if (SFXFullSteamDisengaging != null && !SFXFullSteamDisengaging.isPlaying)
            {
                SFXFullSteamDisengaging.Play();
            }
        }
    }
    
    /// <summary>
    /// With 'false', play 'SFXFullSteamLoseCharge'; this should play whenever the gauge is REDUCED via holding the the cruise button or 
    /// reducing speed with the full steam mode active.
    /// With 'true', play 'SFXFullSteamGainCharge'; this plays whenever the gauge fills up on the cruise control input, i.e. when increasing engine power.
    /// </summary>
    /// <param name="gainingCharge"></param>
    private void PlayFullSteamChargeSFX(bool gainingCharge)
    {
        // Only a change of direction does anything, so calling this every frame with the same
        // value is cheap and does not restart sounds.
        if (_fullSteamCharging == gainingCharge)
        {
            return;
        }

        _fullSteamCharging = gainingCharge;
        if (_fullSteamCharging)
        {
            //Increase gauging charge sound.
            _targetVolumeFSMGainCharge = FSMChargeSFXMaxVolume;
            _targetVolumeFSMLoseCharge = 0;
            if (SFXFullSteamGainCharge != null && !SFXFullSteamGainCharge.isPlaying)
            {
                SFXFullSteamGainCharge.Play();
                SFXFullSteamGainCharge.volume = 0;
            }
            // The gain clip is seeked to match the meter: 30 of 60 required gives progress 0.5,
            // halfway through the clip.
            float progress = _fullSteamChargeHeat / 
                _equipmentService.GetEquippedEngine().ActiveHeatRequired;
            if (SFXFullSteamGainCharge != null)
            {
                SFXFullSteamGainCharge.time = progress * SFXFullSteamGainCharge.clip.length;
            }
        }
        else
        {
            //Decrease gauging charge sound.
            _targetVolumeFSMGainCharge = 0;
            _targetVolumeFSMLoseCharge = FSMChargeSFXMaxVolume;
            if (SFXFullSteamLoseCharge != null && !SFXFullSteamLoseCharge.isPlaying)
            {
                SFXFullSteamLoseCharge.Play();
                SFXFullSteamLoseCharge.volume = 0;
            }
            // The lose clip runs the other way: with the meter at 30 of 60, it starts at its
            // halfway point too, and with the meter at 45 it starts a quarter of the way in.
            float progress = 1 - _fullSteamChargeHeat /
                _equipmentService.GetEquippedEngine().ActiveHeatRequired;
            if (SFXFullSteamLoseCharge != null)
            {
                SFXFullSteamLoseCharge.time = progress * SFXFullSteamLoseCharge.clip.length;
            }
        }
    }

    private void CrossfadeFullSteamChargeSFX()
    {
        // A 0.05 s crossfade gives 20 volume units per second, about 0.32 per frame at 0.016 s. A
        // zero duration makes the step infinite, so the clamp snaps volume straight to its bound.
        float increment = 
            FSMChargeSFXCrossfadeDuration == 0 ? float.PositiveInfinity :
            1f / FSMChargeSFXCrossfadeDuration;
        increment *= Time.deltaTime;

        if (SFXFullSteamGainCharge != null && SFXFullSteamGainCharge.isPlaying && SFXFullSteamGainCharge.volume != _targetVolumeFSMGainCharge)
        {
            // Steps toward the target and clamps between 0 and the configured max volume; sources
            // that aren't playing are left alone.
            float dir = Mathf.Sign(_targetVolumeFSMGainCharge - SFXFullSteamGainCharge.volume);
            SFXFullSteamGainCharge.volume = Mathf.Clamp(SFXFullSteamGainCharge.volume + dir * increment, 0, FSMChargeSFXMaxVolume);
        }
        if (SFXFullSteamLoseCharge != null && SFXFullSteamLoseCharge.isPlaying && SFXFullSteamLoseCharge.volume != _targetVolumeFSMLoseCharge)
        {
            float dir = Mathf.Sign(_targetVolumeFSMLoseCharge - SFXFullSteamLoseCharge.volume);
            SFXFullSteamLoseCharge.volume = Mathf.Clamp(SFXFullSteamLoseCharge.volume + dir * increment, 0, FSMChargeSFXMaxVolume);
        }
    }

    /// <summary>
    /// Stops both charge sounds; the target volumes are left as they were.
    /// </summary>
    private void StopFullSteamChargeSFX()
    {
        if (SFXFullSteamGainCharge != null)
        {
            SFXFullSteamGainCharge.Stop();
        }
        if (SFXFullSteamLoseCharge != null)
        {
            SFXFullSteamLoseCharge.Stop();
        }
    }

    /// <summary>
    /// Pause all active audio sources on the player ship when time is stopped.
    /// </summary>
    /// <param name="pause"></param>
    private void PauseOrUnpauseAudioSources(bool pause)
    {
        // Only sources playing at the moment of freezing are paused and recorded.
        if (pause)
        {
            AudioSource[] audioSources = GetComponentsInChildren<AudioSource>();
            for (int i = 0, n = audioSources.Length; i < n; ++i)
            {
                if (audioSources[i].isPlaying)
                {
                    audioSources[i].Pause();
                    _pausedAudioSources.Add(audioSources[i]);
                }
            }
        }
        else
        {
            // Destroyed sources are skipped, and the list is cleared so the next freeze starts
            // empty.
            for (int i = 0, n = _pausedAudioSources.Count; i < n; ++i)
            {
                if (_pausedAudioSources[i] != null)
                {
                    _pausedAudioSources[i].UnPause();
                }
            }
            _pausedAudioSources.Clear();
        }
    }

    /// <summary>
    /// A non-empty list means time is already frozen, so a repeated notification does not pause
    /// twice or record duplicates.
    /// </summary>
    private void OnTimeFrozen()
    {
        if (_pausedAudioSources.IsEmpty())
        {
            PauseOrUnpauseAudioSources(true);
        }
    }

    private void OnTimeUnfrozen()
    {
        PauseOrUnpauseAudioSources(false);
    }

    private void OnHullChanged()
    {
        int hull = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Hull());
        // Only a hull loss acts; repairs just update the stored value.
        if (hull < _previousHull)
        {
            // Damage during active boost forces a disengage with the overheat penalty.
            if (_engineState == EngineState.ActiveBoost)
            {
                DisengageEngineActiveBoost(true);
            }
            else if (_engineState == EngineState.PassiveBoost && _fullSteamChargeHeat > 0)
            {
                Engine engine = _equipmentService.GetEquippedEngine();
                // Damage while the engage meter holds charge knocks it down, never below zero: 15
                // with a loss of 10 leaves 5, and with a loss of 20 leaves 0.
                _fullSteamChargeHeat = Mathf.Max(0, _fullSteamChargeHeat - engine.ActiveEngageHeatLossOnDamage);
                // An emptied meter with no charging in progress stops the sounds; otherwise the
                // playing clips are re-seeked to the new level.
                if (_fullSteamChargeHeat == 0 && !_fullSteamCharging)
                {
                    StopFullSteamChargeSFX();
                }
                else
                {
                    float progress = _fullSteamChargeHeat / 
                        _equipmentService.GetEquippedEngine().ActiveHeatRequired;
                    if (SFXFullSteamGainCharge != null && SFXFullSteamGainCharge.isPlaying)
                    {
                        SFXFullSteamGainCharge.time = progress * SFXFullSteamGainCharge.clip.length;
                    }
                    if (SFXFullSteamLoseCharge != null && SFXFullSteamLoseCharge.isPlaying)
                    {
                        // Using 0.999 keeps the seek just under the clip length when progress is
                        // 0.
                        SFXFullSteamLoseCharge.time = (0.999f - progress) * SFXFullSteamLoseCharge.clip.length;
                    }
                }
            }
        }
        _previousHull = hull;
    }

    private void OnHeatBarHalvedChanged()
    {
        // Heat bar halving only acts here during active boost, forcing a disengage with the
        // overheat penalty.
        if (_gameState.HeatBarHalved.Value && _engineState == EngineState.ActiveBoost)
        {
            DisengageEngineActiveBoost(true);
        }
    }

    private void LateUpdate()
    {
        Engine engine = _equipmentService.GetEquippedEngine();
        // During active boost, the disengage meter decays on frames where nothing charged it, and
        // the disengaging sound stops.
        if (_engineState == EngineState.ActiveBoost && !_fullSteamDisengageChargedThisFrame)
        {
            _fullSteamChargeHeat = Mathf.Max(0f, _fullSteamChargeHeat - engine.ActiveDisengageLossPerSecond * Time.deltaTime);
            _playerAnimationManager.SetFullSteamChargingState(false, false);
            if (_fullSteamChargeHeat == 0f)
            {
                _hudController.OnFullSteamDisengageStop();
            }
            if (SFXFullSteamDisengaging != null && SFXFullSteamDisengaging.isPlaying)
            {
                SFXFullSteamDisengaging.Stop();
            }
        }
        // In passive boost, the engage meter decays while no charging is in progress, and the HUD
        // and sounds stop once it is empty.
        if (_engineState == EngineState.PassiveBoost && !_fullSteamCharging && _fullSteamChargeHeat > 0)
        {
            _fullSteamChargeHeat = Mathf.Max(0, _fullSteamChargeHeat - engine.ActiveEngageLossPerSecond * Time.deltaTime);
            _playerAnimationManager.SetFullSteamChargingState(false, false);
            if (_fullSteamChargeHeat == 0)
            {
                _hudController.OnFullSteamEngageStop();
                StopFullSteamChargeSFX();
            }
        }
        CrossfadeFullSteamChargeSFX();

        // Projects heat as current heat plus banked heat plus the engage charge in passive boost,
        // or plus what remains of ActiveHeatRequired in active boost. With MaxHeat 100, heat 80,
        // bank 0.5 and a passive charge of 20, the projection is 100.5 and forces overheat.
        if (_characterService.CurrentCharacter.OverheatState == OverheatState.Normal)
        {
            float newHeat = _characterService.CurrentCharacter.Heat + HeatBank;
            if (_engineState == EngineState.PassiveBoost)
            {
                newHeat += _fullSteamChargeHeat;
            }
            else if (_engineState == EngineState.ActiveBoost)
            {
                newHeat += engine.ActiveHeatRequired - _fullSteamChargeHeat;
            }
            if (newHeat >= _config.MaxHeat)
            {
                _characterUpdateHandler.HeatIncrease(_config.MaxHeat, true);
                _hudController.OnFullSteamDisengageComplete();
            }
        }

        // Cleared last, after the decay checks above, so the next frame's input can charge again.
        _fullSteamDisengageChargedThisFrame = false;
    }

    /// <summary>
    /// Counts unscaled time so it still finishes while game time is slowed or stopped. The flag is
    /// cleared only when nothing is selected at the end; otherwise it stays true until a later run
    /// ends with no selection.
    /// </summary>
    private IEnumerator SelectedUiCooldown()
    {
        _selectedCooldown = true;
        float cur = 0;
        while (cur < _cooldownDelay)
        {
            cur += Time.unscaledDeltaTime;
            yield return null;
        }
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            _gameState.InterfaceRecentlySelected = false;
        }
        _selectedCooldown = false;
    }

    protected override void Update()
    {
        // A UI selection marks the interface as recently selected and starts the cooldown, but
        // only when no cooldown is running.
        if (EventSystem.current.currentSelectedGameObject != null && !_selectedCooldown)
        {
            _cooldownDelay = 0.2f;

            if (!_selectedCooldown)
            {
                _gameState.InterfaceRecentlySelected = true;
                StartCoroutine(SelectedUiCooldown());
            }
        }

        _overheatThrustSFXCoolDown = Mathf.Max(0f, _overheatThrustSFXCoolDown - Time.deltaTime);

        // Interact input at or below 0.1 tells the discovery service the key is up.
        if (_playerInput.GetInput(ControlOption.Interact).Velocity <= 0.1 && _availableDiscoveries != null)
        {
            _availableDiscoveries.SetKeyDownFalse();
        }

        if (_recentlyPaused == true)
        {
            // The input timeout counts down in scaled time; when it ends, the recently-in-chart
            // flag is also cleared once the chart is closed.
            _recentPauseCoolDown -= Time.deltaTime;
            if (_recentPauseCoolDown <= 0f)
            {
                _recentlyPaused = false;
                if (_gameState.RecentlyInChart && !_gameState.InChart)
                {
                    _gameState.RecentlyInChart = false;
                }
            }
        }

        base.Update();

        // Terror changes every frame based on the zone state and whether the lights are on.
        _characterUpdateHandler.TerrorIncrease(_unityTime.DeltaTime(), terrorState, LightsOn);

        _sfxService.SetTerrorLoop(terrorState > 1);
        _sfxService.SetWonderLoop(terrorState < 0);

        // Outside normal heat, active boost is dropped without the overheat penalty, and the
        // cooldown sound plays on the frame the state first becomes Recover.
        if (_characterService.CurrentCharacter.OverheatState != OverheatState.Normal)
        {
            if (_engineState == EngineState.ActiveBoost)
            {
                DisengageEngineActiveBoost(false);
            }
            bool recover = _characterService.CurrentCharacter.OverheatState == OverheatState.Recover;

            _characterUpdateHandler.OverheatStateUpdate(_unityTime.DeltaTime());

            if (_characterService.CurrentCharacter.OverheatState == OverheatState.Recover && !recover)
            {
                CooldownSfx();
            }
        }

        // Runs every frame after the heat and terror updates: the skybox offset follows position,
        // then region bounds are checked.
        UpdateSkyboxUVs();
        CheckRegionBounds();
    }

    private void CheckRegionBounds()
    {
        // Skipped while fading or warping, so the ship is not flagged as out of bounds
        // mid-transition.
        if (_gameState.Fading || _gameState.InWarpAnimation)
            return;
        var region = _characterService.CurrentCharacter.GeneratedWorld.GetCurrentRegion();
        var regionData = _worldDataRepository.GetRegion(region);
        // Measures distance past the region's edge: 1200 from the centre with a radius of 1000
        // gives 200.
        var distanceFromRegionCenter = Vector2.Distance(regionData.Position, transform.position);
        distanceFromRegionCenter -= regionData.Radius;
        if(distanceFromRegionCenter > _config.LeavingDistance1)
        {
            //Show an on-screen message telling the player they are past the range and should turn back.
            if (outOfBoundsMessage != null && !outOfBoundsMessage.isActiveAndEnabled)
                outOfBoundsMessage = null;
            // A message that is no longer active is dropped so a new one can be shown; while one
            // is still visible no more are created.
            if (outOfBoundsMessage == null)
            {
                if (region.WorldRegion != WorldRegion.BlueKingdom)
                {
                    outOfBoundsMessage = _onScreenMessageService.Display(new List<string> {LeavingRegionStrings[_random.RandomInt(LeavingRegionStrings.Length)] });
                }
                else
                {
                    outOfBoundsMessage = _onScreenMessageService.Display(new List<string> { LeavingRegionStringsBK[_random.RandomInt(LeavingRegionStringsBK.Length)] });
                }
            }
        }
        // Past the second distance and while unpaused, a region-specific storylet event is sent on
        // every Update call until the ship is back inside.
        if (distanceFromRegionCenter > _config.LeavingDistance2 && !_gameState.GamePaused.Value)
        {
            //Fire the warning event that tells the player they have gone too far and how to get back.
            _storyletController.GoToDiscoveryMustEvent(region.WorldRegion == WorldRegion.BlueKingdom ? 307193 : 290109);
        }
        
    }

    /// <summary>
    /// Last out-of-bounds message shown, used to avoid stacking duplicates.
    /// </summary>
    private TransientMessage outOfBoundsMessage;

    public override void PlayLevelUpAnimation()
    {
        LevelUpAnimation.Play();
    }

    /// <summary>
    /// Method to be called from 'Try To Interact' input in PlayerController when an interaction discovery, or 'InteractableDiscovery', is available to interact with.
    /// </summary>
    public void TryingToInteract()
    {
        // No interaction while paused or in full steam mode.
        if (_gameState.GamePaused.Value || _gameState.IsFullSteamModeEngaged)
        {
            return;
        }

        if (_availableDiscoveries.CanInteract(parallel: false))
        {
            _availableDiscoveries.InteractWith(parallel: false);
        }
    }

    private void UpdateSkyboxUVs()
    {
        // The skybox texture offset tracks position, giving a parallax scroll.
        Skybox.material.mainTextureOffset = new Vector2((Trans.position.x / TraversalSpeed), (Trans.position.y/ TraversalSpeed));
    }

    public override void ReceivedDamage(int damage, Vector2 force, Actor firingActor = null)
    {
        base.ReceivedDamage(damage, force, firingActor);
        // Damage also lowers the Hull quality, which OnHullChanged then sees through its observer.
        _characterService.CurrentCharacter.AcquireQuality(_wellKnownQualityProvider.Hull(), -damage);
    }

    public override void CheckWeaponEffects(List<WeaponQEffect> weaponEffects)
    {
        if (weaponEffects != null && weaponEffects.Count > 0)
        {
            foreach (WeaponQEffect weaponQEffect in weaponEffects)
            {
                // Each effect rolls separately and applies its quality effects when the roll is at
                // most ChanceToApplyEffect.
                int i = _random.RandomInt(101);

                if (i <= weaponQEffect.ChanceToApplyEffect)
                {
                    weaponQEffect.QualityEffects.ForEach(x =>
                    {
                        _characterService.CurrentCharacter.EnactQEffect(
                            x.AsQEffect(_qualityRepository));
                    });
                }
            }
        }
    }

    public int ReturnCurrentHullAsPercentage()
    {
        var currentHull = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Hull());
        var maxHull = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.MaxHull());
        // Integer division truncates: hull 7 of 20 gives 700 / 20 = 35. MaxHull must be non-zero.
        return currentHull * 100 / maxHull;
    }

    public virtual void FixedUpdate()
    {
        if (!_gameState.InWarpAnimation && _actorReady && !_gameState.TitleScreen && 
            !_gameState.LoadingGame && !_gameState.TimeStopped && _characterService.CurrentCharacter != null)
        {
            // Fuel is used while any thruster or target speed is active, and also whenever the
            // current fuel unit's percentage is zero.
            bool accelerating = _leftLateralOn || _rightLateralOn || _angularThruster != 0 || _targetSpeed != 0 ||
                _characterService.CurrentCharacter.PercentageThroughFuel == 0;
            if (accelerating)
            {
                // Consumption is scaled by the engine's passive or active multiplier, or left at 1
                // when the engine is inactive.
                float modifier = 1f;
                if (_engineState == EngineState.PassiveBoost)
                {
                    modifier = _equipmentService.GetEquippedEngine().PassiveFuelConsumptionMultiplier;
                }
                else if (_engineState == EngineState.ActiveBoost)
                {
                    modifier = _equipmentService.GetEquippedEngine().ActiveFuelConsumptionMultiplier;
                }
                _characterUpdateHandler.FuelReduction(_unityTime.FixedDeltaTime() * modifier);

                if (_engineState == EngineState.ActiveBoost)
                {
                    // Being adrift, or having no fuel units and an empty current unit, ends active
                    // boost with the overheat penalty.
                    bool adrift = _characterService.CurrentCharacter.HasQualityAtAll(_wellKnownQualityProvider.Adrift());
                    bool emptyTank = _characterService.CurrentCharacter.HasQualityAtExactLevel(_wellKnownQualityProvider.Fuel(), 0) && 
                        _characterService.CurrentCharacter.PercentageThroughFuel == 0;
                    if (adrift || emptyTank)
                    {
                        DisengageEngineActiveBoost(true);
                    }
                }
            }

            // Physics only runs with fuel in the current unit, and only while undocked or
            // undocking.
            if (_characterService.CurrentCharacter.PercentageThroughFuel > 0f)
            {
                if (_dockingState == DockingState.Undocked || _dockingState == DockingState.Undocking)
                {
                    ActorRb.freezeRotation = _dockingState == DockingState.Docked;
                    PhysicsUpdate(_unityTime.FixedDeltaTime(), _dockingState == DockingState.Undocked || _dockingState == DockingState.Undocking);
                }
                
                if (_rightLateralOn || _leftLateralOn)
                {
                    // Lateral heat per physics step is rate × step × ThrustDepletion: 10 × 0.02 ×
                    // 1 = 0.2.
                    float heatDueToThrusters = _config.HeatPerBurstLateral * _unityTime.FixedDeltaTime() * ThrustDepletion;
                    // Reaching 99 in projected heat cuts both thrusters, though this step's heat
                    // is still banked.
                    if (_characterService.CurrentCharacter.Heat + heatDueToThrusters + HeatBank >= 99)
                    {
                        _rightLateralOn = false;
                        _leftLateralOn = false;
                    }
                    HeatBank += heatDueToThrusters;
                }
                // Only whole units are applied; the overheated-hit sound plays when heat was added
                // while already overheated, and the cooldown sound on entering Recover.
                if (HeatBank >= 1f)
                {
                    bool wasOverheated = _characterService.CurrentCharacter.OverheatState == OverheatState.Overheat;
                    bool wasRecovering = _characterService.CurrentCharacter.OverheatState == OverheatState.Recover;
                    if (_characterUpdateHandler.HeatIncrease((int)HeatBank))
                    {
                        if (wasOverheated)
                        {
                            OverheatedFiredWeaponSfx();
                        }
                    }
                    if (_characterService.CurrentCharacter.OverheatState == OverheatState.Recover && !wasRecovering)
                    {
                        CooldownSfx();
                    }
                }

                // Keeps only the fraction: a bank of 2.7 sends 2 to HeatIncrease and leaves 0.7.
                HeatBank %= 1f;
            }
        }
    }

    /// <summary>
    /// Active boost replaces the angular modifier with the engine's own rather than scaling it.
    /// </summary>
    protected override float CalculateAngularSpeedModifier()
    {
        float angularSpeedModifier = AngularSpeedModifier;
        if (_engineState == EngineState.ActiveBoost)
        {
            Engine engine = _equipmentService.GetEquippedEngine();
            angularSpeedModifier = engine.ActiveAngularSpeedModifier;
        }
        return angularSpeedModifier;
    }

    protected override float CalculateMaxSpeedMod(Vector3 direction, Vector3 position)
    {
        // Boost adds MaxSpeed × (multiplier − 1) to the base value: MaxSpeed 400 with a multiplier
        // of 1.25 adds 100.
        float maxSpeedMod = base.CalculateMaxSpeedMod(direction, position);
        if (_engineState == EngineState.PassiveBoost || _engineState == EngineState.ActiveBoost)
        {
            Engine engine = _equipmentService.GetEquippedEngine();
            float multi = _engineState == EngineState.PassiveBoost ? 
                engine.PassiveMaxSpeedMultiplier : engine.ActiveMaxSpeedMultiplier;
            maxSpeedMod += MaxSpeed * (multi - 1);
        }
        return maxSpeedMod;
    }
        
    /// <summary>
    /// Tell the player that they fired while the weapon was overheated.
    /// </summary>
    public override void OverheatedFiredWeaponSfx()
    {
        _actorAudioManager.TriggerOverheatedDamage();
    }

    public override void CooldownSfx()
    {
        _actorAudioManager.TriggerOverheatedCooldown();
    }

    public override void NearOverheatingSfx()
    {
    }

    public override void StopPlayingNearOverheatingSfx()
    {
    }

    protected override void UpdateAudioAndAnimation()
    {
        if (_actorReady && !_gameState.TitleScreen && !_gameState.LoadingGame && !_gameState.TimeStopped)
        {
            int lat = 0;

            // Left gives 1 and right -1; with both on, right wins.
            if (_leftLateralOn)
                lat = 1;
            if (_rightLateralOn)
                lat = -1;
            if (_playerAnimationManager != null)
            {
                // The HUD gets the raw meter fraction; animation gets it inverted during active
                // boost, so 10 of 40 shows 0.25 on the HUD and 0.75 in the animation. A zero
                // requirement leaves the fraction at 0.
                float chargeFraction = 0;
                Engine engine = _equipmentService.GetEquippedEngine();
                if (engine.ActiveHeatRequired > 0f)
                {
                    chargeFraction = _fullSteamChargeHeat / engine.ActiveHeatRequired;
                }
                _hudController.SetFullSteamChargePercentage(chargeFraction);
                if (_engineState == EngineState.ActiveBoost)
                {
                    chargeFraction = 1 - chargeFraction;
                }
                // Docking and docked states drive their own animation paths; Undocking is skipped
                // here because ThrustOutOfDock sets animation itself.
                if (_dockingState == DockingState.Docking)
                {
                    _playerAnimationManager.SetDockingAnim(chargeFraction);
                }
                else if (_dockingState == DockingState.Docked)
                {
                    _playerAnimationManager.SetProperties(0f, 0, 0, chargeFraction);
                }
                else if (_dockingState != DockingState.Undocking)
                {
                    _playerAnimationManager.SetProperties(
                        _angularThruster,
                        _targetSpeed / MaxSpeed,
                        lat,
                        chargeFraction);
                }
            }

            if (_actorAudioManager != null)
            {
                _actorAudioManager.SetProperties(_angularThruster, _targetSpeed / MaxSpeed, lat, _leftLateralOn || _rightLateralOn);
            }

            // Momentum bands follow forward velocity and are assigned only when they change.
            if(ForwardVel <= SlowSpeedUpperLimit && CurrentMomentum != PlayerMomentum.Slow)
            {
                CurrentMomentum = PlayerMomentum.Slow;
            }
            if(ForwardVel > SlowSpeedUpperLimit && ForwardVel < MediumSpeedUpperLimit && CurrentMomentum != PlayerMomentum.Medium)
            {
                CurrentMomentum = PlayerMomentum.Medium;
            }
            if(ForwardVel >= MediumSpeedUpperLimit && CurrentMomentum != PlayerMomentum.Fast)
            {
                CurrentMomentum = PlayerMomentum.Fast;
            }
        }
    }

    /// <summary>
    /// Clears the parent transform and instatiates the new equipment prefab in-game.
    /// </summary>
    /// <param name="primary"></param>
    /// <param name="equipment"></param>
    public void EquipArmament(bool primary, IEquipment equipment)
    {
        // The old weapon is always cleared first, so a null item just leaves the slot empty.
        Transform parent = primary ? _playerAnimationManager.PrimaryWeapon : _playerAnimationManager.SecondaryWeapon;
        ClearCurrentWeapon(parent);

        if (equipment == null)
        {
            return;
        }

        // The new armament is created under the chosen mount and becomes the active weapon for
        // that slot.
        Armament firingWeapon = _instantiator.Instantiate<Armament>(parent, equipment.GameObject);
        if (primary)
        {
            PrimaryWeapon = firingWeapon;
        }
        else
        {
            SecondaryWeapon = firingWeapon;
        }
    }

    /// <summary>
    /// Destroys any child gameobjects of the prefab contianer.
    /// </summary>
    private void ClearCurrentWeapon(Transform weapon)
    {
        if (weapon.childCount > 0)
        {
            List<GameObject> toBeDestroyed = weapon.Cast<Transform>().Select(child => child.gameObject).ToList();
            
            // Destroy is deferred to the end of the frame in play mode; outside play mode
            // DestroyImmediate is needed.
            if (Application.isPlaying)
            {
                toBeDestroyed.ForEach(Destroy);
            }
            else
            {
                toBeDestroyed.ForEach(x => DestroyImmediate(x));
            }
        }
    }

    public override void FireWeapon(bool primary)
    {
        // Checks run in order: a weapon in the slot, no blocking game state, not docked or
        // docking, not in active boost.
        if (primary && PrimaryWeapon == null)
        {
            return;
        }
        if (!primary && SecondaryWeapon == null)
        {
            return;
        }

        if (_gameState.GamePaused.Value || _gameState.InChart || _gameState.InWarpAnimation || _gameState.CursorOverUI)
        {
            return;
        }
        
        if (_gameState.IsDocked.Value || _dockingState == DockingState.Docking || _dockingState == DockingState.Docked)
        {
            return;
        }

        if (_engineState == EngineState.ActiveBoost)
        {
            return;
        }
        // Clearing this here means an overheated trigger must be released before firing again.
        _weaponsReleased = false;
        if (primary)
        {
            // A weapon that is cooling down, disabled by a heat effect, or not in the Standard or
            // Mine category does not fire.
            if (PrimaryWeapon.WeaponCoolingdown || ActiveEffects.Contains(HeatQualitativeConsequence.ManifestEffect.PrimaryWeaponOff) 
                || (PrimaryWeapon.Category != ArmamentCategory.Standard && PrimaryWeapon.Category != ArmamentCategory.Mine))
            {
                return;
            }
        }
        else if (SecondaryWeapon.WeaponCoolingdown || ActiveEffects.Contains(HeatQualitativeConsequence.ManifestEffect.SecondaryWeaponOff) 
            || (SecondaryWeapon.Category != ArmamentCategory.Standard && SecondaryWeapon.Category != ArmamentCategory.Mine))
        {
            return;
        }

        base.FireWeapon(primary);
    }

    public void AddManifestEffect(HeatQualitativeConsequence.ManifestEffect effect)
    {
        // Each effect is applied at most once; listeners are notified on every call, even for
        // duplicates.
        if (!ActiveEffects.Contains(effect))
        {
            ActiveEffects.Add(effect);
            ApplyManifestEffect(effect);
        }
        _charOb.ManifestEffectChange(ActiveEffects);
    }
    
    public void ClearManifestEffects()
    {
        // Resets both lateral multipliers and empties the effect list, then notifies listeners.
        RightLateralMod = 1f;
        LeftLateralMod = 1f;
        ActiveEffects.Clear();
        _charOb.ManifestEffectChange(ActiveEffects);
    }

    private void ApplyManifestEffect(HeatQualitativeConsequence.ManifestEffect effect)
    {
        if (effect == HeatQualitativeConsequence.ManifestEffect.ThrusterOff)
        {
            // One side is picked at random: ThrusterOff disables it and ThrusterOverdrive doubles
            // its thrust.
            if (UnityEngine.Random.value < 0.5f)
            {
                RightLateralMod = 0f;
            }
            else
            {
                LeftLateralMod = 0f;
            }
        }

        if (effect == HeatQualitativeConsequence.ManifestEffect.ThrusterOverdrive)
        {
            if (UnityEngine.Random.value < 0.5f)
            {
                RightLateralMod = 2f;
                Debug.Log("RIGHT OVERDRIVE");
            }
            else
            {
                LeftLateralMod = 2f;
                Debug.Log("LEFT OVERDRIVE");
            }
        }
    }

    /// <summary>
    /// Sets new locomotive properties onto the player ship.
    /// </summary>
    /// <param name="locomotiveProperties"></param>
    public void AddLocomotive(LocomotiveProperties locomotiveProperties)
    {
        // Copies every movement value from the locomotive. A locomotive with MaxSpeed 0 would make
        // the speed ratios sent to animation and audio divide by zero.
        ForwardThrust = locomotiveProperties.ForwardThrust;
        BackwardThrust = locomotiveProperties.BackwardThrust;
        LateralThrust = locomotiveProperties.LateralThrust;
        AngularThrust = locomotiveProperties.AngularThrust;
        AngularSpeedModifier = locomotiveProperties.AngularSpeedModifier;

        MaxSpeed = locomotiveProperties.MaxSpeed;
        Mass = locomotiveProperties.Mass;
        LinearDrag = locomotiveProperties.LinearDrag;
        LinearDragStopMod = locomotiveProperties.LinearDragStopMod;
        AngularDrag = locomotiveProperties.AngularDrag;
        SkidSuppression = locomotiveProperties.SkidSuppression;
        ThrustDepletion = locomotiveProperties.ThrustDepletion;
        ThrustRegain = locomotiveProperties.ThrustRegain;

        // Parents the locomotive under the prefab container while keeping its local transform.
        locomotiveProperties.Trans.SetParent(PrefabContainer, false);

        // EquipArmament, docking and animation updates read these managers, so this must run
        // before them.
        _playerAnimationManager = locomotiveProperties.PlayerAnimationManager;
        _actorAudioManager = locomotiveProperties.ActorAudioManager;

        _headlightGameObjects = locomotiveProperties.HeadlightGameObjects;

        _characterService.EnsureCorrectSlotsAreActive();
    }

    public void ToggleLights()
    {
        // Blocked in the debug screen, while paused and just after a UI selection.
        if (_gameState.InDebugScreen || _gameState.GamePaused.Value || _gameState.InterfaceRecentlySelected)
        {
            return;
        }

        LightsOn = !LightsOn;
        _sfxService.Play(LightsOn ? _sfxService.SFXList.HeadlightsOn : _sfxService.SFXList.HeadlightsOff);
        // Headlight objects that have been destroyed are skipped.
        foreach (var go in _headlightGameObjects)
        {
            if (go != null)
            {
                go.SetActive(LightsOn);
            }
        }
        _gameState.PlayerHeadlightOff = !LightsOn;
    }
    
    public void CombatCheck()
    {
        if (_characterService.CurrentCharacter == null)
            return;
        // Looks at actors in the graph containing the ship's position that lie within the combat
        // check distance and have this ship as their current opponent.
        var graph = _metaNodeGraph.GetGraphForPoint(transform.position);

        var inCombat = false;
        if (graph != null && graph.Actors != null)
        {        
            foreach (var actor in graph.Actors)
            {
                // Equals(null) also catches destroyed Unity objects whose reference is still held.
                if (actor != null && !actor.Equals(null) && Vector2.Distance(actor.transform.position, transform.position) < _config.InCombatCheckDistance)
                {
                    var agent = (AgentController)actor;
                    if (agent && agent.CurrentOpponent == gameObject)
                        inCombat = true;
                }
            }
        }

        // The in-combat quality is only written when the state flips.
        if (inCombat != InCombat)
        {
            InCombat = inCombat;
            _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.InCombat(), InCombat ? 1 : 0);
        }
    }

    public void TryToWarp()
    {
        if (_warpCoroutine != null)
        {
            // Any warp already running is stopped before starting a new one.
            StopCoroutine(_warpCoroutine);
            _warpCoroutine = null;
        }

        _warpCoroutine = StartCoroutine(WarpToPort(WarpPortName));
    }

    private IEnumerator WarpToPort(string portName)
    {
        // Waits for the debug screen to close before looking up the port scene.
        while (_gameState.InDebugScreen)
        {
            yield return null;
        }

        var sceneToLoad = SceneManager.GetSceneByName(portName);

        // Polls each frame until the scene lookup returns a name.
        while (sceneToLoad.name == null)
        {
            sceneToLoad = SceneManager.GetSceneByName(portName);
            yield return null;
        }

        // An already loaded scene sets the port flag here; otherwise the loop waits until it is
        // set elsewhere.
        if (sceneToLoad.isLoaded)
        {
            _gameState.HavePortToWarpTo = true;
        }

        while (!_gameState.HavePortToWarpTo)
        {
            yield return null;
        }

        // First throws if no port belongs to the named scene.
        var port = FindObjectsOfType<PortBehaviour>().First(p => p.gameObject.scene.name == portName);
        SetPositionAndRotationAfterWarp(port.transform.position, port.transform.eulerAngles.z);
    }

    private void SetPositionAndRotationAfterWarp(Vector3 pos, float zRot)
    {
        var eulers = transform.eulerAngles;
        transform.eulerAngles = new Vector3(eulers.x, eulers.y, zRot);
        transform.position = pos;
        // Clears the warp target and flag so the next warp starts fresh.
        WarpPortName = string.Empty;
        _gameState.HavePortToWarpTo = false;
    }

    public void FireHeatDamageSfx()
    {
        _actorAudioManager.TriggerOverheatedDamage();
    }

    public void EnsureWeaponsStayEquippedWhenChangingLocomotives()
    {
        // Re-instantiates both armaments, for use after the locomotive and its weapon mounts
        // change.
        EquipArmament(true, _characterService.GetArmament(SlotType.Primary));
        EquipArmament(false, _characterService.GetArmament(SlotType.Secondary));
    }

    public void ShowQualityNotification(Quality quality, int amount, int delay)
    {
        // Copies the prototype under the same parent, then activates and configures the copy.
        QualityNotification instantiatedQualityNotification = Instantiate(QualityNotificationPrototype, QualityNotificationPrototype.transform.parent);
        instantiatedQualityNotification.gameObject.SetActive(true);
        instantiatedQualityNotification.Setup(quality, amount, delay);
    }
    
    public void Warp(string newRegion)
    {
        // Ship movement stops and the warp flag is set before the gate animation; WarpGate is
        // passed as its completion callback.
        _gameState.InWarpAnimation = true;
        ActorRb.velocity = new Vector2(0,0);
        // The current discovery's animation manager is cast to a gate; with no gate, the flag
        // stays set and no region change is scheduled.
        var gate = (GateAnimationManager) _availableDiscoveries.GetCurrentDiscoveryBehaviour().AnimationManager;
        _availableDiscoveries.ClearDiscoveries();
        if (gate != null)
        {
            gate.PlayWarp(WarpGate);
            destRegion = newRegion;
            currentRegion = _worldDataRepository.GetRegion(_characterService.CurrentCharacter.GeneratedWorld.GetCurrentRegion()).Name;
        }
    }

    public void WarpGate()
    {
        var found = false;
        var position = new Vector2(0,0);
        Region newRegion = null;
        Segment newSegment = null;
        // Scans regions for the destination by name, then its segments for a landmark.
        foreach (var region in _characterService.CurrentCharacter.GeneratedWorld.Regions)
        {
            var r = _worldDataRepository.GetRegion(region);
            if (r.Name == destRegion)
            {
                destRegionData = r;
                newRegion = region; 
                // A landmark warping back to the current region wins at once; otherwise each
                // segment with a major port replaces the previous choice, so the last one found is
                // used.
                foreach (var segment in region.SegmentList())
                {
                    //Get the 'primary' landmark data, i.e. the port that doesn't tell us it's the one to transfer us.
                    var majorPortLandmark = _worldDataRepository.GetScene(segment.SkylessScene).LandmarkDatas
                        .FirstOrDefault(x => x.MajorPort);
                    //Get the landmark data that takes us to the region we were previously in.
                    var returnLandmark = _worldDataRepository.GetScene(segment.SkylessScene).LandmarkDatas
                        .FirstOrDefault(x => x.WarpTo == currentRegion);
                    
                    if (returnLandmark != null)
                    {
                        found = true;
                        newSegment = segment;
                        // Landmark positions are rotated by the segment's rotation and added to
                        // the region centre: a local (10, 0) in a segment rotated 90° lands at
                        // centre + (0, 10).
                        position = _worldDataRepository.GetRegion(region).Position + (Vector2)(Quaternion.Euler(0f, 0f, segment.GetRotation()) * (Vector3)returnLandmark.LocalPosition);
                        break;
                    }
                    else if (majorPortLandmark != null && !found)
                    {
                        //Found a port! Our search continues...
                        newSegment = segment;
                        position = _worldDataRepository.GetRegion(region).Position + (Vector2)(Quaternion.Euler(0f, 0f, segment.GetRotation()) * (Vector3)majorPortLandmark.LocalPosition);
                    }
                }
            }

            if (found)
            {
                break;
            }
        }

        // The first-journey sequence needs the current and destination names to match the pair
        // checked below, and the quality level to lie within min and max inclusive.
        int currentLevel = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_aeRelayFirstJourneyRequirement.QualityId);
        
        bool isFirstUse = 
            currentRegion == "Albion" && destRegion == "Eleutheria" &&
            currentLevel >= _aeRelayFirstJourneyRequirement.MinLevel && 
            currentLevel <= _aeRelayFirstJourneyRequirement.MaxLevel;

        Action unwarpEffect = isFirstUse ? (Action)UnwarpAERelayFirstUse : Unwarp;

        // The character's segment is updated 0.3 real-time seconds later, while the region loads.
        StartCoroutine(SetupRegionChange(newSegment, 0.3f));

        // Region loading is given a callback that moves the ship to the chosen landmark, plus the
        // unwarp effect to run afterwards.
        _worldGenerator.LoadRegion(newRegion, () => { transform.position = position; }, unwarpEffect);
    }

    /// <summary>
    /// Used to make the change between regions smoother.
    /// </summary>
    /// <param name="newSegment"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    IEnumerator SetupRegionChange(Segment newSegment, float delayTime)
    {
        // Real-time wait, so it still runs while game time is scaled.
        yield return new WaitForSecondsRealtime(delayTime);
        _characterService.CurrentCharacter.GeneratedWorld.UpdateCharacterPosition(newSegment);
        
        _achievementService.VisitedRegionsCheck(StateTriggered.Regions);
        
        _ambientColourService.SegmentChange(_characterService.CurrentCharacter.GeneratedWorld.GetCurrentSegment());
    }

    public void HideShip()
    {
        PrefabContainer.gameObject.SetActive(false);
    }
    
    public void ShowShip()
    {
        PrefabContainer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Normal arrival: skybox change, gate exit animation, ship aligned with the gate, then control
    /// is restored and the segment's node zones start spawning.
    /// </summary>
    private void Unwarp()
    {
        SwitchSkybox(destRegionData);
        var gate = _characterService.CurrentCharacter.GeneratedWorld.GetCurrentSegment().SkylessScene.ScriptInstance.GetComponentInChildren<GateAnimationManager>();
        if (gate != null)
        {
            gate.ExitAnimation();
            transform.rotation = gate.transform.rotation;
        }

        ShowShip();
        _gameState.InWarpAnimation = false;
        _characterService.CurrentCharacter.GeneratedWorld.GetCurrentSegment().SkylessScene.ScriptInstance.NodeZones.ForEach(x => { x.InitiateSpawning(); });
    }

    /// <summary>
    /// First-journey arrival keeps the ship hidden and the warp flag set;
    /// OnAERelayFirstJourneyComplete ends that state later.
    /// </summary>
    private void UnwarpAERelayFirstUse()
    {
        SwitchSkybox(destRegionData);
        HideShip();
        _gameState.InWarpAnimation = true;
        _characterService.CurrentCharacter.GeneratedWorld.GetCurrentSegment().SkylessScene.ScriptInstance.NodeZones.ForEach(x => { x.InitiateSpawning(); });
        AERelayFirstJourneyAnimationManager animManager = FindObjectOfType<AERelayFirstJourneyAnimationManager>();
        if (animManager)
        {
            animManager.TriggerExplosion();
        }
    }

    public void OnAERelayFirstJourneyComplete()
    {
        _gameState.InWarpAnimation = false;
        // Passing null only marks the ship undocked, without the dock animation or thrust-out.
        SetAsUndocked(null);
    }

    public void SwitchSkybox(RegionData rgn)
    {
        // Swaps the skybox material for the region's own.
        SkyboxMeshRenderer.material = rgn.SkyboxMaterial;
    }
    
    public void WeaponKeyDown(bool primary)
    {
        // No shot starts while docked, paused, with the cursor over UI or during active boost.
        if (_gameState.IsDocked.Value || _gameState.GamePaused.Value || _gameState.CursorOverUI || _engineState == EngineState.ActiveBoost)
        {
            return;
        }
        Armament weapon = primary ? PrimaryWeapon : SecondaryWeapon;
        if (weapon == null)
        {
            return;
        }
        // The weapon is told whether the ship is overheated as the shot starts.
        weapon.WeaponButtonDown(TargetLayer, _characterUpdateHandler, this, 
            _characterService.CurrentCharacter.OverheatState == OverheatState.Overheat);
    }

    /// <summary>
    /// Callback for a port docking; SetAsDocked invokes it once and clears it.
    /// </summary>
    private Action<PortBehaviour, bool> _callbackDock;

    public void PrepareToDock(PortBehaviour dock, Action<PortBehaviour, bool> callback, bool major)
    {
        _callbackDock = callback;
        // Port docking stores the callback and takes animation, audio and target from the port
        // itself.
        PreparedToDock(dock, null, null, null, major);
    }

    public void PrepareToDockAtDiscovery(Animator dAnim, RandomClip rClip, GameObject gObj)
    {
        // Discovery docking passes its own animator, audio and object and has no callback.
        PreparedToDock(null, dAnim, rClip, gObj, false);
    }
        
    private IDisposable _interactionPromptDisposable;

    public void UpateInteractionPrompt(Action callback)
    {
        // Any earlier wait is disposed, so only the latest callback runs.
        _interactionPromptDisposable?.Dispose();
        _interactionPromptDisposable =
            Observable.FromCoroutine(() => WaitForDock(callback)).Subscribe();
    }

    private IEnumerator WaitForDock(Action callback)
    {
        // The callback runs once, on the first frame the game is paused.
        while (!_gameState.GamePaused.Value)
        {
            yield return null;
        }

        callback.Invoke();
    }

    private void PreparedToDock(PortBehaviour dock, Animator dAnim, RandomClip rClip, GameObject gObj, bool major)
    {
        // Each docking asset comes from the port when one is given, else from the explicit
        // arguments.
        Animator dockAnim = dock == null ? dAnim : dock.DockAnimation;
        RandomClip dockingAudio = dock == null ? rClip : dock.DockingAudio;
        GameObject dockGameObject = dock == null ? gObj : dock.gameObject;

        // Docking cancels cruise and any full steam charge.
        if (_cruiseControlEnabled)
        {
            _cruiseControlEnabled = false;
            _targetSpeed = 0f;
        }
        if (_engineState == EngineState.PassiveBoost && _fullSteamChargeHeat > 0)
        {
            PlayFullSteamChargeSFX(false);
        }
        _fullSteamCharging = false;

        Vector3 approximateDockPos;
        // Without an animator the ship heads for the dock object's own position, and a log line
        // names the dock.
        if (dockAnim != null)
        {
            approximateDockPos = dockAnim.transform.position;
        }
        else
        {
            if (dock != null)
            {
                Debug.Log("Dock is missing capsule collider SettingId: " + dock.SettingId);
            }
            else
            {
                Debug.Log("Dock is missing capsule collider: " + dockGameObject.name);
            }
            approximateDockPos = dockGameObject.transform.position;
        }
        var dockRotation = dockGameObject.transform.eulerAngles;

        if (dockAnim != null)
        {
            dockAnim.SetBool("Docking", true);
        }

        if (dockingAudio != null)
        {
            dockingAudio.PlayRandom();
        }

        _dockingState = DockingState.Docking;
        ActorRb.velocity = Vector2.zero;
        ActorRb.angularVelocity = 0f;

        // Docks nose-first or tail-first, whichever is closer: facing 170° at a dock rotated 0°
        // gives a difference of 170, so the target becomes 180°.
        float delta = Mathf.Abs(Mathf.DeltaAngle(Trans.eulerAngles.z, dockRotation.z));
        Vector3 targetRot = Vector3.zero;
        if (delta <= 90)
        {
            targetRot = dockRotation;
        }
        else
        {
            targetRot = dockRotation + new Vector3(0, 0, 180);
        }
        
        // DOTween moves the rigidbody and rotates the transform over the dock duration; a UniRx
        // timer of the same length then completes docking.
        ActorRb.DOMove(approximateDockPos, _config.DockAnimDuration);
        Trans.DORotate(targetRot, _config.DockAnimDuration);

        Observable.Timer(TimeSpan.FromSeconds(_config.DockAnimDuration)).Subscribe(_ => SetAsDocked(dock, dockAnim, major));
    }

    private void SetAsDocked(PortBehaviour dock, Animator dockAnim, bool major)
    {
        // Equals(null) also catches a destroyed rigidbody.
        if (!ActorRb.Equals(null))
        {
            ActorRb.isKinematic = false;
        }

        _dockingState = DockingState.Docked;

        // Any full steam charge is discarded once docked.
        _fullSteamChargeHeat = 0;
        _fullSteamCharging = false;

        if (_callbackDock != null)
        {
            _callbackDock(dock, major);
            _callbackDock = null;
        }

        if (dock != null)
        {
            dock.FinishedDockingSequence();
        }
    }

    /// <summary>
    /// Docks instantly with no movement, for starting a game already in port.
    /// </summary>
    public void DockOnStart(PortBehaviour dock, Action<PortBehaviour, bool> callback)
    {
        if (dock.DockAnimation != null)
        {
            dock.DockAnimation.SetBool("Docking", true);
        }

        _dockingState = DockingState.Docked;

        if (callback != null)
        {
            callback(dock, dock.IsMajorPort);
        }

        if (dock != null)
        {
            dock.FinishedDockingSequence();
        }
    }

    /// <summary>
    /// Function to call to re-enable player control after undocking and to clean up after relevant dock actions.
    /// </summary>
    public void SetAsUndocked(PortBehaviour dock)
    {
        // Control returns at once; when a dock is given, the dock animation is reversed, its audio
        // plays and the ship is pushed out.
        _dockingState = DockingState.Undocked;
        
        if(dock != null)
        {
            dock.FinishedDockingSequence();
            if (dock.DockAnimation != null)
            {
                dock.DockAnimation.SetBool("Docking", false);
            }
            if (dock.DockingAudio != null)
            {
                dock.DockingAudio.PlayRandom();
            }
            StartCoroutine(ThrustOutOfDock(dock));
        }
    }

    private IEnumerator ThrustOutOfDock(PortBehaviour dock)
    {
        float cur = 0f;
        // The original forward thrust is saved so the forced thrust below can be undone
        // afterwards.
        float forwardThrust = ForwardThrust;
        _dockingState = DockingState.Undocking;
        while (cur < 1.5f)
        {
            // For 1.5 s the ship is driven forward at a fixed 300 regardless of input, with the
            // animation set each frame.
            _targetSpeed = 300f;
            ForwardThrust = 300f;
            cur += Time.deltaTime;

            _playerAnimationManager.SetProperties(_angularThruster, _targetSpeed / MaxSpeed, 0, 0);

            yield return null;
        }
        // Thrust is restored and the ship is marked undocked; the dock is told the sequence
        // finished a second time.
        ForwardThrust = forwardThrust;
        _dockingState = DockingState.Undocked;
        dock.FinishedDockingSequence();
    }
}

/*
 * Builds a throwaway game session when a scene is run straight from the Unity editor instead of
 * through the normal start-up flow. Playtesting decides whether that mode applies.
 * InitialisePlaytesting then applies stored audio preferences and initialises services. Inside the
 * repository manager's initialise callback it creates a test character, a world of one region and
 * one segment wrapping the open scene, the HUD and controllers, and the locomotive.
 * PlaceDummyScene binds the open SceneBehaviour to that generated segment, and the segment is kept
 * in _segment so SetAmbientColour can apply its colour later.
 */
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;
using UnityEngine.SceneManagement;
using Skyless.Assets.Code.Priderel.Data;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Spawning;
using Skyless.Assets.Code.Skyless.UI;
using Skyless.Assets.Code.Skyless.UI.Controllers;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.Utilities.ExtensionMethods;
using Skyless.Game.Data;
using System.Linq;
using UnityEngine;
using Zenject;
using ILogger = Skyless.Assets.Code.Skyless.Utilities.Logging.ILogger;
using Skyless.Assets.Code.Skyless.Audio.Helpers;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class PlaytestService : IPlaytestService
    {
        private readonly ICharacterService _characterService;
        private readonly ILocomotiveService _locomotiveService;
        private readonly IScoutService _scoutService;
        private readonly IEquipmentService _equipmentService;
        private readonly IMusicService _musicService;
        private readonly ISFXService _sfxService;
        private readonly IPreferencesService _preferencesService;
        private readonly IExoticEffectService _exoticEffectService;
        private readonly IProspectsAndBargainsService _prospectsAndBargainsService;
        private readonly IOnScreenMessageService _messageService;
        private readonly IAmbientColourService _ambientColourService;
        private readonly IVesselNameService _vesselNameService;
        private readonly ITutorialService _tutorialService;
        private readonly IControllerService _controllerService;
        private readonly IAchievementService _achievementService;
        private readonly IRepositoryManager _repositoryManager;
        private readonly IWellKnownQualityProvider _wellKnownQualityProvider;
        private readonly IPersonaRepository _personaRepository;
        private readonly IWorldDataRepository _worldDataRepository;
        private readonly IHUDController _hudController;
        private readonly IOfficerHudController _officerHudController;
        private readonly IFooterController _footerController;
        private readonly IDebugController _debugController;
        private readonly IStoryletController _storyletController;
        private readonly IShopController _shopController;
        private readonly IShipyardController _shipyardController;
        private readonly IChartController _chartController;
        private readonly IHoldController _holdController;
        private readonly IUserReportController _userReportController;
        private readonly IGameState _gameState;
        private readonly IConfiguration _configuration;
        private readonly MetaNodeGraph _metaNodeGraph;
        private readonly IAvailableDiscoveries _availableDiscoveries;
        private readonly IRuntimeInputHandler _runtimeInputHandler;
        private readonly IPlayerInput _playerInput;
        private readonly IUIDirector _uiDirector;
        private readonly ILogger _logger;
        private readonly ITooltip _tooltip;
        /// <summary>
        /// Filled by Zenject field injection after the object is constructed, so it is not set
        /// while the constructor runs.
        /// </summary>
        [Inject] private IPauseMenuController _pauseMenuController;
        /// <summary>
        /// The single test segment built during InitialisePlaytesting; it stays null until the
        /// repository callback has run.
        /// </summary>
        private Segment _segment;

        /// <summary>
        /// Only stores the injected services; nothing is initialised until InitialisePlaytesting is
        /// called.
        /// </summary>
        public PlaytestService(ICharacterService characterService, ILocomotiveService locomotiveService,
            IScoutService scoutService, IEquipmentService equipmentService, IMusicService musicService,
            ISFXService sfxService, IPreferencesService preferencesService, IExoticEffectService exoticEffectService,
            IProspectsAndBargainsService prospectsAndBargainsService, IOnScreenMessageService messageService,
            IAmbientColourService ambientColourService,
            IVesselNameService vesselNameService, ITutorialService tutorialService,
            IControllerService controllerService,
            IAchievementService achievementService, IRepositoryManager repositoryManager, IWellKnownQualityProvider wellKnownQualityProvider,
            IPersonaRepository personaRepository, IWorldDataRepository worldDataRepository,
            IHUDController hudController, IOfficerHudController officerHudController, IFooterController footerController, IDebugController debugController,
            IStoryletController storyletController, IShopController shopController, IShipyardController shipyardController,
            IChartController chartController, IHoldController holdController, IUserReportController userReportController,
            IGameState gameState, IConfiguration configuration, MetaNodeGraph metaNodeGraph, IAvailableDiscoveries availableDiscoveries, 
            IRuntimeInputHandler runtimeInputHandler, IPlayerInput playerInput, IUIDirector uiDirector, ILogger logger,
            ITooltip tooltip)
        {
            _characterService = characterService;
            _locomotiveService = locomotiveService;
            _scoutService = scoutService;
            _equipmentService = equipmentService;
            _musicService = musicService;
            _sfxService = sfxService;
            _preferencesService = preferencesService;
            _exoticEffectService = exoticEffectService;
            _prospectsAndBargainsService = prospectsAndBargainsService;
            _messageService = messageService;
            _ambientColourService = ambientColourService;
            _vesselNameService = vesselNameService;
            _controllerService = controllerService;
            _tutorialService = tutorialService;
            _achievementService = achievementService;
            _repositoryManager = repositoryManager;
            _wellKnownQualityProvider = wellKnownQualityProvider;
            _personaRepository = personaRepository;
            _worldDataRepository = worldDataRepository;
            _hudController = hudController;
            _officerHudController = officerHudController;
            _footerController = footerController;
            _debugController = debugController;
            _storyletController = storyletController;
            _shopController = shopController;
            _shipyardController = shipyardController;
            _chartController = chartController;
            _holdController = holdController;
            _userReportController = userReportController;
            _gameState = gameState;
            _configuration = configuration;
            _metaNodeGraph = metaNodeGraph;
            _availableDiscoveries = availableDiscoveries;
            _runtimeInputHandler = runtimeInputHandler;
            _playerInput = playerInput;
            _uiDirector = uiDirector;
            _logger = logger;
            _tooltip = tooltip;
        }

        /// <summary>
        /// Returns true only when running inside the editor and no loaded scene has build index 1;
        /// in that case PlayTestMode and AgentDebugVisible stay on. Outside the editor it returns
        /// false without touching game state. If such a scene is loaded, both flags are turned back
        /// off, so after an editor call the result always equals PlayTestMode.
        /// </summary>
        public bool Playtesting()
        {
            if (!Application.isEditor) return false;
            _gameState.PlayTestMode = true;
            _gameState.AgentDebugVisible = true;

            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                // Checks every loaded scene, additive ones included; the first match is enough to
                // stop the loop.
                if (SceneManager.GetSceneAt(i).buildIndex != 1) continue;
                _gameState.PlayTestMode = false;
                _gameState.AgentDebugVisible = false;
                break;
            }

            return _gameState.PlayTestMode;
        }

        /// <summary>
        /// Pushes the stored volumes and loop choice into the music and SFX services before
        /// anything plays; MusicLoop is stored as an int and only 1 turns looping on.
        /// </summary>
        private void SetupPlayerPrefs()
        {
            _musicService.SetVolume(_preferencesService.MusicVol);
            _musicService.ToggleLoop(_preferencesService.MusicLoop == 1);
            _sfxService.SetVolume(_preferencesService.SFXVol);
            _preferencesService.SetupPreferences();
        }
        
        /// <summary>
        /// Runs before the repository manager is initialised, so these services are set up before
        /// any character or world exists.
        /// </summary>
        private void InitialiseScripts()
        {
            _tooltip.Init();
            // Initialise controllers and other scripts needed for this scene
            _messageService.Init();
            _availableDiscoveries.ResetDiscoveries();
            _exoticEffectService.Init();
            _scoutService.InitScoutService();
            _sfxService.Init();
            _vesselNameService.InitVesselNameService();
        }

        /// <summary>
        /// Takes the scene being tested. All character, world and UI setup runs inside the callback
        /// passed to _repositoryManager.Initialise, so it happens only when that callback is
        /// invoked. The achievement calls at the end follow Initialise directly and do not wait for
        /// the callback unless Initialise runs it synchronously.
        /// </summary>
        public void InitialisePlaytesting(SceneBehaviour currentScene)
        {
            _logger.Log("<b><color=#FFC300FF>Alert:</color> Testing scene from editor, generating temporary character.</b>");

            SetupPlayerPrefs();

            InitialiseScripts();

            _repositoryManager.Initialise(() =>
            {
                // Marks the idents as seen and builds a fresh character named Test character; the
                // three false flags are passed to CreateCharacter as they stand.
                _gameState.HasViewedIdents = true;
                _characterService.CreateCharacter("Test character", false, false, false);
                _characterService.CurrentCharacter.FirstCaptain = true;

                // Seeds fixed starting qualities, for example 11000 Sovereigns and 110 in each of
                // Iron, Hearts, Mirrors and Veils.
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.KeyOfDreams(), 1);
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Sovereigns(), 11000);
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.BankStorage(), 1);

                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Iron(), 110);
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Hearts(), 110);
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Mirrors(), 110);
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Veils(), 110);

                // Fuel and Supplies are seeded twice: 30 of each goes into BankedItems, and
                // separately their qualities are set to 100, with MaxHold at 220.
                _characterService.CurrentCharacter.BankedItems.Add(_wellKnownQualityProvider.Fuel(), 30);
                _characterService.CurrentCharacter.BankedItems.Add(_wellKnownQualityProvider.Supplies(), 30);

                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.MaxHold(), 220);
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Fuel(), 100);
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Supplies(), 100);

                // Takes the first region from world data as a placeholder; PlaceDummyScene later
                // overwrites its Id with the region that the scene's data names.
                var regionData = _worldDataRepository.GetAllRegions().FirstOrDefault();
                var region = new Region(regionData, _configuration);
                var segment = new Segment(region, new SegmentPosition(0, 0));

                // Segments is a list of rows; one row holding a single segment at position (0, 0)
                // gives the one-cell world that PlaceDummyScene reads back as Segments[0][0].
                segment.SkylessScene = new SkylessScene(segment, currentScene.ScenesData, new Vector2(0, 0), false);
                region.Segments = new();
                region.Segments.Add(new());
                region.Segments[0].Add(segment);

                // Points the current region and segment position at that single cell, so lookups
                // through GeneratedWorld find the test segment.
                _characterService.CurrentCharacter.GeneratedWorld = new GeneratedWorld();
                _characterService.CurrentCharacter.GeneratedWorld.Regions.Add(region);
                _characterService.CurrentCharacter.GeneratedWorld.CurrentRegionId = region.Id;
                _characterService.CurrentCharacter.GeneratedWorld.CurrentSegmentPosition = new SegmentPosition(0, 0);

                // Kept for SetAmbientColour, which does nothing while this is still null.
                _segment = segment;

                _hudController.DisplayHUD();
                // The storylet controller and tutorial service are initialised here, before
                // InitControllerService receives them.
                _storyletController.InitController();
                _shopController.InitController();
                _shipyardController.InitController();
                _userReportController.Initialise();
                _prospectsAndBargainsService.Init();

                _tutorialService.Init();
                _controllerService.InitControllerService(_storyletController, _holdController, _tutorialService);
                
                // Sets the arrow icons for the current gamepad state, then binds callbacks that
                // show the icons in one state and hide them in the other.
                _uiDirector.ToggleArrowIcons(_gameState.GamepadActive.Value);
                _gameState.GamepadActive.BindTriggers(() => { _uiDirector.ToggleArrowIcons(true); }, () => { _uiDirector.ToggleArrowIcons(false); });

                _runtimeInputHandler.SetupBinding(_playerInput, _uiDirector);
                
                // Locomotive placement, scene binding and ambience all need the scene; the
                // locomotive goes to the scene's StartPosition with 0 as its second argument.
                if (currentScene != null)
                {
                    _locomotiveService.CreateLocomotive(currentScene.StartPosition, 0f);
                    PlaceDummyScene(currentScene);
                    PlayMusicAndAtmos(currentScene.ScenesData);
                }

                // The officer HUD receives the footer controller before the footer itself is
                // displayed.
                _officerHudController.DisplayHud(_footerController);
                _footerController.DisplayFooter();
                _chartController.Initialise();

                // Marks every segment in the first row as discovered; in this world that is the
                // single test segment.
                foreach (var ringSegment in _characterService.CurrentCharacter.GeneratedWorld.Regions[0].Segments[0]) ringSegment.Discovered = true;

                // Force tick the zone agent spawns to spawn their actors now game state is set
                foreach (var script in Object.FindObjectsOfType<NodeZoneAgentSpawn>()) script.Tick();
            });

            _achievementService.Init();
            _achievementService.PlaytestSetup();
        }

        /// <summary>
        /// Has no effect until the initialise callback has stored _segment.
        /// </summary>
        public void SetAmbientColour()
        {
            if (_segment != null) _ambientColourService.SegmentChange(_segment);
        }

        /// <summary>
        /// Only the scene's ambience is set here; its volume is stored in decibels and converted to
        /// a linear value for the SFX service.
        /// </summary>
        private void PlayMusicAndAtmos(SceneData sceneData)
        {
            _sfxService.SetAtmosphere(sceneData.Ambience, AudioHelper.DecibelToLinear(sceneData.AmbienceVolumeDb));
        }

        /// <summary>
        /// Relies on the callback having already created GeneratedWorld with one segment at
        /// Segments[0][0], so it must run after that setup.
        /// </summary>
        private void PlaceDummyScene(SceneBehaviour scene)
        {
            var chara = _characterService.CurrentCharacter;
            var seg = chara.GeneratedWorld.Regions[0].Segments[0][0]; // The only available segment in the debug test lab
            var sceneObj = seg.SkylessScene;

            // ScenesData.Region is cast to an index into GetAllRegions, so the region order there
            // must match that value. CurrentRegionId is updated to the same Id so it stays in step
            // with the rewritten region.
            sceneObj.ParentSegment.ParentRegion.Id = _worldDataRepository.GetAllRegions()[(int)scene.ScenesData.Region].Id;
            chara.GeneratedWorld.CurrentRegionId = sceneObj.ParentSegment.ParentRegion.Id;

            // Links both ways: the scene object records the behaviour first, then the behaviour
            // receives the scene object.
            sceneObj.AssignScriptInstance(scene);
            scene.SceneDataHandover(sceneObj);

            // A skybox behaviour is optional; when one exists in the scene it is set up before the
            // node graph.
            var skyboxBehaviour = Object.FindObjectOfType<SkyboxSceneBehaviour>();

            if (skyboxBehaviour != null) 
            {
                skyboxBehaviour.Setup();
            }

            // Init comes before Setup, and Setup reads the scene object after the data handover
            // above.
            _metaNodeGraph.Init();
            _metaNodeGraph.Setup(sceneObj);
        }
    }
}

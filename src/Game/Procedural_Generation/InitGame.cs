/*
 * Brings the game into a playable state once injection has run. Start makes sure a current
 * character exists, creating a temporary one only in the editor. It records whether the character
 * is entering the tutorial and initialises the world manager, then runs ExecuteOnLoad before DLC
 * items and achievements are set up. ExecuteOnLoad corrects certain stored location ids, shows the
 * HUDs and initialises the controllers and services. It then starts the character docked at a
 * saved port, places a new character at a fixed start, or spawns the locomotive in space. Finally
 * it unloads the title scene and makes this scene active again.
 */
using System.Collections.Generic;
using System.IO;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Helpers;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Controllers;
using Skyless.Assets.Code.Skyless.Utilities;
using Skyless.Assets.Code.Skyless.Utilities.ExtensionMethods;
using Zenject;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation
{
	public class InitGame : MonoBehaviour
	{
		private readonly IFileHelper _fileHelper;
		[Inject] public IWorldGenerator WorldGenerator;
		[Inject] private IWorldManager _worldManager;
		[Inject] private IDebugController _debugController;
		[Inject] private IVesselNameService _vesselNameService;
		[Inject] private IWorldDataRepository _worldDataRepository;
		[Inject] private ICharacterService _characterService;
		[Inject] private ILocomotiveService _locomotiveService;
		[Inject] private IEquipmentService _equipmentService;
		[Inject] private IProspectsAndBargainsService _prospectsAndBargainsService;
		[Inject] private IScoutService _scoutService;
		[Inject] private IExoticEffectService _exoticEffectService;
		[Inject] private IOnScreenMessageService _messageService;
		[Inject] private IDlcService _dlcService;
		[Inject] private ITutorialService _tutorialService;
		[Inject] private IAmbientColourService _ambientColourService;
		[Inject] private IControllerService _controllerService;
		[Inject] private IPreferencesService _preferencesService;
		[Inject] private ISFXService _sfxService;
		[Inject] private IAchievementService _achievementService;

		[Inject] private IWellKnownQualityProvider _wellKnownQualityProvider;
		[Inject] private ICharacterRepository _characterRepository;
		[Inject] private ISettingRepository _settingRepository;
		[Inject] private IAreaRepository _areaRepository;
		[Inject] private IPersonaRepository _personaRepository;
		[Inject] private IQualityRepository _qualityRepository;
		[Inject] private IHUDController _hudController;
		[Inject] private IOfficerHudController _officerHudController;
		[Inject] private IStoryletController _storyletController;
		[Inject] private IShopController _shopController;
		[Inject] private IShipyardController _shipyardController;
		[Inject] private IFooterController _footerController;
		[Inject] private IChartController _chartController;
		[Inject] private IHoldController _holdController;
		[Inject] private IGameState _gameState;
		[Inject] private IConfiguration _config;
		[Inject] private MetaNodeGraph _metaNodeGraph;
		[Inject] private IAvailableDiscoveries _availableDiscoveries;
		[Inject] private IRuntimeInputHandler _runtimeInputHandler;
		[Inject] private ITooltip _tooltip;
		[Inject] private IInteractionPrompt _interactionPrompt;
		[Inject] private IUserReportController _userReportController;
		[Inject] private IPauseMenuController _pauseMenuController;

		[Space(10f)] public string TestCharacterName = "Testing Character";
		public int TestCharacterPersonaID = 8596;


		[HideInInspector] public Dictionary<string, BinaryReader> LoadedRepos = new Dictionary<string, BinaryReader>();

		private void Start()
		{
			CheckForCharacter();
			_dlcService.AssignDlcItems();
			// Copies the saved chart-warning flag into game state, so this must follow
			// CheckForCharacter.
			_gameState.HasViewedChartWarning.Value = _characterService.CurrentCharacter.HasViewedChartWarning;
			
			_achievementService.Init();
			// Disposal of the achievement observables is bound to the return-to-title trigger.
			_gameState.ReturningToTitleScreen.BindSingleTrigger(() => { _achievementService.DisposeOfObserveables(); });
		}

		private void CheckForCharacter()
		{
			if (_characterService.CurrentCharacter != null)
			{
				ContinueStartup();
			}
			else
			{
				// Only in the editor is a temporary save created when no character is loaded;
				// elsewhere startup does not continue from here.
				if (Application.isEditor)
				{
					_characterService.CreateNewSave("Temporary Character", false, string.Empty, false);
					ContinueStartup();
				}
			}
		}

		private void ContinueStartup()
		{
			// Tutorial mode is set only when the tutorial quality is exactly level 1, and the
			// world manager receives this flag before any load steps run.
			_gameState.EnteringTutorial = _characterService.CurrentCharacter.HasQualityAtExactLevel(_wellKnownQualityProvider.InTutorial(), 1);
			_worldManager.Initialise(_gameState.EnteringTutorial);
			ExecuteOnLoad();
		}

		/// <summary>
		/// Remaps only when both the saved region id and the old port id match; other saves are
		/// left untouched. ExecuteOnLoad runs this before anything reads the port id.
		/// </summary>
		private void RegenIDSaveFix()
		{
			// Moves characters saved at a landmark location whose ids were later changed onto the updated ids.
			if (_characterService.CurrentCharacter.GeneratedWorld.CurrentRegionId == "25d750b5-bb46-409c-8a94-5676bad0df17")
			{
				if (_characterService.CurrentCharacter.GeneratedWorld.CurrentPortId == "d1c6e57c-ee23-45e6-b94a-e6ecf8d78f6d")
				{
					_characterService.CurrentCharacter.GeneratedWorld.CurrentPortId = "fbbe2385-9207-4bbb-870c-358bbd755341";
				}
				else if(_characterService.CurrentCharacter.GeneratedWorld.CurrentPortId == "039b9a23-952d-4305-a427-de3c302bd210")
					_characterService.CurrentCharacter.GeneratedWorld.CurrentPortId = "692cba21-55a3-4b38-b493-ba8849d0d123";
			}

			if (_characterService.CurrentCharacter.GeneratedWorld.CurrentRegionId == "7e3ccf00-f0a8-47c1-b444-33e2f84a82b1" && _characterService.CurrentCharacter.GeneratedWorld.CurrentPortId == "495ca56d-e543-417b-a431-8e3ce0a4f8cc")
			{
				_characterService.CurrentCharacter.GeneratedWorld.CurrentPortId = "1105d366-d1b5-41c1-991c-c0092ec40498";
			}
		}

		public void ExecuteOnLoad()
		{
			RegenIDSaveFix();
			// The ambient colour is taken from the saved segment before the HUD is shown.
			_ambientColourService.SegmentChange(_characterService.CurrentCharacter.GeneratedWorld.GetCurrentSegment());
			_hudController.DisplayHUD();
			_officerHudController.DisplayHud(_footerController);
			// The storylet controller is initialised here, before CheckForStartingEvent is called
			// in the branches below.
			InitialiseScripts();
			// A saved port takes priority over the first-time flag. The character starts docked,
			// the flag is cleared, and placement in space is deferred until they leave port.
			if (!string.IsNullOrEmpty(_characterService.CurrentCharacter.GeneratedWorld.CurrentPortId))
			{
				_gameState.ReturningFromFirstTimeCharacterCreation = false;
				_gameState.IsDocked.Value = true;
				//this character has saved in a port before without ever going to space, lets place them at the origin they
				//started at after they emerge from port
				_characterService.CurrentCharacter.PlayerAwaitingPlacement = true;
			}
			else if (_gameState.ReturningFromFirstTimeCharacterCreation)
			{
				// A brand-new character is given a fixed starting region, port, name and centre
				// segment, and is saved at once. It is then still spawned in space at the
				// character-creation entrance.
				_characterService.CurrentCharacter.GeneratedWorld.CurrentRegionId = "9f50ee22-a594-4c42-939c-022cbe2fb677";
				_characterService.CurrentCharacter.GeneratedWorld.CurrentPortId = "8576ef12-9e4d-4f30-8116-db5eb80f9543";
				_characterService.CurrentCharacter.GeneratedWorld.LocationName = "New Winchester";
				_characterService.CurrentCharacter.GeneratedWorld.CurrentSegmentPosition = new SegmentPosition(0, 0);
				_characterService.Save(true);
				_gameState.ReturningFromFirstTimeCharacterCreation = false; //return to normal game

				_gameState.IsDocked.Value = false; // old way of loading, we're in space!
				_locomotiveService.CreateLocomotive(_gameState.CharacterCreationEntrance, 0f);
				_chartController.Initialise();
				_storyletController.CheckForStartingEvent();
				_footerController.DisplayFooter();
			}
			else
			{
				// Returning saves with no port spawn the locomotive at the configured start
				// location.
				_gameState.IsDocked.Value = false; // old way of loading, we're in space!
				_locomotiveService.CreateLocomotive(_config.PlayerStartLocation, 0f);
				_chartController.Initialise();
				_storyletController.CheckForStartingEvent();
				_footerController.DisplayFooter();
			}
			Scene scene = SceneManager.GetSceneByName("Title Screen");
			// The title screen is unloaded only when a scene with that name is found.
			if (scene.name != null && scene.path != null)
			{
				SceneManager.UnloadSceneAsync(scene);
			}
			SceneManager.SetActiveScene(SceneManager.GetSceneByName("Init Game"));	//Set it back to Init Game so the Port scenes don't parent to the Title Screen (which is destroyed when Init Game loads)
			
			// Equipment slots and the game version are checked last, after the world and
			// controllers are in place.
			_equipmentService.VerifyCharacterSlots();

			_preferencesService.VerifyGameVersion(Application.version, _runtimeInputHandler);
		}

		private void InitialiseScripts()
		{
			_tooltip.Init();
			_messageService.Init();
			_storyletController.InitController();
			_shopController.InitController();
			_shipyardController.InitController();
			_userReportController.Initialise();
			_availableDiscoveries.ResetDiscoveries();
			_exoticEffectService.Init();
			_scoutService.InitScoutService();
			_prospectsAndBargainsService.Init();
			_metaNodeGraph.Init();
			_vesselNameService.InitVesselNameService();
			_tutorialService.Init();
			_sfxService.Init();
			// The controller service receives the storylet, hold and tutorial instances, so it is
			// initialised after each of them.
			_controllerService.InitControllerService(_storyletController, _holdController, _tutorialService);
		}

		public void DestroyWorld()
		{
		}
	}
}

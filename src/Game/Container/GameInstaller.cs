/*
 * Registers the game's services with the Zenject container in one pass. Plain classes become
 * single shared instances, settings and equipment data are loaded instances, the interface root
 * and camera are found in the scene, the two audio services are made from prefabs, and each listed
 * presenter type gets a factory. Bindings are only recipes, so their order here does not matter,
 * and each object is built when first resolved, with its own dependencies injected. The
 * installer's Container must be injected, which is why the game's start creates this installer
 * through container.Instantiate rather than new.
 */
using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Priderel.Data;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Controllers;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Popups;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Qualities;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial;
using Skyless.Assets.Code.Skyless.UI.Presenters.HUD;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using Skyless.Assets.Code.Skyless.UI.Tooltips;
using Skyless.Assets.Code.Skyless.Utilities;
using Skyless.Assets.Code.Skyless.Utilities.Randomisation;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Container
{
    /// <summary>
    /// Binds every service to its implementation, one instance each, and a factory for each
    /// presenter. The interface's root (UIDirector) is the one in the scene.
    /// </summary>
    public class GameInstaller : Installer
    {
        /// <summary>
        /// Runs once per container; the game's start then resolves IRepositoryManager and calls
        /// Initialise before injecting any scene object, so the repositories are loaded before
        /// scene objects receive their services.
        /// </summary>
        public override void InstallBindings()
        {
            // A class bound both to itself and to its interface with AsSingle gets one shared
            // instance in Zenject, so code asking for QualityRepository and code asking for
            // IQualityRepository see the same object; WorldDataRepository and EventRepository
            // follow the same pattern.
            Container.Bind<QualityRepository>().AsSingle();
            Container.Bind<IQualityRepository>().To<QualityRepository>().AsSingle();
            Container.Bind<WorldDataRepository>().AsSingle();
            Container.Bind<IWorldDataRepository>().To<WorldDataRepository>().AsSingle();
            Container.Bind<IRepositoryManager>().To<RepositoryManager>().AsSingle();
            Container.Bind<ICharacterRepository>().To<CharacterRepository>().AsSingle();
            Container.Bind<IFileHelper>().To<FileHelper>().AsSingle();
            // Configuration.Load runs here, during installation, so the settings asset is read
            // once and a settings text that does not parse throws out of InstallBindings; every
            // consumer gets this one instance.
            Container.Bind<IConfiguration>().FromInstance(Configuration.Load());
            // The equipment library is an asset loaded from Resources at install time and shared
            // as it is, not constructed by the container.
            Container.Bind<IEquipmentLibrary>().FromInstance(Resources.Load<EquipmentLibrary>("Data/EquipmentLibrary"));
            Container.Bind<IWellKnownQualityProvider>().To<WellKnownQualityProvider>().AsSingle();
            Container.Bind<IGameState>().To<GameState>().AsSingle();
            Container.Bind<ICharacterObservable>().To<CharacterObservable>().AsSingle();
            Container.Bind<ICharacterService>().To<CharacterService>().AsSingle();
            Container.Bind<ICharacterUpdateHandler>().To<CharacterUpdateHandler>().AsSingle();
            Container.Bind<IEquipmentService>().To<EquipmentService>().AsSingle();
            Container.Bind<IPlayerShipService>().To<PlayerShipService>().AsSingle();
            Container.Bind<IUIRedrawService>().To<UIRedrawService>().AsSingle();
            Container.Bind<IPreferencesService>().To<PreferencesService>().AsSingle();
            Container.Bind<ITime>().To<GameTime>().AsSingle();
            Container.Bind<IUnityTime>().To<UnityTime>().AsSingle();
            Container.Bind<IChartController>().To<ChartController>().AsSingle();
            Container.Bind<EventRepository>().AsSingle();
            Container.Bind<IEventRepository>().To<EventRepository>().AsSingle();
            Container.Bind<IStoryletDecksLibrary>().To<StoryletDecksLibrary>().AsSingle();
            Container.Bind<IStoryletController>().To<StoryletController>().AsSingle();
            Container.Bind<IRandomUtility>().To<RandomUtility>().AsSingle();
            Container.Bind<IInstantiator>().To<Instantiator>().AsSingle();
            Container.Bind<ILocomotiveService>().To<LocomotiveService>().AsSingle();
            Container.Bind<IOnScreenMessageService>().To<OnScreenMessageService>().AsSingle();
            Container.Bind<IJettisonController>().To<JettisonController>().AsSingle();
            Container.Bind<IEquipmentMessageController>().To<EquipmentMessageController>().AsSingle();
            Container.Bind<IControllerService>().To<ControllerService>().AsSingle();
            Container.Bind<IHoldController>().To<HoldController>().AsSingle();
            Container.Bind<IAvailableDiscoveries>().To<AvailableDiscoveries>().AsSingle();
            Container.Bind<IAmbientColourService>().To<AmbientColourService>().AsSingle();
            Container.Bind<IHeatConsequenceLibrary>().To<HeatConsequenceLibrary>().AsSingle();
            Container.Bind<IWorldGenerator>().To<WorldGenerator>().AsSingle();
            // MetaNodeGraph has no interface binding, so consumers must ask for the class itself.
            Container.Bind<MetaNodeGraph>().AsSingle();
            Container.Bind<IProjectileService>().To<ProjectileService>().AsSingle();
            Container.Bind<IWorldManager>().To<WorldManager>().AsSingle();
            Container.Bind<IDebugController>().To<DebugController>().AsSingle();
            Container.Bind<IVesselNameService>().To<VesselNameService>().AsSingle();
            Container.Bind<IProspectsAndBargainsService>().To<ProspectsAndBargainsService>().AsSingle();
            Container.Bind<IScoutService>().To<ScoutService>().AsSingle();
            Container.Bind<IExoticEffectService>().To<ExoticEffectService>().AsSingle();
            Container.Bind<IDlcService>().To<DlcService>().AsSingle();
            Container.Bind<IOfficerHudController>().To<OfficerHudController>().AsSingle();
            Container.Bind<IShopController>().To<ShopController>().AsSingle();
            Container.Bind<IShipyardController>().To<ShipyardController>().AsSingle();
            Container.Bind<IFooterController>().To<FooterController>().AsSingle();
            Container.Bind<ISettingRepository>().To<SettingRepository>().AsSingle();
            Container.Bind<IPersonaRepository>().To<PersonaRepository>().AsSingle();
            Container.Bind<IAreaRepository>().To<AreaRepository>().AsSingle();
            // The namespace prefix keeps these apart from UnityEngine.ILogger and
            // UnityEngine.Logger, which the UnityEngine using would otherwise make ambiguous.
            Container.Bind<Utilities.Logging.ILogger>().To<Utilities.Logging.Logger>().AsSingle();
            Container.Bind<IPlaytestService>().To<PlaytestService>().AsSingle();

            // FromComponentInHierarchy searches the scene hierarchy when the binding is resolved,
            // not now, so the interface root and PlayerCamera must exist by then; the game's start
            // instantiates both before injecting anything.
            Container.Bind<IUIDirector>().FromComponentInHierarchy();
            Container.Bind<PlayerCamera>().FromComponentInHierarchy();
            // Each audio service comes from instantiating a prefab loaded from Resources at the
            // given path, taking the bound interface from a component on the new object;
            // SFXService's Awake then sets its static Instance.
            Container.Bind<ISFXService>().FromComponentInNewPrefabResource("Prefabs/Audio/SFXService");
            Container.Bind<IMusicService>().FromComponentInNewPrefabResource("Prefabs/Audio/MusicService");
            // Written as PlayerInput.PlayerInput because, inside this namespace, the bare name
            // PlayerInput resolves to the Game.PlayerInput namespace rather than to the class.
            Container.Bind<IPlayerInput>().To<PlayerInput.PlayerInput>().AsSingle();
            Container.Bind<IRuntimeInputHandler>().To<RuntimeInputHandler>().AsSingle();
            Container.Bind<ITooltip>().To<Tooltip>().AsSingle();
            Container.Bind<IHUDController>().To<HUDController>().AsSingle();
            Container.Bind<IPauseMenuController>().To<PauseMenuController>().AsSingle();
            Container.Bind<IOptionsMenuController>().To<OptionsMenuController>().AsSingle();
            Container.Bind<IUserReportController>().To<UserReportController>().AsSingle();
            Container.Bind<ITutorialPopupController>().To<TutorialPopupController>().AsSingle();
            Container.Bind<ITutorialService>().To<TutorialService>().AsSingle();
            Container.Bind<IAchievementService>().To<AchievementService>().AsSingle();
            Container.Bind<InteractionPromptFactory>().AsSingle();
            Container.Bind<IInteractionPrompt>().To<InteractionPrompt>().AsSingle();

            // Only the presenter types listed here get a factory; resolving IPresenterFactory for
            // any other type finds no binding, and Zenject throws.
            BindPresenterFactory<IHeatPresenter>();
            BindPresenterFactory<HUDEffectGridPresenter>();
            BindPresenterFactory<INotifierPresenter>();
            BindPresenterFactory<IIndexPresenter>();
            BindPresenterFactory<IIndexItemPresenter>();
            BindPresenterFactory<ITitleMenuPresenter>();
            BindPresenterFactory<ITitlescreenButtonPresenter>();
            BindPresenterFactory<ITutorialViewAllPresenter>();
            BindPresenterFactory<IUserReportPresenter>();
            BindPresenterFactory<IGenericMenu>();
            BindPresenterFactory<IMenuButtonPresenter>();
            BindPresenterFactory<IGamepadNavInfoPresenter>();
            BindPresenterFactory<ITutorialPopupPresenter>();
            BindPresenterFactory<ITutorialTipPresenter>();
            BindPresenterFactory<ITutorialToggleField>();
            BindPresenterFactory<IStatusWithWords>();
        }

        /// <summary>
        /// Binds the closed generic IPresenterFactory&lt;T&gt; to PresenterFactory&lt;T&gt; as a
        /// single instance, so users of the same T share one factory object and each different T
        /// gets its own.
        /// </summary>
        private void BindPresenterFactory<T>()
        {
            Container.Bind<IPresenterFactory<T>>().To<PresenterFactory<T>>().AsSingle();
        }
    }
}

using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Priderel.Data;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Controllers;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.Utilities;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Container
{
    /// <summary>
    /// Binds every service to its implementation, one instance each.
    /// </summary>
    public class GameInstaller : Installer
    {
        public override void InstallBindings()
        {
            Container.Bind<QualityRepository>().AsSingle();
            Container.Bind<IQualityRepository>().To<QualityRepository>().AsSingle();
            Container.Bind<WorldDataRepository>().AsSingle();
            Container.Bind<IWorldDataRepository>().To<WorldDataRepository>().AsSingle();
            Container.Bind<IRepositoryManager>().To<RepositoryManager>().AsSingle();
            Container.Bind<ICharacterRepository>().To<CharacterRepository>().AsSingle();
            Container.Bind<IFileHelper>().To<FileHelper>().AsSingle();
            Container.Bind<IConfiguration>().FromInstance(Configuration.Load());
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
        }
    }
}

using System.Linq;
using Skyless.Assets.Code.Priderel.Data;
using Skyless.Assets.Code.Skyless.Game.Container;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using UnityEngine;
using Zenject;

namespace Skyless.Tests
{
    /// <summary>
    /// Starts each test with the game's services bound by its installer and its data loaded.
    /// </summary>
    public abstract class GameTest : EngineTest
    {
        protected readonly DiContainer Container = new DiContainer();

        protected GameTest()
        {
            Container.Instantiate<GameInstaller>().InstallBindings();
            Container.Resolve<IRepositoryManager>().Initialise(() => { });
        }

        protected T Get<T>() => Container.Resolve<T>();

        /// <summary>Presses a key for one frame, then lets a tenth of a second pass.</summary>
        protected static void Tap(KeyCode key)
        {
            Host.PressKey(key);
            Host.Step();
            Host.ReleaseKey(key);
            Host.Run(0.1f);
        }

        /// <summary>The menu button shown whose label starts with the given text, if any.</summary>
        protected static MenuButtonPresenter Button(string label) =>
            UnityEngine.Object.FindObjectsOfType<MenuButtonPresenter>().SingleOrDefault(b => b.ButtonText.StartsWith(label));
    }
}

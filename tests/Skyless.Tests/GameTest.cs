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

        /// <summary>Presses a key for one frame, then lets the given time pass (one more frame by default).</summary>
        protected static void Press(KeyCode key, float seconds = 1f / 60f)
        {
            Host.PressKey(key);
            Host.Step();
            Host.ReleaseKey(key);
            Host.Run(seconds);
        }

        /// <summary>The menu button shown whose label starts with the given text, if any.</summary>
        protected static MenuButtonPresenter Button(string label) =>
            UnityEngine.Object.FindObjectsOfType<MenuButtonPresenter>().SingleOrDefault(b => b.ButtonText.StartsWith(label));
    }
}

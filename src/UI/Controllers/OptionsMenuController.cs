/*
 * Builds the options menu under the title screen: one button per on/off preference, Restore
 * Defaults and Back. Each toggle's label is redrawn from its preference after a click, and these
 * redraws are chained into _refresh so Restore Defaults can relabel them all after resetting. Back
 * destroys the menu and calls the caller's callback, and it is also registered as the input
 * handler's back action.
 */
using System;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using UniRx;

namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    /// <summary>
    /// The options menu: a button turning each on/off preference on or off, "Restore Defaults",
    /// and "Back", which closes the menu and calls back.
    /// </summary>
    public class OptionsMenuController : Controller, IOptionsMenuController
    {
        private readonly IPresenterFactory<IGenericMenu> _menuFactory;
        private readonly IPresenterFactory<IMenuButtonPresenter> _buttonFactory;
        private readonly IPreferencesService _preferences;
        private readonly IRuntimeInputHandler _runtimeInputHandler;
        /// <summary>
        /// Multicast chain of the current menu's toggle relabel actions. It is cleared on each Show
        /// before the toggles add to it, so buttons of an earlier menu are left out.
        /// </summary>
        private Action _refresh;

        public OptionsMenuController(IPresenterFactory<IGenericMenu> menuFactory, IPresenterFactory<IMenuButtonPresenter> buttonFactory,
            IPreferencesService preferences, IRuntimeInputHandler runtimeInputHandler)
        {
            _menuFactory = menuFactory;
            _buttonFactory = buttonFactory;
            _preferences = preferences;
            _runtimeInputHandler = runtimeInputHandler;
        }

        public void Show(Action onBack)
        {
            var menu = _menuFactory.Create(Director.TitleScreen, "Options");
            menu.Init("Options", true);
            _refresh = null;
            Toggle(menu, "Fullscreen", () => _preferences.FullscreenMode, on => _preferences.FullscreenMode = on);
            Toggle(menu, "Parallax", () => _preferences.ParallaxEnabled, on => _preferences.ParallaxEnabled = on);
            Toggle(menu, "Large Font", () => _preferences.LargeFontEnabled, on => _preferences.LargeFontEnabled = on);
            Toggle(menu, "Low Resolution Textures", () => _preferences.LowRezTexEnabled, on => _preferences.LowRezTexEnabled = on);
            Button(menu, "Restore Defaults", () =>
            {
                _preferences.RestoreDefaults();
                // _refresh is read at click time, not captured, so it runs the chain built by the
                // latest Show.
                _refresh();
            });
            Action back = () =>
            {
                menu.Destroy();
                onBack();
            };
            Button(menu, "Back", back);
            _runtimeInputHandler.SetBackAction(back);
        }

        private void Toggle(IGenericMenu menu, string name, Func<bool> get, Action<bool> set)
        {
            // Declared before the closure so that refresh can reach the button once Button returns
            // it.
            IMenuButtonPresenter button = null;
            Action refresh = () => button.ButtonText = $"{name}: {(get() ? "On" : "Off")}";
            // A null label makes Button leave the text alone; refresh sets it just after.
            button = Button(menu, null, () =>
            {
                set(!get());
                // Relabels from get() after set. With Parallax on, a click calls set(false), and
                // the label becomes "Parallax: Off".
                refresh();
            });
            refresh();
            _refresh += refresh;
        }

        private IMenuButtonPresenter Button(IGenericMenu menu, string text, Action onClick)
        {
            var button = _buttonFactory.Create(menu.ButtonContainer, string.Empty);
            if (text != null)
                button.ButtonText = text;
            button.WhenClickButton.Subscribe(_ => onClick());
            // A button is selected first only when it is the container's only child, which is the
            // first button made in a fresh menu.
            if (menu.ButtonContainer.childCount == 1)
                _runtimeInputHandler.SetFirstSelected(button.Trans.gameObject);
            return button;
        }
    }
}

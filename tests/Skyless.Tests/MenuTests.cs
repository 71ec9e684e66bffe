/*
 * Tests of the pause menu, run through the UI test harness. Each test resolves services with Get,
 * opens the menu through Paused, and then drives buttons and keys through Host. The checks read
 * the shared IGameState flags and the event system's current selection. The cases are: resuming
 * with the earlier focus and back action restored; the options screen standing in for the menu; a
 * confirmed return to the title screen that swaps scenes; quitting, with a save only while docked;
 * the tutorial advice popup; and the advice overview's back path.
 */
using System;
using System.IO;
using System.Linq;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Skyless.Tests
{
    public class MenuTests : UITest
    {
        /// <summary>
        /// Button returns null for a label with no live button, and the Assert.Null checks rely on
        /// that. Clicking such a label here fails with a null reference.
        /// </summary>
        private static void Click(string label) => Host.Click(Button(label).gameObject);

        private static GameObject Selected => EventSystem.current.currentSelectedGameObject;

        private IGameState Paused()
        {
            // The result is discarded. The call resolves the pause menu controller so that it is
            // in place before Escape is pressed.
            Get<IPauseMenuController>();
            Press(KeyCode.Escape);
            return Get<IGameState>();
        }

        [Fact]
        public void EscapePausesIntoTheMenuAndResumesWhereThePlayerWas()
        {
            var input = Get<IRuntimeInputHandler>();
            var chart = new GameObject("Chart");
            // This is a distinct delegate instance, so the final Assert.Same proves the player's
            // own back action was put back and not replaced.
            Action back = () => { };
            input.SetBackAction(back);
            input.ActivateGamepad(false);
            // Keyboard mode, a back action and a selection form the player's state before pausing,
            // and resuming must restore all three.
            input.SetSelected(chart);

            // Opening the menu sets both pause flags and moves focus to Resume.
            var state = Paused();
            Assert.True(state.GamePaused.Value && state.InPauseMenu.Value);
            Assert.Same(Button("Resume").gameObject, Selected);
            Click("Give Feedback");
            Assert.False(state.InFeedbackMenu.Value);

            // A second Escape resumes the game. The menu is torn down, so Resume is gone, and the
            // earlier selection and back action return.
            Press(KeyCode.Escape);
            Assert.False(state.GamePaused.Value || state.InPauseMenu.Value);
            Assert.Null(Button("Resume"));
            Assert.Same(chart, Selected);
            Assert.Same(back, input.ReturnBackAction());
        }

        [Fact]
        public void OptionsReplaceTheMenuUntilTheyGoBack()
        {
            var preferences = Get<IPreferencesService>();
            var state = Paused();

            // Options replaces the menu rather than stacking on it, so Resume disappears.
            Click("Options");
            Assert.Null(Button("Resume"));
            // Parallax starts On by default, and one click writes Off straight to the preferences
            // service. Restore Defaults sets it back and refreshes the label.
            Click("Parallax");
            Assert.Equal(("Parallax: Off", false), (Button("Parallax").ButtonText, preferences.ParallaxEnabled));
            Click("Restore Defaults");
            Assert.Equal(("Parallax: On", true), (Button("Parallax").ButtonText, preferences.ParallaxEnabled));
            Click("Back");
            Assert.Null(Button("Parallax"));
            Click("Options");
            // Escape from Options returns to the pause menu instead of resuming, so the game stays
            // in the pause menu with Resume back.
            Press(KeyCode.Escape);
            Assert.Null(Button("Parallax"));
            Assert.True(state.InPauseMenu.Value && Button("Resume") != null);
        }

        [Fact]
        public void ReturningToTheTitleScreenAsksThenSwapsTheScenes()
        {
            // Port is loaded beside UI so the return path has a scene to unload. Afterwards only
            // UI and Title Screen remain.
            SceneManager.LoadScene("UI", LoadSceneMode.Additive);
            SceneManager.LoadScene("Port", LoadSceneMode.Additive);
            var state = Paused();

            Click("Return To Title Screen");
            // Answering No closes the alert and leaves the game where it was.
            Host.Click(Object.FindObjectOfType<AlertPresenter>().NoButton.gameObject);
            Assert.Null(Object.FindObjectOfType<AlertPresenter>());
            // A tutorial popup is opened first so the confirmed path can be seen to close it.
            Get<ITutorialPopupController>().DisplayTutorial(new Tutorial());
            Click("Return To Title Screen");
            Host.Click(Object.FindObjectOfType<AlertPresenter>().YesButton.gameObject);
            Assert.Null(Object.FindObjectOfType<TutorialPopupPresenter>());
            // One frame is stepped before the scene list is read, because scene loads finish on
            // the following frame.
            Host.Step();

            Assert.True(state.ReturningToTitleScreen.Value);
            Assert.False(state.InPauseMenu.Value);
            Assert.Equal(new[] { "UI", "Title Screen" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
            // Once the return to the title screen is under way, Escape must not reopen the menu.
            Press(KeyCode.Escape);
            Assert.False(state.InPauseMenu.Value);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void QuitSavesOnlyWhenDockedAndQuitsAfterTheFade()
        {
            // This reads the disk again on every call and finds port.json at any depth under
            // DataPath.
            string[] Saves() => Directory.GetFiles(DataPath, "port.json", SearchOption.AllDirectories);
            var state = Paused();
            // The quit still arrives after Host.Run with the time scale at zero, which shows the
            // fade before quitting does not depend on Time.timeScale.
            Time.timeScale = 0f;

            Click("Quit");
            Host.Run(1.2f);
            Assert.True(Host.QuitRequested);
            Assert.Empty(Saves());

            // The flag is cleared so the docked case is judged on its own.
            Host.QuitRequested = false;
            state.IsDocked.Value = true;
            Click("Quit");
            // While docked, the save is written at the moment of the click, before the fade. The
            // quit then lands between 1 and 1.2 seconds.
            Assert.Single(Saves());
            Host.Run(1f);
            Assert.False(Host.QuitRequested);
            Host.Run(0.2f);
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void AdviceShowsOnceTakesTheFocusOnTabAndCanBeTurnedOff()
        {
            var captain = Get<ICharacterService>().CurrentCharacter;
            var tutorials = Get<ITutorialService>();
            // Init must run before the fuel change so the service is watching when the check below
            // fires.
            tutorials.Init();
            var state = Paused();
            captain.AcquireQualityAtExplicitLevel(Get<IWellKnownQualityProvider>().Fuel(), 2);
            // Fuel at level 2 qualifies for the low-fuel tip, but no popup appears while the game
            // is paused. It shows only after Escape resumes.
            tutorials.CheckIfTutorialShouldFire();
            Assert.Null(Object.FindObjectOfType<TutorialPopupPresenter>());

            Press(KeyCode.Escape);
            tutorials.CheckIfTutorialShouldFire();
            var popup = Object.FindObjectOfType<TutorialPopupPresenter>();
            Assert.Equal("Running low on fuel", popup.Tips.GetComponentsInChildren<TutorialTipPresenter>().Single().Header.text);

            var chart = new GameObject("Chart");
            Get<IRuntimeInputHandler>().SetSelected(chart);
            // Tab moves focus between the popup's scroll view and whatever was selected before,
            // here the chart.
            Press(KeyCode.Tab);
            Assert.True(state.FocusedOnTutorial);
            Assert.Same(popup.Scroll.gameObject, Selected);
            Press(KeyCode.Tab);
            Assert.Same(chart, Selected);
            // With focus back on the chart, R does not turn tutorials off.
            Press(KeyCode.R);
            Assert.False(captain.TutorialState.TutorialsDisabled);

            // After Hide, Tab no longer focuses the popup. A new tutorial then reuses the same
            // popup, which now holds two tips.
            Click("Hide");
            Press(KeyCode.Tab);
            Assert.False(state.FocusedOnTutorial || popup.GetActive());
            Get<ITutorialPopupController>().DisplayTutorial(new Tutorial());
            Assert.Equal(2, popup.Tips.childCount);

            Press(KeyCode.Tab);
            // R with the popup focused disables tutorials for the captain, destroys the popup and
            // returns focus to the chart.
            Press(KeyCode.R);
            Assert.True(captain.TutorialState.TutorialsDisabled);
            // This uses Unity's bool conversion, which is false once the object has been
            // destroyed.
            Assert.False(popup);
            Assert.Same(chart, Selected);
        }

        [Fact]
        public void TheAdviceOverviewGoesBackThroughTheInputHandler()
        {
            var backs = 0;
            // The presenter is created under the title screen, and Init gives it a title and a
            // back callback.
            var view = Get<IPresenterFactory<ITutorialViewAllPresenter>>().Create(Get<IUIDirector>().TitleScreen);
            view.Init("Advice", () => backs++);

            // The back callback is reached both through the input handler's CallBack and through
            // BackFromControls, so the count reaches 2.
            Get<IRuntimeInputHandler>().CallBack();
            view.BackFromControls();
            Assert.Equal(2, backs);
            Assert.Equal("Advice", ((TutorialViewAllPresenter)view).Title.text);
        }
    }
}

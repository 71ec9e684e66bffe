/*
 * Drives the title-screen and interaction-prompt presenters through the shared UI fixture.
 * Presenters are created from their factories under the UI director's roots, and frames are
 * advanced with Host so subscriptions and movement take effect. The title menu moves its highlight
 * to whatever the event system selects and shows the application version. Buttons report clicks
 * and hovers as observables and play a click sound. The prompt lists required possessions, can
 * show a locked state, and hides when the game returns to the title screen.
 */
using System.Collections.Generic;
using Priderel.Presentation.PresentationData;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Skyless.Tests
{
    public class TitleAndPromptTests : UITest
    {
        private Transform TitleRoot => Get<IUIDirector>().TitleScreen;

        [Fact]
        public void TheHighlightFollowsTheSelectedTitleButtonAndTheVersionIsShown()
        {
            // The highlight starts at x 200. After half a second on the button at y 400 it sits at
            // (200, 430): x is kept and y is the button's y plus 30.
            var menu = (TitleMenuPresenter)Get<IPresenterFactory<ITitleMenuPresenter>>().Create(TitleRoot);
            menu.HighlightIndicator.position = new Vector3(200, 0, 0);
            menu.Initialise();
            var buttons = Get<IPresenterFactory<ITitlescreenButtonPresenter>>();
            var first = (TitlescreenButtonPresenter)buttons.Create(menu.ButtonContainerObject.transform);
            first.transform.position = new Vector3(0, 400, 0);
            var other = new GameObject("Slider").AddComponent<RectTransform>();
            other.position = new Vector3(0, 100, 0);

            EventSystem.current.SetSelectedGameObject(first.gameObject);
            Host.Run(0.5f);
            Assert.Equal(new Vector2(200, 430), (Vector2)menu.HighlightIndicator.position);

            // For a selection that is not a title button, the highlight goes to x Screen.width -
            // 508 and the object's y plus 50.
            EventSystem.current.SetSelectedGameObject(other.gameObject);
            Host.Run(0.5f);
            Assert.Equal(new Vector2(Screen.width - 508, 150), (Vector2)menu.HighlightIndicator.position);
            Assert.EndsWith(" v" + Application.version, menu.VersionText.text);

            // After destruction and one frame there must be no logged errors and no children left
            // under the title root.
            menu.DestroyMenuScreen();
            Host.Step();
            Assert.Empty(Host.Errors);
            Assert.Equal(0, TitleRoot.childCount);
        }

        [Fact]
        public void TitleButtonsClickWithASoundAndReportHovers()
        {
            var button = Get<IPresenterFactory<ITitlescreenButtonPresenter>>().Create(TitleRoot);
            button.ButtonText = "Continue";
            var clicks = 0;
            var hovers = 0;
            button.WhenClickButton.Subscribe(_ => clicks++);
            button.WhenSelectButton.Subscribe(_ => hovers++);
            var go = ((Component)button).gameObject;
            // One frame lets the button wire its events before input is simulated.
            Host.Step();

            Host.Click(go);
            Host.PointerEnter(go);
            Assert.Equal((1, 1), (clicks, hovers));
            // The click sound plays through the SFX service's select source.
            Assert.Equal("title click", ((Skyless.Assets.Code.Skyless.Audio.Services.SFXService)Get<Skyless.Assets.Code.Skyless.Audio.Interfaces.ISFXService>()).SelectSource.clip.name);

            // Once the button is not interactable, a click raises no event.
            button.SetInteractable(false);
            Host.Click(go);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ThePromptShowsItsTextAndRequiredQualitiesAndHidesForTheTitleScreen()
        {
            var prompt = Get<IInteractionPrompt>();
            var view = Get<IUIDirector>().Interaction.GetChild(0);
            var requirements = view.Find("Bubble/Requirements");

            // A second Show replaces the first list instead of adding to it: two rows remain, and
            // the second reads "Hearts 2".
            prompt.Show("Dock at the lighthouse", new List<PossessionPresentation> { new PossessionPresentation { Name = "Iron", Level = 3 } });
            prompt.Show("Dock at the lighthouse", new List<PossessionPresentation>
                { new PossessionPresentation { Name = "Veils", Level = 1 }, new PossessionPresentation { Name = "Hearts", Level = 2 } });
            Host.Step();
            Assert.Equal(2, requirements.childCount);
            Assert.Equal("Hearts 2", requirements.GetChild(1).Find("Words").GetComponent<Text>().text);
            Assert.True(requirements.gameObject.activeSelf);

            // Locking shows the Locked object, and UpdateText changes only the content text.
            prompt.SetLocked(true);
            prompt.UpdateText("Locked: needs Veils 2");
            Assert.True(view.Find("Bubble/Locked").gameObject.activeSelf);
            Assert.Equal("Locked: needs Veils 2", view.Find("Bubble/Content").GetComponent<Text>().text);

            // Show without a list hides the requirements row. Setting ReturningToTitleScreen hides
            // the whole view at once, without a frame step.
            prompt.Show("Salvage the wreck");
            Assert.False(requirements.gameObject.activeSelf);
            Get<IGameState>().ReturningToTitleScreen.Value = true;
            Assert.False(view.gameObject.activeSelf);
        }
    }
}

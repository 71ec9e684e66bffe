/*
 * Keeps one interaction prompt presenter under the UI director's interaction root and forwards
 * show, hide, lock and text calls to it. The constructor runs Init, which creates the presenter
 * or, if one already exists, shows it again. Init also subscribes so the prompt's object hides
 * when the game starts returning to the title screen. The Show overload that takes possessions
 * builds one status presenter per possession under the prompt's requirement root before showing
 * the text.
 */
using System;
using System.Collections.Generic;
using Priderel.Presentation.PresentationData;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Qualities;
using UniRx;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Tooltips
{
    public class InteractionPrompt : IInteractionPrompt
    {
        private readonly IUIDirector _uiDirector;
        private readonly InteractionPromptFactory _interactionFactory;
        private readonly IGameState _gameState;
        private readonly IPresenterFactory<IStatusWithWords> _statusFactory;
        private IInteractionPromptPresenter _interaction;
        /// <summary>
        /// Holds the status presenters built by the last possession-taking Show; the next call
        /// destroys and replaces them.
        /// </summary>
        private List<IStatusWithWords> _qualityPresentors = new List<IStatusWithWords>();
        /// <summary>
        /// Collects the title-screen subscriptions; each call to Init adds one.
        /// </summary>
        private IList<IDisposable> _disposables = new List<IDisposable>();

        public InteractionPrompt( 
            IUIDirector uiDirector, 
            InteractionPromptFactory interactionFactory,
            IGameState gameState, 
            IPresenterFactory<IStatusWithWords> statusFactory)
        {
            _uiDirector = uiDirector;
            _interactionFactory = interactionFactory;
            _gameState = gameState;
            _statusFactory = statusFactory;
            Init();
        }

        public void Init()
        {
            //Ensure that we don't make a thousand bubbles when we return on         
            if (_interaction != null)
            {
                ShowInteractionPromptUIObject();
            }
            else
            {
                _interaction = _interactionFactory.Create(_uiDirector.Interaction);
            }

            // Only true values hide the object; false is ignored.
            _disposables.Add(_gameState.ReturningToTitleScreen.Where(x => x == true).Subscribe(y =>
            {
                HideInteractionPromptUIObject();
            }));
        }

        public void Show(string content)
        {
            // Passes false, as the possession overload does for an empty list.
            _interaction.Show(content, false);
        }

        public void Hide()
        {
            _interaction.Hide();
        }

        public void HideInteractionPromptUIObject()
        {
            _interaction.HideInteractionUIObject();
        }

        public void ShowInteractionPromptUIObject()
        {
            _interaction.ShowInteractionUIObject();
        }

        public void Show(string content, List<PossessionPresentation> possessionPresentations)
        {
            foreach (var presenter in _qualityPresentors)
            {
                presenter.Destroy();
            }
            // Clearing the list stops destroyed presenters from being destroyed again on the next
            // call.
            _qualityPresentors.Clear();
            foreach (var possession in possessionPresentations)
            {
                var status = _statusFactory.Create(_interaction.RequirementRoot());
                _qualityPresentors.Add(status);
                status.Setup(possession);
            }
            
            // True only when at least one possession was added; for example, 2 possessions give
            // two status presenters and true.
            _interaction.Show(content, possessionPresentations.Count != 0);
        }

        public void SetLocked(bool locked)
        {
            _interaction.SetLocked(locked);
        }

        public void UpdateText(string text)
        {
            // This is the only forwarding method that checks whether the presenter is missing.
            if (_interaction != null)
            {
                _interaction.SetText(text);
            }
        }
    }
}

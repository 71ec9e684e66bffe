/*
 * Shows tutorial tips in a popup that is built once and then hidden or reshown, and lets gamepad
 * players move input focus into it and back. DisplayTutorial opens the window, adds each tip at
 * the top of its container, then tweens the scroll view. Key and gamepad subscriptions made while
 * building the popup are kept in a list. DisablePopup marks the current character's tutorials
 * disabled and disposes that list together with the presenter. The game state's FocusedOnTutorial
 * flag and GamepadActive value together decide which footer and gamepad hint roots are visible.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial;
using Skyless.Assets.Code.Skyless.UI.Presenters.HUD;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using Skyless.Assets.Code.Skyless.Utilities.ExtensionMethods;
using UniRx;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    public class TutorialPopupController : Controller, ITutorialPopupController
    {
        private readonly IPresenterFactory<ITutorialPopupPresenter> _tutorialPopupPresenterFactory;
        private readonly IPresenterFactory<ITutorialTipPresenter> _tipPresenterFactory;
        private readonly IPresenterFactory<ITutorialToggleField> _toggleFactory;
        private readonly IPresenterFactory<IMenuButtonPresenter> _buttonFactory;
        private readonly IWellKnownQualityProvider _wellKnownQualityProvider;
        private readonly ICharacterObservable _characterObservable;
        private readonly IRuntimeInputHandler _runtimeInputHandler;
        private readonly IPlayerInput _playerInput;
        private readonly IGameState _gameState;
        private readonly ICharacterService _characterService;
        /// <summary>
        /// Null until the first DisplayWindow and again after DisablePopup; whether it is null
        /// decides if DisplayWindow builds a new popup or only reactivates this one.
        /// </summary>
        private ITutorialPopupPresenter _presenter;
        private ITutorialToggleField _toggle;
        private bool _isFocused;
        /// <summary>
        /// Holds the key and gamepad subscriptions made when the popup is built; DisablePopup
        /// disposes each of them.
        /// </summary>
        private List<IDisposable> _disposables = new List<IDisposable>();
        /// <summary>
        /// The UI object that had event-system selection when focus moved into the popup, selected
        /// again when focus leaves.
        /// </summary>
        private GameObject prefocusSelected;
        
        public TutorialPopupController(IPresenterFactory<ITutorialPopupPresenter> tutorialPopupPresenterFactory, IPresenterFactory<ITutorialTipPresenter> tipPresenterFactory, IPresenterFactory<ITutorialToggleField> toggleFactory, IPresenterFactory<IMenuButtonPresenter> buttonFactory, ICharacterService characterService, IWellKnownQualityProvider wellKnownQualityProvider, ICharacterObservable characterObservable, IRuntimeInputHandler runtimeInputHandler, IPlayerInput playerInput, IGameState gameState)
        {
            _gameState = gameState;
            _playerInput = playerInput;
            _runtimeInputHandler = runtimeInputHandler;
            _characterObservable = characterObservable;
            _wellKnownQualityProvider = wellKnownQualityProvider;
            _tutorialPopupPresenterFactory = tutorialPopupPresenterFactory;
            _tipPresenterFactory = tipPresenterFactory;
            _toggleFactory = toggleFactory;
            _buttonFactory = buttonFactory;
            _characterService = characterService;
        }

        /// <summary>
        /// Setting a non-null presenter here makes DisplayWindow skip building and only reactivate
        /// it.
        /// </summary>
        public ITutorialPopupPresenter PopupPresenter
        {
            get { return _presenter; }
            set { _presenter = value; }
        }
        
        public void DisplayWindow()
        {
            // Registers this controller with the input handler on every display, not only the
            // first.
            _runtimeInputHandler.StorePopupContorller(this);
            // Hides the popup when the game triggers a return to the title screen.
            _gameState.ReturningToTitleScreen.BindSingleTrigger(() => {ClosePopup();});
            if (_presenter == null)
            {
                // The popup and its two footer buttons are made only once; later calls just
                // reactivate it.
                _presenter = _tutorialPopupPresenterFactory.Create( Director.TutorialPopup);
                _presenter.Init();
                // Disable Advice turns tutorials off and tears the popup down, while Hide Advice
                // only hides it.
                IMenuButtonPresenter disableAdviceButton = _buttonFactory.Create(_presenter.Footer);
                disableAdviceButton.WhenClickButton.Subscribe(x => {DisablePopup();});
                disableAdviceButton.ButtonText = "Disable\nAdvice";
                IMenuButtonPresenter hideAdviceButton = _buttonFactory.Create(_presenter.Footer);
                hideAdviceButton.WhenClickButton.Subscribe(x => {ClosePopup();});
                hideAdviceButton.ButtonText = "Hide\nAdvice";
                
                // The Scout key acts as the disable button, but DisableButton does nothing unless
                // the popup has focus.
                _disposables.Add(_playerInput.WhenKeyDown.Where(x => x.Option == ControlOption.Scout).Subscribe(y =>
                {
                    DisableButton();
                }));
                _disposables.Add(_playerInput.WhenKeyDown.Where(x => x.Option == ControlOption.ToggleTipBox).Subscribe(y =>
                {
                    FocusToggle();
                }));
                // Re-runs GamepadUpdate when gamepad use switches on or off, then applies the
                // current value at once.
                _disposables.AddRange(_gameState.GamepadActive.BindTriggersReturnDisposables(() => GamepadUpdate(true),() =>GamepadUpdate(false)));
                GamepadUpdate(_gameState.GamepadActive.Value);
            }
            else
            {
                _presenter.SetActive(true);
            }
        }
        
        /// <summary>
        /// Mouse users see the footer buttons; gamepad users see the focused or unfocused hint root
        /// instead. Switching away from the gamepad while focused calls FocusToggle, which clears
        /// focus and restores the earlier selection.
        /// </summary>
        public void GamepadUpdate(bool active)
        {
            if (_presenter != null)
            {
                _presenter.Footer.gameObject.SetActive(!active);
                _presenter.GPFocusedRoot.SetActive(active && _gameState.FocusedOnTutorial);
                _presenter.GPUnfocusedRoot.SetActive(active && !_gameState.FocusedOnTutorial);
                if (!active && _gameState.FocusedOnTutorial)
                {
                    FocusToggle();
                }
            }
        }

        /// <summary>
        /// Focus is only taken while the popup is active: the current selection is recorded and the
        /// scroll rect is selected so gamepad input reaches the tips. Leaving focus selects the
        /// recorded object again. The hint roots are then refreshed from the new flag.
        /// </summary>
        public void FocusToggle()
        {
            //Main Pressed
            if (_gameState.FocusedOnTutorial == false)
            {
                if (_presenter.GetActive())
                {
                    _gameState.FocusedOnTutorial = true;
                    prefocusSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                    _runtimeInputHandler.SetSelected(_presenter.ScrollRect.gameObject);
                }
            }
            //Reset to original
            else
            {
                _gameState.FocusedOnTutorial = false;
                _runtimeInputHandler.SetSelected(prefocusSelected);
            }
            _presenter.GPFocusedRoot.SetActive(_gameState.FocusedOnTutorial && _gameState.GamepadActive.Value);
            _presenter.GPUnfocusedRoot.SetActive(!_gameState.FocusedOnTutorial && _gameState.GamepadActive.Value);
        }

        /// <summary>
        /// Closing and disabling by button only act while the popup has focus, and they first hand
        /// focus back so the earlier selection is restored before the popup goes away.
        /// </summary>
        public void CloseButton()
        {
            if (_gameState.FocusedOnTutorial)
            {
                FocusToggle();
                ClosePopup();
            }
        }

        public void DisableButton()
        {
            if (_gameState.FocusedOnTutorial)
            {
                FocusToggle();
                DisablePopup();
            }
        }

        /// <summary>
        /// Each tip becomes the first sibling, so the newest sits at the top of the container, and
        /// the scroll rect is tweened to vertical value 1 over 0.5 seconds.
        /// </summary>
        public void DisplayTutorial(Tutorial tut)
        {
            DisplayWindow();
            var tip = _tipPresenterFactory.Create(_presenter.TipsContainer);
            tip.Header.text = tut.Header;
            tip.Body.text = tut.Description;
            tip.Trans.SetAsFirstSibling();
            SetupTween(_presenter.ScrollRect.TweenSnapToVertical(1, 0.5f));
        }

        /// <summary>
        /// A null tween is ignored. The tween and its wrapping sequence both pass true to
        /// SetUpdate, which makes them ignore the time scale, so the scroll still animates while
        /// Time.timeScale is 0.
        /// </summary>
        public void SetupTween(Tweener tween)
        {
            if (tween == null)
            {
                return;
            }
            tween.SetUpdate(UpdateType.Normal, true);
            Sequence seq = DOTween.Sequence();
            seq.SetUpdate(UpdateType.Normal, true);
            seq.Append(tween);
            seq.Play();
        }

        /// <summary>
        /// Stores the flag on the current character's tutorial state and passes the same value on
        /// to the character observable.
        /// </summary>
        public void ToggleTutorials(bool disabled)
        {
            _characterService.CurrentCharacter.TutorialState.TutorialsDisabled = disabled;
            _characterObservable.TutorialsEnabledChange(disabled);
        }

        /// <summary>
        /// Clearing the presenter reference after disposing it makes the next DisplayWindow build a
        /// fresh popup with new buttons and subscriptions.
        /// </summary>
        public void DisablePopup()
        {
            ToggleTutorials(true);
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
            _presenter.Dispose();
            _presenter = null;
        }

        /// <summary>
        /// Only hides the popup; its tips and subscriptions stay, and DisplayWindow reactivates it.
        /// </summary>
        public void ClosePopup()
        {
            if (_presenter != null)
            {
                _presenter.SetActive(false);
            }
        }
    }
}

/*
 * Keeps the interface's side of the controls: a stored back action, the object the gamepad selects
 * first, and the tutorial popup controller. The shared game state's GamepadActive flag decides
 * whether a selection is applied at once. SetupBinding must run before keyboard use can switch off
 * the gamepad. After that, pressing any player control while the gamepad is active turns the
 * gamepad off and clears the selection.
 */
using System;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.Game.Handlers
{
    public class RuntimeInputHandler : IRuntimeInputHandler
    {
        private readonly IGameState _gameState;
        private readonly IPreferencesService _preferences;
        private Action _backAction;
        private GameObject _firstSelected;
        private ITutorialPopupController _popupController;
        private IDisposable _binding;

        public RuntimeInputHandler(IGameState gameState, IPreferencesService preferences)
        {
            _gameState = gameState;
            _preferences = preferences;
        }

        public void SetupBinding(IPlayerInput playerInput, IUIDirector director)
        {
            // Disposing the earlier subscription keeps a repeated setup from stacking handlers, so
            // one key press deactivates the gamepad only once.
            _binding?.Dispose();
            _binding = playerInput.WhenKeyDown.Where(_ => _gameState.GamepadActive.Value).Subscribe(_ => DeactivateGamepad(true));
        }

        public void SetBackAction(Action backAction)
        {
            _backAction = backAction;
        }

        public Action ReturnBackAction()
        {
            return _backAction;
        }

        public void CallBack()
        {
            // The popup is closed only when one is stored and the tutorial has the focus;
            // otherwise a null back action does nothing.
            if (_popupController != null && _gameState.FocusedOnTutorial)
                _popupController.CloseButton();
            else
                _backAction?.Invoke();
        }

        public void SetFirstSelected(GameObject selected)
        {
            _firstSelected = selected;
            // The object is remembered either way, so ActivateGamepad can select it later.
            if (_gameState.GamepadActive.Value)
                SetSelected(selected);
        }

        public void SetSelected(GameObject selected)
        {
            EventSystem.current.SetSelectedGameObject(selected);
        }

        public void MapVerticalNavigation(Selectable upper, Selectable lower)
        {
            // Navigation is a struct, so each one is copied, changed and assigned back; the up and
            // down links are set in both directions.
            var down = upper.navigation;
            down.selectOnDown = lower;
            upper.navigation = down;
            var up = lower.navigation;
            up.selectOnUp = upper;
            lower.navigation = up;
        }

        public void ActivateGamepad(bool selectFirst)
        {
            _gameState.GamepadActive.Value = true;
            if (selectFirst && _firstSelected != null)
                SetSelected(_firstSelected);
        }

        public void DeactivateGamepad(bool clearSelection)
        {
            _gameState.GamepadActive.Value = false;
            if (clearSelection)
                SetSelected(null);
        }

        public void StorePopupContorller(ITutorialPopupController popupController)
        {
            _popupController = popupController;
        }

        public void ForceControlReset(bool controllerOnly)
        {
            _preferences.ControllerHardwareId = string.Empty;
            if (!controllerOnly)
                _preferences.UseGamepad = 0;
        }
    }
}

using System;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.Game.Handlers
{
    /// <summary>
    /// The interface's side of the controls while the game runs: what "back" does, what is
    /// selected, whether the gamepad is in use, and the stored bindings.
    /// </summary>
    public interface IRuntimeInputHandler
    {
        /// <summary>Watches the player's keys so that using them takes over from the gamepad.</summary>
        void SetupBinding(IPlayerInput playerInput, IUIDirector director);

        void SetBackAction(Action backAction);
        Action ReturnBackAction();

        /// <summary>Goes back: closes the advice popup when it has the focus, else runs the back action.</summary>
        void CallBack();

        /// <summary>The object the gamepad selects first (at once when the gamepad is in use).</summary>
        void SetFirstSelected(GameObject selected);
        void SetSelected(GameObject selected);
        void MapVerticalNavigation(Selectable upper, Selectable lower);

        void ActivateGamepad(bool selectFirst);
        void DeactivateGamepad(bool clearSelection);
        void StorePopupContorller(ITutorialPopupController popupController);

        /// <summary>Puts the default bindings back: the controller's only, or all of them.</summary>
        void ForceControlReset(bool controllerOnly);
    }
}

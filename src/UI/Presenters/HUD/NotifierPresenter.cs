/*
 * Shows a "storylets available" notice that starts hidden. UpdateNumber is the main path: it
 * ignores an unchanged count, hides the notice at zero, and otherwise rewrites the text, which
 * also activates the object, and marks the notice as shown. _currentlyDisplayed records only what
 * UpdateNumber did. HideNotifierUIObject and ShowNotifierUIObject change visibility without
 * touching that flag or the count.
 */
using System;
using DG.Tweening;
using Skyless.Assets.Code.Skyless.Game.Container;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Popups;
using Skyless.Assets.Code.Skyless.UI.Popups.Popup;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.HUD
{
    public class NotifierPresenter : Presenter, INotifierPresenter
    {
        [Inject]
        private IRuntimeInputHandler _runtimeInputHandler;

        /// <summary>
        /// Starts at 0, so a first UpdateNumber(0) returns early and the notice stays hidden from
        /// Awake.
        /// </summary>
        private int _currentNumber;
        private bool _currentlyDisplayed;

        private Button _button;
        public override string PrefabPath => "Prefabs/UI/Views/HUD/Notifier";

        public Text StoryletsAvailableText;

        /// <summary>
        /// Deactivating here hides the notice from creation, and _button is needed later by
        /// SetOnClick and Disabled.
        /// </summary>
        private void Awake()
        {
            gameObject.SetActive(false);
            _button = gameObject.GetComponent<Button>();
        }

        #region interface

        public void HideNotifierUIObject()
        {
            gameObject.SetActive(false);
        }
        public void ShowNotifierUIObject()
        {
            gameObject.SetActive(true);
        }

        public void UpdateNumber(int count)
        {
            // A repeated count changes nothing, so after 3, then HideNotifierUIObject, then 3
            // again, the notice stays hidden.
            if (_currentNumber == count)
            {
                return;
            }

            _currentNumber = count;

            if (_currentNumber == 0)
            {
                Hide();
            }
            else
            {
                UpdateText(_currentNumber);
                if (!_currentlyDisplayed)
                {
                    Show();
                }
            }
        }

        /// <summary>
        /// Only sets the flag, because UpdateText has already made the object active.
        /// </summary>
        public void Show()
        {
            _currentlyDisplayed = true;
        }

        /// <summary>
        /// With the flag clear, it returns without deactivating, so an object shown only through
        /// ShowNotifierUIObject stays visible.
        /// </summary>
        public void Hide()
        {
            if (!_currentlyDisplayed)
            {
                return;
            }
        
            gameObject.SetActive(false);
            _currentlyDisplayed = false;
        }
        
        private void UpdateText(int storyletsAvailable)
        {
            gameObject.SetActive(true);
            // A count of one gives the singular text, and any count above one gives the plural.
            if (storyletsAvailable > 1)
            {
                StoryletsAvailableText.text = $"{storyletsAvailable} storylets available";
            }
            else
            {
                StoryletsAvailableText.text = $"{storyletsAvailable} storylet available";
            }
        }

        public void SetOnClick(Action action)
        {
            _button.SetOnClick(action);
        }

        /// <summary>
        /// Inverse of the Button's interactable flag.
        /// </summary>
        public bool Disabled
        {
            get => !_button.interactable;
            set => _button.interactable = !value;
        }

        #endregion
    }
}

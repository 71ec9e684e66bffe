/*
 * One clickable entry in the index list, wrapping a Button, an icon and a label behind
 * IIndexItemPresenter. Awake fetches the Button from this object and adds a click sound. Every
 * member that touches the Button needs Awake to have run first, or a Button set through the
 * interface. Order, Area and Shop are only carried for callers.
 */
using System;
using Candlelight;
using DG.Tweening;
using Priderel.Core;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Popups;
using Skyless.Assets.Code.Skyless.UI.Popups.Popup;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.HUD
{
    public class IndexItemPresenter : Presenter, IIndexItemPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/HUD/IndexItem";

        public Image Icon;
        public TMPro.TextMeshProUGUI TextValue;
        Button _button;

        public bool StoryBtn; //still in backend but no longer used - but saves the story use a 'backend btn' amd a 'player facing btn'

        private void Awake()
        {
            _button = gameObject.GetComponent<Button>();
            _button.onClick.AddListener(() => { 
                AudioManager.Play(AudioManager.SFXList.AreaListClick); //click event
        });
        }

        public int Order { get; set; }

        public Area Area { get; set; }

        public Shop Shop { get; set; }

        #region interface

        /// <summary>
        /// Replacing the Button redirects ButtonEnabled, Available, Hidden and WhenClicked. It does
        /// not redirect SetOnClick, which looks up this object's own Button, nor the click sound
        /// added in Awake.
        /// </summary>
        Button IIndexItemPresenter.Button
        {
            get { return _button; }
            set { _button = value; }
        }

        /// <summary>
        /// Built from whichever Button is current at each access.
        /// </summary>
        UniRx.IObservable<Unit> IIndexItemPresenter.WhenClicked => _button.OnClickAsObservable();

        /// <summary>
        /// ButtonEnabled and Available read and write the same interactable flag.
        /// </summary>
        public bool ButtonEnabled { get { return _button.interactable; } set { _button.interactable = value; } }

        /// <summary>
        /// Toggles the Button's GameObject, which is this object unless another Button was set.
        /// </summary>
        public bool Hidden { get { return !_button.gameObject.activeSelf; } set { _button.gameObject.SetActive(!value); } }
        bool IIndexItemPresenter.StoryBtn { get { return StoryBtn; } set { StoryBtn = value; } }
        public Sprite ButtonIcon { get { return Icon.sprite; } set { Icon.sprite = value; } }
        public string Text{ get { return TextValue.text; } set { TextValue.text = value; } }

        public bool Available
        {
            get { return _button.interactable; }
            set { _button.interactable = value; }
        }

        public void SetOnClick(Action action)
        {
            Button btn = gameObject.GetComponent<Button>();
            btn.SetOnClick(action);
        }



        #endregion
    }
}

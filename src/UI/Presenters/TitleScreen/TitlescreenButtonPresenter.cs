/*
 * Wraps a title-screen button. It reads and writes the button's label, sets whether it can be
 * used, and exposes its click and pointer-enter events as UniRx streams. It also plays a click
 * sound through the injected sound service on each click once Start has run.
 */
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen
{
    public class TitlescreenButtonPresenter : Presenter, ITitlescreenButtonPresenter
    {
        [Inject] private ISFXService _sfxService;
        public override string PrefabPath => "Prefabs/UI/Views/TitleScreen/TitleScreenButton";

        public Button Button;
        public Text ButtonTextInspector;
        public AudioClip ClickSFX;
        

        public string ButtonText
        {
            // The label is read and written straight through to the Text assigned in the
            // inspector.
            get => ButtonTextInspector.text;
            set => ButtonTextInspector.text = value;
        }

        private void Start()
        {
            Button.onClick.AddListener(() => {_sfxService.PlaySelectSfx(ClickSFX, false); });
        }

        public void SetInteractable(bool interactable)
        {
            Button.interactable = interactable;
        }

        IObservable<Unit> ITitlescreenButtonPresenter.WhenClickButton => Button.OnClickAsObservable();

        /// <summary>
        /// This fires only when a mouse pointer enters, not on keyboard or gamepad selection.
        /// </summary>
        IObservable<PointerEventData> ITitlescreenButtonPresenter.WhenSelectButton =>
            Button.OnPointerEnterAsObservable();

        public override void Dispose()
        {
            base.Dispose();
            Destroy(gameObject);
        }
    }
}

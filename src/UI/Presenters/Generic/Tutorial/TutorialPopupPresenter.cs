using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial
{
    /// <summary>
    /// The advice popup: a scrolling list of tips, a footer for its buttons, and the gamepad hints
    /// for when it has the focus and when it has not.
    /// </summary>
    public class TutorialPopupPresenter : Presenter, ITutorialPopupPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/Tutorial/TutorialPopup";

        public Transform FooterRoot;
        public GameObject FocusedHint;
        public GameObject UnfocusedHint;
        public ScrollRect Scroll;
        public Transform Tips;

        public Transform Footer => FooterRoot;
        public GameObject GPFocusedRoot => FocusedHint;
        public GameObject GPUnfocusedRoot => UnfocusedHint;
        public ScrollRect ScrollRect => Scroll;
        public Transform TipsContainer => Tips;

        public void Init()
        {
            FocusedHint.SetActive(false);
            UnfocusedHint.SetActive(false);
        }
    }
}

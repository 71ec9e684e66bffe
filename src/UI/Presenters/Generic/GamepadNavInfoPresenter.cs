/*
 * View for the row of gamepad hints: each field is one hint's object, and Init switches each one
 * on or off by the matching flag.
 */
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    /// <summary>
    /// The row of gamepad hints under a menu; each hint shows only when asked for.
    /// </summary>
    public class GamepadNavInfoPresenter : Presenter, IGamepadNavInfoPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/GamepadNavInfo";

        public GameObject Select;
        public GameObject Back;
        public GameObject Navigate;
        public GameObject Scroll;
        public GameObject SwitchTab;
        public GameObject Page;
        public GameObject Zoom;
        public GameObject Close;

        /// <summary>
        /// Every hint is set on each call, so a hint left on by an earlier call goes off unless its
        /// flag is true again; for example Init(true, true, false, false, false, false, false,
        /// true) shows only select, back and close.
        /// </summary>
        public void Init(bool select, bool back, bool navigate, bool scroll, bool switchTab, bool page, bool zoom, bool close)
        {
            Select.SetActive(select);
            Back.SetActive(back);
            Navigate.SetActive(navigate);
            Scroll.SetActive(scroll);
            SwitchTab.SetActive(switchTab);
            Page.SetActive(page);
            Zoom.SetActive(zoom);
            Close.SetActive(close);
        }
    }
}

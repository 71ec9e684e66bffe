using System;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Popups.Popup
{
    public static class ButtonExtensions
    {
        /// <summary>The action becomes the button's only click listener.</summary>
        public static void SetOnClick(this Button button, Action action)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => action());
        }
    }
}

using System;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    /// <summary>
    /// Asks the player something in a popup over the interface.
    /// </summary>
    public static class Alerter
    {
        /// <summary>
        /// A popup with a yes and a no button: yes runs the action (and closes the popup when
        /// closeOnYes), no closes it.
        /// </summary>
        public static AlertPresenter WithTwoButtons(string title, string body, string yesText, Action yes, string noText, bool closeOnYes)
        {
            var parent = UnityEngine.Object.FindObjectOfType<UIDirector>().Popups;
            var alert = UnityEngine.Object.Instantiate(Resources.Load<AlertPresenter>("Prefabs/UI/Views/Generic/Alert"), parent);
            alert.Title.text = title;
            alert.Body.text = body;
            alert.YesText.text = yesText;
            alert.NoText.text = noText;
            alert.YesButton.onClick.AddListener(() =>
            {
                yes();
                if (closeOnYes)
                    alert.Dispose();
            });
            alert.NoButton.onClick.AddListener(alert.Dispose);
            return alert;
        }
    }
}

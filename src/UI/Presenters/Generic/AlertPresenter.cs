/*
 * View of a yes/no alert, with title and body texts and two buttons, each with its label; Alerter
 * fills in and wires these fields.
 */
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    public class AlertPresenter : Presenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/Alert";

        public Text Title;
        public Text Body;
        public Button YesButton;
        public Text YesText;
        public Button NoButton;
        public Text NoText;
    }
}

/*
 * View of one tutorial tip; Header and Body hand out its two text fields, so callers set the words
 * on them directly.
 */
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial
{
    public class TutorialTipPresenter : Presenter, ITutorialTipPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/Tutorial/TutorialTip";

        public Text HeaderText;
        public Text BodyText;

        public Text Header => HeaderText;
        public Text Body => BodyText;
    }
}

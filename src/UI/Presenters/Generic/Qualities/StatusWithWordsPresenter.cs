using Priderel.Presentation.PresentationData;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Qualities
{
    public class StatusWithWordsPresenter : Presenter, IStatusWithWords
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/Qualities/StatusWithWords";

        public Image Icon;
        public Text Words;

        public void Setup(PossessionPresentation possession)
        {
            Icon.sprite = Resources.Load<Sprite>("Icons/" + possession.Image);
            Words.text = $"{possession.Name} {possession.Level}";
        }
    }
}

/*
 * View that writes a possessed quality as its name and then its level, joined by one space.
 */
using Priderel.Presentation.PresentationData;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Qualities
{
    public class StatusWithWordsPresenter : Presenter, IStatusWithWords
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/Qualities/StatusWithWords";

        public Text Words;

        public void Setup(PossessionPresentation possession)
        {
            // For a possession named Speed at level 3, the text reads "Speed 3".
            Words.text = $"{possession.Name} {possession.Level}";
        }
    }
}

/*
 * Menu button view: ButtonText reads and writes the label directly, and WhenClickButton turns the
 * button's clicks into a UniRx stream.
 */
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UniRx;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen
{
    public class MenuButtonPresenter : Presenter, IMenuButtonPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/MenuButton";

        public Button MenuButton;
        public Text Label;

        public Button Button => MenuButton;

        public string ButtonText
        {
            get => Label.text;
            set => Label.text = value;
        }

        /// <summary>
        /// Each read builds a new observable over the same onClick event.
        /// </summary>
        public IObservable<Unit> WhenClickButton => MenuButton.OnClickAsObservable();
    }
}

using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    /// <summary>
    /// A titled menu whose buttons are made under its button container.
    /// </summary>
    public class GenericMenuPresenter : Presenter, IGenericMenu
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/Menu";

        public Text Title;
        public Transform Buttons;

        public Transform ButtonContainer => Buttons;

        public void Init(string title, bool showTitle)
        {
            Title.text = title;
            Title.gameObject.SetActive(showTitle);
        }
    }
}

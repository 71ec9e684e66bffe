/*
 * View for the tooltip: Show fills the title and body and turns the whole view on, and Hide turns
 * it off.
 */
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Popups
{
    public class TooltipPresenter : Presenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/Tooltip";

        public Text Title;
        public Text Body;

        public void Show(string title, string body)
        {
            Title.text = title;
            Body.text = body;
            // A null or empty body hides the body text, so only the title shows.
            Body.gameObject.SetActive(!string.IsNullOrEmpty(body));
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }
    }
}

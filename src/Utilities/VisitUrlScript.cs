using UnityEngine;
using UnityEngine.EventSystems;

namespace Skyless.Assets.Code.Skyless.Utilities
{
    /// <summary>
    /// Opens URL in the browser when its object is clicked.
    /// </summary>
    public class VisitUrlScript : MonoBehaviour, IPointerClickHandler
    {
        public string URL;

        public void OnPointerClick(PointerEventData eventData)
        {
            Application.OpenURL(URL);
        }
    }
}

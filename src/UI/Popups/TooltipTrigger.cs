using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Skyless.Assets.Code.Skyless.UI.Popups
{
    /// <summary>
    /// Shows an object's tooltip while the pointer is over it.
    /// </summary>
    public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public string Title;
        public Func<string> Body;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Tooltip.Show(Title, Body?.Invoke());
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Tooltip.Hide();
        }
    }
}

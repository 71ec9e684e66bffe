using DG.Tweening;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.Utilities.ExtensionMethods
{
    public static class ScrollRectExtensions
    {
        /// <summary>Scrolls to the vertical position (1 the top, 0 the bottom) over the seconds given.</summary>
        public static Tweener TweenSnapToVertical(this ScrollRect scrollRect, float position, float duration)
        {
            return DOTween.To(() => scrollRect.verticalNormalizedPosition, v => scrollRect.verticalNormalizedPosition = v, position, duration);
        }
    }
}

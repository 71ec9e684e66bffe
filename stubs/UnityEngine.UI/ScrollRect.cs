// Stand-in for Unity UI's ScrollRect: whether it scrolls vertically and the vertical scroll
// position (0 to 1, 1 at the top), kept as set since no content is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public bool vertical { get => m_Vertical; set => m_Vertical = value; }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => m_NormalizedPosition.y = value;
        }
    }
}

// Stand-in for Unity UI's ScrollRect: which directions scroll and the scroll position (0 to 1 on
// each axis, 1 at the top), kept as set since no content is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public Vector2 normalizedPosition { get => m_NormalizedPosition; set => m_NormalizedPosition = value; }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => m_NormalizedPosition.x = value;
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => m_NormalizedPosition.y = value;
        }
    }
}

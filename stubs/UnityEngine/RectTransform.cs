// Stand-in for the Unity engine's RectTransform: a Transform of a UI object that also keeps its
// size (nothing is laid out).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }
    }
}

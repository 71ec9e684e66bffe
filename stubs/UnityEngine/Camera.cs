// Stand-in for the Unity engine's Camera: an orthographic camera looking along +z; there is no
// renderer, so it only converts between screen and world positions.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private Color m_BackgroundColor = Color.black;

        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in Host.SceneComponents<Camera>())
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera")) return camera;
                return null;
            }
        }

        /// <summary>A screen point (pixels; z the distance from the camera) in the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var halfHeight = m_OrthographicSize;
            var halfWidth = halfHeight * Screen.width / Screen.height;
            var centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                centre.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                centre.z + position.z);
        }
    }
}

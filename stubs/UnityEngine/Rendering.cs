// Stand-in for the Unity engine's renderers and materials. There is no renderer: a material is a
// blank placeholder that keeps its settings, and a renderer keeps its material and sorting layer.
namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Vector2 m_MainTextureOffset;

        public Vector2 mainTextureOffset { get => m_MainTextureOffset; set => m_MainTextureOffset = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;

        public Material material { get => m_Material; set => m_Material = value; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private string m_SortingLayerName = "Default";

        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
    }
}

// Stand-in for Unity's Renderer, MeshRenderer, SpriteRenderer, Camera and RectTransformUtility (no drawing; UI space is screen space).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        bool m_OwnMaterial;

        /// <summary>This renderer's own material: a copy of the shared one (or a new one) made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial) { m_Material = new Material(m_Material); m_OwnMaterial = true; }
                return m_Material;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Camera : Behaviour { }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }
}

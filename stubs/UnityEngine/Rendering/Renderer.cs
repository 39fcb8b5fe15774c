// Stand-in for Unity's Renderer, MeshRenderer, SpriteRenderer, Camera and RectTransformUtility (no drawing; UI space is screen space).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool m_OwnMaterial;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; m_OwnMaterial = false; } }
        /// <summary>This renderer's own material: a copy of the shared one (or a new one) made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial) { m_Material = new Material(m_Material); m_OwnMaterial = true; }
                return m_Material;
            }
            set { m_Material = value; m_OwnMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera"));
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }
}

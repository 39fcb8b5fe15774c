// Stand-in for Unity's UI graphics: Graphic, MaskableGraphic, Image, RawImage, Text and VertexHelper (no renderer behind them).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        readonly List<Color32> m_Colors = new List<Color32>();
        readonly List<Vector2> m_Uvs = new List<Vector2>();
        readonly List<int> m_Indices = new List<int>();
        public int currentVertCount => m_Positions.Count;
        public int currentIndexCount => m_Indices.Count;
        public void Clear() { m_Positions.Clear(); m_Colors.Clear(); m_Uvs.Clear(); m_Indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv) { m_Positions.Add(position); m_Colors.Add(color); m_Uvs.Add(uv); }
        public void AddTriangle(int a, int b, int c) { m_Indices.Add(a); m_Indices.Add(b); m_Indices.Add(c); }
        public void Dispose() => Clear();
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual Material material { get => m_Material; set { m_Material = value; SetMaterialDirty(); } }
        public virtual Texture mainTexture => m_Material != null ? m_Material.mainTexture : null;
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>True once geometry or material changed since the last rebuild (there is no renderer to rebuild for).</summary>
        public bool isDirty { get; protected set; }

        public virtual void SetAllDirty() { SetMaterialDirty(); SetVerticesDirty(); }
        public virtual void SetMaterialDirty() { isDirty = true; }
        public virtual void SetVerticesDirty() { isDirty = true; }

        /// <summary>Builds the geometry for this graphic (what a canvas rebuild would draw).</summary>
        public void Rebuild(VertexHelper vh) { OnPopulateMesh(vh); isDirty = false; }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            Color32 c = color;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>No tweening without a renderer: the target colour is applied at once (alpha kept unless useAlpha).</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha) targetColor.a = color.a;
            color = targetColor;
        }

        public virtual void SetNativeSize() { }
        protected void SetSize(float w, float h)
        {
            var rt = rectTransform;
            if (rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;
        public bool maskable { get => m_Maskable; set => m_Maskable = value; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public override Texture mainTexture => m_Sprite != null ? m_Sprite.texture : base.mainTexture;

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public override void SetNativeSize()
        {
            if (m_Sprite == null) return;
            SetSize(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get => m_Texture; set { if (m_Texture == value) return; m_Texture = value; SetAllDirty(); } }
        public Rect uvRect { get => m_UVRect; set { m_UVRect = value; SetVerticesDirty(); } }
        public override Texture mainTexture => m_Texture;

        /// <summary>Sizes the rect to the texture's pixel size times the uv rect.</summary>
        public override void SetNativeSize()
        {
            if (m_Texture == null) return;
            SetSize(Mathf.RoundToInt(m_Texture.width * m_UVRect.width), Mathf.RoundToInt(m_Texture.height * m_UVRect.height));
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get => m_Text; set { value ??= string.Empty; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); } }
        public Font font { get => m_Font; set { if (m_Font == value) return; m_Font = value; SetAllDirty(); } }
        public int fontSize { get => m_FontSize; set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); } }
        public override Texture mainTexture => null;
    }
}


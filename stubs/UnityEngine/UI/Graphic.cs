// Stand-in for Unity's UI graphics: Graphic, Image, RawImage, Text and VertexHelper (no renderer behind them).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        public int currentVertCount => m_Positions.Count;
        public void Clear() => m_Positions.Clear();
        internal void AddVert(Vector3 position) => m_Positions.Add(position);
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget => m_RaycastTarget;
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
            vh.AddVert(new Vector3(r.xMin, r.yMin, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax, 0));
            vh.AddVert(new Vector3(r.xMax, r.yMax, 0));
            vh.AddVert(new Vector3(r.xMax, r.yMin, 0));
        }

        /// <summary>No tweening without a renderer: the target colour is applied at once (alpha kept unless useAlpha).</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha) targetColor.a = color.a;
            color = targetColor;
        }

        protected void SetSize(float w, float h)
        {
            var rt = rectTransform;
            if (rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite == null) return;
            SetSize(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get => m_Texture; set { if (m_Texture == value) return; m_Texture = value; SetAllDirty(); } }

        /// <summary>Sizes the rect to the texture's pixel size.</summary>
        public void SetNativeSize()
        {
            if (m_Texture == null) return;
            SetSize(m_Texture.width, m_Texture.height);
        }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get => m_Text; set { value ??= string.Empty; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); } }
        public Font font { get => m_Font; set { if (m_Font == value) return; m_Font = value; SetAllDirty(); } }
        public int fontSize { get => m_FontSize; set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); } }
    }
}


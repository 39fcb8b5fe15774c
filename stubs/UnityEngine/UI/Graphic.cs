// Stand-in for Unity's UI graphics: Graphic, Image, RawImage, Text and VertexHelper (no renderer behind them).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The geometry a graphic would give a renderer; there is none, so it holds nothing.</summary>
    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>No renderer redraws a graphic: these only give subclasses their places to hook in.</summary>
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }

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

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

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

        public Texture texture { get => m_Texture; set => m_Texture = value; }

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

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
    }
}


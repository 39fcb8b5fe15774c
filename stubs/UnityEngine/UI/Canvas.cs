// Stand-in for Unity's Canvas, CanvasScaler, layout components and RectMask2D (sizes kept, no layout engine).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>A canvas; a root screen-space canvas is as big as the screen divided by its scale factor.</summary>
    public class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_ScaleFactor = 1f;

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = value > 0 ? value : 1f; UpdateRootSize(); } }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        void OnEnable() => UpdateRootSize();

        internal void UpdateRootSize()
        {
            if (m_RenderMode == RenderMode.WorldSpace || !isRootCanvas || !(transform is RectTransform rt)) return;
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Sets its canvas's scale factor from the screen size, as the chosen mode says.</summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        [SerializeField] ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] float m_ScaleFactor = 1f;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get => m_UiScaleMode; set { m_UiScaleMode = value; Handle(); } }
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = Math.Max(0.01f, value); Handle(); } }
        public Vector2 referenceResolution { get => m_ReferenceResolution; set { m_ReferenceResolution = value; Handle(); } }
        public ScreenMatchMode screenMatchMode { get => m_ScreenMatchMode; set { m_ScreenMatchMode = value; Handle(); } }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set { m_MatchWidthOrHeight = value; Handle(); } }

        protected override void OnEnable() { base.OnEnable(); Handle(); }
        void Update() => Handle();

        protected virtual void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace) return;
            float sw = Screen.width, sh = Screen.height, f = m_ScaleFactor;
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0 && m_ReferenceResolution.y > 0)
            {
                float rw = sw / m_ReferenceResolution.x, rh = sh / m_ReferenceResolution.y;
                f = m_ScreenMatchMode switch
                {
                    ScreenMatchMode.Expand => Math.Min(rw, rh),
                    ScreenMatchMode.Shrink => Math.Max(rw, rh),
                    _ => Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(rw, 2), Mathf.Log(rh, 2), m_MatchWidthOrHeight)),
                };
            }
            canvas.scaleFactor = f;
        }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredWidth = -1, m_PreferredHeight = -1;
        public float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        [SerializeField] protected float m_Spacing;
        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class RectMask2D : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }
}

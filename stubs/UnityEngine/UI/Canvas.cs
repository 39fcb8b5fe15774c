// Stand-in for Unity's Canvas, CanvasScaler, layout components and RectMask2D (sizes kept, no layout engine).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>A screen-space canvas; a root canvas is as big as the screen divided by its scale factor.</summary>
    public class Canvas : Behaviour
    {
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_ScaleFactor = 1f;

        /// <summary>
        /// Read-only here. Unity's Canvas.worldCamera can also be set.
        /// </summary>
        public Camera worldCamera => m_Camera;
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = value > 0 ? value : 1f; UpdateRootSize(); } }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        void OnEnable() => UpdateRootSize();

        internal void UpdateRootSize()
        {
            if (!isRootCanvas || !(transform is RectTransform rt)) return;
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Sets its canvas's scale factor from the screen size, as the chosen mode says.</summary>
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// Unity also has ConstantPhysicalSize and Expand/Shrink screen matching. Here, scaling
        /// always blends width and height.
        /// </summary>
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1 }

        [SerializeField] ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] float m_MatchWidthOrHeight;

        public Vector2 referenceResolution { get => m_ReferenceResolution; set { m_ReferenceResolution = value; Handle(); } }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set { m_MatchWidthOrHeight = value; Handle(); } }

        protected override void OnEnable() { base.OnEnable(); Handle(); }
        void Update() => Handle();

        protected virtual void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas) return;
            // ConstantPixelSize always gives 1 here. Unity's uses the scaler's own scaleFactor
            // setting.
            float f = 1f;
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0 && m_ReferenceResolution.y > 0)
            {
                float rw = Screen.width / m_ReferenceResolution.x, rh = Screen.height / m_ReferenceResolution.y;
                f = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(rw, 2), Mathf.Log(rh, 2), m_MatchWidthOrHeight));
            }
            canvas.scaleFactor = f;
        }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredHeight = -1;
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
    }

    public class VerticalLayoutGroup : UIBehaviour { }

    public class RectMask2D : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }
}

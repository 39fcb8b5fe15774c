/*
 * A Button whose colour tint applies to every Graphic under the target graphic's parent, so a
 * button made of several parts changes colour together.
 */
using UnityEngine.UI;
using UnityEngine;

public class MultiImageButton : Button
{
    private Graphic[] m_graphics;
    protected Graphic[] Graphics
    {
        get
        {
            if (m_graphics == null)
            {
                // The list is collected once on first use and cached, so graphics added under that
                // parent later are not included.
                m_graphics = targetGraphic.transform.parent.GetComponentsInChildren<Graphic>();
            }
            return m_graphics;
        }
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color tintColor;

        switch (state)
        {
            case SelectionState.Normal:
                tintColor = colors.normalColor;
                break;
            case SelectionState.Highlighted:
                tintColor = colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                tintColor = colors.pressedColor;
                break;
            case SelectionState.Disabled:
                tintColor = colors.disabledColor;
                break;
            default:
                tintColor = Color.black;
                break;
        }

        if (gameObject.activeInHierarchy)
        {
            // Only ColorTint is handled: other transition modes change nothing, and the tint is
            // applied only while the object is active in the hierarchy.
            switch (transition)
            {
                case Transition.ColorTint:
                    ColorTween(tintColor * colors.colorMultiplier, instant);
                    break;
            }
        }
    }

    private void ColorTween(Color targetColor, bool instant)
    {
        if (targetGraphic == null)
        {
            return;
        }
        for (int i = 0; i < Graphics.Length; i++)
        {
            // Each graphic fades with ignoreTimeScale and useAlpha set, so tints still animate at
            // time scale zero. An instant change uses a duration of 0.
            Graphics[i].CrossFadeColor(targetColor, (instant ? 0f : colors.fadeDuration), true, true);
        }
    }
}

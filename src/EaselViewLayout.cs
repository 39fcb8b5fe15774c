/*
 * Stretches the left and right side panels so they meet the center panel's on-screen edges. The
 * sizes are computed once at Start from the center's screen corners.
 */
using UnityEngine;

public class EaselViewLayout : MonoBehaviour
{
    RectTransform parent;

    [SerializeField]
    Camera mainCamera;

    [SerializeField]
    RectTransform leftSide;

    [SerializeField]
    RectTransform center;

    [SerializeField]
    RectTransform rightSide;
    
    void Start()
    {
        parent = GetComponent<RectTransform>();
        Layout();
    }

    void Layout()
    {
        Vector3[] corners = center.GetScreenCorners(mainCamera);
        
        // A pixel x divided by Screen.width gives a 0..1 anchor, e.g. 270 on a 1080-pixel-wide
        // screen gives 0.25; the right edge is pushed 10 pixels further first.
        LayoutLeft(corners[0].x / Screen.width);
        LayoutRight((corners[2].x + 10) / Screen.width);
    }

    void LayoutLeft(float w)
    {
        Vector2 vec2 = leftSide.anchorMax;

        leftSide.anchorMax = new Vector2(w, vec2.y);
    }

    void LayoutRight(float x)
    {
        Vector2 vec2 = rightSide.anchorMin;

        rightSide.anchorMin = new Vector2(x, vec2.y);
    }
}

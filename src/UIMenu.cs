/*
 * Picks the canvas scaler's reference height at startup. It publishes the camera, scale and canvas
 * size as statics for other code, with the last awakened instance kept as Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenu : MonoBehaviour
{
    /// <summary>
    /// UIcamera
    /// </summary>
    public static Camera uiCamera;

    [HideInInspector]
    public Canvas canvas;
    [HideInInspector]
    public CanvasScaler canvasScaler;

    /// <summary>
    /// インスタンス
    /// </summary>
    public static UIMenu Instance;

    public static float canvasScale; //full screen scale ratio for normal UI
    public static Vector2 canvasSize;

    private void Awake()
    {
        Instance = this;
        canvas = GetComponentInParent<Canvas>();

        canvasScaler = GetComponentInParent<CanvasScaler>();
        uiCamera = canvas.worldCamera;
        
        float myDPI = Screen.dpi;
        float canvasHeight = 500f;

        //特殊シーンは無条件
        string lSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // In the PaintingActivity scene the scaler is left as it is, and the static scale and size
        // are not updated.
        if (lSceneName == "PaintingActivity")
        {
            return;
        }

        // A DPI below 2, including an unknown DPI of 0, or a height divisible by 768 gives 768. A
        // height divisible by 1024 gives 1024. Otherwise 768 is used only when the diagonal,
        // rounded to a tenth of an inch, exceeds 7; else the height stays 500.
        if (myDPI < 2 || (Screen.height % 768 == 0))
        {
            canvasHeight = 768f;
        }
        else if (Screen.height % 1024 == 0)
        {
            canvasHeight = 1024;
        }
        else
        {
            float systemDiagonal = Mathf.Sqrt(Screen.height * Screen.height + Screen.width * Screen.width);
            float rawInchDiagonal = systemDiagonal / myDPI;
            float inchDiagonal = (Mathf.Round(rawInchDiagonal * 10)) / 10;

            if (inchDiagonal > 7)
            {
                canvasHeight = 768f;
            }
        }

        canvasScaler.referenceResolution = new Vector2(canvasScaler.referenceResolution.x, canvasHeight);
        // Example: a screen 2048 pixels high gives 1024 and a scale of 0.5, so a 1536-wide screen
        // yields a canvas of 768 by 1024.
        canvasScale = (canvasHeight / Screen.height);
        canvasSize = new Vector2(Screen.width * canvasScale, canvasHeight);
        
    }
}

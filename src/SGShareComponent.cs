/*
 * Holds the share panel's buttons, screenshot view, per-key message images, QR code and logo
 * images, and the logo sprites that SGShare uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGShareComponent : MonoBehaviour
{
    public Button ButtonExit;
    public Button ButtonShare;
    public RawImage ScreenShot;
    public Image[] ImageMessage;
    public Image ImageQRCode;
    public Image ImageLogo;
    public Image ImageLogo_TW;
	public Image ImageMiffyLogo;

    public Sprite SpriteMiffy_Org;
	public Sprite SpriteMiffy_CNY;
}

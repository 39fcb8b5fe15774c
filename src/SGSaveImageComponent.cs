/*
 * Inspector references for the save image panel: the picture, close button, capture component,
 * scaled frame and sized frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGSaveImageComponent : MonoBehaviour
{
    public RawImage Picture;
    public Button ButtonClose;
    public CaptureAndSave SnapShot;
    public Transform PictureFrame;
    public RectTransform RealFrame;
}

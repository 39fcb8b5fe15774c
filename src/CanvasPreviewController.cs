/*
 * Shows a canvas preview on a mesh at Start. A saved JPEG in persistent storage takes priority. If
 * there is none, a bundled activity picture is used when the activity manager reports one open.
 * Otherwise the material's texture is left as it was.
 */
using UnityEngine;
using System.IO;

public class CanvasPreviewController : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer mesh;
    static public string PreviewImageFileName
    {
        get
        {
            return Application.persistentDataPath + "/CanvasPreviewImage.jpg";
        }
    }
    private static string activity_pic_path = "PaintingImages/canvas_img_event_768x1024";

	void Start () 
    {
        // The 2x2 size is only a placeholder, because LoadImage resizes the texture to match the
        // decoded image.
        Texture2D img = new Texture2D(2,2, TextureFormat.RGB24, false);
        if (File.Exists(PreviewImageFileName))
        {
            Debug.LogFormat("CanvasPreviewController, {0} exists!", PreviewImageFileName);
            img.LoadImage(File.ReadAllBytes(PreviewImageFileName));
            mesh.material.mainTexture = img;
        }
        else
        {
            if (Singleton<SGActivityManager>.Instance.IsOpenActivityPicture())
            {
                Debug.LogFormat("CanvasPreviewController, load activity pic:{0}", activity_pic_path);
                // Replaces the placeholder with the resource asset, so the texture created above
                // goes unused on this path.
                img = Resources.Load<Texture2D>(activity_pic_path);
                mesh.material.mainTexture = img;
            }
            else
            {
                Debug.Log("CanvasPreviewController, No Activity!!!!   texture is empty.");
            }
        }
    }
}

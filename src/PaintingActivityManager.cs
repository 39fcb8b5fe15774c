/*
 * Builds the list of canvas textures offered for painting and passes it to the painting behaviour
 * at Start. The list holds four fixed textures from Resources. When the activity manager reports
 * an open activity picture, an event texture is added along with its title and content. Without
 * that activity, the title and content passed are empty strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaintingActivityManager : MonoBehaviour
{
    [SerializeField]
    private PaintingBehaviour paintingBehaviour;
    [SerializeField]
    private RectTransform designSelectionScrollContent;
    [SerializeField]
    private PaintingDesignSelection designSelectionPrefab;

    const string IMG_FOUR = "PaintingImages/canvas_img_toys768x1024";
    public static int LanguageIndex
    {
        get
        {
            // Only Traditional Chinese maps to 1; every other system language maps to 0.
            if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                return 1;
            }
            else
                return 0;
        }

    }

    void Start()
    {
        List<Texture2D> texs = new List<Texture2D>();
        string paint_title = string.Empty;
        string paint_content = string.Empty;
        var paintings = new[] {
            Resources.Load<Texture2D>("PaintingImages/canvas_img_none768x1024"),
            Resources.Load<Texture2D>("PaintingImages/canvas_img_boat768x1024"),
            Resources.Load<Texture2D>("PaintingImages/canvas_img_play768x1024"),
            Resources.Load<Texture2D>(IMG_FOUR)
        };
        texs.AddRange(paintings);

        if (Singleton<SGActivityManager>.Instance.IsOpenActivityPicture())
        {
            // Added after the four fixed textures, so the event picture is at index 4 when
            // present.
            texs.Add(Resources.Load<Texture2D>("PaintingImages/canvas_img_event_768x1024"));
            var picData = Singleton<SGActivityManager>.Instance.GetPictureData();
            paint_title = picData.PicTitle;
            paint_content = picData.PicContent;
        }
        paintingBehaviour.SetTextures(texs.ToArray(), paint_title, paint_content);
    }   
}

/*
 * Downloads an image from a URL and shows it in the assigned UI Image. Download records the URL
 * and starts a coroutine that waits for the request to finish, then builds a sprite from the whole
 * loaded texture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class ImageDownloader : MonoBehaviour
    {
        public string ImageURL;
        public Image MainImage;

        public void Download(string url)
        {
            ImageURL = url;
            StartCoroutine(StartDownload(url));
        }


        IEnumerator StartDownload(string url)
        {
            // The 4x4 size is only a starting point; LoadImageIntoTexture resizes the texture to
            // the downloaded image, which is why the Rect below reads tex.width and tex.height
            // after the load.
            Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);

            using (WWW www = new WWW(url))
            {

                yield return www;

                www.LoadImageIntoTexture(tex);
                // A pivot of Vector2.zero puts the sprite's pivot at its bottom-left corner.
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                MainImage.sprite = sp;
                
               

            }
        }
    }
}

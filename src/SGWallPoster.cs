/*
 * Fills a wall poster with per-language activity art when a scene poster is open. Awake asks
 * SGActivityManager for the poster data and passes the cn, tw and en sprites, in that order, to
 * the LanguageSwitch_SpriteRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SGWallPoster : MonoBehaviour
{

    public LanguageSwitch_SpriteRenderer PosterLanagage;

    Dictionary<string, Sprite> mPosterDic = new Dictionary<string, Sprite>();

    void Awake()
    {
        //recheck是不是有海報 有的話塞照片
        if (Singleton<SGActivityManager>.Instance.IsOpenScenePoster())
        {
            ActivityData data = Singleton<SGActivityManager>.Instance.GetScenePosterData();

            // Nothing changes when the data or the poster component is missing.
            if (null != data && null != PosterLanagage && mPosterDic.Count == 0)
            {
                PosterLanagage.ChangePicture(getPosters(data.PictureNo));
            }
        }
    }

    Sprite getPoster(int pictureNo, string languageCode)
    {
        // Example: picture number 5 with "tw" gives "Wall_Picture_tw05".
        string sourceName = string.Format("Wall_Picture_{0}{1:00}", languageCode, pictureNo);

        if (mPosterDic.ContainsKey(sourceName) == false)
        {
            Sprite sprite = Resources.Load<Sprite>(string.Format("Textures/Activity/{0}", sourceName));
            // A sprite that is not found is not cached, and null is returned.
            if (null != sprite)
                mPosterDic.Add(sourceName, sprite);
            else
                return null;
        }

        return mPosterDic[sourceName];
    }

    Sprite[] getPosters(int pictureNo)
    {
        List<Sprite> listSprite = new List<Sprite>();
        listSprite.Add(getPoster(pictureNo, "cn"));
        listSprite.Add(getPoster(pictureNo, "tw"));
        listSprite.Add(getPoster(pictureNo, "en"));

        // The array always has three entries in cn, tw, en order, and a missing sprite leaves null
        // in its slot.
        return listSprite.ToArray();
    }
}

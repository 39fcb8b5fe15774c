/*
 * Serializable news records. SGNews wraps an array of TNews, each with a title, kind and content
 * in three languages plus a link, image id, image name and timestamp. The localized getters choose
 * a field by the shared SGTextConst.Language, so they follow whatever value was last set. Any
 * language other than TW and CN reads the English field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    [System.Serializable]
    //  news information
    public class TNews
    {
        public string TitleTW;      //  标题, 繁体中文
        public string TitleCN;      //  标题, 简体中文
        public string TitleEN;      //  标题, 英文

        public string KindTW;       //  栏目，繁体中文
        public string KindCN;       //  栏目，简体中文
        public string KindEN;       //  栏目，英文

        public string ContentTW;    //  文章内容, 繁体中文
        public string ContentCN;    //  文章内容, 简体中文
        public string ContentEN;    //  文章内容, 英文

        public string EventURL;     //  点击按钮跳转链接
        public string ImageUUID;    //  image's uuid
        public string ImageName;    //  image's name
        public string Time;         //  last update date

        public DateTime UpdateDate
        {
            get
            {
                // Parsed on every read with the current culture; DateTime.Parse throws on a null
                // or unparsable Time.
                return DateTime.Parse(Time);
            }
        }

        public string ImageURL
        {
            get
            {
                // Returns an empty string unless both the uuid and the name are set. Otherwise
                // SGData.IsChinaVersion picks one of two hosts, and the path ends with uuid/name.
                if (string.IsNullOrEmpty(ImageUUID) == false && string.IsNullOrEmpty(ImageName) == false)
                {
                    if (SGData.IsChinaVersion)
                    {
                        return "http://cn.news.example:15000/uploads/" + ImageUUID + "/" + ImageName;
                    }
                    else
                    {
                        return "https://support.news.example/uploads/" + ImageUUID + "/" + ImageName;
                    }
                }

                return string.Empty;
            }
        }

        public string Title
        {
            get
            {
                switch (SGTextConst.Language)
                {
                    case ESGLanguage.TW:
                        return TitleTW;
                    case ESGLanguage.CN:
                        return TitleCN;
                    default:
                        return TitleEN;
                }
            }
        }

        public string Kind
        {
            get
            {
                switch (SGTextConst.Language)
                {
                    case ESGLanguage.TW:
                        return KindTW;
                    case ESGLanguage.CN:
                        return KindCN;
                    default:
                        return KindEN;
                }
            }
        }

        public string Content
        {
            get
            {
                switch (SGTextConst.Language)
                {
                    case ESGLanguage.TW:
                        return ContentTW;
                    case ESGLanguage.CN:
                        return ContentCN;
                    default:
                        return ContentEN;
                }
            }
        }
    }

    [System.Serializable]
    //  server news
    public class SGNews
    {
        public TNews[] News;
    }

}

/*
 * Inspector-wired references for one news entry view: its TNews data, text fields, image, link
 * button, toggles, and the rects used to compute height. Holds no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class UINewsComponent : MonoBehaviour
    {
        public TNews News;                      //  公告数据
        public Text Title;                      //  标题
        public Text Kind;                       //  栏目文本
        public Text Content;                    //  公告
        public Image ImageNews;                 //  公告图片
        public GameObject DropdownIcon;         //  箭头按钮
        public Button OpenURL;                  //  打开连接按钮
        public Toggle ToggleContent;            //  公告按钮
        public PageToggle PageToggleContent;    //  公告按钮

        public RectTransform TitleBar;          //  标题栏，用于计算高度
        public RectTransform RectBG;            //  按钮框，用于计算高度
        public Image ImageBG;
        public ImageDownloader EventImage;
    }
}

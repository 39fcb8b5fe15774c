/*
 * Restyles a set of Texts when this Toggle changes: selected texts use SelectColor and SelectSize,
 * deselected texts use DeselectColor and DeselectSize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGToggleTextColor : MonoBehaviour
    {
        public Text[] TextContent;

        public Color SelectColor = Color.green;

        public Color DeselectColor = Color.gray;

        public int SelectSize = 65; //預設值

        public int DeselectSize = 50; //預設值


        /// <summary>
        /// This is cached in Awake; onSelect does nothing while it is null.
        /// </summary>
        private Toggle mToggle;

        void Awake()
        {
            mToggle = GetComponent<Toggle>();
            if (mToggle == null)
                return;

            mToggle.SetCallback(onSelect);
            // Only a toggle that starts on is styled here, so a toggle that starts off keeps its
            // texts' editor styling until it first changes.
            if (mToggle.isOn)
                onSelect(true);
        }

        void onSelect(bool isSelect)
        {
            // A missing Toggle or text array makes this a no-op; an entry in the array must not be
            // null.
            if (mToggle == null || TextContent == null)
                return;

            for (int i = 0; i < TextContent.Length; ++i)
            {
                if (isSelect)
                {
                    TextContent[i].color = SelectColor;
                    TextContent[i].fontSize = SelectSize;
                }
                else
                {
                    TextContent[i].color = DeselectColor;
                    TextContent[i].fontSize = DeselectSize;
                }
            }
        }

    }
}

/*
 * Resizes a background rect to fit its visible children along one axis. The new size is the sum of
 * the active items' sizes, plus Spacing once per active item, plus ExtraSpace. Example: active
 * heights of 40, 60 and 50 with Spacing 5 and ExtraSpace 20 give 150 + 15 + 20 = 185.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class PannelResize : MonoBehaviour
    {
        public RearrangeMode Mode;

        public float ExtraSpace;

        public float Spacing;

        public RectTransform[] Items;

        public RectTransform ImageBG;

        public void OnResize()
        {
            //計算長度
            if (Mode == RearrangeMode.Vertical)
            {
                // Inactive items add neither their size nor a Spacing gap.
                int acticeCount = 0;
                float sum_y = 0f;
                if (Items != null)
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        // The vertical branch checks the item's own active flag; the horizontal
                        // branch below checks activeInHierarchy, which is also false when a parent
                        // is inactive.
                        if (Items[i].gameObject.activeSelf)
                        {
                            acticeCount++;
                            sum_y += Items[i].rect.height;
                        }
                    }
                }

                //改變ImageBG物件的Size
                float newSize_y = sum_y + Spacing * acticeCount + ExtraSpace;
                // The width is written back from the rect's current width, so only the height
                // changes.
                ImageBG.sizeDelta = new Vector2(ImageBG.rect.width, newSize_y);
            }
            else
            {
                int acticeCount = 0;
                float sum_x = 0f;
                if (Items != null)
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        if (Items[i].gameObject.activeInHierarchy)
                        {
                            acticeCount++;
                            sum_x += Items[i].rect.width;
                        }
                    }
                }

                //改變ImageBG物件的Size
                float newSize_x = sum_x + Spacing * acticeCount + ExtraSpace;
                // The height is written back from the rect's current height, so only the width
                // changes.
                ImageBG.sizeDelta = new Vector2(newSize_x, ImageBG.rect.height);
            }
        }
    }
}

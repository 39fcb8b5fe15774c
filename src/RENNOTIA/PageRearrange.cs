/*
 * Lays out a list of collapsible sections along one axis and resizes the scroll content to fit
 * them. OnRearrange waits until the end of the frame, then places each TopItems entry after the
 * one before it. An entry takes up its whole RectBGs rect when its ImageBGs entry is enabled
 * (expanded), and only its TitleBars rect when it is not. TitleBars, RectBGs, ImageBGs and
 * TopItems are parallel arrays: index i in each describes the same section, and nothing moves
 * unless all four are non-null, non-empty and the same length.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class PageRearrange : MonoBehaviour
    {
        /// <summary>
        /// Vertical stacks items downward by height; any other value lines them up along x by
        /// width.
        /// </summary>
        public RearrangeMode Mode;

        //距離物件
        public float Spacing;  

        /// <summary>
        /// the scroll view
        /// </summary>
        public RectTransform ScrollView;

        /// <summary>
        /// the top item 
        /// </summary>
        public GameObject[] TopItems;

        /// <summary>
        /// TitleBar的矩陣變化，RectTransform
        /// </summary>
        public RectTransform[] TitleBars;  

        /// <summary>
        /// TitleBar+ImageBG的矩陣變化，RectTransform
        /// </summary>
        public RectTransform[] RectBGs;

        /// <summary>
        /// ImageBG的狀態
        /// </summary>
        public Image[] ImageBGs;

        /// <summary>
        /// Call this after a section is expanded or collapsed, so the new layout uses the updated
        /// sizes.
        /// </summary>
        public void OnRearrange()
        {
            StartCoroutine(waitRearrange());
        }

        IEnumerator waitRearrange()
        {
            // Waiting for the end of the frame lets the sizes from this frame's toggles and
            // resizes reach the rects before they are measured.
            yield return new WaitForEndOfFrame();

            //check the length is equal or not.
            //the RectBGs is from Tittle to BG.
            if (TitleBars != null && RectBGs != null && ImageBGs != null && TopItems != null 
                && TitleBars.Length == RectBGs.Length && RectBGs.Length == ImageBGs.Length && ImageBGs.Length == TopItems.Length
                && TitleBars.Length > 0)
            {
                if (Mode == RearrangeMode.Vertical)
                {
                    //move to end
                    
                    //算出point，設定每個物件的位子，每個物件位子為上個物件位子減去上個物件高度再減距離
                    float cached_y = 0f;
                    // Index 0 is never moved; it is the anchor, and each later item is placed
                    // relative to the item just before it.
                    for (int i = 1; i < TitleBars.Length; i++)
                    {
                        // When the title bar at i is null, item i is not moved, and item i+1 is
                        // still placed from item i's current position.
                        if (TitleBars[i])
                        {
                            // Example: item 0 at y = 0 and expanded, with RectBGs[0] height 300
                            // and Spacing 10, puts item 1 at y = -310. If item 0 were collapsed
                            // with a title bar height of 50, item 1 would go to -60.
                            if (ImageBGs[i - 1].enabled)
                                cached_y = TopItems[i - 1].transform.localPosition.y - RectBGs[i - 1].rect.height - Spacing;
                            else
                                cached_y = TopItems[i - 1].transform.localPosition.y - TitleBars[i - 1].rect.height - Spacing;
                            
                            // Only y changes; the item keeps its x and z.
                            TopItems[i].transform.localPosition = new Vector3(TopItems[i].transform.localPosition.x, cached_y, TopItems[i].transform.localPosition.z);
                        }
                    }

                    //計算大小的長度，最後一個底部為起始位子減去向下長度，大小要用絕對值
                    if (ScrollView != null)
                    {
                        // The content must reach the bottom edge of the last item, using the same
                        // expanded-or-collapsed choice as the loop.
                        int last = ImageBGs.Length - 1;
                        if (ImageBGs[last].enabled)
                            cached_y = TopItems[last].transform.localPosition.y - RectBGs[last].rect.height - Spacing;
                        else
                            cached_y = TopItems[last].transform.localPosition.y - TitleBars[last].rect.height - Spacing;
                        
                        // The bottom edge is negative, so its absolute value becomes the height.
                        // Example: last item at -310 with title height 50 and Spacing 10 gives
                        // -370, so the height is 370. Width is left as it is.
                        ScrollView.sizeDelta = new Vector2(ScrollView.sizeDelta.x, Mathf.Abs(cached_y));
                    }
                    
                }
                else
                {
                    //move right

                    //算出point，設定每個物件的位子，每個物件位子為上個物件位子減去上個物件寬度再減距離
                    float cached_x = 0f;
                    // This is the same scheme as above on the x axis: each item's x is the
                    // previous x minus the previous width minus Spacing, so x falls with every
                    // item.
                    for (int i = 1; i < TitleBars.Length; i++)
                    {
                        if (TitleBars[i])
                        {
                            if (ImageBGs[i - 1].enabled)
                                cached_x = TopItems[i - 1].transform.localPosition.x - RectBGs[i - 1].rect.width - Spacing;
                            else
                                cached_x = TopItems[i - 1].transform.localPosition.x - TitleBars[i - 1].rect.width - Spacing;
                            
                            // Only x changes; the item keeps its y and z.
                            TopItems[i].transform.localPosition = new Vector3(cached_x, TopItems[i].transform.localPosition.y, TopItems[i].transform.localPosition.z);
                        }
                    }

                    //計算大小的長度，最後一個底部為起始位子減去向下長度，大小要用絕對值
                    if (ScrollView != null)
                    {
                        int last = ImageBGs.Length - 1;
                        if (ImageBGs[last].enabled)
                            cached_x = TopItems[last].transform.localPosition.x - RectBGs[last].rect.width - Spacing;
                        else
                            cached_x = TopItems[last].transform.localPosition.x - TitleBars[last].rect.width - Spacing;
                        
                        // The absolute value of the last item's far edge becomes the width; height
                        // is left as it is.
                        ScrollView.sizeDelta = new Vector2(Mathf.Abs(cached_x), ScrollView.sizeDelta.y);
                    }
                }
            }
        }
    }
}

/*
 * Colors point markers and time labels to match a whole-number Slider. Each point whose index is
 * below the value is lit. Only the time label whose index equals the value is highlighted and
 * enlarged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGSlider : MonoBehaviour
    {
        private Slider mPointSlider = null;

        /// <summary>
        /// This stays null until Awake runs, and stays null if there is no Slider on the object.
        /// </summary>
        public Slider PointSlider
        {
            get { return mPointSlider; }
        }

        public Image[] Point;

        public Text[] TextTime;

        public Color EnableColor;

        public Color DisableColor;

        void Awake()
        {
            mPointSlider = gameObject.GetComponent<Slider>();
            if (mPointSlider == null)
                return;

            // Sliders without whole numbers get no listener and no coloring.
            if (mPointSlider.wholeNumbers == false)
                return;

            //在這設定秀幾點
            mPointSlider.onValueChanged.AddListener(setColor);
            // Applies the colors once for the starting value, because the listener only fires on
            // later changes.
            setColor(mPointSlider.value);
        }

        void setColor(float value)
        {
            for (int i = 0; i < Point.Length; ++i)
            {
                // Example: a value of 3 lights points 0, 1 and 2 and dims the rest.
                if (value > i)
                    Point[i].color = EnableColor;
                else
                    Point[i].color = DisableColor;
            }

            for (int i = 0; i < TextTime.Length; ++i)
            {
                // The selected label gets EnableColor at size 40; every other label gets
                // DisableColor at size 36.
                if (value == i)
                {
                    TextTime[i].color = EnableColor;
                    TextTime[i].fontSize = 40;
                }
                else
                {
                    TextTime[i].color = DisableColor;
                    TextTime[i].fontSize = 36;
                }
            }
        }
    }
}

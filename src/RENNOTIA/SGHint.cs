/*
 * Shows a short text hint that hides itself after a timeout. ShowHint makes the hint visible, sets
 * its text and resets a countdown, and Update lowers that countdown each frame until it reaches
 * zero and hides the hint.
 */
using UnityEngine;
using UnityEngine.UI;
using RENNOTIA;

namespace RENNOTIA
{
    public class SGHint : SGUIBase<SGHint>
    {
        SGHintComponent mComponent;

        float mTimer;
        float mAliveTime = 3f;

        protected override void InitComponent()
        {
            mComponent = gameObject.GetComponent<SGHintComponent>();

            //hint會在每次顯示時module中間都會有一個回copy動作把原本的模板以及module丟棄掉，這邊用不銷毀方式處理 
            DestroyWhenHide = false;
        }

        public void Update()
        {
            // Unscaled time keeps the countdown running even when Time.timeScale is 0.
            mTimer -= Time.unscaledDeltaTime;
            if (mTimer <= 0)
                Visible = false;
        }

        public void ShowHint(int textNo, float alive = 0f)
        {
            ShowHint(SGTextConst.S(textNo), alive);
        }

        public void ShowHint(string text, float alive = 0f)
        {
            Visible = true;

            mComponent.Hint.text = text;

            // A value of zero or less keeps the previous duration, so a custom time carries over.
            // Example: after ShowHint("a", 5), a later ShowHint("b") also lasts 5 seconds.
            if (alive > 0)
                mAliveTime = alive;

            mTimer = mAliveTime;
        }
    }
}

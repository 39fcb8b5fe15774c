/*
 * Loading overlay that hides itself when a countdown runs out. The countdown uses unscaled time,
 * so it still expires while Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGLoading : SGUIBase<SGLoading>
    {
        #region Fields

        float mTimer;
        float mAliveTime = 30f;

        #endregion Fields

        #region Methods

        protected override void InitComponent()
        {
            DestroyWhenHide = false;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Each show restarts the countdown from the 30-second default.
            mTimer = mAliveTime;
        }
        void Update()
        {
            mTimer -= Time.unscaledDeltaTime;
            if (mTimer <= 0)
            {
                Visible = false;
            }
        }
        /// <summary>
        /// Changes only the running countdown, not mAliveTime, so the next OnShow goes back to 30
        /// seconds.
        /// </summary>
        public void SetAliveTime(float time)
        {
            mTimer = time;
        }
        #endregion Methods
    }

    public class SGLoadingComponent : MonoBehaviour
    {
    }
}

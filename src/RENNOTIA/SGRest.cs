/*
 * A lock screen that counts down a rest or sleep period. SetRestTime shows it and starts a
 * once-per-second onCountdown until the end time. When time runs out, or after a parental unlock,
 * doUnlock stops the countdown and, depending on mIsRest, moves the next rest window or the next
 * sleep window in the shared SGTimeData, saves it and tells SGTimer to reschedule. It then hides
 * the screen and its notification. The user-center path only stops the countdown and swaps
 * screens.
 */
using System;
using UnityEngine;
using RENNOTIA;

namespace RENNOTIA
{
    public class SGRest : SGUIBase<SGRest>
    {
        /// <summary>
        /// Invoke, IsInvoking and CancelInvoke find the method by this name, so it must match
        /// onCountdown exactly.
        /// </summary>
        private const string COUNTDOWNFUNC = "onCountdown";

        SGRestComponent mComponent;
        TimeSpan mRemainTime = new TimeSpan();
        /// <summary>
        /// True for a play-time rest and false for a sleep period; it picks the unlock label and
        /// which schedule doUnlock moves.
        /// </summary>
        bool mIsRest = false;

        static TimeSpan ONE_SEC = new TimeSpan(0, 0, 1);

        protected override void InitComponent()
        {
            mComponent = gameObject.GetComponent<SGRestComponent>();
            mComponent.ButtonUserCenter.SetCallback(OnUserCenter);
            mComponent.ButtonUnlock.SetCallback(OnUnlock);
        }

        /// <summary>
        /// Any language other than EN shows the TW image.
        /// </summary>
        protected override void OnShow()
        {
            UISingleton<SGUINotification>.Get.ShowUINotification();
            if (mIsRest == true)
            {
                mComponent.TextUnlock.text = SGTextConst.S(1113);
            }
            else
            {
                mComponent.TextUnlock.text = SGTextConst.S(1115);
            }

            if (SGTextConst.Language != ESGLanguage.EN)
            {
                mComponent.ImageRestEN.gameObject.SetActive(false);
                mComponent.ImageRestTW.gameObject.SetActive(true);
            }
            else
            {
                mComponent.ImageRestEN.gameObject.SetActive(true);
                mComponent.ImageRestTW.gameObject.SetActive(false);
            }

        }

        private void updateCountdownText()
        {
            // Example: 1 h 5 min 3 s shows "01:05:03", and 5 min 3 s shows "05:03".
            if (mRemainTime.Hours == 0)
            {
                mComponent.TextCountDown.text = string.Format("{0:00}:{1:00}", mRemainTime.Minutes, mRemainTime.Seconds);
            }
            else
            {
                mComponent.TextCountDown.text = string.Format("{0:00}:{1:00}:{2:00}", mRemainTime.Hours, mRemainTime.Minutes, mRemainTime.Seconds);
            }
        }

        private void onCountdown()
        {
            // Each tick takes one second off, matching the 1-second InvokeRepeating period.
            mRemainTime = mRemainTime.Subtract(ONE_SEC);
            if (mRemainTime.TotalSeconds <= 0)
            {
                doUnlock();
            }
            else
            {
                updateCountdownText();
            }
        }

        private void doUnlock()
        {
            // Stopping the repeat first means an unlock reached by the button does not leave the
            // countdown ticking.
            if (IsInvoking(COUNTDOWNFUNC))
            {
                CancelInvoke(COUNTDOWNFUNC);
            }
            DateTime nowTime = System.DateTime.Now;
            if (mIsRest == true)
            {
                // The rest window is moved when now has reached RestStart and is inside the
                // window, or is past RestEnd. An unlock before RestStart leaves the schedule
                // unchanged but still hides the screen.
                if ((DateTime.Compare(nowTime, SGTimeData.RestTime.NowTimeControl.RestEnd) >= 0) || ((DateTime.Compare(nowTime, SGTimeData.RestTime.NowTimeControl.RestStart) >= 0) && (DateTime.Compare(nowTime, SGTimeData.RestTime.NowTimeControl.RestEnd) < 0)))
                {
                    // The next rest starts after a full play period from now and lasts RestTime.
                    // Example: PlayTime 30 min, RestTime 10 min and now 14:00 give a rest from
                    // 14:30 to 14:40.
                    SGTimeData.RestTime.NowTimeControl.RestStart = System.DateTime.Now.Add(SGTimeData.RestTime.NowTimeControl.PlayTime);
                    SGTimeData.RestTime.NowTimeControl.RestEnd = SGTimeData.RestTime.NowTimeControl.RestStart.Add(SGTimeData.RestTime.NowTimeControl.RestTime);
                    SGTimeData.RestTime.NowTimeControl.RemainPlayTime = SGTimeData.RestTime.NowTimeControl.PlayTime;
                    SGTimeData.SaveRestTime();
                    UISingleton<SGTimer>.Get.SetRestTime();
                }
            }
            else
            {
                // After sleep ends, the window moves to start today at SleepStart and end tomorrow
                // at SleepEnd, keeping only the hour and minute; a window that ends on the day it
                // starts (00:00 to 07:00) starts tomorrow too.
                if (DateTime.Compare(nowTime, SGTimeData.RestTime.BreakReminder.SleepEnd) >= 0)
                {
                    DateTime newSleepStartTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, SGTimeData.RestTime.BreakReminder.SleepStart.Hour, SGTimeData.RestTime.BreakReminder.SleepStart.Minute, 0);
                    SGTimeData.RestTime.BreakReminder.SleepStart = newSleepStartTime;
                    nowTime = nowTime.AddDays(1);
                    DateTime newSleepEndTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, SGTimeData.RestTime.BreakReminder.SleepEnd.Hour, SGTimeData.RestTime.BreakReminder.SleepEnd.Minute, 0);
                    SGTimeData.RestTime.BreakReminder.SleepEnd = newSleepEndTime;
                    // Example: for 22:00 to 07:00, unlocking at 07:05 on day D gives D 22:00 to
                    // D+1 07:00. For 00:00 to 07:00 it gives D 00:00 at first, and since 07:00 is
                    // later than 00:00, the start moves to D+1 00:00.
                    if (newSleepEndTime.TimeOfDay > newSleepStartTime.TimeOfDay)
                    {
                        SGTimeData.RestTime.BreakReminder.SleepStart = newSleepStartTime.AddDays(1);
                    }
                    SGTimeData.SaveRestTime();
                    UISingleton<SGTimer>.Get.SetSleepingTimer();
                }
            }
            // Both branches end here, so the screen always hides, whether or not a schedule was
            // moved.
            Visible = false;
            UISingleton<SGUINotification>.Get.HideUINotification();
        }

        /// <summary>
        /// If endTime has already passed, the screen unlocks at once and is not shown.
        /// </summary>
        public void SetRestTime(DateTime endTime, bool isRest = true)
        {
            mIsRest = isRest;

            var now = System.DateTime.Now;
            var result = DateTime.Compare(now, endTime);
            if (result >= 0)
            {
                doUnlock();
                return;
            }

            Visible = true;
            mRemainTime = endTime.Subtract(now);
            // The text is filled now because the first repeating call comes only after one second.
            updateCountdownText();
            InvokeRepeating(COUNTDOWNFUNC, 1f, 1f);
        }

        //解除休息呼叫
        public void OnUserCenter()
        {
            // The close action is handed to UIParentalLock.Unlock with kind CloseRestUI. It stops
            // the countdown and opens the user center without moving any rest or sleep schedule.
            SGUIBase<UIParentalLock>.Get.Unlock(EParentalLockKind.CloseRestUI, ()=>
            {
                //進入設定畫面
                if (IsInvoking(COUNTDOWNFUNC))
                {
                    CancelInvoke(COUNTDOWNFUNC);
                }
                UIUserCenter.Visible = true;
                Visible = false;
            }
            );
        }

        //解除休息呼叫
        public void OnUnlock()
        {
            SGUIBase<UIParentalLock>.Get.Unlock(EParentalLockKind.CloseRestUI, ()=> 
            {
                // The same unlock as when the countdown runs out, reached through the parental
                // lock.
                doUnlock();
            }
            );
        }
    }
}

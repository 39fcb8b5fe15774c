/*
 * Schedules the rest, sleep and daily alarm callbacks of a play-time limiter on a persistent
 * MonoBehaviour singleton. Each timer is a MonoBehaviour Invoke keyed by its callback's method
 * name and recorded in mCallbackList so it can be replaced or cancelled. All schedules are
 * computed from DateTime.Now against the shared SGTimeData.RestTime values, which are updated and
 * saved as windows roll forward. SetRestTimer builds the schedule, with an active sleep window
 * taking precedence. StopAllTimer and OnApplicationQuit turn a running play countdown into
 * RemainPlayTime, so the next SetRestTime resumes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RENNOTIA
{
    public class SGTimer : UISingleton<SGTimer>
    {
        /// <summary>
        /// Method name to delegate. The delegate is only compared in StopAllTimer; the call itself
        /// goes through Invoke by name, so each callback has to be a method of this class.
        /// </summary>
        private Dictionary<string, UnityAction> mCallbackList = new Dictionary<string, UnityAction>();
        /// <summary>
        /// Upper bound in hours on a sleep window before SetSleepingTimer moves its end to the day
        /// after the start.
        /// </summary>
        const int MAX_SLEEPTIME = 14;

        void Awake()
        {
            // Keeps the timers' host alive across scene loads, since pending Invoke calls end with
            // the object.
            DontDestroyOnLoad(gameObject);
        }

        void OnApplicationQuit()
        {
            DateTime RestStart = SGTimeData.RestTime.NowTimeControl.RestStart;
            DateTime NowTime = DateTime.Now;

            // Before RestStart the unused play time is stored: RestStart 15:00 and quitting at
            // 14:45 gives RemainPlayTime 15 minutes, which SetRestTime resumes on the next launch.
            // Inside the rest window the remainder becomes zero, and after RestEnd nothing
            // changes.
            int nowGreaterRestStart = DateTime.Compare(NowTime, RestStart);
            if (nowGreaterRestStart < 0)
            {
                TimeSpan remainResting = RestStart.Subtract(NowTime);
                SGTimeData.RestTime.NowTimeControl.RemainPlayTime = remainResting;
                // Now plus the remainder equals the old RestStart; RestEnd is rebuilt from it with
                // the configured RestTime.
                SGTimeData.RestTime.NowTimeControl.RestStart = DateTime.Now.Add(remainResting);
                SGTimeData.RestTime.NowTimeControl.RestEnd = SGTimeData.RestTime.NowTimeControl.RestStart.Add(SGTimeData.RestTime.NowTimeControl.RestTime);
            }
            else if(nowGreaterRestStart >= 0 && DateTime.Compare(NowTime, SGTimeData.RestTime.NowTimeControl.RestEnd) < 0)
            {
                SGTimeData.RestTime.NowTimeControl.RemainPlayTime = new TimeSpan(0, 0, 0);
            }

            SGTimeData.SaveRestTime();
        }

        public void Init()
        {
            // Runs SGTimeData.InitSGSDKSetting first, then builds every timer from the resulting
            // data.
            SGTimeData.InitSGSDKSetting();
            // 還原重設計時器
            SetRestTimer();
        }


        public void StopAllTimer()
        {
            // Cancels only timers still pending and leaves their entries in mCallbackList. The
            // play countdown also gets the same remainder recalculation and save as the first
            // branch of OnApplicationQuit.
            foreach(KeyValuePair<string, UnityAction> timer in mCallbackList)
            {
                if (IsInvoking(timer.Key))
                {
                    CancelInvoke(timer.Key);

                    // Delegate equality compares target and method, so this matches the entry
                    // added for this instance's onPlayTimeEnd.
                    if (timer.Value == new UnityAction(onPlayTimeEnd))
                    {
                        DateTime RestStart = SGTimeData.RestTime.NowTimeControl.RestStart;
                        DateTime NowTime = DateTime.Now;

                        int nowGreaterRestStart = NowTime.CompareTo(RestStart);
                        if (nowGreaterRestStart < 0)
                        {
                            TimeSpan remain_time = RestStart.Subtract(NowTime);
                            SGTimeData.RestTime.NowTimeControl.RemainPlayTime = remain_time;
                            SGTimeData.RestTime.NowTimeControl.RestStart = DateTime.Now.Add(remain_time);
                            SGTimeData.RestTime.NowTimeControl.RestEnd = SGTimeData.RestTime.NowTimeControl.RestStart.Add(SGTimeData.RestTime.NowTimeControl.RestTime);
                            SGTimeData.SaveRestTime();
                        }
                    }
                }
            }
        }

        public void SetRestTimer()
        {
            //從計時器移除不需要的倒數計時器
            CheckTimer();

            //優先顯示小朋友睡覺畫面
            if (SetSleepingTimer())
            {
                // During a sleep window the alarms and rest countdown are not rescheduled; ones
                // already pending stay pending unless CheckTimer removed them.
                return;
            }

            //設定小朋友鬧鐘提醒
            SetBabyAlarmReminder();

            //設定休息計時
            SetRestTime();

            //已經電子圍籬之後需要隱藏休息計時通知
            if (!SGRest.Visible)
            {
                UISingleton<SGUINotification>.Get.HideUINotification();
            }
        }

        public bool SetSleepingTimer()
        {
            // Returns true only when now falls inside the saved sleep window, after passing
            // SleepEnd to SGRest; otherwise it schedules onSleepingTime for the next start and
            // returns false.
            if (!SGTimeData.RestTime.BreakReminder.SleepingReminder) { return false; }

            DateTime SleepStart = SGTimeData.RestTime.BreakReminder.SleepStart;
            DateTime SleepEnd = SGTimeData.RestTime.BreakReminder.SleepEnd;

            // A span over 14 hours keeps the end's hour and minute but moves it to the day after
            // SleepStart: start 21:00 with an end at 07:00 two days later becomes 07:00 the next
            // morning. Only the local copy changes.
            if (SleepEnd.Subtract(SleepStart).TotalHours > MAX_SLEEPTIME)
            {
                DateTime tempEnd = SleepStart.AddDays(1);
                SleepEnd = new DateTime(tempEnd.Year, tempEnd.Month, tempEnd.Day, SleepEnd.Hour, SleepEnd.Minute, 0);
            }

            int nowGreaterSleepStart = DateTime.Compare(DateTime.Now, SleepStart);

            if (nowGreaterSleepStart >= 0)
            {
                int nowGreaterSleepEnd = DateTime.Compare(DateTime.Now, SleepEnd);

                if (nowGreaterSleepEnd < 0)
                {
                    //now is in sleep time, fire alert and reset time to SleepEnd
                    SGRest.Get.SetRestTime(SleepEnd, false);
                    return true;
                }
                else
                {
                    //Nowtime已過今日設定時間，確認是否需要將下次提醒時間設為明天

                    //明日日期
                    DateTime tomorrow = DateTime.Now.AddDays(1);
                    //昨日日期
                    DateTime yesterday = DateTime.Now.AddDays(-1);

                    //判斷當前時間介於曆法上 昨日SleepStart & 今日SleepEnd 之間
                    DateTime yestBegin = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, SleepStart.Hour, SleepStart.Minute, 0);
                    DateTime todayEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, SleepEnd.Hour, SleepEnd.Minute, 0);
                    //判斷當前時間介於曆法上 今日SleepStart & 明日SleepEnd 之間
                    DateTime todayBegin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, SleepStart.Hour, SleepStart.Minute, 0);
                    // Otherwise the next window starts today and ends tomorrow.
                    DateTime tomorrowEnd = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, SleepEnd.Hour, SleepEnd.Minute, 0);
                    // A window that ends on the day it starts (00:00 to 07:00) begins on the day it
                    // ends: today's is the one ending today, the next one begins tomorrow.
                    if (todayEnd.TimeOfDay > todayBegin.TimeOfDay)
                    {
                        yestBegin = todayBegin;
                        todayBegin = todayBegin.AddDays(1);
                    }

                    // With a 21:00 to 07:00 window, now at 08:00 is past todayEnd, so the next
                    // window is today 21:00 to tomorrow 07:00; now at 06:00 picks yesterday 21:00
                    // to today 07:00.
                    if (DateTime.Compare(DateTime.Now, todayEnd) < 0)
                    {
                        SGTimeData.RestTime.BreakReminder.SleepStart = yestBegin;
                        SGTimeData.RestTime.BreakReminder.SleepEnd = todayEnd;
                    }
                    else
                    {
                        SGTimeData.RestTime.BreakReminder.SleepStart = todayBegin;
                        SGTimeData.RestTime.BreakReminder.SleepEnd = tomorrowEnd;
                    }

                    // Saved before the nested call so both it and onSleepingTime read the new
                    // window from SGTimeData.
                    SGTimeData.SaveRestTime();

                    // Runs again with the saved dates, so it either enters the window or schedules
                    // onSleepingTime, and answers whether the new window is already active.
                    return SetSleepingTimer();
                }
            }
            else
            {
                // Delay until the stored SleepStart, which is the same value as the local one in
                // this branch.
                TimeSpan remainSleeping = SGTimeData.RestTime.BreakReminder.SleepStart.Subtract(DateTime.Now);
                addTimer(remainSleeping, onSleepingTime);
            }

            return false;
        }

        public void SetBabyAlarmReminder()
        {
            if (!SGTimeData.RestTime.BreakReminder.BabyAlarmReminder)
            {
                return;
            }

            // Taken once and reused for all three alarms.
            DateTime tomorrow = DateTime.Now.AddDays(1);

            //刷牙
            DateTime brushTeethAlarm = SGTimeData.RestTime.BreakReminder.BrushTeeth;
            // Each alarm keeps only its hour and minute; it is rebuilt on today's date with
            // seconds at zero, then compared with now.
            DateTime brushTeethAlarmTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, brushTeethAlarm.Hour, brushTeethAlarm.Minute, 0);
            int brushTeethIsLate = DateTime.Compare(DateTime.Now, brushTeethAlarmTime);
            // An exact tick match fires at once; the callback then moves the alarm to tomorrow and
            // reruns this method.
            if (brushTeethIsLate == 0)
            {
                //啟動鬧鐘
                onBrushTeeth();
            }
            else if (brushTeethIsLate < 0)
            {
                //添加今天的計時提醒
                addTimer(brushTeethAlarmTime.Subtract(DateTime.Now), onBrushTeeth);
            }
            else if (brushTeethIsLate > 0)
            {
                //添加明天的計時提醒
                brushTeethAlarmTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, brushTeethAlarmTime.Hour, brushTeethAlarmTime.Minute, 0);
                // Already past today, so tomorrow's is scheduled: an 08:00 alarm at 09:30 waits
                // 22.5 hours. The new date goes into SGTimeData but is not saved here; a later
                // SaveRestTime stores it.
                addTimer(brushTeethAlarmTime.Subtract(DateTime.Now), onBrushTeeth);
                //更新鬧鐘儲存
                SGTimeData.RestTime.BreakReminder.BrushTeeth = brushTeethAlarmTime;
            }

            //午餐
            DateTime lunchTimeAlarm = SGTimeData.RestTime.BreakReminder.Lunch;
            // Same three-way handling as brushing teeth, with onLunch.
            DateTime lunchAlarmTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, lunchTimeAlarm.Hour, lunchTimeAlarm.Minute, 0);
            int lunchIsLate = DateTime.Compare(DateTime.Now, lunchAlarmTime);
            if (lunchIsLate == 0)
            {
                //啟動鬧鐘
                onLunch();
            }
            else if (lunchIsLate < 0)
            {
                //添加今天的計時提醒
                addTimer(lunchAlarmTime.Subtract(DateTime.Now), onLunch);
            }
            else if (lunchIsLate > 0)
            {
                //添加明天的計時提醒
                lunchAlarmTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, lunchAlarmTime.Hour, lunchAlarmTime.Minute, 0);
                addTimer(lunchAlarmTime.Subtract(DateTime.Now), onLunch);
                //更新鬧鐘儲存
                SGTimeData.RestTime.BreakReminder.Lunch = lunchAlarmTime;
            }

            //午休
            DateTime lunchBreakAlarm = SGTimeData.RestTime.BreakReminder.LunchBreak;
            // Same pattern again for the lunch break, with onLunchBreak.
            DateTime lunchBreakAlarmTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, lunchBreakAlarm.Hour, lunchBreakAlarm.Minute, 0);
            int lunchBreakIsLate = DateTime.Compare(DateTime.Now, lunchBreakAlarmTime);
            if (lunchBreakIsLate == 0)
            {
                //啟動鬧鐘
                onLunchBreak();
            }
            else if (lunchBreakIsLate < 0)
            {
                //添加今天的計時提醒
                addTimer(lunchBreakAlarmTime.Subtract(DateTime.Now), onLunchBreak);
            }
            else if (lunchBreakIsLate > 0)
            {
                //添加明天的計時提醒
                lunchBreakAlarmTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, lunchBreakAlarmTime.Hour, lunchBreakAlarmTime.Minute, 0);
                addTimer(lunchBreakAlarmTime.Subtract(DateTime.Now), onLunchBreak);
                //更新鬧鐘儲存
                SGTimeData.RestTime.BreakReminder.LunchBreak = lunchBreakAlarmTime;
            }
        }

        public void SetRestTime()
        {
            //遊玩時間為零關閉計時器
            if (SGTimeData.RestTime.NowTimeControl.PlayTime.TotalMinutes == 0)
            {
                // A zero PlayTime turns the limit off; no play countdown is added, though one
                // scheduled earlier stays pending.
                return;
            }

            //目前RestTime
            DateTime RestStart = SGTimeData.RestTime.NowTimeControl.RestStart;
            DateTime RestEnd = SGTimeData.RestTime.NowTimeControl.RestEnd;

            //設定的遊玩時間與遊玩間隔
            TimeSpan playTime = SGTimeData.RestTime.NowTimeControl.PlayTime;
            TimeSpan breakTime = SGTimeData.RestTime.NowTimeControl.RestTime;

            //剩餘遊玩時間
            TimeSpan remainPlayTime = SGTimeData.RestTime.NowTimeControl.RemainPlayTime;

            //判斷現在是否應該讓小朋友休息
            DateTime defaultStart = DateTime.Now.Add(playTime);
            // The next cycle if one starts now: play 30 minutes and rest 10 minutes at 14:00 give
            // rest from 14:30 to 14:40. Used only when the previous rest has ended.
            DateTime defaultEnd = defaultStart.Add(breakTime);

            // A remainder saved by StopAllTimer or OnApplicationQuit takes priority: the rest
            // window is shifted to start after it, saved, and counted down.
            bool playingTimeIsRemaining = remainPlayTime.TotalSeconds > 0;
            if (playingTimeIsRemaining)
            {
                SGTimeData.RestTime.NowTimeControl.RestStart = DateTime.Now.Add(remainPlayTime);
                SGTimeData.RestTime.NowTimeControl.RestEnd = SGTimeData.RestTime.NowTimeControl.RestStart.Add(SGTimeData.RestTime.NowTimeControl.RestTime);

                SGTimeData.SaveRestTime();

                addTimer(remainPlayTime, onPlayTimeEnd);
            }
            else
            {
                int nowGreaterRestStart = DateTime.Compare(DateTime.Now, RestStart);

                if (nowGreaterRestStart >= 0)
                {
                    int nowGreaterRestEnd = DateTime.Compare(DateTime.Now, RestEnd);

                    // Inside the rest window: RestEnd goes to SGRest.SetRestTime and no countdown
                    // is added.
                    if (nowGreaterRestEnd < 0)
                    {
                        //now is in rest time, fire alert and reset time to RestEnd
                        SGRest.Get.SetRestTime(RestEnd, true);
                    }
                    else
                    {
                        // Rest already over, so a fresh play period starts from now.
                        SGTimeData.RestTime.NowTimeControl.RestStart = defaultStart;
                        SGTimeData.RestTime.NowTimeControl.RestEnd = defaultEnd;

                        SGTimeData.SaveRestTime();

                        addTimer(playTime, onPlayTimeEnd);
                    }
                }
                else
                {
                    // Rest still ahead: count down to it without changing the saved window.
                    TimeSpan remain_time = RestStart.Subtract(DateTime.Now);
                    addTimer(remain_time, onPlayTimeEnd);
                }
            }

        }

        /// <summary>
        /// Only removes timers for disabled reminders; enabled ones are replaced later by addTimer.
        /// </summary>
        public void CheckTimer()
        {
            if (!SGTimeData.RestTime.BreakReminder.SleepingReminder)
            {
                removeTimer(onSleepingTime);
            }

            if (!SGTimeData.RestTime.BreakReminder.BabyAlarmReminder)
            {
                removeTimer(onBrushTeeth);
                removeTimer(onLunch);
                removeTimer(onLunchBreak);
            }
        }

        private void removeTimer(UnityAction callback)
        {
            // Timers are identified by method name, so removing one also cancels its Invoke.
            string methodName = callback.Method.Name;
            if (mCallbackList.ContainsKey(methodName))
            {
                mCallbackList.Remove(methodName);
            }

            if (IsInvoking(methodName))
            {
                CancelInvoke(methodName);
            }
        }

        private void addTimer(TimeSpan timeSpan, UnityAction callback)
        {
            // Key and Invoke target are both the method name, so a second addTimer for the same
            // callback replaces the first rather than adding another.
            string methodName = callback.Method.Name;

            // Logs only the hour, minute and second components, so a 25-hour delay shows as hour
            // 1.
            Debug.LogFormat("add timer: {0}, hour:{1}, min:{2}, sec:{3}", 
                methodName, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);

            // If a timer with this name has already been set, cancel its pending invoke
            if (!mCallbackList.ContainsKey(methodName))
            {
                mCallbackList.Add(methodName, callback);
            }
            else
            {
                if (IsInvoking(methodName))
                {
                    CancelInvoke(methodName);
                }
                mCallbackList[methodName] = callback;
            }

            // Schedule the callback
            Invoke(methodName, (float)timeSpan.TotalSeconds);
        }

        void onPlayTimeEnd()
        {
            // Zeroing the remainder before saving makes the next SetRestTime use the saved rest
            // window instead of resuming a countdown.
            SGTimeData.RestTime.NowTimeControl.RemainPlayTime = new TimeSpan(0, 0, 0);

            SGTimeData.SaveRestTime();

            // RestEnd was set when the countdown was scheduled, so the rest lasts RestTime from
            // the planned start.
            SGRest.Get.SetRestTime(SGTimeData.RestTime.NowTimeControl.RestEnd, true);
        }

        void onSleepingTime()
        {
            SGRest.Get.SetRestTime(SGTimeData.RestTime.BreakReminder.SleepEnd, false);
        }

        void onBrushTeeth()
        {
            // Shows the hint, advances the stored alarm to tomorrow at the same hour and minute,
            // saves, then reruns SetBabyAlarmReminder. That reschedules all three alarms, and
            // addTimer replaces the pending ones so none is doubled.
            SGHint.Get.ShowHint(SGTextConst.S(SGTextIndex.SG_CONTROLLER_HINT_RESET_4), 0.0f);

            DateTime brushTeethAlarm = SGTimeData.RestTime.BreakReminder.BrushTeeth;

            DateTime tomorrow = DateTime.Now.AddDays(1);
            SGTimeData.RestTime.BreakReminder.BrushTeeth = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, brushTeethAlarm.Hour, brushTeethAlarm.Minute, 0);

            SGTimeData.SaveRestTime();

            SetBabyAlarmReminder();
        }

        void onLunch()
        {
            // Same sequence as onBrushTeeth, for the lunch alarm.
            SGHint.Get.ShowHint(SGTextConst.S(SGTextIndex.SG_CONTROLLER_HINT_RESET_5), 0.0f);

            DateTime lunch = SGTimeData.RestTime.BreakReminder.Lunch;

            DateTime tomorrow = DateTime.Now.AddDays(1);
            SGTimeData.RestTime.BreakReminder.Lunch = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, lunch.Hour, lunch.Minute, 0);

            SGTimeData.SaveRestTime();

            SetBabyAlarmReminder();
        }

        void onLunchBreak()
        {
            // Same sequence as onBrushTeeth, for the lunch break alarm.
            SGHint.Get.ShowHint(SGTextConst.S(SGTextIndex.SG_CONTROLLER_HINT_RESET_6), 0.0f);

            DateTime lunchbreak = SGTimeData.RestTime.BreakReminder.LunchBreak;

            DateTime tomorrow = DateTime.Now.AddDays(1);
            SGTimeData.RestTime.BreakReminder.LunchBreak = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, lunchbreak.Hour, lunchbreak.Minute, 0);

            SGTimeData.SaveRestTime();

            SetBabyAlarmReminder();
        }
    }

}

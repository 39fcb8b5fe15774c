/*
 * Tests the screen-time limits end to end. SGTimeData holds static settings per weekday slot, and
 * SGTimer schedules Invoke callbacks such as onPlayTimeEnd. SGRest shows the lock with its
 * countdown, and the parental gate guards the user center where settings change. Each test
 * rebuilds the statics through Fresh and then calls SetRestTimer. StopAllTimer and Player.Quit
 * write state to PlayerPrefs under the RestTime_ prefix, which a later Init reads back.
 */
using System;
using System.Linq;
using System.Threading;
using RENNOTIA;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class ScreenTimeTests : TestBase
    {
        static SGTimer Timer => UISingleton<SGTimer>.Get;
        /// <summary>
        /// Maps DayOfWeek, where Sunday is 0, to slots 1 to 7 starting on Monday: Monday gives
        /// (1+6)%7+1 = 1 and Sunday gives (0+6)%7+1 = 7. Slot 0 is the every-day slot that the
        /// tests read as TC0.
        /// </summary>
        static int TodaySlot => ((int)DateTime.Now.DayOfWeek + 6) % 7 + 1;
        /// <summary>
        /// Saved values are strings, and TimeSpans appear as their tick counts, which is why the
        /// asserts compare against Ticks.ToString() or parse a long.
        /// </summary>
        static string Saved(string key) => PlayerPrefs.GetString("RestTime_" + key);

        // SGTimeData as a first start leaves it (statics live on between tests), with a play limit on the slot used now.
        static TTimeControl Fresh(int playMinutes = 15, int restMinutes = 5)
        {
            // A new TRestTime(true) replaces the static before InitSGSDKSetting runs. The limits
            // go on whichever slot NowTimeControl returns. A play time of 0 leaves no play timer,
            // as the every-day check further down shows.
            SGTimeData.RestTime = new TRestTime(true);
            SGTimeData.InitSGSDKSetting();
            var tc = SGTimeData.RestTime.NowTimeControl;
            tc.PlayTime = TimeSpan.FromMinutes(playMinutes);
            tc.RestTime = TimeSpan.FromMinutes(restMinutes);
            return tc;
        }

        public override void Dispose()
        {
            base.Dispose();
            SGTimeData.RestTime = new TRestTime(true);
        }

        static void ConfirmMessage() => SGUIBase<SGMessageBox>.Get.GetComponent<SGMessageBoxComponent>().ButtonOk.onClick.Invoke();

        [Fact] // job 8
        public void ParentCenterFromTheGateSwitchesPagesSavesSettingsListsNewsAndCloses()
        {
            using (StartServer())
            {
                Fresh(0);
                Assert.NotNull(SGSingleton<SGUSDKCallback>.Get); // set up at the start: copies the SDK settings
                // Asks the parental gate to open the center; nothing shows until PassGate answers
                // it.
                SGUIBase<UIParentalLock>.Get.Unlock(EParentalLockKind.PlayRest, null);
                PassGate();
                Assert.True(UIUserCenter.Visible);
                var uc = UIUserCenter.Get;
                var c = uc.GetComponent<UIUserCenterComponent>();
                var p = uc.GetComponentInChildren<UIUserCenterComponentProtected>(true);
                Assert.True(c.PanelProtected.activeSelf);
                Assert.Equal(SGTextConst.S(1116), p.SliderPlayTime.TextTime[0].text);
                Assert.Equal(string.Format(SGTextConst.S(1110), 15), p.SliderPlayTime.TextTime[1].text);
                Assert.Equal(string.Format(SGTextConst.S(1111), 1), p.SliderRestTime.TextTime[4].text);

                // per day: today's toggle is picked; switching time control on limits today's slot only
                p.TogglePeroid.isOn = true;
                Assert.True(p.TogglePerDay[TodaySlot - 1].isOn && p.TogglePerDay[0].interactable);
                p.ToggleTimeControl.isOn = true;
                // With the rest slider at 2, today's slot is saved with 15 minutes of play and 15
                // of rest as tick strings, and IsEveryDay goes to 0. Slot 0 keeps zero play time,
                // so only today changed.
                p.SliderRestTime.GetComponent<UnityEngine.UI.Slider>().value = 2;
                Assert.Equal(0, PlayerPrefs.GetInt("RestTime_IsEveryDay"));
                Assert.Equal(TimeSpan.FromMinutes(15).Ticks.ToString(), Saved("TC" + TodaySlot + "_PlayTime"));
                Assert.Equal(TimeSpan.FromMinutes(15).Ticks.ToString(), Saved("TC" + TodaySlot + "_RestTime"));
                Assert.Equal(TimeSpan.Zero, SGTimeData.RestTime.TimeControl[0].PlayTime);

                // Page toggles by index: 1 is the account page, 4 about, 3 help and 2 news.
                // Choosing page 1 hides the protected panel.
                c.PageToggles[1].isOn = true;
                var account = uc.GetComponentInChildren<UIUserCenterComponentAccount>();
                Assert.False(c.PanelProtected.activeSelf);
                Assert.Equal(380f, account.PannelAccount.ImageBG.sizeDelta.y);
                c.PageToggles[4].isOn = true;
                Assert.Equal(SGTextConst.S(1802) + Application.version, uc.GetComponentInChildren<UIUserCenterComponentAboutUs>().TextVersion.text);
                c.PageToggles[3].isOn = true;
                var help = uc.GetComponentInChildren<UIUserCenterComponentHelp>();
                help.ToggleHelp[1].isOn = true;
                Assert.True(help.TextHelp[1].gameObject.activeSelf && !help.TextHelp[0].gameObject.activeSelf);

                c.PageToggles[2].isOn = true;
                var news = uc.GetComponentInChildren<UIUserCenterComponentNews>();
                UINewsComponent[] Items() => news.NewsAnchor.GetComponentsInChildren<UINewsComponent>();
                // The news comes from the server, so the wait polls until both items exist. One
                // more 0.1 second tick runs before positions are measured.
                Assert.True(RunUntil(() => Items().Length == 2));
                Player.Tick(0.1f);
                var first = Items()[0];
                float Gap() => first.transform.localPosition.y - Items()[1].transform.localPosition.y;
                Assert.Equal(first.News.Title, first.Title.text);
                Assert.Equal(90f, Gap());
                // Opening the first item and loading its image pushes the second item down by 400,
                // so the gap grows from 90 to 490.
                first.ToggleContent.isOn = true;
                Assert.True(RunUntil(() => first.EventImage.MainImage.sprite != null));
                Assert.Equal(490f, Gap());

                // Back alone leaves the center open until the message box is confirmed. After it
                // closes, the limit on today's slot has an onPlayTimeEnd invoke pending.
                c.ButtonBack.onClick.Invoke();
                Assert.True(UIUserCenter.Visible);
                ConfirmMessage();
                Assert.False(UIUserCenter.Visible);
                Assert.True(Timer.IsInvoking("onPlayTimeEnd"));
            }
        }

        [Fact] // job 9
        public void PlayTimeEndLocksWithACountdownAndTheGateOpensTheCenterOrUnlocks()
        {
            Fresh(60);
            Timer.SetRestTimer();
            Assert.True(Timer.IsInvoking("onPlayTimeEnd"));
            Timer.StopAllTimer();
            var tc = Fresh();
            // With half a second left, the lock is hidden at once and shown after 0.6 seconds. Its
            // countdown starts from the 5 minute rest, as 04:xx or 05:xx.
            tc.RemainPlayTime = TimeSpan.FromSeconds(0.5);
            Timer.SetRestTimer();
            Assert.False(SGRest.Visible);
            Player.Run(0.6f);
            Assert.True(SGRest.Visible);
            var r = SGRest.Get.GetComponent<SGRestComponent>();
            Assert.Matches(@"^0[45]:\d\d$", r.TextCountDown.text);
            Assert.Equal(SGTextConst.S(1113), r.TextUnlock.text);
            string shown = r.TextCountDown.text;
            // A second of play moves the countdown, and by now the remaining play time is saved as
            // 0.
            Player.Run(1);
            Assert.NotEqual(shown, r.TextCountDown.text);
            Assert.Equal("0", Saved("TC0_RemainPlayTime"));
            Thread.Sleep(600); // the wall clock SGTimer reads reaches the rest window

            // From the lock, the center button goes through the gate and replaces the lock with
            // the center. Confirming the close applies the timers again, and since the rest window
            // is still open, the lock returns.
            r.ButtonUserCenter.onClick.Invoke();
            PassGate();
            Assert.True(UIUserCenter.Visible);
            Assert.False(SGRest.Visible);
            UIUserCenter.Get.OnBack();
            ConfirmMessage();
            Assert.True(SGRest.Visible); // closing the center applies the timers: still resting

            // Unlock also needs the gate. After it the lock goes, the remaining play time is reset
            // to the full play time, and onPlayTimeEnd is scheduled again.
            SGRest.Get.GetComponent<SGRestComponent>().ButtonUnlock.onClick.Invoke();
            Assert.True(SGRest.Visible);
            PassGate();
            Assert.False(SGRest.Visible);
            Assert.Equal(tc.PlayTime, tc.RemainPlayTime);
            Assert.True(Timer.IsInvoking("onPlayTimeEnd"));

            // Quitting saves what is left. Only moments have passed, so it lies between 14 and 15
            // minutes.
            Player.Quit();
            var kept = new TimeSpan(long.Parse(Saved("TC0_RemainPlayTime")));
            Assert.InRange(kept, TimeSpan.FromMinutes(14), tc.PlayTime);
        }

        [Fact]
        public void SleepWindowLocksUntilItsEndMovesToItsNextTimeAndIsCappedAt14Hours()
        {
            var tc = Fresh();
            tc.RemainPlayTime = tc.PlayTime;
            var br = SGTimeData.RestTime.BreakReminder;
            br.SleepingReminder = true;
            // a window that ended an hour ago (00:00 to 07:00 at 15:00): a timer for its next time, no lock
            br.SleepStart = DateTime.Now.AddHours(-2);
            br.SleepEnd = DateTime.Now.AddHours(-1);
            Timer.SetRestTimer();
            Assert.False(SGRest.Visible);
            Assert.True(Timer.IsInvoking("onSleepingTime") && Timer.IsInvoking("onPlayTimeEnd"));
            Timer.StopAllTimer();

            // An hour-long window ending 2.5 seconds from now is already on, so the lock shows a
            // 00:01 or 00:02 countdown and no play timer is set.
            DateTime end = DateTime.Now.AddSeconds(2.5), start = end.AddHours(-1);
            br.SleepStart = start;
            br.SleepEnd = end;
            Timer.SetRestTimer();
            Assert.True(SGRest.Visible);
            Assert.False(Timer.IsInvoking("onPlayTimeEnd")); // the sleep lock comes first
            var r = SGRest.Get.GetComponent<SGRestComponent>();
            Assert.Matches("^00:0[12]$", r.TextCountDown.text);
            Assert.Equal(SGTextConst.S(1115), r.TextUnlock.text);
            string shown = r.TextCountDown.text;
            // the countdown in step with the wall clock: the lock closes at the window's end
            for (int i = 0; i < 100 && SGRest.Visible; i++)
            {
                // Runs at most 100 rounds of 100 ms, about 10 seconds. Each round ticks the player
                // the same 0.1 seconds, and the lock may only be gone once the wall clock has
                // reached end.
                Thread.Sleep(100);
                Player.Tick(0.1f);
                Assert.True(SGRest.Visible || DateTime.Now >= end);
            }
            Assert.NotEqual(shown, r.TextCountDown.text);
            Assert.False(SGRest.Visible);
            // After the window ends it moves forward: same start hour and minute, within the next
            // day, and the end still one hour after. The new end is saved as ticks under
            // BR_SleepEnd, and onSleepingTime is pending for it.
            Assert.Equal(new TimeSpan(start.Hour, start.Minute, 0), br.SleepStart.TimeOfDay);
            Assert.InRange(br.SleepStart, DateTime.Now, DateTime.Now.AddDays(1));
            Assert.Equal(br.SleepStart.AddHours(1), br.SleepEnd);
            Assert.Equal(br.SleepEnd.Ticks.ToString(), Saved("BR_SleepEnd"));
            Assert.True(Timer.IsInvoking("onSleepingTime"));

            // yesterday's window moved to today is on now: the lock, and no play timer under it
            br.SleepStart = DateTime.Now.AddDays(-1).AddHours(-1);
            // A two-hour window that started yesterday an hour before now would be over, but the
            // assert shows it treated as today's, covering now.
            br.SleepEnd = br.SleepStart.AddHours(2);
            Timer.SetRestTimer();
            Assert.True(SGRest.Visible);
            Assert.False(Timer.IsInvoking("onPlayTimeEnd"));

            // an end two days after the start is pulled back to the day after it
            br.SleepStart = DateTime.Now.AddSeconds(-1);
            // With the start a second ago and the end two days and a second later, the countdown
            // reads just under a day and shows hours first, as 23:59:.
            br.SleepEnd = br.SleepStart.AddDays(2).AddSeconds(1);
            Timer.SetRestTimer();
            Assert.StartsWith("23:59:", SGRest.Get.GetComponent<SGRestComponent>().TextCountDown.text);
        }

        [Fact]
        public void BabyAlarmsHintAndMoveToTomorrow()
        {
            Fresh(0);
            var br = SGTimeData.RestTime.BreakReminder;
            br.BabyAlarmReminder = true;
            // one alarm at a time: each one that rings sets the others again from the wall clock
            for (int k = 0; k < 3; k++)
            {
                // Each round sets all three alarms two hours out and only the one under test one
                // minute out, so that one rings first. The field is found by name with
                // Type.GetField, which sees public fields only.
                DateTime soon = DateTime.Now.AddMinutes(1);
                br.BrushTeeth = br.Lunch = br.LunchBreak = soon.AddHours(2);
                var alarm = typeof(TBreakReminder).GetField(new[] { "BrushTeeth", "Lunch", "LunchBreak" }[k]);
                alarm.SetValue(br, soon);
                Timer.SetRestTimer();
                Func<bool> rung = () => SGHint.Visible && SGHint.Get.GetComponent<SGHintComponent>().Hint.text == SGTextConst.S(1215 + k);
                // Up to 70 one-second ticks cover the minute, and the hint must carry text S(1215
                // + k), one per round.
                for (int i = 0; i < 70 && !rung(); i++) Player.Tick(1);
                Assert.True(rung());
                // After ringing, the alarm moves to tomorrow at the same hour and minute with
                // seconds dropped, so 10:31:45 today becomes 10:31:00 tomorrow. BrushTeeth is
                // checked as ticks under BR_BurshTeeth every round.
                Assert.Equal(DateTime.Today.AddDays(1).AddHours(soon.Hour).AddMinutes(soon.Minute), alarm.GetValue(br));
                Assert.Equal(br.BrushTeeth.Ticks.ToString(), Saved("BR_BurshTeeth"));
                for (int i = 0; i < 30 && SGHint.Visible; i++) Player.Tick(1);
            }

            br.BabyAlarmReminder = false;
            Timer.SetRestTimer();
            Assert.False(Timer.IsInvoking("onBrushTeeth") || Timer.IsInvoking("onLunch") || Timer.IsInvoking("onLunchBreak"));
        }

        [Fact]
        public void RemainingPlayTimeIsCarriedOverInTodaysSlot()
        {
            Fresh(0);
            SGTimeData.RestTime.IsEveryday = false;
            var tc = SGTimeData.RestTime.TimeControl[TodaySlot];
            tc.PlayTime = TimeSpan.FromMinutes(15);
            tc.RestTime = TimeSpan.FromMinutes(5);
            tc.RemainPlayTime = TimeSpan.FromMinutes(10);
            Timer.SetRestTimer();
            Assert.True(Timer.IsInvoking("onPlayTimeEnd"));
            // RestStart lands about ten minutes from now, which is the remaining play time, and
            // RestEnd is RestStart plus the five minute rest.
            Assert.InRange(tc.RestStart - DateTime.Now, TimeSpan.FromMinutes(9.9), TimeSpan.FromMinutes(10));
            Assert.Equal(tc.RestStart + tc.RestTime, tc.RestEnd);

            Timer.StopAllTimer();
            Assert.False(Timer.IsInvoking("onPlayTimeEnd"));
            Assert.InRange(new TimeSpan(long.Parse(Saved("TC" + TodaySlot + "_RemainPlayTime"))), TimeSpan.FromMinutes(9.9), TimeSpan.FromMinutes(10));

            // quit and start again: the countdown resumes from what was left
            Player.Quit();
            // A new TRestTime and a player reset make Init read everything back from PlayerPrefs.
            // The per-day mode and the ten minutes survive, and the timer is scheduled again.
            SGTimeData.RestTime = new TRestTime(true);
            Player.Reset();
            Timer.Init();
            Assert.False(SGTimeData.RestTime.IsEveryday);
            Assert.InRange(SGTimeData.RestTime.NowTimeControl.RemainPlayTime, TimeSpan.FromMinutes(9.9), TimeSpan.FromMinutes(10));
            Assert.True(Timer.IsInvoking("onPlayTimeEnd"));

            // every day: slot 0 has no limit, so no timer
            SGTimeData.RestTime.IsEveryday = true;
            Timer.StopAllTimer();
            Timer.SetRestTimer();
            Assert.False(Timer.IsInvoking("onPlayTimeEnd"));

            // quitting while resting leaves no play time
            tc = SGTimeData.RestTime.NowTimeControl;
            // Rest started a minute ago and ends in four, so quitting saves 0 even though three
            // minutes of play were left.
            tc.PlayTime = TimeSpan.FromMinutes(15);
            tc.RemainPlayTime = TimeSpan.FromMinutes(3);
            tc.RestStart = DateTime.Now.AddMinutes(-1);
            tc.RestEnd = DateTime.Now.AddMinutes(4);
            Player.Quit();
            Assert.Equal("0", Saved("TC0_RemainPlayTime"));
        }
    }
}

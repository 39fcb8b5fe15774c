/*
 * Builds the parent center once in InitComponent, wiring every button, toggle, slider and dropdown
 * to a handler, then refreshes the day and the open page in InitData each time it is shown. The
 * screen-time page reads and writes the shared SGTimeData.RestTime through mEditedTime and
 * mReminder. Sliders hold indexes into the minute tables, and dropdowns hold "HH:mm" texts that
 * timeOf parses back. While loadProtected pushes stored values into the controls, mLoading makes
 * every change handler return early, so loading never writes back or re-enters itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    /// <summary>
    /// The parent center: one panel per page (screen time, account, news, help, about us), chosen
    /// by PageToggles in that order. Screen-time edits are saved at once and applied to SGTimer
    /// when the center closes.
    /// </summary>
    public class UIUserCenter : SGUIBase<UIUserCenter>
    {
        //  choices of the play and rest sliders, in minutes; a play time of 0 is no limit
        static readonly int[] PLAY_MINUTES = { 0, 15, 30, 45 };
        /// <summary>
        /// Slider values are indexes into these tables, not minutes; a stored time not in a table
        /// loads as index 0, which is no limit for play and 5 minutes for rest.
        /// </summary>
        static readonly int[] REST_MINUTES = { 5, 10, 15, 30, 60 };

        UIUserCenterComponent mComponent;
        UIUserCenterComponentProtected mProtected;
        UIUserCenterComponentAccount mAccount;
        UIUserCenterComponentNews mNews;
        UIUserCenterComponentHelp mHelp;
        UIUserCenterComponentAboutUs mAboutUs;
        /// <summary>
        /// Ordered like PageToggles, so toggle i shows mPanels[i].
        /// </summary>
        GameObject[] mPanels;
        Slider mPlaySlider;
        Slider mRestSlider;

        //  the day edited in per-day mode, 0 = Monday
        int mDay;
        //  set while the page is filled from SGTimeData, so the controls' events write nothing back
        bool mLoading;

        /// <summary>
        /// Read through on each use, so setting its fields changes the shared SGTimeData entry that
        /// SaveRestTime stores.
        /// </summary>
        TBreakReminder mReminder
        {
            get { return SGTimeData.RestTime.BreakReminder; }
        }

        TTimeControl mEditedTime
        {
            // Index 0 is the everyday setting and the weekdays follow from 1: Monday (mDay 0) is
            // entry 1 and Sunday (mDay 6) is entry 7.
            get { return SGTimeData.RestTime.TimeControl[SGTimeData.RestTime.IsEveryday ? 0 : mDay + 1]; }
        }

        protected override void InitComponent()
        {
            mComponent = GetComponent<UIUserCenterComponent>();
            mProtected = GetComponentInChildren<UIUserCenterComponentProtected>(true);
            mAccount = GetComponentInChildren<UIUserCenterComponentAccount>(true);
            mNews = GetComponentInChildren<UIUserCenterComponentNews>(true);
            mHelp = GetComponentInChildren<UIUserCenterComponentHelp>(true);
            mAboutUs = GetComponentInChildren<UIUserCenterComponentAboutUs>(true);
            mPanels = new GameObject[] { mComponent.PanelProtected, mComponent.PanelAccount, mComponent.PanelNews, mComponent.PanelHelp, mComponent.PanelAboutUs };

            mComponent.ButtonBack.SetCallback(OnBack);
            for (int i = 0; i < mComponent.PageToggles.Length; i++)
            {
                // The for variable is shared by all iterations, so without this copy every toggle
                // would call showPage with PageToggles.Length.
                int page = i;
                // Only the toggle turning on acts, so the one turning off in the same group does
                // not switch the page a second time.
                mComponent.PageToggles[i].SetCallback((isOn) => { if (isOn) showPage(page); });
            }

            initProtected();

            mAccount.ButtonLogout.SetCallback(OnLogout);
            foreach (PageToggle pt in new PageToggle[] { mAccount.TogglePhone, mAccount.ToggleSocial, mAccount.TogglePassword })
            {
                PageToggle toggle = pt;
                // Skips account toggles that the prefab leaves unset.
                if (toggle)
                {
                    toggle.GetComponent<Button>().SetCallback(() => { toggle.OnToggle(); mAccount.OnToggleAccount(); });
                }
            }

            for (int i = 0; i < mHelp.ToggleHelp.Length; i++)
            {
                // TextHelp is paired with ToggleHelp by index and needs at least as many entries.
                Text text = mHelp.TextHelp[i];
                mHelp.ToggleHelp[i].SetCallback((isOn) => text.gameObject.SetActive(isOn));
                // Sets the starting visibility from the toggle's current state.
                text.gameObject.SetActive(mHelp.ToggleHelp[i].isOn);
            }
        }

        protected override void InitData()
        {
            // DayOfWeek counts from Sunday = 0; adding 6 modulo 7 counts from Monday: Sunday 0 →
            // 6, Monday 1 → 0, Saturday 6 → 5.
            mDay = ((int)DateTime.Now.DayOfWeek + 6) % 7;
            loadProtected();
            mAboutUs.TextVersion.text = SGTextConst.S(1802) + SGData.Version;

            // FindIndex gives -1 when no toggle is on, which Max turns into the first page.
            int page = Mathf.Max(0, Array.FindIndex(mComponent.PageToggles, (t) => t.isOn));
            // Setting isOn to a value it already has raises no change, so an already-on toggle
            // shows its page directly; otherwise turning it on lets its callback show the page.
            if (mComponent.PageToggles[page].isOn)
            {
                showPage(page);
            }
            else
            {
                mComponent.PageToggles[page].isOn = true;
            }
        }

        /// <summary>
        /// Closing applies the screen-time settings: the timers are set again from SGTimeData.
        /// </summary>
        protected override void OnHide()
        {
            // Existing timers are stopped first so they do not keep running beside the new ones.
            UISingleton<SGTimer>.Get.StopAllTimer();
            UISingleton<SGTimer>.Get.SetRestTimer();
            base.OnHide();
        }

        public void OnBack()
        {
            SGUIBase<SGMessageBox>.Get.ShowMessage(SGTextConst.S(1006), Close);
        }

        public void OnLogout()
        {
            SGUIBase<SGMessageBox>.Get.ShowMessage(SGTextConst.S(1319), () =>
            {
                // Closing first runs OnHide, which resets the timers before the logout starts.
                Close();
                SGSingleton<SGUSDKCallback>.Get.SGLogout();
            });
        }

        void showPage(int page)
        {
            for (int i = 0; i < mPanels.Length; i++)
            {
                // Exactly one panel stays active; a page outside mPanels would throw on the lookup
                // below.
                mPanels[i].SetActive(i == page);
            }
            if (mPanels[page] == mComponent.PanelAccount)
            {
                ResizeAccountUI();
            }
            else if (mPanels[page] == mComponent.PanelNews)
            {
                mNews.OnToggleNews();
            }
        }

        /// <summary>
        /// Fits the account panel to its open sections and stacks the sections again.
        /// </summary>
        public void ResizeAccountUI()
        {
            // Does nothing while the account panel is hidden; showPage activates it before calling
            // this.
            if (mAccount.gameObject.activeInHierarchy)
            {
                mAccount.PannelAccount.OnResize();
                mAccount.RearrangeAccount.OnRearrange();
            }
        }

        #region News

        /// <summary>
        /// One entry per news item below NewsAnchor, stacked by the news page's rearrange.
        /// </summary>
        public void ShowNews(SGNews news)
        {
            if (news.News == null)
            {
                return;
            }
            List<UINewsComponent> items = new List<UINewsComponent>();
            foreach (TNews data in news.News)
            {
                GameObject go = Instantiate(mNews.NewsItem, mNews.NewsAnchor);
                go.SetActive(true);
                UINewsComponent item = go.GetComponent<UINewsComponent>();
                item.News = data;
                item.Title.text = data.Title;
                item.Kind.text = data.Kind;
                item.Content.text = data.Content;
                // Copied into locals so each entry's callbacks keep that entry's own addresses.
                string imageURL = data.ImageURL;
                item.ImageNews.gameObject.SetActive(!string.IsNullOrEmpty(imageURL));
                string eventURL = data.EventURL;
                item.OpenURL.gameObject.SetActive(!string.IsNullOrEmpty(eventURL));
                item.OpenURL.SetCallback(() => SGSingleton<SGUSDKCallback>.Get.OpenWebView(eventURL));
                item.ToggleContent.SetCallback((isOn) =>
                {
                    item.PageToggleContent.OnToggle();
                    //  the picture is fetched the first time the entry opens
                    if (item.EventImage.gameObject.activeInHierarchy && string.IsNullOrEmpty(item.EventImage.ImageURL))
                    {
                        item.EventImage.Download(imageURL);
                    }
                    // Opening or closing changes the entry's height, so the list is stacked again.
                    mNews.NewsRearrage.OnRearrange();
                });
                items.Add(item);
            }

            PageRearrange rearrange = mNews.NewsRearrage;
            rearrange.Spacing = mNews.Spacing;
            // These arrays are parallel and in news order; the rearrange reads entry i from each.
            rearrange.TopItems = items.ConvertAll((i) => i.gameObject).ToArray();
            rearrange.TitleBars = items.ConvertAll((i) => i.TitleBar).ToArray();
            rearrange.RectBGs = items.ConvertAll((i) => i.RectBG).ToArray();
            rearrange.ImageBGs = items.ConvertAll((i) => i.ImageBG).ToArray();
            rearrange.OnRearrange();
        }

        #endregion

        #region Protected

        void initProtected()
        {
            UIUserCenterComponentProtected p = mProtected;
            mPlaySlider = p.SliderPlayTime.GetComponent<Slider>();
            mRestSlider = p.SliderRestTime.GetComponent<Slider>();
            p.ToggleTimeControl.SetCallback(onTimeControl);
            // Both toggles share a group; only the one turning on changes the mode.
            p.ToggleEveryDay.SetCallback((isOn) => { if (isOn) setEveryDay(true); });
            p.TogglePeroid.SetCallback((isOn) => { if (isOn) setEveryDay(false); });
            for (int i = 0; i < p.TogglePerDay.Length; i++)
            {
                int day = i;
                // loadProtected sets isOn on each day toggle, so without the mLoading check
                // selecting a day during loading would call loadProtected again.
                p.TogglePerDay[i].SetCallback((isOn) => { if (isOn && !mLoading) { mDay = day; loadProtected(); } });
            }

            initSlider(p.SliderPlayTime, PLAY_MINUTES, p.ToggleTimeControl);
            initSlider(p.SliderRestTime, REST_MINUTES, p.ToggleTimeControl);

            p.ToggleSleepingEnable.SetCallback((isOn) => onReminderSwitch(isOn, true));
            p.ToggleBabyAlarmClockEnable.SetCallback((isOn) => onReminderSwitch(isOn, false));
            foreach (Dropdown dd in new Dropdown[] { p.DropdownSleepStart, p.DropdownSleepEnd })
            {
                initDropdown(dd, p.ToggleSleepingEnable);
            }
            foreach (Dropdown dd in new Dropdown[] { p.DropdownBrushTeeth, p.DropdownLunch, p.DropdownLunchBreak })
            {
                initDropdown(dd, p.ToggleBabyAlarmClockEnable);
            }
        }

        //  labels the slider's points and writes the chosen times back; touching it while the
        //  switch is off hints to turn it on
        void initSlider(SGSlider slider, int[] minutes, Toggle onSwitch)
        {
            Slider s = slider.GetComponent<Slider>();
            // Whole numbers keep the value a valid index: play runs 0 to 3, rest 0 to 4.
            s.wholeNumbers = true;
            s.minValue = 0;
            s.maxValue = minutes.Length - 1;
            for (int i = 0; i < slider.TextTime.Length && i < minutes.Length; i++)
            {
                // 0 gets the no-limit text, 15 gets S(1110) with 15, and 60 gets S(1111) with 1,
                // the minutes counted in hours.
                slider.TextTime[i].text = minutes[i] == 0 ? SGTextConst.S(1116)
                    : minutes[i] < 60 ? string.Format(SGTextConst.S(1110), minutes[i]) : string.Format(SGTextConst.S(1111), minutes[i] / 60);
            }
            s.SetCallback((value) => saveTimeControl());
            s.SetPointerUp((data) => hintSwitchOff(onSwitch));
        }

        //  fills a time dropdown with half hours when the prefab gives none
        void initDropdown(Dropdown dd, Toggle onSwitch)
        {
            if (dd.options.Count == 0)
            {
                for (int i = 0; i < 48; i++)
                {
                    // Entry i is i/2 hours and (i%2)·30 minutes: 0 → "00:00", 1 → "00:30", 47 →
                    // "23:30".
                    dd.options.Add(new Dropdown.OptionData(string.Format("{0:00}:{1:00}", i / 2, i % 2 * 30)));
                }
            }
            dd.onValueChanged.AddListener((value) => saveReminders());
            dd.SetTouch((data) => hintSwitchOff(onSwitch));
        }

        void hintSwitchOff(Toggle onSwitch)
        {
            if (!onSwitch.isOn)
            {
                SGUIBase<SGHint>.Get.ShowHint(1128);
            }
        }

        /// <summary>
        /// Shows SGTimeData on the page: the edited day's play and rest time and the reminders.
        /// </summary>
        void loadProtected()
        {
            UIUserCenterComponentProtected p = mProtected;
            // Every control set below raises its handler, and each handler returns while this is
            // true.
            mLoading = true;
            bool everyDay = SGTimeData.RestTime.IsEveryday;
            p.ToggleEveryDay.isOn = everyDay;
            p.TogglePeroid.isOn = !everyDay;
            for (int i = 0; i < p.TogglePerDay.Length; i++)
            {
                p.TogglePerDay[i].isOn = i == mDay;
                p.TogglePerDay[i].interactable = !everyDay;
            }

            TTimeControl tc = mEditedTime;
            // A play time of 0 minutes means no limit, so the switch and both sliders turn off.
            bool limited = tc.PlayTime.TotalMinutes > 0;
            p.ToggleTimeControl.isOn = limited;
            mPlaySlider.value = Mathf.Max(0, Array.IndexOf(PLAY_MINUTES, (int)tc.PlayTime.TotalMinutes));
            mRestSlider.value = Mathf.Max(0, Array.IndexOf(REST_MINUTES, (int)tc.RestTime.TotalMinutes));
            mPlaySlider.interactable = limited;
            mRestSlider.interactable = limited;

            p.ToggleSleepingEnable.isOn = mReminder.SleepingReminder;
            showTime(p.DropdownSleepStart, mReminder.SleepStart, mReminder.SleepingReminder);
            showTime(p.DropdownSleepEnd, mReminder.SleepEnd, mReminder.SleepingReminder);
            p.ToggleBabyAlarmClockEnable.isOn = mReminder.BabyAlarmReminder;
            showTime(p.DropdownBrushTeeth, mReminder.BrushTeeth, mReminder.BabyAlarmReminder);
            showTime(p.DropdownLunch, mReminder.Lunch, mReminder.BabyAlarmReminder);
            showTime(p.DropdownLunchBreak, mReminder.LunchBreak, mReminder.BabyAlarmReminder);
            mLoading = false;
        }

        void showTime(Dropdown dd, DateTime time, bool enabled)
        {
            // Matched by text, so a stored time off the half hour, such as 22:15, finds no option
            // and the dropdown keeps its previous choice.
            int index = dd.options.FindIndex((o) => o.text == time.ToString("HH:mm"));
            if (index >= 0)
            {
                dd.value = index;
            }
            dd.interactable = enabled;
        }

        //  the time of day that the dropdown shows ("HH:mm")
        static TimeSpan timeOf(Dropdown dd)
        {
            // "07:30" parses to 7 h 30 min; options in any other format would make TimeSpan.Parse
            // throw.
            return TimeSpan.Parse(dd.options[dd.value].text);
        }

        void setEveryDay(bool everyDay)
        {
            if (mLoading)
            {
                return;
            }
            SGTimeData.RestTime.IsEveryday = everyDay;
            SGTimeData.SaveRestTime();
            // Reloading shows the entry of the new mode, everyday or the selected day.
            loadProtected();
        }

        //  the switch limits the edited day (the first play choice) or lifts its limit
        void onTimeControl(bool isOn)
        {
            if (mLoading)
            {
                return;
            }
            mPlaySlider.interactable = isOn;
            mRestSlider.interactable = isOn;
            // On moves play to at least index 1 (15 minutes) so the day is limited, and off moves
            // it to 0 (no limit); the slider's change callback then saves it.
            mPlaySlider.value = isOn ? Mathf.Max(1, mPlaySlider.value) : 0;
        }

        //  the edited day's play and rest time from the sliders; its play period starts anew
        void saveTimeControl()
        {
            if (mLoading)
            {
                return;
            }
            TTimeControl tc = mEditedTime;
            tc.PlayTime = TimeSpan.FromMinutes(PLAY_MINUTES[(int)mPlaySlider.value]);
            tc.RestTime = TimeSpan.FromMinutes(REST_MINUTES[(int)mRestSlider.value]);
            // With 30 minutes of play and 10 of rest at 14:00, play ends at 14:30 and rest at
            // 14:40; a play time of 0 makes rest start now.
            restartPlay(tc);
            SGTimeData.SaveRestTime();
        }

        static void restartPlay(TTimeControl tc)
        {
            tc.RemainPlayTime = tc.PlayTime;
            tc.RestStart = DateTime.Now.Add(tc.PlayTime);
            tc.RestEnd = tc.RestStart.Add(tc.RestTime);
        }

        //  the sleeping period (sleeping) or baby alarm (!sleeping) switch
        void onReminderSwitch(bool isOn, bool sleeping)
        {
            if (mLoading)
            {
                return;
            }
            UIUserCenterComponentProtected p = mProtected;
            if (sleeping)
            {
                mReminder.SleepingReminder = isOn;
                // The dropdowns follow the switch, as in loadProtected.
                p.DropdownSleepStart.interactable = p.DropdownSleepEnd.interactable = isOn;
                SGUIBase<SGHint>.Get.ShowHint(isOn ? 1212 : 1211);
            }
            else
            {
                mReminder.BabyAlarmReminder = isOn;
                p.DropdownBrushTeeth.interactable = p.DropdownLunch.interactable = p.DropdownLunchBreak.interactable = isOn;
                SGUIBase<SGHint>.Get.ShowHint(isOn ? 1214 : 1213);
            }
            // The switch is stored together with the current dropdown times.
            saveReminders();
        }

        /// <summary>
        /// The sleeping period runs from its start to the next end after it (the period still
        /// going on, if it began yesterday); the alarms ring today at their times.
        /// </summary>
        void saveReminders()
        {
            if (mLoading)
            {
                return;
            }
            UIUserCenterComponentProtected p = mProtected;
            DateTime start = DateTime.Today.Add(timeOf(p.DropdownSleepStart));
            DateTime end = DateTime.Today.Add(timeOf(p.DropdownSleepEnd));
            // With 21:00 to 07:00, 07:00 is not after 21:00, so the end moves to tomorrow 07:00;
            // equal times give a 24-hour period.
            if (end <= start)
            {
                end = end.AddDays(1);
            }
            // At 03:00, today 07:00 is still ahead, so the period becomes yesterday 21:00 to today
            // 07:00; at 22:00 it stays today 21:00 to tomorrow 07:00.
            if (end.AddDays(-1) > DateTime.Now)
            {
                start = start.AddDays(-1);
                end = end.AddDays(-1);
            }
            mReminder.SleepStart = start;
            mReminder.SleepEnd = end;
            // Alarm times are dated today even when that time has already passed.
            mReminder.BrushTeeth = DateTime.Today.Add(timeOf(p.DropdownBrushTeeth));
            mReminder.Lunch = DateTime.Today.Add(timeOf(p.DropdownLunch));
            mReminder.LunchBreak = DateTime.Today.Add(timeOf(p.DropdownLunchBreak));
            SGTimeData.SaveRestTime();
        }

        #endregion
    }
}

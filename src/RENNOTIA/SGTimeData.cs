/*
 * Loads and saves the screen-time settings held in the static RestTime: each TimeControl slot's
 * spans and rest dates, and the break reminder's flags and times. Flags are stored in PlayerPrefs
 * as ints 1 or 0. Spans and dates are stored as tick counts written as strings and parsed back, so
 * a missing or unreadable value falls back to its default. RestTime holds saved values only after
 * InitSGSDKSetting has run, and SaveRestTime writes every key and then calls PlayerPrefs.Save.
 */
using System;
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// The screen-time settings, kept in PlayerPrefs under the ESGSDKSave keys.
    /// </summary>
    public static class SGTimeData
    {
        public static TRestTime RestTime = new TRestTime(true);

        /// <summary>
        /// Loads every setting; a missing key gets its default: no play limit, sleep 21:00-07:00
        /// off, alarms 20:30 / 12:00 / 13:00 off.
        /// </summary>
        public static void InitSGSDKSetting()
        {
            // Default dates are built from today's midnight, so they move with the day this runs
            // on; the sleep end, at 7:00 the next day, stays after the 21:00 start.
            DateTime today = DateTime.Today;
            RestTime.IsEveryday = getBool(ESGSDKSave.RestTime_IsEveryDay, true);
            for (int i = 0; i < RestTime.TimeControl.Length; i++)
            {
                TTimeControl tc = RestTime.TimeControl[i];
                tc.PlayTime = getSpan(slotKey(i, 0));
                tc.RestTime = getSpan(slotKey(i, 1));
                tc.RemainPlayTime = getSpan(slotKey(i, 2));
                // A missing rest start or end becomes DateTime.MinValue, and a missing span
                // becomes zero.
                tc.RestStart = getDate(slotKey(i, 3), DateTime.MinValue);
                tc.RestEnd = getDate(slotKey(i, 4), DateTime.MinValue);
            }

            TBreakReminder br = RestTime.BreakReminder;
            br.SleepingReminder = getBool(ESGSDKSave.RestTime_BR_SleepingReminder, false);
            br.BabyAlarmReminder = getBool(ESGSDKSave.RestTime_BR_BabyAlarmReminder, false);
            br.SleepStart = getDate(ESGSDKSave.RestTime_BR_SleepStart, today.AddHours(21));
            br.SleepEnd = getDate(ESGSDKSave.RestTime_BR_SleepEnd, today.AddDays(1).AddHours(7));
            br.BrushTeeth = getDate(ESGSDKSave.RestTime_BR_BurshTeeth, today.AddHours(20.5));
            br.Lunch = getDate(ESGSDKSave.RestTime_BR_Lunch, today.AddHours(12));
            br.LunchBreak = getDate(ESGSDKSave.RestTime_BR_LunchBreak, today.AddHours(13));
        }

        public static void SaveRestTime()
        {
            PlayerPrefs.SetInt(ESGSDKSave.RestTime_IsEveryDay.ToString(), RestTime.IsEveryday ? 1 : 0);
            for (int i = 0; i < RestTime.TimeControl.Length; i++)
            {
                TTimeControl tc = RestTime.TimeControl[i];
                setTicks(slotKey(i, 0), tc.PlayTime.Ticks);
                setTicks(slotKey(i, 1), tc.RestTime.Ticks);
                setTicks(slotKey(i, 2), tc.RemainPlayTime.Ticks);
                setTicks(slotKey(i, 3), tc.RestStart.Ticks);
                setTicks(slotKey(i, 4), tc.RestEnd.Ticks);
            }

            TBreakReminder br = RestTime.BreakReminder;
            PlayerPrefs.SetInt(ESGSDKSave.RestTime_BR_SleepingReminder.ToString(), br.SleepingReminder ? 1 : 0);
            PlayerPrefs.SetInt(ESGSDKSave.RestTime_BR_BabyAlarmReminder.ToString(), br.BabyAlarmReminder ? 1 : 0);
            setTicks(ESGSDKSave.RestTime_BR_SleepStart, br.SleepStart.Ticks);
            setTicks(ESGSDKSave.RestTime_BR_SleepEnd, br.SleepEnd.Ticks);
            setTicks(ESGSDKSave.RestTime_BR_BurshTeeth, br.BrushTeeth.Ticks);
            setTicks(ESGSDKSave.RestTime_BR_Lunch, br.Lunch.Ticks);
            setTicks(ESGSDKSave.RestTime_BR_LunchBreak, br.LunchBreak.Ticks);
            PlayerPrefs.Save();
        }

        //  field n (0..4) of slot i: the slots' five keys follow each other
        static ESGSDKSave slotKey(int slot, int field)
        {
            // The field and five times the slot are added to the enum value: slot 1, field 2 gives
            // RestTime_TC0_PlayTime + 7. The enum must therefore list five keys per slot, in the
            // order PlayTime, RestTime, RemainPlayTime, RestStart, RestEnd.
            return ESGSDKSave.RestTime_TC0_PlayTime + slot * 5 + field;
        }

        static bool getBool(ESGSDKSave key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key.ToString(), defaultValue ? 1 : 0) != 0;
        }

        static long getTicks(ESGSDKSave key, long defaultValue)
        {
            long ticks;
            // A key never written, or text that does not parse as a number, gives defaultValue.
            return long.TryParse(PlayerPrefs.GetString(key.ToString(), string.Empty), out ticks) ? ticks : defaultValue;
        }

        static TimeSpan getSpan(ESGSDKSave key)
        {
            return new TimeSpan(getTicks(key, 0));
        }

        static DateTime getDate(ESGSDKSave key, DateTime defaultValue)
        {
            // Ticks outside DateTime's range make the constructor throw
            // ArgumentOutOfRangeException.
            return new DateTime(getTicks(key, defaultValue.Ticks));
        }

        static void setTicks(ESGSDKSave key, long ticks)
        {
            // Ticks are stored as text because PlayerPrefs has no setter for 64-bit integers.
            PlayerPrefs.SetString(key.ToString(), ticks.ToString());
        }
    }
}

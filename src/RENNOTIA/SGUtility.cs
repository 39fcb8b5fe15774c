/*
 * Holds plain data for play-time limits and rest reminders: TRestTime bundles one TTimeControl per
 * schedule slot with a TBreakReminder, and its NowTimeControl property picks the slot for today.
 * Which slot is used depends on IsEveryday and the local DateTime.Now at the moment of each read
 * or write.
 */
using System;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;


namespace RENNOTIA
{
    #region class

	public class TRestTime
	{
		public bool IsEveryday = true;
		/// <summary>
		/// Eight slots: index 0 serves the every-day schedule, 1 to 7 serve Monday to Sunday; the
		/// constructor fills every slot so none is null.
		/// </summary>
		public TTimeControl[] TimeControl = new TTimeControl[8];

		public TBreakReminder BreakReminder = new TBreakReminder();

		public TRestTime(bool flag)
		{
            for (int i = 0; i < TimeControl.Length; i++)
            {
				TimeControl[i] = new TTimeControl();
            }
		}
		// get set time control data by day
		public TTimeControl NowTimeControl
		{
			get
			{
				// When IsEveryday is true, reads and writes both go to slot 0 whatever the
				// weekday.
				if (IsEveryday)
				{
					return TimeControl[0];
				}
				else
				{
					switch (DateTime.Now.DayOfWeek)
					{
						case DayOfWeek.Monday:
							return TimeControl[1];
						case DayOfWeek.Tuesday:
							return TimeControl[2];
						case DayOfWeek.Wednesday:
							return TimeControl[3];
						case DayOfWeek.Thursday:
							return TimeControl[4];
						case DayOfWeek.Friday:
							return TimeControl[5];
						case DayOfWeek.Saturday:
							return TimeControl[6];
						// Only Sunday reaches default, so slot 7 is Sunday, matching the setter's
						// explicit Sunday case.
						default:
							return TimeControl[7];
					}
				}
			}
			set
			{
				if (IsEveryday)
				{
					TimeControl[0] = value;
				}
				else
				{
					switch (DateTime.Now.DayOfWeek)
					{
						case DayOfWeek.Monday:
							TimeControl[1] = value;
							break;
						case DayOfWeek.Tuesday:
							TimeControl[2] = value;
							break;
						case DayOfWeek.Wednesday:
							TimeControl[3] = value;
							break;
						case DayOfWeek.Thursday:
							TimeControl[4] = value;
							break;
						case DayOfWeek.Friday:
							TimeControl[5] = value;
							break;
						case DayOfWeek.Saturday:
							TimeControl[6] = value;
							break;
						case DayOfWeek.Sunday:
							TimeControl[7] = value;
							break;
					}
				}
			}
		}
	}
	#endregion
	public class TTimeControl
	{
		public TimeSpan PlayTime;
		public TimeSpan RestTime;
		public TimeSpan RemainPlayTime;
		public DateTime RestStart;
		public DateTime RestEnd;

		public TTimeControl()
		{
		}
	}

	public class TBreakReminder
	{
		/// <summary>
		/// nighttime rest.
		/// </summary>
		public bool SleepingReminder;

		/// <summary>
		/// babyalarm rest.
		/// </summary>
		public bool BabyAlarmReminder;

		public DateTime SleepStart;
		public DateTime SleepEnd;
		public DateTime BrushTeeth;
		public DateTime Lunch;
		public DateTime LunchBreak;
	}
}

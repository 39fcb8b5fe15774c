/*
 * Holds Inspector-assigned references for the time-control page: toggles for the schedule mode and
 * each weekday, play and rest sliders, and dropdowns for sleep and alarm times.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace RENNOTIA
{
	public class UIUserCenterComponentProtected : MonoBehaviour
	{
		public Toggle ToggleTimeControl;
		public Toggle ToggleEveryDay;
		public Toggle TogglePeroid;
		public Toggle[] TogglePerDay;
		public SGSlider SliderPlayTime;
		public SGSlider SliderRestTime; 
		public Toggle ToggleSleepingEnable;
		public Dropdown DropdownSleepStart;
		public Dropdown DropdownSleepEnd;
		public Toggle ToggleBabyAlarmClockEnable;
		public Dropdown DropdownBrushTeeth;
		public Dropdown DropdownLunch;
		public Dropdown DropdownLunchBreak;
	}
}

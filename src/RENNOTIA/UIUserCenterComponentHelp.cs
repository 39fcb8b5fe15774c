/*
 * Holds Inspector-assigned references for the help page's problem toggles, their labels, two input
 * fields and a submit button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace RENNOTIA
{
	public class UIUserCenterComponentHelp : MonoBehaviour
	{
		public Toggle[] ToggleHelp;
		public Text[] TextHelp;
		public InputField InputContent;
		public InputField InputMail;
		public Button ButtonSubmit;
	}
}

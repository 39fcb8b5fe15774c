/*
 * Holds Inspector-assigned references to the user center's back button, its five page panels and
 * its page toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace RENNOTIA
{
	public class UIUserCenterComponent : MonoBehaviour
	{
		public Button ButtonBack;
		public GameObject PanelProtected;
		public GameObject PanelAccount;
		public GameObject PanelNews;
		public GameObject PanelHelp;
		public GameObject PanelAboutUs;
		public Toggle[] PageToggles;
	}
}

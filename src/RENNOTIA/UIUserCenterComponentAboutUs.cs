/*
 * Holds Inspector-assigned references for the about page: two buttons and a version text label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace RENNOTIA
{
	public class UIUserCenterComponentAboutUs : MonoBehaviour
	{
		public Button ButtonFB;
		public Button ButtonWechat;
		public Text TextVersion;
	}
}

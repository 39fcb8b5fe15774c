/*
 * Sends one news request, keyed by SGData.GameKey, the first time OnToggleNews runs while this
 * object is active; mLookupNews blocks every later request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleJSON;

namespace RENNOTIA
{
	public class UIUserCenterComponentNews : MonoBehaviour
	{
		public Transform NewsAnchor;
		public GameObject NewsItem;
		public PageRearrange NewsRearrage;
		public float Spacing;
		bool mLookupNews;

		public void OnToggleNews()
		{
			if (!mLookupNews && gameObject.activeInHierarchy)
			{
				mLookupNews = true;
				SGSingleton<SGNetwork>.Get.SendNews(SGData.GameKey);
			}
		}
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace RENNOTIA
{
	/// <summary>
	/// Caches UI prefabs loaded from Resources/Prefabs by name. It survives scene loads so the
	/// cache persists.
	/// </summary>
	public class SGResourceMgr : UISingleton<SGResourceMgr>
	{
		private const string PREFAB_PATH = "Prefabs/";

		public Dictionary<string, GameObject> DUIPrefab = new Dictionary<string, GameObject>();
		Coroutine mTempCoroutine;

        private void Awake()
        {
			DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// A cached name runs the callback right away, in the same call. An uncached name loads
        /// asynchronously and runs the callback later.
        /// </summary>
        public void LoadUI(string name, System.Action callback)
		{
			if (!DUIPrefab.ContainsKey(name))
			{
				// A second LoadUI for the same name before the first one finishes starts another
				// coroutine, which stores the same prefab again and runs its own callback. Only
				// the latest coroutine is tracked for StopLoadUI.
				mTempCoroutine = StartCoroutine (asyncLoadUI (name, callback));
			}
			else if(callback!=null)
			{
				callback();
			}
		}
		public void StopLoadUI()
		{
			if (mTempCoroutine != null)
			{
				StopCoroutine (mTempCoroutine);
			}
		}

		IEnumerator asyncLoadUI(string name, System.Action callback){
			// For example, a name of "UIUserCenter" loads "Prefabs/UIUserCenter".
			ResourceRequest request = Resources.LoadAsync (PREFAB_PATH + name);
			yield return request;
			// A missing asset, or one that is not a GameObject, gets cached as null. Later calls
			// then hit the cache and get no prefab.
			GameObject obj = request.asset as GameObject;
			DUIPrefab[name] = obj;
			if (callback != null) {
				callback ();
			}
		}
	}
}

using UnityEngine;
using SG = RENNOTIA;

public class SGPlatformDisplay : MonoBehaviour {
	[SerializeField] PlatformList platform = PlatformList.None;

	/// <summary>
	/// The object hides itself in Start, so it stays visible for the first frame or so before the
	/// check runs.
	/// </summary>
	void Start () {
		gameObject.SetActive(isActiveByPlatform());
	}
	[System.Serializable]
	enum PlatformList {
		None,
		iOS,
		Android,
		Google,
		SG,
		ChinaVersion,
		NotChinaVersion,
		Huawei,
		WeChat,
		HuaweiFirstLaunch
	}
	/// <summary>
	/// Only Android, RENNOTIA, ChinaVersion/NotChinaVersion (decided by SGData.IsChinaVersion) and
	/// HuaweiFirstLaunch can return true. None, iOS, Google, WeChat and Huawei always hide the
	/// object.
	/// </summary>
	bool isActiveByPlatform(){
		bool result = false;
		switch(platform){
			case PlatformList.iOS:
				break;
			case PlatformList.Android:
				result = true;
				break;
			case PlatformList.Google:
				break;
			case PlatformList.SG:
				result = true;
				break;
			case PlatformList.ChinaVersion:
				if(SG.SGData.IsChinaVersion){
					result = true;
				}
				break;
			case PlatformList.NotChinaVersion:
				if(!SG.SGData.IsChinaVersion){
					result = true;
				}
				break;
			case PlatformList.HuaweiFirstLaunch:
                result = SG.SGU.IsSupport("HUAWEI_FIRST_LAUNCH");
                break;
			case PlatformList.WeChat:
				break;
			default:
				break;
		}
		return result;
	}
}

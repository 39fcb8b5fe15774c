/*
 * Shows the cross-promotion button only when the serialized flag is on; a press opens the
 * promotion when the network is reachable and shows a hint otherwise.
 */
using UnityEngine;
using RENNOTIA;

public class SGPromotion : MonoBehaviour {
    // 是否開啟交叉行銷
    [SerializeField]
    private bool isCrossPromoOpen;

	void Awake () {
        gameObject.SetActive(isCrossPromoOpen);
    }
    public void SGPromotionButton()
    {
        if(RENNOTIA.SGSingleton<RENNOTIA.SGNetwork>.Get.CheckNetwork())
        {
            RENNOTIA.SGSingleton<SGUSDKCallback>.Get.OpenCrosspromotion();
        }
        else
        {
            SGUIBase<SGHint>.Get.ShowHint(9000);
        }
    }
}

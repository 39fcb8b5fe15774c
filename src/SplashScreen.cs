using RENNOTIA;
using UnityEngine;

/// <summary>
/// The splash scene's starter: posts the login log, starts the screen-time timers and the SDK, then
/// moves on to the next scene.
/// </summary>
public class SplashScreen : MonoBehaviour
{
    void Start()
    {
        SGSingleton<SGServer>.Get.SendLog(LogSave.LOGIN);
        UISingleton<SGTimer>.Get.Init();
        SGSingleton<SGUSDKCallback>.Get.SGInit();
        StartCoroutine(SGSingleton<SGUSDKCallback>.Get.NextSecne());
    }
}

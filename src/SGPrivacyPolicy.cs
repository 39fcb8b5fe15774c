using UnityEngine;

/// <summary>
/// Format strings of the pages in StreamingAssets; {0} is "cn" or "en".
/// </summary>
public static class SGPrivacyPolicy
{
    public static string LOCAL_PRIVACY_POLICY
    {
        get { return Application.streamingAssetsPath + "/PrivacyPolicy_{0}.html"; }
    }

    public static string LOCAL_USERSERVICE
    {
        get { return Application.streamingAssetsPath + "/UserService_{0}.html"; }
    }
}

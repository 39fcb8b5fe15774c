using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// Session and build state shared by the SDK layer.
    /// </summary>
    public static class SGData
    {
        public static bool IsLogin;
        public static bool IsInit;
        public static bool IsChinaVersion;
        public static bool IsRelease;
        public static string OpenID = string.Empty;
        public static string SessionID = string.Empty;
        public static string Token = string.Empty;
        public static int KidIndex;
        public static string KidFace = string.Empty;
        public static string KidName = string.Empty;

        public static string Version
        {
            get { return Application.version; }
        }

        /// <summary>
        /// "tw", "cn" or "en" after SGTextConst.Language.
        /// </summary>
        public static string Language
        {
            get
            {
                switch (SGTextConst.Language)
                {
                    case ESGLanguage.TW:
                        return "tw";
                    case ESGLanguage.CN:
                        return "cn";
                    default:
                        return "en";
                }
            }
        }

        /// <summary>
        /// The game key SGUSDKCallback copied from the SGSDKConst asset.
        /// </summary>
        public static string GameKey
        {
            get { return global::SGSDKConst.GameKey ?? string.Empty; }
        }
    }
}

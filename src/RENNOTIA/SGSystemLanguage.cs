/*
 * Maps the device's system language to a short code. Traditional Chinese gives "zh-tw", plain or
 * simplified Chinese gives "zh-cn", and every other language falls back to the initial "en".
 */
using UnityEngine;

namespace RENNOTIA
{
    public class SGSystemLanguage
    {
        private static SystemLanguage GetSystemLanguage()
        {
            return Application.systemLanguage;
        }

        public static string GetSystemLanguageToString()
        {
            string language = "en";
            switch(GetSystemLanguage())
            {
                case SystemLanguage.ChineseTraditional:
                    language = "zh-tw";
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    language = "zh-cn";
                    break;
            }

            return language;
        }
    }
}

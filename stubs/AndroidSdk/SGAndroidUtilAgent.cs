// Stand-in for the device's helper com.valrovo.sgandroidutil.SGAndroidUtilAgent (web view, alert dialog, locale).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.valrovo.sgandroidutil
{
    /// <summary>
    /// The device's web view and dialogs are not rebuilt: URLs and dialogs are remembered and logged, and a test
    /// presses a dialog button with PressDialogButton.
    /// </summary>
    public static class SGAndroidUtilAgent
    {
        public class Dialog
        {
            public string Title, Message;
            public List<string> Buttons = new List<string>();
            public AndroidJavaProxy Listener;
        }

        public static readonly List<string> Urls = new List<string>();
        public static Dialog ShownDialog;

        public static string LastUrl
        {
            get { return Urls.Count > 0 ? Urls[Urls.Count - 1] : null; }
        }

        public static void launchWebView(object activity, string url)
        {
            launchWebView(activity, url, null);
        }

        public static void launchWebView(object activity, string url, string title)
        {
            Urls.Add(url);
            Debug.LogFormat("launchWebView: {0} {1}", url, title);
        }

        public static void showAlertDialog(object activity, string title, string message, string positiveButtonText,
            string negativeButtonText, string neutralButtonText, AndroidJavaProxy listener)
        {
            Dialog dialog = new Dialog { Title = title, Message = message, Listener = listener };
            foreach (string button in new[] { positiveButtonText, negativeButtonText, neutralButtonText })
            {
                if (!string.IsNullOrEmpty(button)) dialog.Buttons.Add(button);
            }
            ShownDialog = dialog;
            Debug.LogFormat("showAlertDialog: {0} / {1} [{2}]", title, message, string.Join(", ", dialog.Buttons));
        }

        /// <summary>Presses a button of the shown dialog: it closes and the listener's onDialogButtonClick gets the text.</summary>
        public static void PressDialogButton(string buttonText)
        {
            Dialog dialog = ShownDialog;
            if (dialog == null || !dialog.Buttons.Contains(buttonText))
            {
                throw new InvalidOperationException("No shown dialog has the button " + buttonText);
            }
            ShownDialog = null;
            if (dialog.Listener != null)
            {
                dialog.Listener.Invoke("onDialogButtonClick", new object[] { buttonText });
            }
        }

        // The game's languages; any other system language reads as English.
        private static readonly Dictionary<SystemLanguage, string[]> sLocales = new Dictionary<SystemLanguage, string[]>
        {
            { SystemLanguage.English, new[] { "en", "US" } },
            { SystemLanguage.Chinese, new[] { "zh", "CN" } },
            { SystemLanguage.ChineseSimplified, new[] { "zh", "CN" } },
            { SystemLanguage.ChineseTraditional, new[] { "zh", "TW" } },
        };

        private static string[] locale()
        {
            string[] l;
            return sLocales.TryGetValue(Application.systemLanguage, out l) ? l : sLocales[SystemLanguage.English];
        }

        public static string getLanguage()
        {
            return locale()[0];
        }

        public static string getCountry()
        {
            return locale()[1];
        }
    }
}

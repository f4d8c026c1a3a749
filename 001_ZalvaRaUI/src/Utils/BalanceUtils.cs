using System;
using System.Reflection;
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Static helpers for the running assembly's version and the localized application title.
    /// </summary>
    class BalanceUtils
    {
        public static string GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string GetApplicationString()
        {
            // Needs Program.MainForm to exist already, since the text is taken in its active
            // language.
            return StringLocalizer.Instance.GetString("ApplicationString1", Program.MainForm.ActiveLanguage);
        }
    }
}

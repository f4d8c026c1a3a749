using System;
using System.IO;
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

        public static string GetExecutingAssemblyDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Build number of the running assembly's version.
        /// </summary>
        public static string BuildVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
        }

        /// <summary>
        /// Configuration the assembly was built in.
        /// </summary>
        public static string BuildVersionKind()
        {
#if DEBUG
            return "Debug";
#else
            return "Release";
#endif
        }

        public static string GetApplicationString()
        {
            // Needs Program.GetBalanceCore() to exist already, since the text is taken in its active
            // language.
            return StringLocalizer.Instance.GetString("ApplicationString1", Program.GetBalanceCore().ActiveLanguage);
        }
    }
}

/*
 * Exposes a few user-scoped values from the generated settings class. Each setter saves the
 * settings right away, so callers need no separate Save call.
 */
using ZalvaRa.Options.Properties;

namespace ZalvaRa.Options
{
	public static class Options
	{
        #region боевые настройки

        public static bool IsFirstRun
        {
            get { return settings.Default.IsFirstRun; }
            set
            {
                settings.Default.IsFirstRun = value;
                settings.Default.Save();
            }
        }

        public static bool IsIndexRebuildNeeded
        {
            get { return settings.Default.IsIndexRebuildNeeded; }
            set
            {
                settings.Default.IsIndexRebuildNeeded = value;
                settings.Default.Save();
            }
        }

        /// <summary>
        /// A read method paired with SetRibbonPage, which saves immediately like the property
        /// setters.
        /// </summary>
        public static int RibbonPage()
        {
            return settings.Default.RibbonPage;
        }

        public static void SetRibbonPage(int page)
        {
            settings.Default.RibbonPage = page;
            settings.Default.Save();
        }

        public static bool IsRibonMinimized
        {
            get { return settings.Default.IsRibbonMinimized; }
            set
            {
                settings.Default.IsRibbonMinimized = value;
                settings.Default.Save();
            }
        }

        #endregion
	}
}

namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Update modes SelfUpdate accepts; each parses as the number InstallUpdatesFromFolder takes
    /// (1: updates from a file, reported only when something was installed; 2: the program's own
    /// update).
    /// </summary>
    static class ApplicationConstants
    {
        public const string UpdaterFileName = "1";
        public const string ApplicationFileName2 = "2";
    }
}

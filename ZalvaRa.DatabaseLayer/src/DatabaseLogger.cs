using System;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    /// <summary>
    /// Forwards database log messages to the host.
    /// </summary>
    public static class DatabaseLogger
    {
        public delegate void LogInfo(String Message);
        public static event LogInfo OnLogInfo;

        internal static void Log(string Message)
        {
            // Throws if no handler is attached to OnLogInfo.
            OnLogInfo(Message);
        }

        /// <summary>
        /// As Log, but says nothing when no handler is attached.
        /// </summary>
        internal static void cLogString(string Message)
        {
            if (OnLogInfo != null)
                OnLogInfo(Message);
        }
    }
}

using System;

namespace DotUpdater
{
    /// <summary>
    /// A check, download or install that could not be done.
    /// </summary>
    public class UpdaterException : Exception
    {
        public UpdaterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

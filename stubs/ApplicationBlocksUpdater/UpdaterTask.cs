// Stand-in for the Microsoft.ApplicationBlocks.Updater types handed out by DotUpdater.Updater:
// only the members that the program calls.
using System;
using System.Collections.Generic;

namespace Microsoft.ApplicationBlocks.Updater
{
    /// <summary>
    /// One update: its version, where its files are downloaded and whether they already are.
    /// </summary>
    public class UpdaterTask
    {
        public string Version { get; set; }
        public bool Downloaded { get; set; }
        public string DownloadFilesBase { get; set; }
        public IList<string> Files { get; set; }
    }

    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(UpdaterTask task)
        {
            Task = task;
        }

        public UpdaterTask Task { get; private set; }
    }

    public class DownloadTaskErrorEventArgs : EventArgs
    {
        public DownloadTaskErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class DownloadTaskProgressEventArgs : EventArgs
    {
        public DownloadTaskProgressEventArgs(long bytesTransferred, long bytesTotal)
        {
            BytesTransferred = bytesTransferred;
            BytesTotal = bytesTotal;
        }

        public long BytesTransferred { get; private set; }
        public long BytesTotal { get; private set; }
    }
}

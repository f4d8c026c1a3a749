/*
 * Checks one web file for a newer copy, downloads it in the background and installs it next to the
 * running program. CheckForUpdates sends a HEAD request and returns an UpdaterTask naming the
 * file, or null when the installed copy is current. BeginDownload then fetches that task's file
 * into DownloadFilesBase on a worker thread and reports through the three events, and Install
 * copies it into the program folder and arranges a restart. The server's Last-Modified time is the
 * only version marker: download and install both stamp the file with it, so after an install the
 * next check finds the dates equal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Updater;

namespace DotUpdater
{
    /// <summary>
    /// Updates the program from one file on a web server. The server copy is newer when its
    /// Last-Modified date is later than the date of the installed file; a downloaded and an
    /// installed copy take the server's date.
    /// </summary>
    public class Updater
    {
        /// <summary>
        /// _uri is parsed again on each request, so an invalid address only fails when a check or a
        /// download runs.
        /// </summary>
        private readonly Logger _logger;
        private readonly string _uri;

        public Updater(Logger logger, string uri)
        {
            _logger = logger;
            _uri = uri;
            // Defaults to the temporary folder; change it before CheckForUpdates, because the task
            // copies it into DownloadFilesBase and the download uses that copy.
            AppDataPath = Path.GetTempPath();
        }

        /// <summary>
        /// Folder the update files are downloaded into.
        /// </summary>
        public string AppDataPath { get; set; }

        /// <summary>
        /// Handlers run on the download thread, so a form has to marshal to its own thread before
        /// it touches controls.
        /// </summary>
        public event EventHandler<TaskEventArgs> OnDownloadCompleted;
        public event EventHandler<DownloadTaskErrorEventArgs> OnDownloadError;
        public event EventHandler<DownloadTaskProgressEventArgs> OnDownloadProgress;

        /// <summary>
        /// Asks the server for the date of its copy. Returns null when the installed copy is as new.
        /// </summary>
        public UpdaterTask CheckForUpdates()
        {
            try
            {
                Uri uri = new Uri(_uri);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                // HEAD returns only headers, so the date and size are read without fetching the
                // file; the timeout is 60 seconds.
                request.Method = "HEAD";
                request.Timeout = 60000;
                DateTime serverDate;
                long length;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Checked explicitly because HttpWebResponse.LastModified yields the current
                    // time when the header is missing, which would make every check look newer.
                    if (response.Headers[HttpResponseHeader.LastModified] == null)
                    {
                        throw new WebException("The server gives no date for " + uri);
                    }
                    serverDate = response.LastModified.ToUniversalTime();
                    // ContentLength is -1 when the server sends no length.
                    length = response.ContentLength;
                }
                // LocalPath leaves out any query string, so the file is named after the last path
                // segment, and the installed copy is looked for under that name in the program
                // folder.
                string fileName = Path.GetFileName(uri.LocalPath);
                string installed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                // Example: a server date of 10:00 UTC and an installed file written at 10:00 UTC
                // or later means no update; a missing installed file always yields a task.
                if (File.Exists(installed) && File.GetLastWriteTimeUtc(installed) >= serverDate)
                {
                    return null;
                }
                FileInfo downloaded = new FileInfo(Path.Combine(AppDataPath, fileName));
                UpdaterTask task = new UpdaterTask();
                task.Version = serverDate.ToLocalTime().ToString("yyyy.MM.dd HH:mm");
                task.DownloadFilesBase = AppDataPath;
                task.Files = new List<string>(new string[] { fileName });
                // A file already in AppDataPath counts as downloaded only when its length matches
                // and it is at least as new as the server copy; with a length of -1 this is never
                // true.
                task.Downloaded = downloaded.Exists && downloaded.Length == length
                    && downloaded.LastWriteTimeUtc >= serverDate;
                return task;
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception of the UpdaterException.
                _logger.LogAndThrowException(new UpdaterException("Update check failed: " + ex.Message, ex));
                return null;
            }
        }

        /// <summary>
        /// Downloads the task's files on a worker thread; progress, completion and errors come as
        /// events from that thread.
        /// </summary>
        public void BeginDownload(UpdaterTask task)
        {
            try
            {
                // The folder is created on the calling thread, so this failure surfaces in the
                // caller before any thread starts.
                Directory.CreateDirectory(task.DownloadFilesBase);
            }
            catch (Exception ex)
            {
                _logger.LogAndThrowException(new UpdaterException("Cannot create " + task.DownloadFilesBase, ex));
            }
            Thread thread = new Thread(delegate () { Download(task); });
            // A background thread does not keep the process alive, so exiting the program stops an
            // unfinished download.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Download(UpdaterTask task)
        {
            try
            {
                string target = Path.Combine(task.DownloadFilesBase, task.Files[0]);
                // Data goes to a .part file and replaces the target only after every byte has
                // arrived, so an interrupted download never leaves a truncated file under the real
                // name.
                string part = target + ".part";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_uri);
                request.Timeout = 60000;
                // ReadWriteTimeout limits each read to 60 seconds, apart from Timeout for getting
                // the response.
                request.ReadWriteTimeout = 60000;
                DateTime serverDate;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(part, FileMode.Create, FileAccess.Write))
                {
                    serverDate = response.LastModified.ToUniversalTime();
                    long total = response.ContentLength;
                    long transferred = 0;
                    byte[] buffer = new byte[65536];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        transferred += read;
                        // total is -1 when the length is unknown, and handlers receive it
                        // unchanged.
                        if (OnDownloadProgress != null)
                        {
                            OnDownloadProgress(this, new DownloadTaskProgressEventArgs(transferred, total));
                        }
                    }
                    // Example: a total of 1000 with 900 transferred fails; a total of -1 skips the
                    // check.
                    if (total >= 0 && transferred != total)
                    {
                        throw new IOException("Received " + transferred + " of " + total + " bytes");
                    }
                }
                // File.Move fails when the destination exists, hence the delete first.
                if (File.Exists(target))
                {
                    File.Delete(target);
                }
                File.Move(part, target);
                // Stamping the server's date lets CheckForUpdates see this file as downloaded and
                // lets Install carry the date to the installed copy.
                File.SetLastWriteTimeUtc(target, serverDate);
                task.Downloaded = true;
            }
            catch (ThreadAbortException)
            {
                // An aborted thread ends without raising any event.
                return;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                if (OnDownloadError != null)
                {
                    OnDownloadError(this, new DownloadTaskErrorEventArgs(new UpdaterException("Download failed: " + ex.Message, ex)));
                }
                return;
            }
            // Reached only after a successful download, since both catch blocks return; Downloaded
            // is already true when handlers see the task.
            if (OnDownloadCompleted != null)
            {
                OnDownloadCompleted(this, new TaskEventArgs(task));
            }
        }

        /// <summary>
        /// Puts the downloaded files in the program's folder (the files they replace are kept with
        /// ".old" added, since a running file can be renamed but not overwritten) and starts the
        /// new program when this one exits.
        /// </summary>
        public void Install(UpdaterTask task)
        {
            string appDir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in task.Files)
            {
                string source = Path.Combine(task.DownloadFilesBase, file);
                string target = Path.Combine(appDir, file);
                // The stale .old file is removed first because File.Move cannot overwrite it.
                if (File.Exists(target + ".old"))
                {
                    File.Delete(target + ".old");
                }
                if (File.Exists(target))
                {
                    File.Move(target, target + ".old");
                }
                // Copying rather than moving keeps the download in place; the target name is free
                // here because the old file was renamed.
                File.Copy(source, target);
                // Carrying the server date over makes the next CheckForUpdates find the dates
                // equal and return null.
                File.SetLastWriteTimeUtc(target, File.GetLastWriteTimeUtc(source));
            }
            // The first file is taken as the program to start.
            string program = Path.Combine(appDir, task.Files[0]);
            // The handler runs when Application exits, so the new program starts only once this
            // one shuts down; the caller still has to end the application.
            Application.ApplicationExit += delegate { Process.Start(program); };
        }
    }
}

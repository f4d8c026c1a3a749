/*
 * Drives the online update for the main form. An updater is built lazily from the configured URI,
 * and updates are checked on a background thread. The user is asked whether to download, and when
 * the download completes the code offers to install and then closes the form. Updater events
 * arrive off the UI thread and are posted to the form with BeginInvoke, each dropped first if the
 * form is closing or has no handle yet. The flags m_isDownloading and m_checkingForUpdate stop a
 * new check from overlapping a running one. Status texts come from StringLocalizer in the active
 * language.
 */
using System;
using ZalvaRa.UI.Forms;
using ZalvaRa.Options;
using System.IO;
using Microsoft.ApplicationBlocks.Updater;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Reflection;
using ZalvaRa.CommonUI.Localization;
using System.Threading;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.SevenZipWrapper;

namespace ZalvaRa.UI.Utils
{
    class UpdaterWrapper
    {
        /// <summary>
        /// Sends the updater's warnings and errors to the application log as well as to the base
        /// logger behaviour.
        /// </summary>
        private sealed class MyUpdaterLogger : DotUpdater.Logger
        {
            public MyUpdaterLogger(): base()
            {
            }

            public override void LogWarning(string message)
            {
                Logger.Warning(message);
                base.LogWarning(message);
            }

            public override void LogException(Exception ex)
            {
                Logger.Error(ex);
                base.LogException(ex);
            }

            public override void LogAndThrowException(Exception ex)
            {
                Logger.Error(ex);
                // Logs before the base call, so the error is recorded whatever the base method
                // then does.
                base.LogAndThrowException(ex);
            }
        }
        
        /// <summary>
        /// Null until the first GetUpdater call.
        /// </summary>
        private DotUpdater.Updater m_updater;
        private MainRibbonForm m_form = null;
        /// <summary>
        /// Set once by FormClosing and never reset. From then on every callback returns without
        /// touching the form.
        /// </summary>
        private bool m_formIsClosed = false;
        private bool m_isDownloading = false;
        /// <summary>
        /// Holds the downloaded task from completion until it is installed; it stays set if the
        /// user declines.
        /// </summary>
        private UpdaterTask m_uploadingTask = null;
        private bool m_checkingForUpdate = false;

        public UpdaterWrapper(MainRibbonForm form)
        {
            m_form = form;
            // Subscribing here lets every later callback see that the form is closing.
            m_form.FormClosing += new FormClosingEventHandler(m_form_FormClosing);
        }

        void m_form_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.m_formIsClosed = true;
        }

        private DotUpdater.Updater GetUpdater()
        {
            if (m_updater == null)
            {
                string updateUri = CommonOptions.OnlineUpdateBinaryUri;
                // A URI ending in "upd" gets "/" added, so the executable URI becomes
                // ".../upd/ZalvaRa.exe".
                if (!updateUri.EndsWith(@"/"))
                    updateUri += @"/";
                m_updater = new DotUpdater.Updater(new MyUpdaterLogger(),    
                                                    updateUri + @"ZalvaRa.exe");
                m_updater.AppDataPath = Path.Combine(FileUtility.BalanceLongTemporaryFolder, 
                    @"update");
                // Handlers are attached only once, because this block runs only while m_updater is
                // null.
                m_updater.OnDownloadCompleted += new EventHandler<TaskEventArgs>(m_updater_OnDownloadCompleted);
                m_updater.OnDownloadError += new EventHandler<DownloadTaskErrorEventArgs>(m_updater_OnDownloadError);
                m_updater.OnDownloadProgress += new EventHandler<DownloadTaskProgressEventArgs>(m_updater_OnDownloadProgress);
            }
            return m_updater;
        }

        delegate void BeginInvokeCallback(DownloadTaskProgressEventArgs progress);
        void m_updater_OnDownloadProgress(object sender, DownloadTaskProgressEventArgs e)
        {
            if (m_formIsClosed)
                return;
            if (!m_form.IsHandleCreated)
                return;
            // BeginInvoke posts the call to the UI thread without waiting, so the download thread
            // is not blocked.
            m_form.BeginInvoke(new BeginInvokeCallback(m_updater_ProgressInvoke), e);
        }

        void m_updater_ProgressInvoke(DownloadTaskProgressEventArgs progress)
        {
            string message = StringLocalizer.Instance.GetString("UpdaterDownloading1", Program.GetBalanceCore().ActiveLanguage);
            // Multiplying by 1.00 forces floating-point division: 250 of 1000 bytes gives 0.25.
            // With BytesTotal 0 the result is NaN or infinity rather than an exception.
            m_form.Gui_SetUpdateProgress(true, message, 1.00*progress.BytesTransferred/progress.BytesTotal);
            m_form.Gui_SetUpdateStatus(false, string.Empty);
        }

        delegate void UpdaterTaskBeginInvoke(UpdaterTask task);
        void m_updater_OnDownloadCompleted(object sender, TaskEventArgs e)
        {
            if (m_formIsClosed)
                return;
            if (!m_form.IsHandleCreated)
                return;
            // The task is wrapped in object[] so it arrives as the callback's single argument.
            m_form.BeginInvoke(new UpdaterTaskBeginInvoke(m_updater_CompletedInvoke), new object[] { e.Task });
        }

        /// <summary>
        /// Runs on the UI thread, either through the completion event or directly from
        /// CheckForUpdateFinished for an update downloaded earlier.
        /// </summary>
        void m_updater_CompletedInvoke(UpdaterTask task)
        {
            Logger.Info("Update downloaded");
            string messageStatus = StringLocalizer.Instance.GetString("UpdaterStatus3", Program.GetBalanceCore().ActiveLanguage);
            m_form.Gui_SetUpdateStatus(true, string.Format(messageStatus, task.Version));
            m_form.Gui_SetUpdateProgress(false, string.Empty, 100);
            // Clearing the flag here lets later checks run again.
            m_isDownloading = false;
            m_uploadingTask = task;
            string message = StringLocalizer.Instance.GetString("UpdaterMessage3", Program.GetBalanceCore().ActiveLanguage);
            if (XtraMessageBox.Show(message,
                @"Обновление", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Logger.Info("Installing update...");
                // Install runs before the form closes, and the task is then cleared.
                GetUpdater().Install(task);
                m_uploadingTask = null;
                m_form.Close();
            }
            else
            {
                // Обновление даты файла после отказа пользователя от установки
                string file = Path.Combine(task.DownloadFilesBase, task.Files[0]);
                File.SetLastWriteTime(file, DateTime.Now);
            }
        }

        void m_updater_OnDownloadError(object sender, DownloadTaskErrorEventArgs e)
        {
            if (m_formIsClosed)
                return;
            if (!m_form.IsHandleCreated)
                return;
            m_form.BeginInvoke(new PerformErrorDelegate(m_updater_ErrorInvoke), new object[] { e });
        }

        void m_updater_ErrorInvoke(DownloadTaskErrorEventArgs e)
        {
            Logger.Error(e.Exception, @"Error caught while downloading");

            string messageError = StringLocalizer.Instance.GetString("UpdaterError2", Program.GetBalanceCore().ActiveLanguage);
            PerformError(messageError);
            // Cleared after the error is shown, so a new check can start.
            m_isDownloading = false;
        }

        public void CheckForUpdate()
        {
            // An expired trial subscription gets no update check at all.
            if (SecurityKey.TrialSubscription && SecurityKey.IsExpired())
                return;
            // The public path always runs non-silently.
            CheckForUpdateInternal(false);
        }

        /// <summary>
        /// Sets the status on the calling thread, so it must be called on the form's thread. The
        /// worker receives the flag boxed as its state.
        /// </summary>
        private void CheckForUpdateInternal(bool autoUpdateProgress)
        {
            string message = StringLocalizer.Instance.GetString("UpdaterStatus1", Program.GetBalanceCore().ActiveLanguage);
            m_form.Gui_SetUpdateStatus(true, message);
            m_form.Gui_SetUpdateProgress(false, string.Empty, 100);
            ParameterizedThreadStart thr = new ParameterizedThreadStart(CheckForUpdateThreadProcedure);
            new Thread(thr).Start(autoUpdateProgress);
        }

        private void CheckForUpdateThreadProcedure(object state)
        {
            if (m_isDownloading)
                return;
            if (m_checkingForUpdate)
                return;
            if (m_formIsClosed)
                return;
            if (!m_form.IsHandleCreated)
                return;
            // Any state that is not a bool counts as not silent.
            bool silent = (state is bool) ? (bool)state : false;
            try
            {
                UpdaterTask update;
                try
                {
                    m_checkingForUpdate = true;
                    update = this.GetUpdater().CheckForUpdates();
                    // In silent mode, an update that is found but not yet downloaded ends the
                    // check with no UI.
                    if (silent && !update.Downloaded)
                        return;
                    if (m_formIsClosed)
                        return;
                    if (!m_form.IsHandleCreated)
                        return;
                    // The result is handled on the UI thread; null there means no newer version.
                    m_form.BeginInvoke(new UpdaterTaskBeginInvoke(CheckForUpdateFinished), update);
                }
                catch (DotUpdater.UpdaterException)
                {
                    // An updater failure is shown as the generic update error status.
                    if (m_formIsClosed)
                        return;
                    if (!m_form.IsHandleCreated)
                        return;
                    BeginInvokeCallback2 callback = new BeginInvokeCallback2(PerformError);
                    string messageStatus = StringLocalizer.Instance.GetString("UpdaterError2", Program.GetBalanceCore().ActiveLanguage);
                    m_form.BeginInvoke(callback, messageStatus);
                }
                catch (ArgumentException)
                {
                    // An ArgumentException is reported the same way as an updater failure.
                    if (m_formIsClosed)
                        return;
                    if (!m_form.IsHandleCreated)
                        return;
                    BeginInvokeCallback2 callback = new BeginInvokeCallback2(PerformError);
                    string messageStatus = StringLocalizer.Instance.GetString("UpdaterError2", Program.GetBalanceCore().ActiveLanguage);
                    m_form.BeginInvoke(callback, messageStatus);
                }
            }
            finally
            {
                // Cleared on every exit, including early returns and caught exceptions, so the
                // next check is allowed.
                m_checkingForUpdate = false;
            }
        }

        delegate void BeginInvokeCallback2(string status);

        /// <summary>
        /// Hides the progress bar and shows the message. It is reached through BeginInvoke from the
        /// worker and directly on the UI thread.
        /// </summary>
        void PerformError(string message)
        {
            m_form.Gui_SetUpdateProgress(false, string.Empty, 100);
            m_form.Gui_SetUpdateStatus(true, message);
        }

        private delegate void PerformErrorDelegate(DownloadTaskErrorEventArgs args);

        /// <summary>
        /// Three cases: null means the current version is up to date; Downloaded reuses the install
        /// prompt without downloading again; otherwise the user is asked whether to download.
        /// </summary>
        void CheckForUpdateFinished(UpdaterTask update)
        {
            if (update == null)
            {
                string messageActualVersion = StringLocalizer.Instance.GetString("UpdaterStatus2", Program.GetBalanceCore().ActiveLanguage);
                m_form.Gui_SetUpdateProgress(false, string.Empty, 100);
                // Shows the running assembly's own version as the current one.
                m_form.Gui_SetUpdateStatus(true, string.Format(messageActualVersion, Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            }
            else if (update.Downloaded)
            {
                // The handler posts again through BeginInvoke, so the install prompt appears after
                // this method returns.
                m_updater_OnDownloadCompleted(this, new TaskEventArgs(update));
            }
            else
            {
                string messageNewVersion = StringLocalizer.Instance.GetString("UpdaterMessage1", Program.GetBalanceCore().ActiveLanguage);
                if (XtraMessageBox.Show(m_form, string.Format(messageNewVersion, update.Version), @"Обновление", 
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    string messageStatus = StringLocalizer.Instance.GetString("UpdaterStatus4", Program.GetBalanceCore().ActiveLanguage);
                    m_form.Gui_SetUpdateProgress(false, string.Empty, 100);
                    // A declined update is reported with its version appended.
                    m_form.Gui_SetUpdateStatus(true, messageStatus + @" " + update.Version);
                }
                else
                {
                    Logger.Info(@"Begin download of version " + update.Version);
                    try
                    {
                        this.GetUpdater().BeginDownload(update);
                        // Set only after BeginDownload returned without throwing. Progress and
                        // completion then arrive through the updater events.
                        m_isDownloading = true;
                    }
                    catch (DotUpdater.UpdaterException ue)
                    {
                        Logger.Error(ue, @"Download files exception");
                        string messageError = StringLocalizer.Instance.GetString("UpdaterError2", Program.GetBalanceCore().ActiveLanguage);
                        PerformError(messageError);
                        return;
                    }
                    
                    // Shows the progress bar at 0 with the new-version text and version until the
                    // first progress event.
                    m_form.Gui_SetUpdateProgress(false, messageNewVersion + @" " + update.Version, 0);
                    m_form.Gui_SetUpdateStatus(false, string.Empty);
                }

            }
        }

    }
}

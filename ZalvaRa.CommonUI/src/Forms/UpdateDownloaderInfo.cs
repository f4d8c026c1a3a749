/*
 * Shows the live state of the shared online updater in a dialog and lets the user start or stop
 * it. On load the form subscribes to the updater and paints the current state at once, and on
 * closing it unsubscribes again. Each updater event reads the updater's State and dispatches on
 * its concrete type to a handler. Every handler first blanks all fields, then enables the group
 * boxes and fills the fields that state carries. It also records whether the updater counts as
 * running, which decides what the Stop/Resume button does next.
 */
using System;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.OnlineUpdater;
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.CommonUI.Forms
{
	public partial class UpdateDownloaderInfo : DevExpress.XtraEditors.XtraForm
	{
        private OnlineUpdater.OnlineUpdater _updater;
        bool _updaterRunning = false;
        /// <summary>
        /// Source of ActiveLanguage for the localized status texts and the button captions.
        /// </summary>
        private BalanceCore m_core;

		public UpdateDownloaderInfo(BalanceCore _core)
        {
            m_core = _core;
			InitializeComponent();
		    // One updater instance is shared, so subscriptions made here must be undone in
		    // FormClosing.
		    _updater = OnlineUpdater.OnlineUpdater.Instance;
		    FormClosing += UpdateDownloaderInfo_FormClosing;
		}

        void UpdateDownloaderInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            _updater.Unsubscribe();
        }

	    private void btnClose_Click(object sender, EventArgs e)
		{
            Close();
		}


        private void UpdateDownloaderInfo_Load(object sender, EventArgs e)
        {
            _updater.Subscribe(this, OnUpdaterEvent, OnUpdaterEvent);
            // Paints the updater's current state now instead of waiting for its next event.
            OnUpdaterEvent(null);
        }



        public void OnUpdaterEvent(object sender)
        {
            FillGuiFromState(_updater.State);
        }

        private void FillGuiFromState(IUpdaterState updaterState)
        {
            // A state that matches none of these types leaves the form exactly as it was.
            if (updaterState is UpdaterStateInit)
                FillGuiFromState(updaterState as UpdaterStateInit);
            else if (updaterState is UpdaterStateDownloadingInfo)
                FillGuiFromState(updaterState as UpdaterStateDownloadingInfo);
            else if (updaterState is UpdaterStateDownloadingUpdate)
                FillGuiFromState(updaterState as UpdaterStateDownloadingUpdate);
            else if (updaterState is UpdaterStateError)
                FillGuiFromState(updaterState as UpdaterStateError);
            else if (updaterState is UpdaterStateFinished)
                FillGuiFromState(updaterState as UpdaterStateFinished);
        }

        private void FillGuiFromState(UpdaterStateInit stateInit)
        {
            // Clearing first stops values from the previous state from staying on screen.
            ClearGui();

            gpCurrentUpdateStatus.Enabled = false;
            gpQueue.Enabled = false;

            tbStatus.EditValue = StringLocalizer.Instance.GetString("UPDATE_INIT", m_core.ActiveLanguage);
            _updaterRunning = false;
            SetStopResumeButton(false);
        }

        private void FillGuiFromState(UpdaterStateError  stateError)
        {
            ClearGui();

            gpCurrentUpdateStatus.Enabled = false; 
            gpQueue.Enabled = false;

            // With no exception the status box stays empty, since ClearGui has already blanked it.
            if (stateError.UpdaterException != null)
            {
                tbStatus.EditValue = StringLocalizer.Instance.GetString("UPDATE_ERROR", m_core.ActiveLanguage);
            }

            _updaterRunning = false;
            SetStopResumeButton(false);
        }

        private void FillGuiFromState(UpdaterStateDownloadingInfo stateDownloadingInfo)
        {
            ClearGui();

            gpCurrentUpdateStatus.Enabled = false;
            gpQueue.Enabled = false;

            tbStatus.EditValue = StringLocalizer.Instance.GetString("CHECKING_UPDATES2", m_core.ActiveLanguage);
            _updaterRunning = true;
            SetStopResumeButton(true);
        }

        private void FillGuiFromState(UpdaterStateDownloadingUpdate stateDonwloadingUpdate)
        {
            ClearGui();

            gpCurrentUpdateStatus.Enabled = true;
            gpQueue.Enabled = true;

            tbStatus.EditValue = StringLocalizer.Instance.GetString("DOWNLOADING_UPDATE", m_core.ActiveLanguage) + " " + stateDonwloadingUpdate.CurrentUpdateName;
            tbFile.EditValue = stateDonwloadingUpdate.CurrentUpdateFile;
            tbSize.EditValue = GetSize(stateDonwloadingUpdate.CurrentUpdateFizeSize);
            // Treats Progress as a fraction of the whole: 0.25 with a Maximum of 100 gives 25.
            barProgress.EditValue = stateDonwloadingUpdate.Progress * barProgress.Properties.Maximum;

            tbReadyQueue.EditValue = stateDonwloadingUpdate.ReadyFiles;
            tbDownloadQueue.EditValue = stateDonwloadingUpdate.FilesToDownload;
            tbAllUpdates.EditValue = stateDonwloadingUpdate.TotalFiles;

            _updaterRunning = true;
            SetStopResumeButton(true);
        }
        
        /// <summary>
        /// Groups digits in threes from the right and appends a byte unit; 1234567 gives "1 234 567
        /// байт".
        /// </summary>
        private static string GetSize(int bytes)
        {
            string result = bytes.ToString();

            if (string.IsNullOrEmpty(result)) return result;

            int count = 0;
            // The walk starts at Length, so after three digits a space goes in at pos and the
            // count restarts. For 123 the loop reaches pos 0 with count 3 and inserts a leading
            // space, which the Trim below removes.
            for (int pos = result.Length; pos >= 0; )
            {
                if (count == 3)
                {
                    result = result.Insert(pos, " ");
                    count = 0;
                }
                else
                {
                    count++;
                    pos--;
                }
            }

            return (result + " байт").Trim();
        }

        private void FillGuiFromState(UpdaterStateFinished stateFinished)
        {
            ClearGui();

            gpCurrentUpdateStatus.Enabled = false; 
            // The queue group stays enabled so the final file counts remain readable.
            gpQueue.Enabled = true;

            tbStatus.EditValue = StringLocalizer.Instance.GetString("UPDATES_ARE_READY", m_core.ActiveLanguage);
            tbReadyQueue.EditValue = stateFinished.ReadyFiles;
            tbDownloadQueue.EditValue = stateFinished.FilesToDownload;
            tbAllUpdates.EditValue = stateFinished.TotalFiles;

            // Marking the updater as stopped makes the next button click start a new check.
            _updaterRunning = false;
            SetStopResumeButton(false);
        }

        private void ClearGui()
        {
            tbStatus.EditValue = "";
            tbReadyQueue.EditValue = "";
            tbSize.EditValue = "";
            tbFile.EditValue = "";
            tbDownloadQueue.EditValue = "";
            tbAllUpdates.EditValue = "";
            barProgress.EditValue = 0d;
        }

        private void SetStopResumeButton(bool stop)
        {
            if(stop)
            {
                // "ru" gets the Russian caption and any other language gets the Ukrainian one.
                btnStopResume.Text = m_core.ActiveLanguage == "ru" ? "Остановить" : "Зупинити";
            }
            else
            {
                btnStopResume.Text = m_core.ActiveLanguage == "ru" ? "Запустить" : "Запустити";
            }
        }

        private void btnStopResume_Click(object sender, EventArgs e)
        {
            // Toggles on the local flag, not on the updater's State, so the flag must be kept in
            // step by the state handlers.
            if (_updaterRunning == false)
            {
                _updater.CheckForUpdates();
                _updaterRunning = true;
            }
            else
            {
                _updater.StopAllTasks();
                _updaterRunning = false;
            }

            // Repaints from the updater's real state, and the handler then resets _updaterRunning
            // to match the state actually reached.
            OnUpdaterEvent(this);
        }

	}
}

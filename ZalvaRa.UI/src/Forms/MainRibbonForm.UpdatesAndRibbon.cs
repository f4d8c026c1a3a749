/*
 * Handles the main window's online and folder updates and its ribbon commands. A startup download
 * check runs a polling worker under a modal AsyncExecutionForm. The form is registered through
 * SetExecutingForm so the worker can write status text to it, and a second registration throws.
 * The outcome is then read back from the OnlineUpdater singleton and reported in a message box.
 * Installing from a folder runs UpdateFormatter.Update on a worker, marks the window as uploading
 * data while it runs, and clears that mark in the completion handler. Both download commands stop
 * while modificationList holds unsaved artifacts, and close all tabs before starting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalvaRa.DatabaseLayer;
using ZalvaRa.DomainLogic;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.Mailing;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.Options;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Ribbon;
using ZalvaRa.UI.Forms.SearchForms;
using DevExpress.XtraEditors.Repository;
using ZalvaRa.DomainLogic.Queries;
using System.IO;
using Microsoft.Win32;
using ZalvaRa.OnlineUpdater;
using ZalvaRa.DomainLogic.Logging;
using DevExpress.XtraTab;
using System.ComponentModel;
using DevExpress.XtraTabbedMdi;
using ZalvaRa.UI.Utils;
using ZalvaRa.UI.Controls;
using ZalvaRa.DomainLogic.History;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.PelrinorKeys;
using System.Diagnostics;


namespace ZalvaRa.UI.Forms
{
	public partial class MainRibbonForm : DevExpress.XtraBars.Ribbon.RibbonForm, HistoryOriginator, IArtifactView, IMainWindow
	{	
		/// <summary>
		/// Runs the startup download check and reports its outcome. The worker
		/// DownloadUpdateOnApplicationStart polls OnlineUpdater until the updater stops. Afterwards
		/// a GetUpdateResult of 0 shows the success and restart messages, and a nonzero HTTP code
		/// selects an error message.
		/// </summary>
		private void CheckForApplicationUpdate()
		{
			#region Create strings
			string downloadUpdatesCaption = Program.GetBalanceCore().ActiveLanguage == "ru" ?
					Strings._bb_the_need_to_install_updates_should_be_tested : Strings._bb_need_to_install_updates_should_be_checked;
			#endregion
			// The locker is held for the whole modal dialog, so DoUpdateFromFolder, which locks
			// the same object, waits at its start until this check has closed.
			lock (OnlineUpdater.OnlineUpdater.Instance.DoUpdateFromDiskThreadLocker)
			{
				try
				{
					using (AsyncExecutionForm loadingForm = new AsyncExecutionForm(
						downloadUpdatesCaption,
						new AsyncExecutionForm.AsyncExecDeleg(DownloadUpdateOnApplicationStart),
						false,
						false))
					{
						// Set before the form is registered and shown, so the worker, which reads
						// _preInitialized after polling, takes the value-2 branch and shows the
						// download-package texts.
						_preInitialized = 2;
						// Registers the form so the worker can reach it through GetWaitingForm;
						// this throws if another form is already registered.
						SetExecutingForm(loadingForm);
						loadingForm.ShowDialog(this);
					}
				}
				finally 
				{
					// Runs whether the dialog closed normally or threw, so a later
					// SetExecutingForm with a form is not refused.
					SetExecutingForm(null);
				}
			}
			ResetState(); // идёт загрузка обновлений меняем состояние кнопок в главном меню, стек undo/redo и загрузка обновлений обнуляет
			int httpErrorCode = OnlineUpdater.OnlineUpdater.Instance.GetLastHttpErrorCode();
			int updateResult = GetUpdateResult();
			// Example: no HTTP error and three waiting files give 0 and both information boxes; no
			// error and an empty list give 1 with httpErrorCode 0, so neither branch runs and no
			// message appears.
			if (GetUpdateResult() == 0)
			{
				//Files for update loaded successfully
				ShowInformationMessageBox();
				ShowRestartNeededMessage();
			}
			else if (httpErrorCode != 0)
			{
				// Codes 1 and 3 have their own messages; any other nonzero code is shown as a
				// number inside a generic text.
				if (httpErrorCode == 1)
				{
					ShowUnauthorizedMessage();
				}
				else if (httpErrorCode == 3)
				{
					Show403Message();
				}
				else
				{ //for other errors
					ShowDifferentErrorMessage(httpErrorCode);
				}

			}
		}

		private void ShowInformationMessageBox()
		{
			#region Create strings
			// isRussian is true for every language except "en", so a language such as "de" gets
			// the first string.
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string message;
			if (isRussian)
			{
				message = Strings._bb_covers_received_updates_was_successful;
			}
			else
			{
				message = Strings._bb_downloading_updates_is_completed;
			}
			#endregion
			DevExpress.XtraEditors.XtraMessageBox.Show(this, message,
				StringLocalizer.Instance.GetString(Strings.Common, Program.GetBalanceCore().ActiveLanguage),
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void ShowUnauthorizedMessage()
		{
			#region Create strings
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string message;
			if (isRussian)
			{
				message = Strings._bb_service_updates_is_unavailable_contact_developer; //"Доступ к сервису обновлений", "временно недоступен, обратитесь, пожалуйста, к разработчику."
			}
			else
			{
				message = Strings._bb_service_updates_temporarily_unavailable_contact_developer; //"Access to the service upgrades", "temporarily unavailable, please contact the manufacturer."
			}
			#endregion
			DevExpress.XtraEditors.XtraMessageBox.Show(this, message,
				StringLocalizer.Instance.GetString(Strings.Common, Program.GetBalanceCore().ActiveLanguage),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void Show403Message()
		{
			#region Create strings
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string message;
			if (isRussian)
			{
				message = Strings._bb_problem_connect_service_updates +
					Strings._bb_update_will_work_through_a_proxy_server_or_will_ask_provider_to_upgrade;
			}
			else
			{
				message = Strings._bb_problem_connect_service_updates +
					Strings._bb_update_will_work_through_a_proxy_server_or_will_ask_provider_to_upgrade;
			}
			#endregion
			DevExpress.XtraEditors.XtraMessageBox.Show(this, message,
				StringLocalizer.Instance.GetString(Strings.Common, Program.GetBalanceCore().ActiveLanguage),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// The code is placed between prefix and suffix as text: code 500 yields prefix + "500" +
		/// suffix.
		/// </summary>
		private void ShowDifferentErrorMessage(int errorCode)
		{
			#region Create strings
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string errorText;
			if (isRussian)
			{
				errorText = Strings._bb_service_updates_unavailable + errorCode + Strings._bb_get_in_touch_with_developer; //"Update сервис временно недоступен. Сервер вернул ошибку "+errorCode+". Свяжитесь, пожалуйста, с разработчиком."
			}
			else
			{
				errorText = Strings._bb_service_updates_are_temporarily_unavailable + errorCode + Strings._bb_get_in_touch_with_developer;
			}
			#endregion

			DevExpress.XtraEditors.XtraMessageBox.Show(this, errorText,
				StringLocalizer.Instance.GetString(Strings.Common, Program.GetBalanceCore().ActiveLanguage),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#region Update from disk support.

		/// <summary>
		/// Takes _executingFormLocker; SetExecutingForm calls this while already holding that lock,
		/// which works because a C# lock can be re-entered by the same thread.
		/// </summary>
		private bool HasExecutingForm()
		{
			lock (_executingFormLocker)
			{
				return _executingForm != null;
			}
		}

		/// <summary>
		/// Registers form as the one the worker reports to, or clears the registration with null.
		/// Registering while another form is held throws; clearing never throws.
		/// </summary>
		private void SetExecutingForm(AsyncExecutionForm form)
		{
			lock (_executingFormLocker)
			{
				if (HasExecutingForm() && form != null)
				{
					throw new Exception("Another update operation is already running.");
				}
				_executingForm = form;
			}
		}

		/// <summary>
		/// Called from the worker thread; the lock pairs it with SetExecutingForm on the UI thread.
		/// A null return means no form is registered, and the caller then skips its status text.
		/// </summary>
		private AsyncExecutionForm GetWaitingForm()
		{
			lock (_executingFormLocker)
			{
				return _executingForm;
			}
		}

		/// <summary>
		/// 0 when the updater left update files to install and reported no HTTP error; 1 otherwise.
		/// The list is only read, not taken, so SelfUpdate can still install it.
		/// </summary>
		private int GetUpdateResult()
		{
			List<string> files = OnlineUpdater.OnlineUpdater.Instance.GetUpdatesToInstallList(false);
			// A null list and an empty list both give 1, as does any nonzero HTTP code.
			return (OnlineUpdater.OnlineUpdater.Instance.GetLastHttpErrorCode() == 0 && files != null && files.Count > 0) ? 0 : 1;
		}

		private void ShowRestartNeededMessage()
		{
			XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("MSG_REBOOTNEEDED", Program.GetBalanceCore().ActiveLanguage),
				StringLocalizer.Instance.GetString(Strings.Common, Program.GetBalanceCore().ActiveLanguage),
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Closes every open tab (documents, editors, lists) before an update replaces their data.
		/// </summary>
		private void CloseAllForms()
		{
			// MdiChildren returns an array, so closing children inside the loop does not change
			// what is enumerated; a child that cancels its closing stays open.
			foreach (Form child in MdiChildren)
				child.Close();
		}

		/// <summary>
		/// True while an update is being put into the database: closing the window then warns
		/// that data would be lost (handleFormClosing); false when it has finished.
		/// </summary>
		private void SetAllowForCloseFlag(bool uploading)
		{
			formClosingModalOperation = uploading ? ModalOperation.UploadingData : ModalOperation.None;
		}

		// Do the update in different thread
		private void DownloadUpdateOnApplicationStart(object sender, BackgroundWorker backPorter, out object result)
		{
			// Polls OnlineUpdater.UpdateInProgress every 500 ms for at most 5*60*2 = 600 rounds,
			// that is five minutes, and stops at the first round where it reports false. Progress
			// comes from CalculateProgressValue(step) and is reported only when the percent
			// changes.
			bool updateNeeded = true;
			int step = 0;
			int progress = 0;

			// Reports 0 up front so the bar starts empty before the first wait.
			backPorter.ReportProgress(progress); // report initial position
			
			for (int i = 0; (updateNeeded) && (i < 5 * 60 * 2); ++i)
			{
				step = i;
				
				// Sleeping before the check means even an updater that is already idle costs one
				// 500 ms round.
				System.Threading.Thread.Sleep(500);
				
				if (false
					|| (updateNeeded && !OnlineUpdater.OnlineUpdater.Instance.UpdateInProgress())
					)
				{
					updateNeeded = false;
				}
				
				int newProgress = CalculateProgressValue(step);
				if (newProgress != progress)
				{
					progress = newProgress;
					backPorter.ReportProgress(progress);
				}
			}
			// Pads a short run up to step 3. If polling ended at step 0, three more 500 ms sleeps
			// follow (steps 1 to 3, progress going from 0 to 1), so the dialog stays visible for a
			// moment. A run that ended at step 3 or later skips this loop.
			while (++step < 4)
			{
				System.Threading.Thread.Sleep(500);
				int newProgress = CalculateProgressValue(step);
				if (newProgress != progress)
				{
					progress = newProgress;
					backPorter.ReportProgress(progress);
				}
			}

			System.Threading.Thread.Sleep(500);
			// 100 is reported only when polling saw the updater stop; after the five-minute limit
			// updateNeeded is still true and the bar keeps its last value.
			if (updateNeeded == false)
			{ // reporting last progress
				int newValue = 100;
				if (newValue != progress)
				{
					progress = newValue;
					backPorter.ReportProgress(progress);
					System.Threading.Thread.Sleep(500);
				}
			}

			#region Do some checks
			// _preInitialized selects the status text: 1 gives the check-complete texts, 2 the
			// download-package texts. Each text stays 2 s after a clean check and 0.5 s after an
			// HTTP error. With no registered form nothing is shown.
			if (_preInitialized == 1)
			{
				AsyncExecutionForm form = GetWaitingForm();
				if (form != null)
				{
					int lastHttpError = OnlineUpdater.OnlineUpdater.Instance.GetLastHttpErrorCode();
					bool isRussian = Program.GetBalanceCore().ActiveLanguage == "ru";
					int timeout = 2000;
					if (lastHttpError == 0)
					{
						string text = isRussian ? Strings._bb_checks_the_update_sever_is_complete_no_updates_need_to_be_installed : Strings._bb_check_for_updates_server_is_completed_updates_are_not_necessary;
						form.SetMessageText(text);
					}
					else
					{
						string text = isRussian ? Strings._bb_check_update_server_failed_webs_server_responded : Strings._bb_failed_checking_update_server_application_will_use_its_own_service_responce_code;
						form.SetMessageText(text);
						timeout = 500;
					}
					System.Threading.Thread.Sleep(timeout);
				}
			}
			else if (_preInitialized == 2)
			{
				AsyncExecutionForm form = GetWaitingForm();
				if (form != null)
				{
					int lastHttpError = OnlineUpdater.OnlineUpdater.Instance.GetLastHttpErrorCode();
					bool isRussian = Program.GetBalanceCore().ActiveLanguage == "ru";
					int timeout = 2000;
					if (lastHttpError == 0)
					{
						string text = isRussian ? Strings._bb_test_update_the_server_is_complete_need_updates_download_and_put_package_for_update_db : Strings._bb_testing_the_update_server_is_complete_we_need_to_download_update_packages_for_database_update;
						form.SetMessageText(text);
					}
					else
					{
						string text = isRussian ? Strings._bb_check_update_database_failed_web_server_response : Strings._bb_testing_the_update_database_failed_web_server_response;
						form.SetMessageText(text);
						timeout = 500;
					}
					System.Threading.Thread.Sleep(timeout);
				}
			}
			#endregion
			// Nothing is returned through result; CheckForApplicationUpdate reads the outcome from
			// OnlineUpdater instead.
			result = null;
		}
		
		/// <summary>
		/// Maps a 500 ms step to a percent that rises by 1 every two steps and reaches 100 at step
		/// 200, then wraps; the cast truncates. Step 100 gives 50; 203 gives 101, clamped to 100;
		/// 204 gives 102, then 2; 400 gives 200, then 100; 599 gives 299, then 199, then 99. During
		/// a long wait the bar fills about every 100 seconds and restarts.
		/// </summary>
		private int CalculateProgressValue(int progressNumber)
		{
			// progress values is 1...100
			int result = (int)(100.0 * ((double)progressNumber / (300.0 / 1.5)));
			
			while (result > 101)
				result-=100;	// next to do other circles of wait for downloading part of update
			
			if (result > 100)
				result = 100;

			return result;
		}

		#endregion
		/// <summary>
		/// Acts only for the two accepted updateMode values, which are parsed as the install mode
		/// handed to InstallUpdatesFromFolder. The folder and file list come from OnlineUpdater. A
		/// false return, a null folder or a null list stops without installing.
		/// </summary>
		private void SelfUpdate(string updateMode)
		{ 
			if (updateMode != ApplicationConstants.ApplicationFileName2 && updateMode != ApplicationConstants.UpdaterFileName)
				return;
			int mode = int.Parse(updateMode);
			string updatesFolder = null;
			List<string> updateFiles = null;
			if (!OnlineUpdater.OnlineUpdater.Instance.GetUpdatesToInstallDirAndList(out updatesFolder, out updateFiles))
				return;
			if (updatesFolder == null)
				return;
			if (updateFiles == null)
				return;
			InstallUpdatesFromFolder(updatesFolder, updateFiles, mode);
		}

		/// <summary>
		/// Does nothing for an empty folder or an empty file list. Mode 1 reports success only for
		/// a nonzero result, while any other mode also reports the zero result, as an error.
		/// </summary>
		private void InstallUpdatesFromFolder(string updatesFolder, List<string> updateFiles, int mode)
		{
			if (string.IsNullOrEmpty(updatesFolder) || updateFiles == null || updateFiles.Count == 0)
				return;
			AsyncExecutionForm executionForm = new AsyncExecutionForm((string)null,
				new AsyncExecutionForm.AsyncExecDeleg(DoUpdateFromFolder), updatesFolder, updateFiles, false);
			if (mode == 1)
				executionForm.ExecutionCompleeted += new AsyncExecutionForm.AsyncExecCompleetedDeleg(DownloadUpdateFromFileOnCompleted);
			else
				executionForm.ExecutionCompleeted += new AsyncExecutionForm.AsyncExecCompleetedDeleg(DownloadUpdateOnCompleted);
			executionForm.Start();
		}

		/// <summary>
		/// Same test as CheckModifiedArtifacts, but without the warning box.
		/// </summary>
		private bool HasModifiedArtifacts()
		{
			return CheckModifiedArtifacts(false);
		}

		private bool CheckModifiedArtifacts()
		{
			return CheckModifiedArtifacts(true);
		}

		/// <summary>
		/// Any tracked artifact counts as modified. With showWarning the user is told to save
		/// first, and both download commands then return.
		/// </summary>
		private bool CheckModifiedArtifacts(bool showWarning)
		{
			int modifiedCount = GetModifiedArtifactsCount();
			if (_editMode == 2 && modifiedCount == 1)
				modifiedCount = 2;
			bool hasModified = modifiedCount > 0;
			if (hasModified && showWarning)
			{
				XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(Strings._bb_save_changes_before_updating, Program.GetBalanceCore().ActiveLanguage),
					StringLocalizer.Instance.GetString(Strings.Warning, Program.GetBalanceCore().ActiveLanguage),
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return hasModified;
		}
		
		#region Downloading selected update

		/// <summary>
		/// Order matters. Unsaved changes stop it before any dialog, and a trial subscription gets
		/// the limitation dialog instead. Only a confirmed folder choice closes the tabs and starts
		/// phase 1 with that folder and mode 2. Cancelling leaves tabs and options untouched.
		/// </summary>
		private void DownloadSelectedUpdate(object sender, ItemClickEventArgs e)
		{
			if (CheckModifiedArtifacts()) return;

			if (SecurityKey.TrialSubscription)
				TrialSubscriptionLimitationShowDialog();
			else
			{
				string path;
				FolderBrowserDialog folderDlg = new FolderBrowserDialog();
				folderDlg.Description = Program.GetBalanceCore().ActiveLanguage != "ru" ? Strings._bb_select_folder_for_the_update_package : Strings._bb_updates_folder_selection;
				folderDlg.ShowNewFolderButton = false;
				// Opens at the last used update folder; the chosen folder is saved back before the
				// update starts.
				folderDlg.SelectedPath = CommonOptions.UpdateSaveFolder;
				if (folderDlg.ShowDialog(this) == DialogResult.OK)
				{
					string pathtemp = folderDlg.SelectedPath;
					CommonOptions.UpdateSaveFolder = pathtemp;
					path = pathtemp;
				}
				else
					return;

				CloseAllForms();
				CheckForOnlineUpdatesPhase1(path, 2, false);
			}
		}

		private void ConfigurateSMTPButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			using (SMTPSettings frm = new SMTPSettings(true))
			{
				frm.ShowDialog(this);
			}
		}

		private void EMailTextButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			using (EMailTextEditor frm = new EMailTextEditor(EMailTextEditor.Mode.HTMLText))
			{
				frm.ShowDialog(this);
			}
		}
		#endregion Downloading selected update

		/// <summary>
		/// Runs on the worker thread. The close flag is set first so closing the window warns for
		/// the whole install. A missing folder leaves result 0. Otherwise the folder is remembered
		/// in options, and UpdateFormatter.Update's return value becomes the result.
		/// </summary>
		private void DoUpdateFromFolder(object sender, BackgroundWorker backPorter, out object result)
		{
			SetAllowForCloseFlag(true);
			// The lock body only assigns result; its use is to wait while
			// CheckForApplicationUpdate holds the locker around its dialog.
			lock (OnlineUpdater.OnlineUpdater.Instance.DoUpdateFromDiskThreadLocker)
			{
				result = 0;
			}
			AsyncExecutionForm.UpdateExecutionParams updateParams = sender as AsyncExecutionForm.UpdateExecutionParams;
			if (!Directory.Exists(updateParams.GetUpdateFolder()))
			{
				result = 0;
			}
			else
			{
				CommonOptions.UpdateSaveFolder = updateParams.GetUpdateFolder();
				// Progress 1 with the installing text appears before UpdateFormatter sends its own
				// values through ReportUpdateProgress.
				SetProgress(1, StringLocalizer.Instance.GetString(Strings._bb_installing_updates_from_folder, Program.GetBalanceCore().ActiveLanguage));
				result = UpdateFormatter.Update(updateParams.GetUpdateFolder(), updateParams.GetUpdateFiles(),
					new UpdateFormatter.ReportProgressDeleg(ReportUpdateProgress));
			}
		}

		/// <summary>
		/// Called by UpdateFormatter on the worker thread. BeginInvoke queues SetProgress on the UI
		/// thread and returns at once, so the install is not held up by the UI, and queued reports
		/// run in the order sent.
		/// </summary>
		private void ReportUpdateProgress(int progress, string message)
		{
			UpdateFormatter.ReportProgressDeleg progressDelegate = new UpdateFormatter.ReportProgressDeleg(SetProgress);
			BeginInvoke(progressDelegate, new object[] { progress, message });
		}

		// Execution on UI thread.
		private void DownloadUpdateOnCompleted(bool cancelled, Exception error, object result)
		{
			// Clears the close flag before anything else so the window can close normally again.
			// cancelled and error are not read, and result must be the boxed int set by
			// DoUpdateFromFolder.
			SetAllowForCloseFlag(false);
			ResetState(); // идёт загрузка обновлений меняем состояние кнопок в главном меню, стек undo/redo и загрузка обновлений обнуляет
			if ((int)result != 0)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(Strings._bb_update_successfully_downloaded_and_put_to_database, Program.GetBalanceCore().ActiveLanguage),
				StringLocalizer.Instance.GetString(Strings.Common, Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				// 0 means nothing was installed (missing folder or no update applied): an error.
				DevExpress.XtraEditors.XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("UpdateFromFolderFailed", Program.GetBalanceCore().ActiveLanguage),
				StringLocalizer.Instance.GetString("MessageBox_ErrorCaption", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void DownloadUpdateFromFileOnCompleted(bool cancelled, Exception error, object result)
		{
			SetAllowForCloseFlag(false);
			ResetState(); // идёт загрузка обновлений меняем состояние кнопок в главном меню, стек undo/redo и загрузка обновлений обнуляет
			if ((int)result != 0)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(Strings._bb_update_successfully_downloaded_and_put_to_database, Program.GetBalanceCore().ActiveLanguage),
				StringLocalizer.Instance.GetString(Strings.Common, Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		//
		private void UpdateServiceClick(object sender, ItemClickEventArgs e)
		{
			UpdateServiceForm frm = new UpdateServiceForm();
			frm.ShowDialog(this);
		}//UpdateServiceClick

		//
		private void UpdateCompanyClick(object sender, ItemClickEventArgs e)
		{
			// Opens the updates dock panel rather than a dialog.
			ShowOptionsForm(_updatesBar);
		}

		/// <summary>
		/// Brings the given options panel (update settings, search options) into view.
		/// </summary>
		private void ShowOptionsForm(DevExpress.XtraBars.Docking.DockPanel panel)
		{
			// Show makes a hidden panel visible, and Focus then moves input to it.
			panel.Show();
			panel.Focus();
		}

		private void HistoryShowAllClick(object sender, ItemClickEventArgs e)
		{
			ShowOptionsForm(HistoryDoc);
		}

		private void UpdateHistoryClick(object sender, ItemClickEventArgs e)
		{
		}

		private void commonUpdateLinkLabel_OpenLink(object sender, EventArgs e)
		{
			
		}

		private void SearchButtonClick(object sender, ItemClickEventArgs e)
		{
			DoSearch();
		}


		private void DoSearch()
		{
			// The results panel is shown only when it is not already focused. The queries are
			// saved into the previous-query fields before searching.
			if (!searchResultsPanel.Focused) searchResultsPanel.Show();

			SearchHelper.SearchParams searchParams = GetSearchParamsFromUI();

			previousTextSearchQuery = searchParams.TextSearchQuery;
			previousTitleSearchQuery = searchParams.TitleSearchQuery;

			searchResultsControl.Search(searchParams);
		}

		private SearchHelper.SearchParams GetSearchParamsFromUI()
		{
			SearchHelper.SearchParams searchParams = new SearchHelper.SearchParams();

			searchParams.TitleSearchQuery = _docNameEdit.EditValue == null ? string.Empty : _docNameEdit.EditValue.ToString();
			searchParams.TextSearchQuery = _docTextEdit.EditValue == null ? string.Empty : _docTextEdit.EditValue.ToString();

			// Checking the commercial-versions box sets EditionID to -1 and drops the date range
			// and topics; otherwise the active edition is used.
			searchParams.EditionID = (_includedCommercialVersionsCheckBox.Checked) ? -1 : CommonOptions.ActiveEdition;

			if (!_includedCommercialVersionsCheckBox.Checked)
			{
				// Editions with ID below 6 filter on publication date, others on document date.
				// Convert.ToDateTime gives DateTime.MinValue for a null editor value: edition 3
				// with no dates sets both publication bounds to MinValue.
				if (searchParams.EditionID < 6)
				{
					searchParams.PublicationDateStart = Convert.ToDateTime(_searchPublishDateStartEdit.EditValue);
					searchParams.PublicationDateEnd = Convert.ToDateTime(_searchPublishDateEndEdit.EditValue);
				}
				else
				{
					searchParams.DocDateStart = Convert.ToDateTime(_searchPublishDateStartEdit.EditValue);
					searchParams.DocDateEnd = Convert.ToDateTime(_searchPublishDateEndEdit.EditValue);
				}

				foreach (Artifact topic in searchTopicsForm.GetSelectedTopics())
				{
					// Each topic's ID is read from its field named by Strings._bb_id.
					searchParams.TopicIDs.Add(Convert.ToInt32(topic[Strings._bb_id]));
				}
			}
			else
			{
				searchParams.DocDateStart = DateTime.MinValue;
				searchParams.DocDateEnd = DateTime.MinValue;
			}

			List<int> lst = new List<int>();
			foreach (ArtifactGUIWrapper artGUIWrap in ribbonGalleryCheckListControl1.GetSelectedItems())
			{
				lst.Add(artGUIWrap.Artifact.ID);
			}

			// No types checked and all types checked both mean no type filter (null). Example: 2
			// of 5 checked sends those 2 IDs, and 5 of 5 sends null.
			if (ribbonGalleryCheckListControl1.GetSelectedItems().Count == 0 ||
				ribbonGalleryCheckListControl1.GetAllItems().Count == ribbonGalleryCheckListControl1.GetSelectedItems().Count)
			{
				searchParams.TypeIDs = null;
			}
			else
			{
				searchParams.TypeIDs = lst;
			}

			// An empty ID field sends an empty string.
			searchParams.IdentityNumber = _searchIDEdit.EditValue == null ? string.Empty : _searchIDEdit.EditValue.ToString();

			return searchParams;
		}

		private void AdditionalOptionsChanged()
		{
			// Disables the search button only when every criterion is empty: both text fields,
			// both dates with no topics, the type gallery at none or all, and the ID field. A
			// start date alone enables it. The commercial-versions box is not tested.
			if (
				(_docNameEdit.EditValue == null || String.IsNullOrEmpty(_docNameEdit.EditValue.ToString())) &&
				(_docTextEdit.EditValue == null || String.IsNullOrEmpty(_docTextEdit.EditValue.ToString())) &&
				(_searchPublishDateStartEdit.EditValue == null && _searchPublishDateEndEdit.EditValue == null &&
				 searchTopicsForm.GetSelectedTopics().Count == 0) &&
				(ribbonGalleryCheckListControl1.GetSelectedItems().Count == 0 ||
				 ribbonGalleryCheckListControl1.GetAllItems().Count == ribbonGalleryCheckListControl1.GetSelectedItems().Count) &&
				(_searchIDEdit.EditValue == null || String.IsNullOrEmpty(_searchIDEdit.EditValue.ToString()))
				)
				searchButton.Enabled = false;
			else
				searchButton.Enabled = true;
		}

		#region clear_search
		
		//
		private void ClearSearchQueries()
		{
			// Resets each criterion AdditionalOptionsChanged tests to a value it counts as empty.
			// Selecting all types counts as no type filter, and an empty ID string counts like
			// null.
			_docNameEdit.EditValue = null;
			_docTextEdit.EditValue = null;
			ClearTopicList(null, null);
			ribbonGalleryCheckListControl1.SetAllItemsSelected();
			_searchPublishDateStartEdit.EditValue = null;
			_searchPublishDateEndEdit.EditValue = null;
			_searchIDEdit.EditValue = string.Empty;
			_includedCommercialVersionsCheckBox.Checked = false;
		}//ClearSearchQueries

		//
		private void ClearSearchRibbonPageItemClick(object sender, ItemClickEventArgs e)
		{
			ClearSearchQueries();
		}//ClearSearchRibbonPageItemClick

		//
		private void ClearTopicList(object sender, ItemClickEventArgs e)
		{
			// Clears the topic form's selection, empties ribbonGalleryListControl1, then
			// re-evaluates the search button.
			searchTopicsForm.ClearSelection();
			ribbonGalleryListControl1.RemoveAllItems();

			AdditionalOptionsChanged();
		}

		#endregion
		//
		private void _docNameEdit_TextChanged(object sender, EventArgs e)
		{
			// Each edit handler below re-runs AdditionalOptionsChanged so the search button
			// follows the criteria.
			AdditionalOptionsChanged();
		}//_docNameEdit_TextChanged

		//
		private void _topicListEdit_TopicSelectionChanged(object sender, RibbonGalleryCheckListItemEventArgs e)
		{
			AdditionalOptionsChanged();
		}//_topicListEdit_TopicSelectionChanged

		//
		private void _searchPublishDateStartEdit_EditValueChanged(object sender, EventArgs e)
		{
			AdditionalOptionsChanged();
		}//_searchPublishDateStartEdit_EditValueChanged

		//
		private void _searchPublishDateEndEdit_EditValueChanged(object sender, EventArgs e)
		{
			AdditionalOptionsChanged();
		}//_searchPublishDateEndEdit_EditValueChanged

		#region Proxy settings
		//
		private void ProxySubmitButtonPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// An empty or non-numeric port saves none of the settings.
			int port;
			if (!int.TryParse(Convert.ToString(settingsPortEdit.EditValue), out port)) return;
			// The casts expect string edit values; a null edit value is stored as null.
			CommonOptions.ProxyUser = (string)settingsUserEdit.EditValue;
			CommonOptions.ProxyPassword = (string)settingsPasswordEdit.EditValue;
			CommonOptions.ProxyServer = (string)settingsServerEdit.EditValue;
			CommonOptions.ProxyPort = port;
			// Saved here too, although the checkbox handler already stores IsProxyUsed on every
			// toggle.
			CommonOptions.IsProxyUsed = settingsEnabledCheckBoxEdit.Checked;
		}//ProxySubmitButtonPress


		//
		private void ProxyCancelButtonPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Each chained assignment stores the default in CommonOptions and then shows it in the
			// editor: empty user, password and server, and port 8080 shown as the text "8080". The
			// checkbox is not reset, only re-read from the stored IsProxyUsed.
			settingsUserEdit.EditValue = CommonOptions.ProxyUser = string.Empty;
			settingsPasswordEdit.EditValue = CommonOptions.ProxyPassword = string.Empty;
			settingsServerEdit.EditValue = CommonOptions.ProxyServer = string.Empty;
			settingsPortEdit.EditValue = (CommonOptions.ProxyPort = 8080).ToString();
			settingsEnabledCheckBoxEdit.Checked = CommonOptions.IsProxyUsed;
		}//ProxyCancelButtonPress

		//
		private void ProxySettingsEnabledCheckBox_EditValueChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Stores the choice at once, without Submit, and enables or disables the proxy editors
			// and both buttons to match.
			if ((bool)settingsEnabledCheckBoxEdit.Checked)
			{
				CommonOptions.IsProxyUsed = true;
				ProxyControlsSetEnabled(true);
			}
			else
			{
				CommonOptions.IsProxyUsed = false;
				ProxyControlsSetEnabled(false);

			}
		}//ProxySettingsEnabledCheckBox_EditValueChanged

		/// <summary>
		/// After checkbox with IsProxyCheck setted all controls with proxysettings are disabled - this function returns information about it for testing
		/// </summary>
		private Boolean GetProxysettingsState()
		{
			return _ProxyControlsSetEnabledFlag;
		}

		//
		private void ProxyControlsSetEnabled(bool isEnabled)
		{
			settingsUserEdit.Enabled = isEnabled;
			settingsPasswordEdit.Enabled = isEnabled;
			settingsServerEdit.Enabled = isEnabled;
			settingsPortEdit.Enabled = isEnabled;
			submitButton.Enabled = isEnabled;
			cancelButton.Enabled = isEnabled;
			// Kept so GetProxysettingsState can report the state without reading the controls.
			_ProxyControlsSetEnabledFlag = isEnabled;
		}//ProxyControlsSetEnabled
		#endregion


		/// <summary>
		/// Unsaved artifacts stop it with a warning, and an expired trial gets its dialog before
		/// any update check. updaterWrapper.CheckForUpdate then runs for every remaining caller. A
		/// non-trial user who must register, has subscriber ID 0 or lacks authorization data stops
		/// silently. An unexpired trial continues to close the tabs and start phase 1 with no
		/// folder and mode 1.
		/// </summary>
		private void DownloadsButtonClick(object sender, ItemClickEventArgs e)
		{
			if (CheckModifiedArtifacts()) return;

			if (SecurityKey.TrialSubscription && SecurityKey.IsExpired())
			{
				TrialSubscriptionEndedShowDialog();
				return;
			}

			updaterWrapper.CheckForUpdate();

			if (!SecurityKey.TrialSubscription)
			{
				if (SecurityKey.MustRegisterSubscriber || SecurityKey.SubscriberId == 0)
				{
					return;
				}
				else
					if (SecurityKey.SubscriberAuthorizationData == null)
					{
						return;
					}
			}
			CloseAllForms();
			CheckForOnlineUpdatesPhase1(null, 1, false);
		}//DownloadsButtonClick

		private void prolongationSites_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Raised only when someone has subscribed; the handler takes no arguments.
			if (prolongationSitesClickEvent != null)
				this.prolongationSitesClickEvent();
		}//prolongationSites_ItemClick

		private void sitesButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (sitesClickEvent != null)
				this.sitesClickEvent();
		}

		//
		private void hintActiveDownload_ItemClick(object sender, ItemClickEventArgs e)
		{
			DownloaderInfoFormShowDialog();
		}

		private void UpdateToolbarButtonClick(object sender, ItemClickEventArgs e)
		{
			// Passes the same sender and arguments to btnCheckUpdates_ItemClick.
			btnCheckUpdates_ItemClick(sender, e);
		}

		private void ReportsButtonClick(object sender, ItemClickEventArgs e)
		{
			CreateReportForm frm = new CreateReportForm(CommonOptions.ActiveEdition);
			frm.ShowDialog(this);
		}//ReportsButtonClick

		private void NewCommentOpenPopup(object sender, ItemClickEventArgs e)
		{
			// Comment commands act only when the selected tab holds a ChildForm; CreateComment(1)
			// makes the popup type listed in GetCommentTypes.
			if (!(this.xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm)) return;

			ChildForm activeChildForm = this.xtraTabbedMdiManager1.SelectedPage.MdiChild as ChildForm;

			activeChildForm.CreateComment(1);
		}//NewCommentOpenPopup

		//
		private void NewSimpleCommentClick(object sender, ItemClickEventArgs e)
		{
			if (!(this.xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm)) return;

			ChildForm activeChildForm = this.xtraTabbedMdiManager1.SelectedPage.MdiChild as ChildForm;

			// The simple type is the data source value that GetCommentTypes reads from fa_Buri.
			activeChildForm.CreateComment(Convert.ToInt32(GetCommentTypes()[Strings.Simple]));
		}//NewSimpleCommentClick
		

		private void optionsButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowOptionsForm(searchResultsPanel);
		}//optionsButton_ItemClick

		public int Zoom
		{
			get { return _zoom; }
		}

		private void SetZoom(int zoom)
		{
			_zoom = zoom;
			// Every change is applied to all open document tabs at once.
			RefreshZoom();
		}

		private void zoomScaleComboBox_TextChanged(object sender, EventArgs e)
		{
			// Accepts a number, or a number followed by one character such as "%", so "150%"
			// becomes 150. Values are clamped to 50–200: "300%" gives 200 and "20" gives 50. Text
			// that parses neither way, including an empty string, resets zoom to 100 and the box
			// to "100%".
			string zoom = zoomScaleComboBox.EditValue.ToString();
			int valZoom;
			if (Int32.TryParse(zoom, out valZoom) || (zoom.Length > 0 && Int32.TryParse(zoom.Substring(0, zoom.Length - 1), out valZoom)))
				SetZoom(Math.Min(Math.Max(valZoom, 50), 200));
			else
			{
				SetZoom(100);
				zoomScaleComboBox.EditValue = "100%";
			};
		}
		//zoomScaleComboBox_TextChanged

		//
		private void RefreshZoom()
		{
			foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
			{
				// Tabs whose child is not a ChildForm are skipped.
				if (page.MdiChild is ChildForm)
					((ChildForm)page.MdiChild).SetWebBrowserZoom(_zoom);
			}
		}//RefreshZoom

		//
		private void HelpClick(object sender, ItemClickEventArgs e)
		{
			// The file is Help_RU.chm for "ru" and Help_EN.chm for any other language, looked up
			// in the application startup folder.
			string helpFileName = "Help_";
			if (Program.GetBalanceCore().ActiveLanguage == "ru")
			{
				helpFileName += "RU.chm";
			}
			else
			{
				helpFileName += "EN.chm";
			}

			string helpPath = Path.Combine(Application.StartupPath, helpFileName);

			try
			{
				// A missing file is caught first, logged with its own message and reported as not
				// found; any other failure is logged and reported with a general message.
				Help.ShowHelp(this, helpPath);
			}
			catch (FileNotFoundException fnfe)
			{
				Logger.Error(fnfe, Strings._error_while_loading_the_application_with_the_help_file_information);
				XtraMessageBox.Show(this, "Руководство пользователя не найдено.", "Внимание",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
				XtraMessageBox.Show(this, "При открытии руководства пользователя произошла ошибка.", "Внимание",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//HelpClick

		private void ZoomEditEditValueChanged(object sender, EventArgs e)
		{
		}//ZoomEditEditValueChanged

		private void ShowActiveEdition(int editionIndex)
		{
			// Indices above 3 skip two pictures in the image list: edition 4 uses picture 6 and
			// edition 5 uses picture 7, while editions 0–3 use their own index.
			if (editionIndex > 3)
				_activeEditionRepositoryItem.Buttons[0].Image = popupSelectorControl1.EditionPicturesRus.Images[editionIndex + 2];
			else
				_activeEditionRepositoryItem.Buttons[0].Image = popupSelectorControl1.EditionPicturesRus.Images[editionIndex];
			// The combo shows the edition's name in the active language, taken from the keeper at
			// the same index.
			_activeEditionCombo.EditValue = ((Artifact)GetEditionKeepers()[editionIndex].Edition).GetName(Program.GetBalanceCore().ActiveLanguage);
		}

		private void AutoUpdateCheckChanged(object sender, EventArgs e)
		{
			CommonOptions.IsAutoUpdateEnabled = (bool)chkAutoUpdate.EditValue;
		}

		private void TextMarkerClick(object sender, ItemClickEventArgs e)
		{
			if (this.xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm)
				((ChildForm)this.xtraTabbedMdiManager1.SelectedPage.MdiChild).TextMarker(GetSelectedMarker());
		}

		#region DocEditionChange
		
		public bool ChangeMarkerButtonImage()
		{
			// Toggles the marker button between two pictures 6 apart: 54 becomes 48 and returns
			// true, and 48 becomes 54 and returns false. The return value tells the caller which
			// picture is now shown.
			if (_btnMarker.LargeImageIndex > 51)
			{
				_btnMarker.LargeImageIndex = _btnMarker.LargeImageIndex - 6;
				return true;
			}
			else
			{
				_btnMarker.LargeImageIndex = _btnMarker.LargeImageIndex + 6;
				return false;
			}
		}

		//
		private void ActiveEditionEditChanged(object sender, EventArgs e)
		{
			// Finds the keeper whose EditionName equals the combo text and activates that index.
			int ind = GetEditionKeepers().FindIndex(x => x.EditionName == _activeEditionCombo.EditValue.ToString());
			setActiveEdition(ind);
		}

		public void setActiveEdition(int ind)
		{
			// Clearing the list first restarts unsaved-change tracking for the new edition, so the
			// update commands no longer count earlier changes.
			GetModificationList().Clear();
			Artifact activeArtifact = (Artifact)GetEditionKeepers()[ind].Edition;
			// send one artifact to many views
			Program.GetBalanceCore().ActiveArtifact_Set(activeArtifact, null);

			ShowActiveEdition(ind);
			// The edition's ID, not the list index, is stored, and ChangeDocksVisibility receives
			// that ID.
			CommonOptions.ActiveEdition = activeArtifact.ID;
			ChangeDocksVisibility(CommonOptions.ActiveEdition);
			// Repeats ShowActiveEdition's picture choice with the same index rule.
			if (ind > 3)
				_activeEditionRepositoryItem.Buttons[0].Image = popupSelectorControl1.EditionPicturesRus.Images[ind + 2];
			else
				_activeEditionRepositoryItem.Buttons[0].Image = popupSelectorControl1.EditionPicturesRus.Images[ind];
		}
		#endregion

		private void Ribbon_MinimizedChanged(object sender, EventArgs e)
		{
			// Copies the ribbon's minimized state into the options each time it changes.
			Options.Options.IsRibonMinimized = Ribbon.Minimized;
		}

		private void AboutClick(object sender, ItemClickEventArgs e)
		{
			// The dialog receives the number of the last applied update, and the using block
			// disposes it once closed.
			using (AboutBox frm = new AboutBox(UpdateHistory.GetLastAppliedUpdateNumber()))
			{
				frm.ShowDialog();
			}
		}

		private void ContactsClick(object sender, ItemClickEventArgs e)
		{
		}

		private void SiteClick(object sender, ItemClickEventArgs e)
		{
			// Opens the site address through the shell's default handler.
			Process p = new Process();
			p.StartInfo = new ProcessStartInfo("http://www.vendor.example/index_homepage.php");
			p.Start();
		}

		private void EditionsInformationButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			HyperLinkDoc.Show();
		}
		#region Ribbon Menu
		private void SubscribersEnabledClicked(object sender, ItemClickEventArgs e)
		{
			subscribersForm.SetSelectedSubscribersEnabled();
		}

		private void SubscribersDisabledClicked(object sender, ItemClickEventArgs e)
		{
			subscribersForm.SetSelectedSubscribersDisabled();
		}
		
		/// <summary>
		/// Comment types by name, as comments store them (f_datasource): a simple comment takes the
		/// data source of the logged-in user (fa_Buri), the popup comment is 1.
		/// </summary>
		private Dictionary<string, int> GetCommentTypes()
		{
			Dictionary<string, int> types = new Dictionary<string, int>();
			// A new one-entry dictionary is built on every call, so a change in fa_Buri shows up
			// at the next comment.
			types[Strings.Simple] = Convert.ToInt32(fa_Buri["f_datasource"]);
			return types;
		}

		private string GetSelectedMarker()
		{
			return selectedMarker;
		}

		/// <summary>
		/// Marker file the marking macro runs; InitMarkerMenu chooses it.
		/// </summary>
		private string currentMarkerFile;

		private string GetCurrentMarkerFile()
		{
			return currentMarkerFile;
		}

		private void InitMarkerMenu(string markerFile)
		{
			currentMarkerFile = markerFile;
		}

		/// <summary>
		/// Artifacts changed and not yet saved; an update is refused while any is listed.
		/// </summary>
		private readonly List<Artifact> modificationList = new List<Artifact>();

		/// <summary>
		/// Returns the live list, so callers that add to it or clear it change what the update
		/// commands see.
		/// </summary>
		private List<Artifact> GetModificationList()
		{
			return modificationList;
		}

		private int GetModifiedArtifactsCount()
		{
			return modificationList.Count;
		}

		public event EditorMarkerDeelg OnMarker;

		/// <summary>
		/// Raised with the marker file when the marking macro is to run.
		/// </summary>
		public event EditorMarkerDeelg OnMarkerExecute;
		
		// вызов редактора маркеров
		private void MarkerEditor(object sender, ItemClickEventArgs e)
		{
			// The default is written back into CurrMarkerName, so later calls keep it.
			if (string.IsNullOrEmpty(CurrMarkerName)) CurrMarkerName = Strings._drm_default_marker_type;

			// Raised with the current marker name only when there are subscribers.
			if (OnMarker != null)
				OnMarker(CurrMarkerName);
		}

		// команда запуска маркиращего макроса
		private void MarkerExecute(object sender, ItemClickEventArgs e)
		{
			// With no file chosen yet, the default marker file from Strings is set through
			// InitMarkerMenu and kept for later runs; the event is raised only when there are
			// subscribers.
			if (string.IsNullOrEmpty(GetCurrentMarkerFile())) InitMarkerMenu(Strings._drm_drm_0_SMM7_0);

			if (OnMarkerExecute != null)
				OnMarkerExecute(GetCurrentMarkerFile());
		}
		#endregion
	}
}

/*
 * Runs the main ribbon window's start-up and shutdown and the handlers behind its ribbon buttons.
 * At load, the window picks grid and editor localizers, fills the settings editors from
 * CommonOptions and subscribes to connection errors and downloaded updates. At first show, it
 * saves the default layouts, starts the core, looks up the user artifact and either rebuilds the
 * file index and closes, or queues the update check through two BeginInvoke hops. At close, it
 * warns about unsaved changes or a running update, then stores the login and server. Many button
 * handlers only raise the panel events, which other code subscribes to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using System.Linq;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.CommonUI.Forms;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Forms.SearchForms;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.UI.Dialogs;
using ZalvaRa.Options;
using ZalvaRa.UI.Localization;

using System.ComponentModel.Design;
using System.Security.Permissions;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraBars.Localization;
using System.Data;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.OnlineUpdater;
using ZalvaRa.DomainLogic.CoreObjects.Commands;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.UI.Forms 
{
	public partial class MainRibbonForm : DevExpress.XtraBars.Ribbon.RibbonForm,
		ZalvaRa.DomainLogic.History.HistoryOriginator,
		ZalvaRa.DomainLogic.Interfaces.IArtifactView,
		ZalvaRa.DomainLogic.Interfaces.IMainWindow 
	{		
		#region Методы жизненного цикла для старта программы
        /// <summary>
        /// Checks the database once at start-up and ends the process when it is unreachable or
        /// incompatible, so the rest of start-up can assume a usable database.
        /// </summary>
        private void TestDatabaseStructure()
        {
            // во избежани ложных повторных тестов - убедимся, что было достаточно провести первые три
            int nTestCount = 3;
            // Pings at most three times and stops at the first success; for example, if the second
            // ping sets FirstConnectionTested, the third is never sent.
            while (!DatabaseSupporter.FirstConnectionTested && nTestCount > 0)
            {
                // Suppresses logging for the next test execution only, so the repeated pings do
                // not each write a log entry.
                TestConnectionCommandOptions.NoLogNextExecute();
                Program.GetBalanceCore().PingConnection();
                --nTestCount;
            }

            // The optimisation prompt and the diagnostics below are reached only after a
            // successful ping.
            if (DatabaseSupporter.FirstConnectionTested) // test was a success
            {
                // необходимо оптимизировать структуру базы
                if (DatabaseSupporter.MustOptimizeDatabaseStructure)
                {
                    // Optimisation is on by default; only when AskUserForDatabaseOptimization is
                    // set can the user's answer turn it off.
                    bool bLetOptimize = true;

                    if (DatabaseSupporter.AskUserForDatabaseOptimization)
                    {
                        bLetOptimize = StartupDialogs.AskUserOptimizeDatabaseStructure();
                    }
                    // unknown users get 'yes' implicitly
                    if (bLetOptimize)
                    {
                        // execute and retest database connection
                        TestConnectionCommandOptions.NoLogNextExecute();
                        // The ping after optimisation tests the connection again, so the
                        // compatibility flags checked below describe the optimised structure.
                        TestConnectionCommandOptions.ExecuteDatabaseOptimization();
                        Program.GetBalanceCore().PingConnection();
                    }
                    else
                    {
                        // Declining leaves the structure as it is; start-up continues, and the
                        // compatibility check below can still end the process.
                        Logger.Info("User chose to not upgrade database.");
                        Logger.Info("To do this, run ForceDatabaseOptimization.exe");
                    }
                }

                Logger.Info("System database connection tested successfully.");
                if (DatabaseSupporter.DataStructureIsUpgraded)
                    Logger.Info("   Data structure was successfully UPGRADED.");
                Logger.Info("   DB version: " + DatabaseSupporter.DatabaseVersion);
                Logger.Info("   VersioIno - exists?: " + (DatabaseSupporter.VersionInformationDataExist ? "YES" : "NO"));
                // The numeric compatibility level is logged as a short label; see
                // ConvertCompatModeCodeToString.
                Logger.Info("   Compat mode: " + this.ConvertCompatModeCodeToString(DatabaseSupporter.ClientCompatibilityLevel));
                Logger.Info("   Data tables tested: " + (DatabaseSupporter.DataTablesTestResult ? "YES" : "NO"));
                Logger.Info("   Stored procedures tested: " + (DatabaseSupporter.StoredProcsTestResult ? "YES" : "NO"));
                Logger.Info("   Data structure optimal: " + (DatabaseSupporter.DataStructureIsOptimized ? "YES" : "NO"));
                // The error code line is logged only when the code is non-zero.
                if (DatabaseSupporter.FirstConnectionDbErrorCode != 0)
                    Logger.Info("   DB error code: " + DatabaseSupporter.FirstConnectionDbErrorCode + "!");
                
                // If the data structure is not fully compatible, exiting the app.
                if (!DatabaseSupporter.DatabaseStructureIsFullyCompatible)
                {
                    // A structure that is not fully compatible ends the application even though
                    // the connection works.
                    Logger.Info("ZalvaRa data structure does not pass the tests. DB error code: "
                        + DatabaseSupporter.FirstConnectionDbErrorCode + "!");
                    // User message and exit
                    DBCompatibilityErrorShowDialog(DatabaseSupporter.FirstConnectionDbErrorCode);
                    Logger.Info("ZalvaRa is supposed to exit...");
                    // Kill ends the process at once: no FormClosing or FormClosed handler runs, so
                    // saveAuth and SaveSettings are skipped.
                    Process.GetCurrentProcess().Kill();
                }
            }
            else
            {
                // DB was not available
                Logger.Info("ZalvaRa database is not available!");
                // User message and exit
                DBConnectionErrorShowDialog();
                Logger.Info("ZalvaRa is supposed to exit...");
                // Same immediate termination as above, here after the user has been told that the
                // database cannot be reached.
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Maps the client compatibility level to a log label; any code that is not listed falls
        /// through, so 5 gives "UNKNOWN (5)!".
        /// </summary>
        private string ConvertCompatModeCodeToString(int code)
        {
            if (code == 2)
                return "YES";
            else if (code == 1)
                return "LITE";
            else if (code == -1)
                return "CONN";
            else if (code == -2)
                return "CONN-BROKEN";
            else if (code == -3)
                return "CLOSED";
            else
                return "UNKNOWN (" + code + ")!";
        }

        /// <summary>
        /// Refreshes the back and forward history controls from the current history container once
        /// the window is ready.
        /// </summary>
        private void RegisterHistoryNavigators()
        {
            UpdateHistoryStateGUI(CurrentHistoryContainer);
        }

        /// <summary>
        /// Looks up the user artifact for the configured login among all users.
        /// </summary>
        private void InitUserArtifacts()
        {
            // подготовка данных для юзерских групп в документах
            SearchArtifact findArtifact = SearchArtifact.GetAllUsers;
            // When the list is not loaded yet, loading is only started here and no lookup happens
            // in this call; when it is loaded, the lookup runs at once.
            if (!findArtifact.Result.IsLoaded)
                findArtifact.Result.StartLoading();
            else
                LoadWhenUserGroupsExist(SearchArtifact.GetAllUsers);
        }

        /// <summary>
        /// Scans all users and stores the first one whose Login equals CommonOptions.UserLogin,
        /// ignoring case, so "Admin" matches "admin".
        /// </summary>
        private void LoadWhenUserGroupsExist(Artifact allUsersSearch)
        {
            foreach (Artifact artifact in ((SearchArtifact)allUsersSearch).Result.Artifacts)
            {
                // Convert.ToString turns a null login into an empty string, so such artifacts can
                // only match an empty configured login.
                if (string.Compare(Convert.ToString(artifact["Login"]), CommonOptions.UserLogin, true) == 0)
                {
                    onUserArtifactCacheLoaded(artifact);
                    return;
                }
            }

            // An empty list, or one without the login, ends in this exception, which propagates to
            // the caller.
            throw new Exception("User artifact is not identified!");
        }

        /// <summary>
        /// Forwards to the GUI method that switches the left dock tab.
        /// </summary>
        private void SetDocsTabIndex(int x)
        {
            this.Gui_SetDocsTabIndex(x);
        }

        /// <summary>
        /// Brings the x-th tab of the left dock panel to the front.
        /// </summary>
        private void Gui_SetDocsTabIndex(int x)
        {
            this.dockLeft.ActiveChild = this.dockLeft.ChildPanels[x];
        }

        /// <summary>
        /// The user artifact found for the configured login; documents save their comments and
        /// markers under it (fa_Buri).
        /// </summary>
        private void onUserArtifactCacheLoaded(Artifact artifact)
        {
            // The same artifact goes into both fields, so they always refer to the same user.
            fa_Buri = m_userArtifact = artifact;
        }

        /// <summary>
        /// Puts the stored login, server and password state into the connection settings once the
        /// core has started, and looks up the login's user artifact.
        /// </summary>
        private void LoadAuth()
        {
            // The settings editors are filled before the user lookup, so they show the stored
            // login even if the lookup throws.
            LoadUserSettings();
            InitUserArtifacts();
        }

        /// <summary>
        /// Brings the start page (the first tab) to the front.
        /// </summary>
        private void LoadStartPage()
        {
            // The guard covers a tabbed manager that has no pages yet, in which case nothing is
            // selected.
            if (this.xtraTabbedMdiManager1.Pages.Count > 0)
                this.xtraTabbedMdiManager1.SelectedPage = this.xtraTabbedMdiManager1.Pages[0];
        }
        #endregion
		#region Методы интерфейса
        /// <summary>
        /// Switches the dock panels between three view groups: modes up to 6 are documents, 10 to
        /// 12 are tasks, and 15 is issues. Any other value, such as 8, leaves the panels and
        /// docsViewMode unchanged.
        /// </summary>
        public void ChangeDocksVisibility(int docsViewMode1) 
        {
            // The same mode twice in a row changes nothing.
            if (docsViewMode == docsViewMode1)
                return;
            if (docsViewMode1 <= 6) // documents
            {
                // The full document setup is skipped when documents are already shown; -1 counts
                // as 'nothing shown yet', so the first switch from -1 to 3 goes through the full
                // setup below.
                if (docsViewMode <= 6 && docsViewMode != -1)
                {
                    // Switching within the documents group, for example from 2 to 5, only records
                    // the mode and brings the documents list to the front.
                    docsViewMode = docsViewMode1;
                    // documents are shown
                    if (this.dockingManager.RootPanels.Count != 0)
                        this.dockingManager.RootPanels[0].ActiveChild = this.dckDocsList;
                    return;
                }
                docsViewMode = docsViewMode1;
                this.dckTasksTree.Show();
                this.dckDocsList.Show();
                // Document mode shows the task tree and the documents list, hides the groups
                // window and enables document search.
                this.docGroupsWindow.Close();
                this.btnDocSearch.Enabled = true;
                this.btnHistoryShowAll.Enabled = true;
                if (this.dockingManager.RootPanels.Count != 0)
                    this.dockingManager.RootPanels[0].ActiveChild = this.dckDocsList;
            }
            else if (docsViewMode1 >= 10 && docsViewMode1 <= 12) // tasks
            {
                // A switch within the tasks group, for example from 10 to 12, only records the
                // mode and brings the task tree to the front.
                if (docsViewMode >= 10 && docsViewMode <= 12) // tasks are shown
                {
                    docsViewMode = docsViewMode1;
                    // only need to reset controls visibilities
                    if (this.dockingManager.RootPanels.Count != 0)
                        this.dockingManager.RootPanels[0].ActiveChild = this.dckTasksTree;
                    return;
                }
                docsViewMode = docsViewMode1;
                this.dckTasksTree.Show();
                // Task mode closes the documents list and disables document search, because
                // documents are not listed in this mode.
                this.dckDocsList.Close();
                this.docGroupsWindow.Close();
                this.btnDocSearch.Enabled = false;
                this.btnHistoryShowAll.Enabled = true;

                if (this.dockingManager.RootPanels.Count != 0)
                    this.dockingManager.RootPanels[0].ActiveChild = this.dckTasksTree;
            }
            else if (docsViewMode1 == 15) // issues
            {
                // The issues mode does not check whether it is already shown, because the equality
                // check at the top already returns for 15 to 15.
                docsViewMode = docsViewMode1;
                this.docGroupsWindow.Show();
                this.dckDocsList.Close();
                this.dckTasksTree.Close();
                this.btnDocSearch.Enabled = false;
                // In issues mode, only the groups window stays open, and both document search and
                // show-all history are disabled.
                this.btnHistoryShowAll.Enabled = false;
                if (this.dockingManager.RootPanels.Count != 0)
                    this.dockingManager.RootPanels[0].ActiveChild = this.docGroupsWindow;
            }
        }

        /// <summary>
        /// Puts the given value into the comparator's editor, then brings the window and the side
        /// panels forward so it is visible.
        /// </summary>
        void CompareWith(string x)
        {
            this.dtaCompareTo.EditValue = x;
            Focus();
            ActivateSidePanels();
        }
		#endregion		
        
		#region И к этим методам интерфейса надо привыкнуть. Зачем - не понятно.
        /// <summary>
        /// Only focuses the window and shows the side panels; no editor value changes.
        /// </summary>
        private void ActivateComparator()
        {
            Focus();
            ActivateSidePanels();
        }

        /// <summary>
        /// Like CompareWith, but fills the selected-artifact editor instead of the comparator's
        /// editor.
        /// </summary>
        private void SelectArtifact(string x)
        {
            this.dtaSelectedArtifact.EditValue = x;
            Focus();
            ActivateSidePanels();
        }

        /// <summary>
        /// Same effect as ActivateComparator: focus plus both side panels shown.
        /// </summary>
        private void ActivateCardPanel()
        {
            Focus();
            ActivateSidePanels();
        }
        #endregion
		#region Методы, отвечающие на события на панелях
        /// <summary>
        /// Each panel event is raised by several ribbon buttons (plain, 1 and 2 variants); when
        /// nothing has subscribed, the buttons do nothing.
        /// </summary>
        public event EditNoParameter OnConnectSettingsInvoke;
        public event EditNoParameter OnShowComparator;
        public event EditNoParameter OnShowCardPanel;
        public event EditNoParameter OnPrintInvoke;
        public event EditNoParameter OnExportInvoke;
        public event EditNoParameter OnCopyInvoke;
        public event EditNoParameter OnFindInvoke;

        /// <summary>
        /// Shows both side dock panels (the comparator and card panels are among their tabs).
        /// </summary>
        private void ActivateSidePanels()
        {
            this.dockLeft.Show();
            this.dockRight.Show();
        }

        /// <summary>
        /// The file-open button raises the connection-settings event, just like the Connect buttons
        /// below.
        /// </summary>
        private void btnFileOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
			if (OnConnectSettingsInvoke != null)
                OnConnectSettingsInvoke();
        }

        private void btnShowComparator_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (OnShowComparator != null)
                OnShowComparator();
        }

        private void btnShowCardPanel_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (OnShowCardPanel != null)
                OnShowCardPanel();
        }

        private void btnConnect1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnConnectSettingsInvoke != null)
                this.OnConnectSettingsInvoke();
        }

        private void btnShowComparator1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnShowComparator != null)
                this.OnShowComparator();
        }

        private void btnShowCardPanel1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnShowCardPanel != null)
                this.OnShowCardPanel();
        }

        private void btnConnect2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnConnectSettingsInvoke != null)
                this.OnConnectSettingsInvoke();
        }

        private void btnShowComparator2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnShowComparator != null)
                this.OnShowComparator();
        }

        private void btnShowCardPanel2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnShowCardPanel != null)
                this.OnShowCardPanel();
        }

        private void btnPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnPrintInvoke != null)
                this.OnPrintInvoke();
        }

        private void btnExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnExportInvoke != null)
                this.OnExportInvoke();
        }

        private void btnCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnCopyInvoke != null)
                this.OnCopyInvoke();
        }

        private void btnFind_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnFindInvoke != null)
                this.OnFindInvoke();
        }

        private void btnPrint1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnPrintInvoke != null)
                this.OnPrintInvoke();
        }

        private void btnExport1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnExportInvoke != null)
                this.OnExportInvoke();
        }

        private void btnCopy1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnCopyInvoke != null)
                this.OnCopyInvoke();
        }

        private void btnFind1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.OnFindInvoke != null)
                this.OnFindInvoke();
        }
        #endregion

        #region Методы для событий, возникающих после изменения состояния акктивности элементв
        private void onContentChanged()
        {
        }
        #endregion

        #region Контроль сервера
        /// <summary>
        /// Subscribed to the core's connection-error event at load; each call shows a new server
        /// chooser while MustCheckServerAccessible is set.
        /// </summary>
        private bool checkServer()
        {
            // Once the user has cancelled, the flag stays false and later errors return false
            // without a dialog.
            if (MustCheckServerAccessible)
            {
                // A new dialog is created on each connection error and stored in
                // _server_selector_form.
                _server_selector_form = new ChoiceServerForm(Program.GetBalanceCore());
                if (_server_selector_form.ShowDialog() == DialogResult.Cancel)
                {
                    // Cancel turns off further server checks and queues Close through BeginInvoke,
                    // so the window closes after this handler returns instead of inside the error
                    // callback.
                    MustCheckServerAccessible = false;
                    // calling Close to ALL MDI windows - to shut down the app
                    this.BeginInvoke(new Closer(this.Close));

                    return false;
                }
                else
                {
                    // A confirmed choice keeps checking on, and the server field is refreshed
                    // later on the UI thread from the address stored in options.
                    MustCheckServerAccessible = true;
                    this.BeginInvoke(new Closer(OnIncorrectServerAddressSelection));

                    return true;
                }
            }
            // With checking disabled, false is returned, the same result as a cancel.
            return false;
        }

        //Invoke method to OnIncorrectServerAddressSelection
        private void OnIncorrectServerAddressSelection()
        {
            // Copies the address from CommonOptions into the settings field, so the field matches
            // the address chosen in the server dialog.
            txtServerNameSettings.EditValue = CommonOptions.DatabaseServerAddress;
        }
        #endregion
		#region Вспомогательные методы
        /// <summary>
        /// Each language button switches to its own language when the other one is active.
        /// </summary>
        private void btnBalance_ItemClick(object sender, ItemClickEventArgs e)
        {
            // With "ru" or any other code active, this click does nothing.
            if (Program.GetBalanceCore().ActiveLanguage == "en")
            {
                this.toolStripMenuItemRussian_Click();
            }
        }

        private void btnEnglish_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Program.GetBalanceCore().ActiveLanguage == "ru")
            {
                this.toolStripMenuItemEnglish_Click();
            }
        }

        /// <summary>
        /// Runs at Load, before the window is shown; it prepares localization and the settings
        /// editors while the window stays hidden.
        /// </summary>
        private void handleMainWindowLoad(object sender, EventArgs e)
        {
            // From here on, every core connection error goes to checkServer.
            Program.GetBalanceCore().OnConnectError += new BalanceCore.ConnectError(this.checkServer);

            this.Visible = false;
            // "ru" selects the Russian grid and editor localizers; every other language, "en"
            // included, gets the Ukrainian ones.
            if (Program.GetBalanceCore().ActiveLanguage == "ru")
            {
                GridLocalizer.Active = this.russianGridLocalizer;
                Localizer.Active = this.russianEditorsLocalizer;
            }
            else
            {
                GridLocalizer.Active = this.ukrainianGridLocalizer;
                Localizer.Active = this.ukrainianEditorsLocalizer;
            }

            // The version text and settings are filled before the ribbon gallery is rebuilt, and
            // that happens before the next splash step.
            DisplayUpdatesInformation();
            LoadUserSettings();
            LoadUpdateOptions();
            LoadLocalizedRibbon();

            Program.CurrentSplashScreen.NextProgressStep("STR_MAIN_PROGRESSSTEP_DICTIONARIES");
            // Downloaded updates are reported through updatesWereDownloaded, which moves the work
            // to the UI thread.
            OnlineUpdater.OnlineUpdater.Instance.UpdatesWereDownloaded += new EventHandler(this.updatesWereDownloaded);
            // The ribbon bar localizer follows the same rule: Russian for "ru", Ukrainian for
            // anything else.
            if (Program.GetBalanceCore().ActiveLanguage == "ru")
            {
                BarLocalizer.Active = BalanceRibbonLocalization.RussianRibbonLocalizer();
            }
            else
            {
                BarLocalizer.Active = BalanceRibbonLocalization.UkrainianRibbonLocalizer();
            }

            // Visibility stays off; handleFormShown shows the window at the end of start-up.
            this.Visible = false;
        }

        /// <summary>
        /// Shows the localized "ApplicationVersion" label plus the version in the update status,
        /// and hides the progress indicator at 0.
        /// </summary>
        private void DisplayUpdatesInformation()
        {
            string appVersion = BalanceUtils.GetAppVersion();
            Gui_SetUpdateStatus(true, StringLocalizer.Instance.GetString("ApplicationVersion",
                Program.GetBalanceCore().ActiveLanguage) + ": " + appVersion);
            Gui_SetUpdateProgress(false, string.Empty, 0);
        }

        /// <summary>
        /// May be called from the updater's thread, so SelfUpdate is posted to the UI thread with
        /// the update mode ID as a string.
        /// </summary>
        private void updatesWereDownloaded(object sender, EventArgs e)
        {
            OnUpdateDownloaded onDownload = new OnUpdateDownloaded(this.SelfUpdate);
            // Without a window handle, BeginInvoke cannot be used, so a download reported before
            // the handle exists, or after it is gone, is dropped.
            if (this.IsHandleCreated)
                this.BeginInvoke(onDownload, new object[] { OnlineUpdater.OnlineUpdater.Instance.GetUpdateModeId().ToString() });
        }

        /// <summary>
        /// Fills the proxy editors from options; the port is shown as text, and the proxy fields
        /// are enabled only when a proxy is in use.
        /// </summary>
        private void LoadUpdateOptions()
        {
            this.settingsUserEdit.EditValue = CommonOptions.ProxyUser;
            this.settingsPasswordEdit.EditValue = CommonOptions.ProxyPassword;
            this.settingsServerEdit.EditValue = CommonOptions.ProxyServer;
            this.settingsPortEdit.EditValue = CommonOptions.ProxyPort.ToString();
            this.settingsEnabledCheckBoxEdit.Checked = CommonOptions.IsProxyUsed;
            ProxyControlsSetEnabled(CommonOptions.IsProxyUsed);
        }

        /// <summary>
        /// Fills the connection-settings editors from options.
        /// </summary>
        private void LoadUserSettings()
        {
            this.txtLoginSettings.EditValue = CommonOptions.UserLogin;
            this.txtServerNameSettings.EditValue = CommonOptions.DatabaseServerAddress;
            if (CommonOptions.IsSavedPassword)
            {
                // A fixed mask stands in for the saved password; accessSettingsSave leaves the
                // stored password unchanged while the field still holds this mask.
                this.txtPasswordSettings.EditValue = "**********";
                this.chkSaveUserPasswordSettings.EditValue = true;
            }
        }

        /// <summary>
        /// Rebuilds the type gallery in the active language and keeps the current selection.
        /// </summary>
        private void LoadLocalizedRibbon()
        {
            ribbonGalleryCheckListControl1.OnCultureChanged(Program.GetBalanceCore().ActiveLanguage);
            // The selected types are collected before ClearItems, so each type can be checked
            // again after the gallery is refilled.
            List<object> selectedItems = ribbonGalleryCheckListControl1.GetSelectedItems();
            List<Artifact> selectedTypes = new List<Artifact>();
            foreach (object item in selectedItems)
            {
                selectedTypes.Add(((ArtifactGUIWrapper)item).Artifact);
            }
            ribbonGalleryCheckListControl1.ClearItems();
            if (!SearchArtifact.GetAllTypes.Result.IsLoaded)
            {
                // Types are loaded synchronously, so the list is complete before the gallery is
                // filled.
                SearchArtifact.GetAllTypes.Result.StartLoadingSync();
            }
            List<Artifact> types = new List<Artifact>();
            // Only the first four types are shown; GetRange throws ArgumentException when fewer
            // than four are loaded.
            types.AddRange(SearchArtifact.GetAllTypes.Result.Artifacts.GetRange(0, 4));
            foreach (Artifact type in types)
            {
                // The earlier selection is matched with List.Contains, so it carries over only if
                // the reloaded types compare equal to the earlier ones.
                ribbonGalleryCheckListControl1.AddItem(new ArtifactGUIWrapper(type), selectedTypes.Contains(type));
            }
        }
        #endregion

        #region Показ окна после инициализации компонентов
        /// <summary>
        /// The first Shown event runs the whole start-up sequence: saving the default layouts,
        /// starting the core, looking up the user, hiding the splash and then either rebuilding the
        /// index or checking for updates.
        /// </summary>
        private void handleFormShown(object sender, EventArgs e)
        {
            // Mono raises Shown again when this handler makes the window visible below; the
            // start runs once.
            if (!isFirstFormShow)
                return;
            // The window stays hidden while start-up runs; it is shown near the end, once the
            // splash is hidden.
            this.Visible = false;

            // сохранение исходного положения окон
            try
            {
                // The layouts saved here are the defaults that RestoreDefaultLayout reads back.
                if (isFirstFormShow)
                {
                    // настройки видимости окон
                    String fileName = Path.Combine(FileUtility.GetAppdataPath(), "DocksLayout.xml");
                    this.dockingManager.SaveLayoutToXml(fileName);

                    // настройки элементов меню
                    fileName = Path.Combine(FileUtility.GetAppdataPath(), "RibbonLayout.xml");
                    this.Ribbon.Manager.SaveLayoutToXml(fileName);

                    // позиции кнопок на панели инструментов
                    fileName = Path.Combine(FileUtility.GetAppdataPath(), "RibbonToolbar.xml");
                    this.Ribbon.Toolbar.SaveLayoutToXml(fileName);
                }
            }
            catch
            {
            }
            // The flag is cleared before the core starts, so a Shown event raised during the steps
            // below returns at the guard.
            isFirstFormShow = false;
            this.chkAutoUpdate.EditValue = CommonOptions.IsAutoUpdateEnabled;
            Logger.Info("Starting application core...");
            // The core starts before LoadAuth, which queries all users through SearchArtifact.
            Program.GetBalanceCore().Start();
            Program.CurrentSplashScreen.NextProgressStep("STR_MAIN_PROGRESSSTEP_LOADINGMAINWINDOW");
            LoadAuth();
            Program.CurrentSplashScreen.NextProgressStep("STR_MAIN_PROGRESSSTEP_LOADINGDATA");

            // Pages[0] is the start page; it cannot be closed, and this line assumes at least one
            // page exists.
            this.xtraTabbedMdiManager1.Pages[0].ShowCloseButton = DefaultBoolean.False;

            // Content changes of the content view are routed to onContentChanged.
            _contentViewForm.OnContentChange += new ContentViewForm.OnContentChangeDeleg(this.onContentChanged);

            // The widget panel is activated first and the documents list last, so the documents
            // list ends up as the active panel.
            this.dockingManager.ActivePanel = widgetBar;
            this.dockingManager.ActivePanel = dckDocsList;

            Program.CurrentSplashScreen.NextProgressStep("STR_MAIN_PROGRESSSTEP_CLOSINGSPLASH");
            // The splash is hidden before history, the start page and visibility are set, so the
            // main window appears right after it closes.
            Program.CurrentSplashScreen.Hide();

            RegisterHistoryNavigators();
            LoadStartPage();
            this.Visible = true;
            ResetState();
            // When an index rebuild is pending, it runs in a modal progress dialog, the flag is
            // cleared and the window closes; in that run, the update check is never queued.
            if (Options.Options.IsIndexRebuildNeeded)
            {
                using (var frmExecution = new AsyncExecutionForm(
                    "STR_MAINRIBBONFORM_DICTIONARIES_DOCS_BIND",
                    new AsyncExecutionForm.AsyncExecDeleg(RebuildFileIndex),
                    null, true))
                {
                    frmExecution.ShowDialog();
                }
                Options.Options.IsIndexRebuildNeeded = false;
                this.Close();
                return;
            }

            // The update check is queued rather than called, so it runs only after the Shown
            // handler has returned.
            BeginInvoke(new MethodInvoker(this.formLoad));
		}

		private void formLoad()
		{
		    // A second BeginInvoke pushes CheckUpdates one more turn of the message loop back.
		    this.BeginInvoke(new MethodInvoker(this.CheckUpdates));
		}

        /// <summary>
        /// Signature used to post SelfUpdate to the UI thread with the update mode.
        /// </summary>
        delegate void OnUpdateDownloaded(string updateMode);

        /// <summary>
        /// The first call is the start-up check; later calls (the menu) check again at once.
        /// </summary>
        private void CheckUpdates()
        {
            // _hasUpdates is set by ExecuteCheckUpdatesOnProgramStart even when no check starts,
            // so every later call goes to CheckForOnlineUpdates.
            if (!_hasUpdates)
                ExecuteCheckUpdatesOnProgramStart();
            else
                CheckForOnlineUpdates();
        }

        /// <summary>
        /// True when no other update or update supervisor is running.
        /// </summary>
        private bool EnsureUniqueUpdaterInstance()
        {
            // Both the updater's own state and the supervisor process are checked.
            return !UpdateIsInProgress() && !UpdateProcessSupervisorIsRunning();
        }

        public bool UpdateIsInProgress()
        {
            return OnlineUpdater.OnlineUpdater.Instance.UpdateInProgress();
        }

        /// <summary>
        /// Called from the update-check thread; the update runs on the UI thread.
        /// </summary>
        public void StartUpdateProcess(string baseUri, int action)
        {
            // BeginInvoke returns at once; phase 1 runs later on the UI thread with the same base
            // URI and action.
            this.BeginInvoke(new MethodInvoker(delegate { CheckForOnlineUpdatesPhase1(baseUri, action); }));
        }

        public void ExecuteCheckUpdatesOnProgramStart()
        {
            // Makes the start-up check run once per session.
            if (_hasUpdates) return;

            // A check thread starts only when auto-update is on and no update or supervisor is
            // running.
            if (CommonOptions.IsAutoUpdateEnabled && EnsureUniqueUpdaterInstance())
            {
                ParameterizedThreadStart ts = new ParameterizedThreadStart(WaitAndCheck);
                Thread t = new Thread(ts);
                // The form is passed as the thread state; a new Thread is a foreground thread by
                // default, so the process stays alive while WaitAndCheck runs.
                t.Start(this);
            }

            _hasUpdates = true;
        }

        /// <summary>
        /// Runs inside AsyncExecutionForm: it first gathers every document of every issue, then
        /// upgrades each document's file index, and reports progress in percent through the worker.
        /// </summary>
        private static void RebuildFileIndex(object argument, BackgroundWorker worker, out object result)
        {
            result = null;
            int nProcessed = 0;
            worker.ReportProgress(0);
            if (!SearchArtifact.GetAllIssues.Result.IsLoaded)
                SearchArtifact.GetAllIssues.Result.StartLoadingSync();
            // Keyed by document ID, so a document attached to several issues is collected once.
            Dictionary<int, object> documents = new Dictionary<int, object>();
            List<Artifact> issues = SearchArtifact.GetAllIssues.Result.Artifacts;
            // With no issues, the method returns after reporting 0 and nothing is upgraded.
            if (issues.Count == 0)
                return;
            ArtifactCollection issueDocuments;
            foreach (Artifact issue in issues)
            {
                issueDocuments = (issue as IssueArtifact)["Documents"] as ArtifactCollection;
                issueDocuments.StartLoadingSync();
                foreach (Artifact document in issueDocuments.Artifacts)
                {
                    if (!documents.ContainsKey(document.ID))
                        documents.Add(document.ID, document as DocumentArtifact);
                }
                nProcessed++;
                // Integer percent of issues processed; with 3 issues, it reports 33, 66 and 100.
                worker.ReportProgress(nProcessed * 100 / issues.Count);
            }

            // The connection string is configured with the stored server address before the
            // upgrade pass.
            Gateway.ConfigureConnectionString(CommonOptions.DatabaseServerAddress, 26661);
            string title, message;
            // A failed upgrade of any document leads to one error message after the whole pass.
            if (!UpgradeDocuments(documents, worker))
            {
                title = StringLocalizer.Instance.GetString("STR_MAIN_INDEXREBUILD_TITLE",
                    Program.GetBalanceCore().ActiveLanguage);
                message = StringLocalizer.Instance.GetString("STR_MAIN_INDEXREBUILD_FAILED",
                    Program.GetBalanceCore().ActiveLanguage);
                XtraMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Upgrades every collected document; a failure is logged and marks the result as false,
        /// but the loop goes on with the next document.
        /// </summary>
        private static bool UpgradeDocuments(Dictionary<int, object> documents, BackgroundWorker worker)
        {
            bool bSuccess = true;
            int nProcessed = 0;
            worker.ReportProgress(0);
            if (documents.Count == 0)
                return bSuccess;

            foreach (object document in documents.Values)
            {
                try
                {
                    UpgradeDocument(document as DocumentArtifact, documents);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Failed to upgrade file index of document ID=" + (document as DocumentArtifact).ID);
                    bSuccess = false;
                }
                nProcessed++;
                // With 7 documents, the integer percentages run 14, 28, 42, 57, 71, 85 and 100.
                worker.ReportProgress(nProcessed * 100 / documents.Count);
                // Cancellation is checked after each document, and the result so far is returned;
                // the ones already upgraded stay upgraded.
                if (worker.CancellationPending)
                    return bSuccess;
            }
            return bSuccess;
        }

        /// <summary>
        /// Loads the document's file when needed, upgrades its index and links against all
        /// collected documents, then clears the file's binary data.
        /// </summary>
        private static void UpgradeDocument(DocumentArtifact document, Dictionary<int, object> documents)
        {
            FileArtifact file = (FileArtifact)document["File"];
            if (!file.Initialized)
                file.LoadSync(true);
            // Both file variants, DecrFileRus and DecrFileUkr, go to the upgrade together with the
            // whole document dictionary.
            Updater.UpgradeFileIndexAndLinks("FileIndex", file.ID, document.ID, file.DecrFileRus, file.DecrFileUkr, documents);
            file.SetBinaryNull();
        }

        private static bool IsSubscriptionValid()
        {
            // Valid when the subscription is not a trial, or is a trial that has not expired.
            return !SecurityKey.TrialSubscription || !SecurityKey.IsExpired();
        }

        /// <summary>
        /// Runs on the thread started in ExecuteCheckUpdatesOnProgramStart, with the form as its
        /// state; it checks for updates, and for registered subscribers it also asks the UI thread
        /// to start the update process.
        /// </summary>
        public static void WaitAndCheck(object state)
        {
            MainRibbonForm form = state as MainRibbonForm;
            if (IsSubscriptionValid())
            {
                // The update check needs the window handle; without one, this step is skipped.
                if (form.IsHandleCreated)
                    form.updaterWrapper.CheckForUpdate();
            }
            // Validity is checked again, so the second step is skipped if the subscription became
            // invalid during the check.
            if (IsSubscriptionValid())
            {
                bool bMustRegister = SecurityKey.MustRegisterSubscriber || SecurityKey.SubscriberId == 0;
                // bNotAuthorized includes bMustRegister, so the update starts only for a
                // registered subscriber with a non-zero ID and authorization data.
                bool bNotAuthorized = bMustRegister || SecurityKey.SubscriberAuthorizationData == null;
                if (!bMustRegister && !bNotAuthorized)
                {
                    // The uniqueness check is repeated here because the update check above may
                    // take a while.
                    if (!form.UpdateIsInProgress() && !form.UpdateProcessSupervisorIsRunning())
                    {
                        // Action 1 with no base URI; the call only posts the work to the UI
                        // thread.
                        form.StartUpdateProcess((string)null, 1);
                    }
                }
            }
        }
        #endregion

        #region Графический интерфейс программы

        #region Инициализация улучшенного и классического графического интерфейса
        private void handleFormClosed(object sender, FormClosedEventArgs e)
        {
            // Runner and Key are stopped before the settings are saved and the view is
            // unregistered.
            Runner.Close();
            Key.StopWatch();
            Logger.Info("Main window FormClosed - start");
            OnMainWindowClosed();
            Logger.Info("Main window FormClosed - end");
		}
        #endregion

        /// <summary>
        /// Yes calls Application.Exit, which raises FormClosing on open forms, so handleFormClosing
        /// can still ask again or cancel.
        /// </summary>
        private void exitAppMainInvoker(object sender, ItemClickEventArgs e)
        {
            if (XtraMessageBox.Show(this,
                StringLocalizer.Instance.GetString("STR_MAIN_QUIT", Program.GetBalanceCore().ActiveLanguage),
                StringLocalizer.Instance.GetString("TXT_SAVE", Program.GetBalanceCore().ActiveLanguage),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Application.Exit();
            }
        }

        private void edtSkinListerT_EditValueChanged(object sender, EventArgs e)
        {
            // The chosen skin is stored in options and then applied; a null edit value would throw
            // here.
            CommonOptions.ActiveSkinName = edtSkinListerT.EditValue.ToString();
            this.LookAndFeel.SkinName = CommonOptions.ActiveSkinName;
            this.LookAndFeel.SkinName = CommonOptions.ActiveSkinName;
        }
        #endregion

        #region Методы для остановки программы
        /// <summary>
        /// Set by checkModalOperations and read in handleFormClosing to treat a running update as
        /// possible data loss.
        /// </summary>
        private enum ModalOperation { None, UploadingData }

        /// <summary>
        /// 2 when unsaved changes would be lost, 1 while an update is still running, 0 otherwise.
        /// An update from a folder (its dialog registered) counts as uploading data.
        /// </summary>
        private int checkModalOperations()
        {
            // Side effect: this field must be set before handleFormClosing reads it, so the call
            // must come first.
            formClosingModalOperation = HasExecutingForm() ? ModalOperation.UploadingData : ModalOperation.None;
            if (HasModifiedArtifacts())
                return 2;
            if (isUpdaterRunningNow() > 0)
                return 1;
            return 0;
        }

        private XtraForm GetConnectionSettingsForm()
        {
            // Each call creates a new chooser and replaces the one stored in
            // _server_selector_form.
            _server_selector_form = new ChoiceServerForm(Program.GetBalanceCore());
            return _server_selector_form;
        }

        /// <summary>
        /// Keeps the login and server shown in the connection settings for the next start.
        /// </summary>
        private void saveAuth()
        {
            // A null field leaves the stored value unchanged.
            if (this.txtLoginSettings.EditValue != null)
                CommonOptions.UserLogin = this.txtLoginSettings.EditValue.ToString();
            if (this.txtServerNameSettings.EditValue != null)
                CommonOptions.DatabaseServerAddress = this.txtServerNameSettings.EditValue.ToString();
        }

        /// <summary>
        /// Saves the window layout and leaves the core's view list.
        /// </summary>
        private void OnMainWindowClosed()
        {
            SaveSettings();
            // The settings are saved before the view is unregistered from the core.
            Program.GetBalanceCore().UnregisterView(this);
        }

        /// <summary>
        /// Reads back the layouts handleFormShown saved at the first show.
        /// </summary>
        private void RestoreDefaultLayout()
        {
            this.dockingManager.RestoreLayoutFromXml(Path.Combine(FileUtility.GetAppdataPath(), "DocksLayout.xml"));
            this.Ribbon.Manager.RestoreLayoutFromXml(Path.Combine(FileUtility.GetAppdataPath(), "RibbonLayout.xml"));
            this.Ribbon.Toolbar.RestoreLayoutFromXml(Path.Combine(FileUtility.GetAppdataPath(), "RibbonToolbar.xml"));
        }

        /// <summary>
        /// Predicate for List.FindIndex: it matches the keeper whose edition ID equals the active
        /// edition in options.
        /// </summary>
        private bool IsActiveEdition(EditionKeeper edition)
        {
            return edition.Edition.ID == CommonOptions.ActiveEdition;
        }
        private void handleFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing rules: unsaved changes, or an update while the upload dialog is open, ask
            // about data loss; an update alone asks about sending.
            int nCloseModal = checkModalOperations();
            if (formClosingModalOperation == ModalOperation.UploadingData && nCloseModal == 1)
            {
                // For example, an updater running (1) while an upload form is open becomes 2, the
                // data-loss question.
                nCloseModal = 2;
            }
            // Answering No cancels the close; Yes lets it go on.
            if (nCloseModal == 2)
            {
                if (XtraMessageBox.Show(this,
                    StringLocalizer.Instance.GetString("MSG_EXIT_LOSINGDATA", Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString("MSG_REALLYGO_NOT", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    e.Cancel = true;
            }
            else if (nCloseModal == 1)
            {
                if (XtraMessageBox.Show(this,
                    StringLocalizer.Instance.GetString("MSG_EXIT_WHILESENDING", Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString("MSG_REALLYGO_NOT", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    // After a No, the connection settings dialog is also shown modally.
                    GetConnectionSettingsForm().ShowDialog(this);
                }
            }

            // The password cleanup and saveAuth below run whether or not the close was cancelled.
            if (!CommonOptions.IsSavedPassword)
            {
                CommonOptions.KillUserPassword();
            }

            saveAuth();
        }

        /// <summary>
        /// This Connect button resets the stored login data.
        /// </summary>
        private void btnConnect1_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            btnClearLogin_ItemClick(sender, e);
        }

        private void btnRestoreLayout_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Restores the layouts saved at first show, then applies the active edition and the
            // matching dock mode again.
            RestoreDefaultLayout();
            List<EditionKeeper> editions = GetEditionKeepers();
            // FindIndex returns -1 when no edition keeper matches the active edition.
            setActiveEdition(editions.FindIndex(IsActiveEdition));
            // The active edition ID is used directly as the dock view mode.
            ChangeDocksVisibility(CommonOptions.ActiveEdition);
            if (this.docGroupsWindow != null)
                this.docGroupsWindow.Visibility = DockVisibility.Hidden;
            // The current language is applied again through the same handlers the language menu
            // uses.
            if (Program.GetBalanceCore().ActiveLanguage == "ru")
            {
                toolStripMenuItemRussian_Click();
            }
            else
            {
                toolStripMenuItemEnglish_Click();
            }
        }

        private void btnCheckUpdates_ItemClick(object sender, ItemClickEventArgs e)
        {
            // After start-up, this goes straight to CheckForOnlineUpdates; see CheckUpdates.
            CheckUpdates();
        }

        private void accessSettingsSave(object sender, ItemClickEventArgs e)
        {
            // Login and server must both be non-null; otherwise nothing is saved and a warning is
            // shown.
            if (this.txtLoginSettings.EditValue != null &&
                this.txtServerNameSettings.EditValue != null)
            {
                #region Сохранение настроек программы в свойстве
                // The checkbox value is cast to bool, so it must hold a bool here.
                CommonOptions.IsSavedPassword
                    = (bool)this.chkSaveUserPasswordSettings.EditValue;
                if (this.txtPasswordSettings.EditValue != null)
                {
                    // The mask set by LoadUserSettings means the password was not edited, so the
                    // stored password is kept.
                    if (this.txtPasswordSettings.EditValue.ToString() != "**********")
                        CommonOptions.UserPassword
                            = this.txtPasswordSettings.EditValue.ToString();
                }
                else 
                {
                    // A null password field clears the stored password.
                    CommonOptions.UserPassword = string.Empty;
                }

                CommonOptions.DatabaseServerAddress
                    = this.txtServerNameSettings.EditValue.ToString();
                CommonOptions.UserLogin = this.txtLoginSettings.EditValue.ToString();
                #endregion
                #region Информирование пользователя о сохранении настроек
                XtraMessageBox.Show(this.LookAndFeel, this,
                    StringLocalizer.Instance.GetString("MSG_REBOOTNEEDED", Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString("TXT_SAVE", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                #endregion
                #region Перезагрузка программы
                // The window closes after the notice; handleFormClosing still applies its prompts
                // and runs saveAuth.
                this.Close();
                #endregion

            }
            else
            {
                // user did not fill in required field - we warn him
                string msg = StringLocalizer.Instance.GetString(
                    "STR_MAIN_REQUIREDFIELDSREMAIN", Program.GetBalanceCore().ActiveLanguage);
                string title = StringLocalizer.Instance.GetString(
                    "MSG_ARTIFACTWASNOTSAVED", Program.GetBalanceCore().ActiveLanguage);
                XtraMessageBox.Show(this.LookAndFeel, this,
                    msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnClearLogin_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            #region Сброс данных входа для текущего пользователя
            // Clears the server, login and password in both the editors and options, and turns off
            // password saving.
            this.txtServerNameSettings.EditValue = string.Empty;
            CommonOptions.DatabaseServerAddress = string.Empty;

            this.txtLoginSettings.EditValue = string.Empty;
            CommonOptions.UserLogin = string.Empty;

            this.txtPasswordSettings.EditValue = string.Empty;
            CommonOptions.UserPassword = string.Empty;

            CommonOptions.IsSavedPassword = false;
            this.chkSaveUserPasswordSettings.EditValue = false;
            #endregion
        }
        #endregion
	}
}

/*
 * Main ribbon window behaviour: ribbon buttons that start external processes, start-up and
 * shutdown of the core, the status and progress bar, layout persistence in XML files under the app
 * data folder, MDI child forms, ribbon visibility per edition, language switching and undo/redo.
 * All status text goes through the private SetStatusString overload. While the progress bar is
 * visible, that overload shows lockedStatus. Otherwise it shows the given text and may remember it
 * in lastStatusString. Initialize builds the skins, the contents form and the editions before
 * LoadSettings runs, so the contents form's layout is restored in the same pass. A change of
 * active artifact pushes a memento into the lazily created history container, and Undo/Redo replay
 * those mementos through RestoreState.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTabbedMdi;

using ZalvaRa.UI;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Dialogs;
using ZalvaRa.UI.History;
using ZalvaRa.UI.Localization;
using ZalvaRa.UI.Utils;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.CommonUI;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.History;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.Options;
using Microsoft.Win32;

namespace ZalvaRa.UI.Forms
{
	public partial class MainRibbonForm: RibbonForm, IArtifactView, HistoryOriginator, IMainWindow
	{
        /// <summary>
        /// The question dialog is shown first, and the ProcessStartInfo is only built and started
        /// when the dialog returns OK; any other result leaves no process object behind.
        /// </summary>
        private void barButtonItem8_ItemClick(Object sender, ItemClickEventArgs e)
        {
            AskQuestion f = new AskQuestion(false);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(bk(-141158393));
                Process proc = new Process();
                proc.StartInfo = info;
                proc.Start();
            }
        }

        /// <summary>
        /// The process object is prepared before the dialog is shown, but Start runs only on OK; on
        /// cancel the prepared object is simply dropped.
        /// </summary>
        private void barButtonItem4_ItemClick(Object sender, ItemClickEventArgs e)
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            ProcessStartInfo info = new ProcessStartInfo(bk(-141158163));
            proc.StartInfo = info;
            
            AskQuestion f = new AskQuestion(true);
            if (f.ShowDialog(this) == DialogResult.OK)
                proc.Start();
        }

        /// <summary>
        /// Unlike the two handlers above, this one starts its process with no confirmation dialog.
        /// </summary>
        private void barButtonItem6_ItemClick(Object sender, ItemClickEventArgs e)
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(bk(-141158193));
            proc.StartInfo = info;
            proc.Start();
        }
        private void MainRibbonForm_VisibleChanged(Object sender, global::System.EventArgs e)
        {
        }

        /// <summary>
        /// Whenever a control leaves the dock container, the left dock's tabs are put back at the
        /// top.
        /// </summary>
        private void dockContainer1_ControlRemoved(Object sender, ControlEventArgs e)
        {
            dockLeft.TabsPosition = TabsPosition.Top;
        }

        private void MainRibbonForm_Activated(Object sender, global::System.EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Shows the left dock panel through dockPanel2_ToolTip, which does nothing when that panel
        /// already has focus.
        /// </summary>
        private void barButtonItem3_ItemClick(Object sender, ItemClickEventArgs e)
        {
            dockPanel2_ToolTip(dockLeft);
        }

        /// <summary>
        /// Same as the left-panel button, for the right dock.
        /// </summary>
        private void barButtonItem5_ItemClick(Object sender, ItemClickEventArgs e)
        {
            dockPanel2_ToolTip(dockRight);
        }

        /// <summary>
        /// On any exception from the core's GUI-mode start, the error is logged as fatal, a message
        /// box is shown and Application.Exit is requested. Application.Exit returns to this method,
        /// so the closing info entry is logged on both paths.
        /// </summary>
        private void InitializeApplication()
        {
            Logger.Info(bk(-141158237));
            try
            {
                // The form passes itself to the core, which receives it as its main window in GUI
                // mode.
                Program.GetBalanceCore().InitInstance(this, CoreExecutionMode.GUIMode);

            }
            catch (Exception err)
            {
                Logger.Fatal(err, bk(-141158262));
                XtraMessageBox.Show(bk(-141157515));
                Application.Exit();
            }
            Logger.Info(bk(-141157539));
        }

        /// <summary>
        /// Texts of the hidden string table: its data is not in the tree, so the id comes back as
        /// text (as StringTable.Get does in 007).
        /// </summary>
        private static string bk(int id)
        {
            // Gives back the id's decimal text, so every message built with bk is that number as a
            // string.
            return id.ToString();
        }

        /// <summary>
        /// Logs first, then disposes the core object returned by Program.GetBalanceCore.
        /// </summary>
        private void UnInitializeApplication()
        {
            Logger.Info(bk(-141157626));
            Program.GetBalanceCore().Dispose();
        }


        /// <summary>
        /// With no remembered string, SetStatusString() becomes a no-op, and ResetStateSoftly falls
        /// back to the subscription text.
        /// </summary>
        private void ClearLastStatusString()
        {
            lastStatusString = null;
        }

        #region IMainForm Members
        /// <summary>
        /// The status is locked only while lockedStatus has text and the progress bar is shown.
        /// SetProgress(0) hides the bar and empties lockedStatus, which unlocks it.
        /// </summary>
        private bool StatusStringLocked
        {
            get
            {
                return lockedStatus != null && lockedStatus.Length > 0 && pbStatus.Visibility != BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Re-shows the remembered text without rewriting lastStatusString; nothing happens when no
        /// text has been remembered.
        /// </summary>
        public void SetStatusString()
        {
			if(lastStatusString != null)
			  SetStatusStringSoftly(lastStatusString);
        }

        /// <summary>
        /// Public entry that also remembers the text, including null, in lastStatusString.
        /// </summary>
        public  void SetStatusString(string statusString)
        {
            SetStatusString(statusString, true);
        }

        /// <summary>
        /// Public entry that shows the text but keeps the previously remembered one.
        /// </summary>
        public void SetStatusStringSoftly(string statusString)
        {
            SetStatusString(statusString, false);
        }

        /// <summary>
        /// While locked, the caption is forced to lockedStatus and the given text is dropped; it is
        /// not remembered even when overrideLast is true. When unlocked, a null text leaves the
        /// caption as it is, but overrideLast still stores that null. SetProgress relies on the
        /// (null, false) call to re-show the current caption or the locked one without side
        /// effects.
        /// </summary>
        void SetStatusString(string statusString, bool overrideLast)
        {
            if (StatusStringLocked)
            {
                statusBar.Caption = lockedStatus;
            }
            else
            {
                if (statusString != null)
                    statusBar.Caption = statusString;

                if (overrideLast)
                    lastStatusString = statusString;
            }
            // The status bar is refreshed on every path, so a caption change made under lock is
            // drawn at once.
            resultRibbonStatusBar.Refresh();
        }

        public void ResetState()
        {
            // Progress is zeroed first because that hides the bar and clears lockedStatus;
            // otherwise the lock would hide the subscription text set next.
            SetProgress(0);
            SetStatusString(GetStatusString(SecurityKey.GetTrialSubscriptionType()), true);
        }

        public void ResetStateSoftly()
        {
            // Keeps the last remembered message if there is one, and only computes the
            // subscription text when nothing has been remembered.
            string statString = lastStatusString != null ? lastStatusString : GetStatusString(SecurityKey.GetTrialSubscriptionType());
            SetProgress(0);
            SetStatusString(statString, true);
        }

        /// <summary>
        /// A non-zero subscription type gives a contract message: an opening that depends on the
        /// active language, then an expiry suffix, then a status prefix chosen by type. Zero gives
        /// the download text while downloadProgressBar is visible, otherwise a fixed message.
        /// </summary>
        private string GetStatusString(int subscriptionType)
        {
            if (subscriptionType != 0) // выводим информацию про подписку
            {
                bool isRussian = Program.GetBalanceCore().ActiveLanguage == @"ru"; // was "!=": Russian users got the other text
                string str = isRussian ? @"Ваш контракт " : @"Please yourself for which of ";
                // Expiry is tested first, so the ten-day notice is only added for a key that has
                // not yet expired. When neither holds, only the opening words remain.
                if (SecurityKey.IsExpired())
                    str += @" просрочен.";
                else if (SecurityKey.NotifyWillExpiredSoon)
                    str += isRussian ? @" завершится через 10 дней." : @" his contract will be paid in 10 days.";
                                
                // Types 1, 2, 3 and 100 each get their own status prefix in front of the message.
                // Any other non-zero type returns the message with no prefix. For example, type 3
                // with an expired key gives the test-drive prefix, the opening and the expired
                // suffix.
                if (subscriptionType == 1)
                    str = @"Статус системы: Демо-версия. " + str;
                else if (subscriptionType == 2)
                    str = @"Статус системы: Промо. " + str;
                else if (subscriptionType == 3)
                    str = @"Статус системы: Тест-драйв. " + str;
                else if (subscriptionType == 100)
                    str = @"Статус системы: Кастом. " + str;

                return str;
            }
            else
				if (downloadProgressBar.Visible)
            	{
                	bool isRussian = Program.GetBalanceCore().ActiveLanguage == @"ru"; // was "!=", as above
                	string str = isRussian ? @"Закачка поставки " : @"Please according to which of "; 
                	return str;
            	}
            	else
                	return "Будьте уверены в полной легальности Вашей системы КонсультантПлюс: Бухгалтерия. 8";
        }

        /// <summary>
        /// A progress of -10 means "advance by 5" from the last stored value, wrapping past 100.
        /// For example, 97 gives 102 and then 2, 95 gives exactly 100, and 0 gives 5. The lower
        /// guard keeps the result at least 1, so the bar is never hidden by this path.
        /// </summary>
        public  void SetProgress(int progress, string status)
        {
            if(progress == -10)
            {
                progress = m_progress + 5;

                while(progress  > 100)
                    progress -= 100;

                if(progress <= 0)
                    progress =1;
            }
            // The status is stored before the progress is applied, so the caption refresh at the
            // end of SetProgress already shows it. With a progress of 0, SetProgress then empties
            // the lockedStatus just set.
            SetStatus(status);
            SetProgress(progress);
        }
		
		/// <summary>
		/// Replaces the OL_Processing token with the localized OL_Loading text for the active
		/// language and returns any other text unchanged.
		/// </summary>
		private string ConvertString(string iStr)
		{
		    if(iStr.Contains("OL_Processing"))
		    		iStr = iStr.Replace("OL_Processing", StringLocalizer.Instance.GetString("OL_Loading", Program.GetBalanceCore().ActiveLanguage)); 
		    else if(iStr.Contains("Add_OL_Processing"))
		    		iStr = iStr.Replace("Add_OL_Processing", StringLocalizer.Instance.GetString("Add_OL_Processing", Program.GetBalanceCore().ActiveLanguage));		    		
		    return iStr;	    
		}

		/// <summary>
		/// A null status leaves the current lockedStatus in place. Text is only converted and
		/// locked when it is given.
		/// </summary>
		private void SetStatus(string status)
        {
            if (status != null)
            {
                lockedStatus = ConvertString(status);
            }
        }

        /// <summary>
        /// A negative progress skips the bar update entirely and only re-applies the caption.
        /// Values are capped at 100, so 150 shows a full bar and stores 100 in m_progress.
        /// </summary>
        public  void SetProgress(int progress)
        {
            if (progress >= 0)
            {
                progress = Math.Max(0, progress);
                progress = Math.Min(100, progress);
                pbStatus.EditValue = progress;
                this.m_progress = progress;

                // Zero hides the bar and clears the locked text, which ends the lock checked by
                // StatusStringLocked.
                if (progress == 0)
                {
                    pbStatus.Visibility = BarItemVisibility.Never;
                    lockedStatus = string.Empty;
                }
                else
                {
                    pbStatus.Visibility = BarItemVisibility.Always;
                }
                pbStatus.Refresh();
            }
            // Re-applies the caption without changing the remembered text, so the bar and the
            // caption stay in step.
            SetStatusString(null, false);
        }

        /// <summary>
        /// Reads and writes go straight to CommonOptions; the form keeps no copy of the language.
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                return CommonOptions.CurrentLanguage;
            }
            set
            {
                CommonOptions.CurrentLanguage = value;
            }
        }

        #endregion

        private void SetupGui()
        {
            rgbiSkins.AutoFillWidth = true;
            // The extra skin libraries are registered before SkinManager.Default.Skins is
            // enumerated, so their skins appear in the popup list.
            DevExpress.UserSkins.OfficeSkins.Register();			
            DevExpress.UserSkins.BonusSkins.Register();
            foreach (SkinContainer skinContainer in SkinManager.Default.Skins)
            {
                popupControlContainer1.Items.Add(skinContainer.SkinName);
            }
        }

        /// <summary>
        /// A panel that already has focus is left alone; any other panel is shown.
        /// </summary>
        void dockPanel2_ToolTip(DockPanel dockpanel)
        {            
            if (!dockpanel.Focused)
            dockpanel.Show();
        }
        /// <summary>
        /// Restores the dock, bar manager and quick-access toolbar layouts in that order. A missing
        /// file stops the remaining restores, skips closing the preview dock and sets firstLoad.
        /// The warning is logged only when this is not the first run. Other exception types are not
        /// caught here.
        /// </summary>
        void LoadSettings()
        {
            try
            {
                #region LocalizationAndApperance
                string settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"DockLayout.xml");
                dockingManager.RestoreLayoutFromXml(settingsFilePath);

                settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"BarManager.xml");
                this.Ribbon.Manager.RestoreLayoutFromXml(settingsFilePath);

                settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"Toolbar.xml");
                this.Ribbon.Toolbar.RestoreLayoutFromXml(settingsFilePath);
				
				if (docContentPreviewDock != null)
				docContentPreviewDock.Close();
            }
            catch (FileNotFoundException err)
            {
                if(!Options.Options.IsFirstRun) Logger.Warning(err);
                firstLoad = true;
            }

            try
            {
            	// A stored page index of 4 or more falls back to the first ribbon page. Smaller
            	// values index Pages directly.
            	if (Options.Options.RibbonPage() >= 4)
            	{
            		mainRibbon.SelectedPage = mainRibbon.Pages[0];
            	}
            	else
            	{
            		mainRibbon.SelectedPage = mainRibbon.Pages[Options.Options.RibbonPage()];
            	}
            }
            catch (FileNotFoundException err)
            {
                Logger.Warning(err);
                mainRibbon.SelectedPage = ribbonPage1;
            }

            #endregion LocalizationAndApperance

            // These steps run whether or not the layout files were found: the minimized state, the
            // hidden hyperlink dock and the active skin name are applied to both panels and to the
            // gallery.
            this.Ribbon.Minimized = Options.Options.IsRibonMinimized;
            if(HyperLinkDoc != null)
                if( HyperLinkDoc.Visibility != DockVisibility.Hidden)
                    HyperLinkDoc.Visibility = DockVisibility.Hidden;
            dockPanelPrintPreview.LookAndFeel.SkinName = CommonOptions.ActiveSkinName;
            documentTreeTabbedDockPayload.LookAndFeel.SkinName = CommonOptions.ActiveSkinName;
            rgbiSkins.EditValue = CommonOptions.ActiveSkinName;

            if (_contentViewForm != null)
            _contentViewForm.RestoreLayoutConfiguration();
			
            // The core's active language is assigned again: "ru" keeps Russian, and any other
            // value switches to English.
            if(Program.GetBalanceCore().ActiveLanguage == @"ru")
            {
                toolStripMenuItemRussian_Click();
            }
            else
            {
                toolStripMenuItemEnglish_Click();
            }
        }
		
        /// <summary>
        /// Writes the same three layout files that LoadSettings reads. Any exception is logged and
        /// shown in a message box, and skips the remaining writes. If the bar manager write fails,
        /// the minimized flag is not stored either.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                string settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"DockLayout.xml");
                dockingManager.SaveLayoutToXml(settingsFilePath);

                settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"BarManager.xml");
                this.Ribbon.Manager.SaveLayoutToXml(settingsFilePath);

                Options.Options.IsRibonMinimized = this.Ribbon.Minimized;

                settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"Toolbar.xml");
                this.Ribbon.Toolbar.SaveLayoutToXml(settingsFilePath);
            }
            catch (Exception err)
            {
                Logger.Warning(err, @"Не удается сохранить настройки GUI ZalvaRa.");
                XtraMessageBox.Show(err.Message, @"Сохранение настроек");
            }
			// The contents form layout and the ribbon page index are saved even when the XML
			// writes failed.
			if (_contentViewForm != null)
            	_contentViewForm.SaveLayoutConfiguration();
        

            // Linear search for the selected page. If none matches, the loop ends with the index
            // equal to Pages.Count. For example, with the third of four pages selected, 2 is
            // stored.
            int selectedPage = 0;

            for (; selectedPage < mainRibbon.Pages.Count; selectedPage++)
            {
                if (mainRibbon.SelectedPage == mainRibbon.Pages[selectedPage])
                {
                    break;
                }
            }

            Options.Options.SetRibbonPage(selectedPage);
        }
       
        /// <summary>
        /// Offline mode uses its own set of files with the WL suffix. A missing file is logged and
        /// the user is asked a yes/no question. Yes writes only the current dock layout, so the bar
        /// manager and toolbar files are still absent on the next load.
        /// </summary>
        private void LoadSettingsSimpleOfflineMode()
        {
            string settingsFilePath;
            try
            {
                settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"DockLayoutWL.xml");
                dockingManager.RestoreLayoutFromXml(settingsFilePath);

                settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"BarManagerWL.xml");
                this.Ribbon.Manager.RestoreLayoutFromXml(settingsFilePath);

                settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"ToolbarWL.xml");
                this.Ribbon.Toolbar.RestoreLayoutFromXml(settingsFilePath);

            }
            catch (FileNotFoundException err)
            {
                Logger.Warning(err, @"Отсутствуют настройки ZalvaRa в оффлайн режиме.");

                if (MessageBox.Show(StringLocalizer.Instance.GetString(@"EncounterNoWLLayoutFile", Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString(@"Attention", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    settingsFilePath = Path.Combine(FileUtility.GetAppdataPath(), @"DockLayoutWL.xml");
                    dockingManager.SaveLayoutToXml(settingsFilePath);
                }
            }
        }


        /// <summary>
        /// The contents form becomes an MDI child, and its close and content-change events are
        /// hooked before it is shown. Image 0 is given to the last MDI tab page, the one created
        /// for that form when it was shown.
        /// </summary>
        private void CreateReferenceTreeTabbedMdi()
        {
            _contentViewForm = new ContentViewForm();

            _contentViewForm.MdiParent = this;
            _contentViewForm.FormClosed += new FormClosedEventHandler(this.OnChildForm_Closed);
            _contentViewForm.OnContentChange += new ContentViewForm.OnContentChangeDeleg(documentTree_OnContentChange);
            _contentViewForm.MainWindow = this;
            _contentViewForm.Show();

            xtraTabbedMdiManager1.Pages[xtraTabbedMdiManager1.Pages.Count - 1].ImageIndex = 0;
        }
        /// <summary>
        /// Clearing the field makes the null checks in LoadSettings, SaveSettings and
        /// LoadLayoutContentView skip the closed form.
        /// </summary>
        private void OnChildForm_Closed(object sender, FormClosedEventArgs e)
        {
            _contentViewForm = null;
        }

        /// <summary>
        /// Brings the first tab hosting a ContentViewForm to the front and stops searching after
        /// it.
        /// </summary>
        void documentTree_OnContentChange()
        {
            foreach (XtraMdiTabPage page in xtraTabbedMdiManager1.Pages)
            {
                if (page.MdiChild is ContentViewForm)
                {
                    page.MdiChild.Select();
                    break;
                }
            }
        }

        /// <summary>
        /// The close handler is attached before the form is stored, so a closing child removes
        /// itself from m_ChildForms. The id counter is incremented only after Add succeeds, so each
        /// form gets a new key, and Dictionary.Add throws on a repeated key.
        /// </summary>
        private void CreateChildForm()
        {
            ChildForm child = new ChildForm(m_NextChildFormId);
            child.MdiChildClosed += new ChildForm.ChildFormClosed(this.OnChildForm_Closed);

            m_ChildForms.Add(m_NextChildFormId, child);

            child.MdiParent = this;
            m_NextChildFormId++;
            child.Show();

        }

        /// <summary>
        /// Same steps as the parameterless overload, passing the template name to the child's
        /// constructor.
        /// </summary>
        private void CreateChildForm(string templateName)
        {
            ChildForm child = new ChildForm(m_NextChildFormId, templateName);
            child.MdiChildClosed += new ChildForm.ChildFormClosed(this.OnChildForm_Closed);

            m_ChildForms.Add(m_NextChildFormId, child);

            child.MdiParent = this;
            m_NextChildFormId++;
            child.Show();
        }

        /// <summary>
        /// An id that is not in the dictionary is ignored.
        /// </summary>
        private void OnChildForm_Closed(int childFormId)
        {
            if (m_ChildForms.ContainsKey(childFormId))
                m_ChildForms.Remove(childFormId);
        }

        #region IMainForm Member

        /// <summary>
        /// The main window is built first and its saved layout restored second, so the contents
        /// form already exists when its layout is restored.
        /// </summary>
        public void Initialize()
        {
            InitializeMainWindow();
            LoadMainWindowLayout();
        }

        /// <summary>
        /// Runs when the core starts: skins, the contents tab (the start page) and the editions.
        /// </summary>
        private void InitializeMainWindow()
        {
            SetupGui();
            CreateReferenceTreeTabbedMdi();
            LoadAllEditions();
        }

        private void LoadMainWindowLayout()
        {
            LoadSettings();
        }

		
        public void Shutdown()
        {
        }
		
		#endregion
		
        #region IArtifactView Members
        /// <summary>
        /// Only the creation of the all-users search artifact triggers loading; any other artifact
        /// or update kind is ignored.
        /// </summary>
        public void OnArtifactUpdated(Artifact arts, ArtifactUpdateKind kind)
        {
            if (arts.Equals(SearchArtifact.GetAllUsers) && kind == ArtifactUpdateKind.Create)
            {
                LoadWhenUserGroupsExist(arts);
            }
        }

        /// <summary>
        /// A memento is recorded only when no undo or redo is replaying, a previous artifact exists
        /// and it differs from the new one. SaveState runs before m_currentArtifact changes, so it
        /// captures the state being left. Only edition artifacts rebuild the ribbon.
        /// </summary>
        public void OnActiveArtifactChanged(Artifact artifact, Artifact oldActiveArtifact, IArtifactView senderView)
        {
            if (!CurrentHistoryContainer.UndoRedoExecuting && oldActiveArtifact != null && (!oldActiveArtifact.Equals(artifact)))
                CurrentHistoryContainer.Do(SaveState());
            m_currentArtifact = artifact;
            if (artifact is EditionArtifact)
                BuildEditionMenu(artifact);
        }

        delegate void CreateChild(Artifact overview);

        /// <summary>
        /// The keeper of the edition just made active becomes the current edition keeper.
        /// </summary>
        void editorItem_ItemCreated()
        {
            // List.Find returns null when no keeper holds the current artifact, so _edition can
            // end up null.
            _edition = editionKeepers.Find(k => k.Edition == m_currentArtifact);
        }

        /// <summary>
        /// A DEFAULT child artifact is opened through BeginInvoke, so its form is created after
        /// this handler returns on the UI thread. The artifact ID is then cast to BalanceEditions
        /// to set visibility. Slovar hides barButtonItem4 and barSystem, Blanki hides
        /// barButtonItem9, ribbonPageGroup1 is hidden for four editions and the artifacts group for
        /// three. The Prekon group shows only for Docs_for_Consult, and the consult help button is
        /// always hidden.
        /// </summary>
        void BuildEditionMenu(Artifact art)
        {
            if (art[@"DEFAULT"] != null)
            {
                BeginInvoke(new CreateChild(CreateChildForm), new object[] { (Artifact)art[@"DEFAULT"] });
            }

            editorItem_ItemCreated();
            BalanceEditions editionId = (BalanceEditions)art.ID;

            barSystem.Text = editionId == BalanceEditions.Docs_for_Consult ? StringLocalizer.Instance.GetString(@"ActualityEnginsToolbarCaption", Program.GetBalanceCore().ActiveLanguage) : StringLocalizer.Instance.GetString(@"Available_Services_BarItem", Program.GetBalanceCore().ActiveLanguage);
            barButtonItem4.Visibility = editionId == BalanceEditions.Slovar ? BarItemVisibility.Never : BarItemVisibility.Always;
            barButtonItem9.Visibility = editionId == BalanceEditions.Blanki ? BarItemVisibility.Never : BarItemVisibility.Always;
            barSystem.Visible = !(editionId == BalanceEditions.Slovar);
            
            ribbonPageGroup1.Visible = editionId != BalanceEditions.Polennaya_Informatsiya && editionId != BalanceEditions.Blanki && 
            	editionId != BalanceEditions.Slovar && editionId != BalanceEditions.Docs_for_Consult;
            
            ribbonPageGroupArtifacts.Visible = editionId != BalanceEditions.Polennaya_Informatsiya && editionId != BalanceEditions.Blanki && 
            	editionId != BalanceEditions.Slovar;
            
            ribbonPageGroupPrekon.Visible = editionId == BalanceEditions.Docs_for_Consult;
            
            barButtonItemConsultHelp.Visibility = BarItemVisibility.Never;
        }

        #endregion
        #region Localization

        /// <summary>
        /// "ru" selects the Russian grid, editor and ribbon localizers, and any other culture name
        /// selects the Ukrainian ones. The resource texts are reloaded after that.
        /// </summary>
        public void OnCurentCultureChanged(string curName, string oldName)
        {
            if (curName == @"ru")
            {
                GridLocalizer.Active = russianGridLocalizer;
                Localizer.Active = russianEditorsLocalizer;
                BarLocalizer.Active = BalanceRibbonLocalization.RussianRibbonLocalizer();
            }
            else
            {
                GridLocalizer.Active = ukrainianGridLocalizer;
                Localizer.Active = ukrainianEditorsLocalizer;
                BarLocalizer.Active = BalanceRibbonLocalization.UkrainianRibbonLocalizer();
            }
			
            LoadAllLocalizationFromResource(curName);

        }
        #endregion

        #region Undo,Redo
		/// <summary>
		/// The container is created on first use, and the GUI update handler is attached only then,
		/// so it is subscribed once.
		/// </summary>
		public HistoryContainer CurrentHistoryContainer
		{
			get
			{
				if (this.m_HistoryManager == null)
				{
					m_HistoryManager = new HistoryContainer();
					m_HistoryManager.HistoryStateChanged += new HistoryStateChangedDeleg(UpdateHistoryStateGUI);
				}
				return m_HistoryManager;
			}
		}

		/// <summary>
		/// The tab and scroll position come from m_ActivMDITabSource, while the artifact comes from
		/// the currently selected page. A scroll value of -1 marks a tab that is not a ChildForm.
		/// </summary>
		public IMemento SaveState()
		{
			MainFormMemento memento = new MainFormMemento();
			memento.ActiveTab = m_ActivMDITabSource;
			memento.ActiveArtifact = this.xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm ? ((ChildForm)(this.xtraTabbedMdiManager1.SelectedPage.MdiChild)).GetDocument() : null;
			memento.TabScrollPosition = this.m_ActivMDITabSource.MdiChild is ChildForm ? ((ChildForm)(this.m_ActivMDITabSource.MdiChild)).GetCurrentScrollState() : -1;
			return memento;
		}

		/// <summary>
		/// The current state is captured first and returned, so the caller can use it for the
		/// opposite step. The restoring memento is then applied. The core's active artifact is
		/// changed only when it differs, the tab is found by reference among the MDI pages, and the
		/// scroll state is set when it is not -1.
		/// </summary>
		public IMemento RestoreState(IMemento restoringMemento)
		{
			MainFormMemento memento = null;
			MainFormMemento curState = new MainFormMemento();
			curState.ActiveTab = this.xtraTabbedMdiManager1.SelectedPage;
			curState.ActiveArtifact = this.xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm ? ((ChildForm)(this.xtraTabbedMdiManager1.SelectedPage.MdiChild)).GetDocument() : null;
			curState.TabScrollPosition = this.xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm ? ((ChildForm)(this.xtraTabbedMdiManager1.SelectedPage.MdiChild)).GetCurrentScrollState() : -1;
			memento = curState;
						
			MainFormMemento restoringMem = (MainFormMemento)restoringMemento; 
			if (restoringMem.ActiveArtifact != null && !Program.GetBalanceCore().ActiveArtifact.Equals(restoringMem.ActiveArtifact))
				Program.GetBalanceCore().ActiveArtifact_Set(restoringMem.ActiveArtifact, this);
			object suitablePage = Evderen.PExplorer.Collections.PLinq.FirstOrDefault(this.xtraTabbedMdiManager1.Pages, delegate(object pageObject)
																					{
																						XtraMdiTabPage page = pageObject as XtraMdiTabPage;
																						return page != null && page == restoringMem.ActiveTab;
																					});
			if (suitablePage != null) this.xtraTabbedMdiManager1.SelectedPage = (XtraMdiTabPage) suitablePage; 
			// The scroll state is applied to the selected page's child cast to ChildForm, whether
			// or not a matching tab was found above.
			if (restoringMem.TabScrollPosition != -1)((ChildForm) this.xtraTabbedMdiManager1.SelectedPage.MdiChild).SetScrollState(restoringMem.TabScrollPosition);
			return memento;
		}

		private void UndoBar_ItemClick(object sender, ItemClickEventArgs args)
		{
			this.CurrentHistoryContainer.Undo();
		}

		private void RedoBar_ItemClick(object sender, ItemClickEventArgs args)
		{
			this.CurrentHistoryContainer.Redo();
		}

		/// <summary>
		/// The Undo and Redo buttons follow the container's CanUndo and CanRedo each time the
		/// history state changes.
		/// </summary>
		private void UpdateHistoryStateGUI(HistoryContainer senderContainer)
		{
			barButtonUndo.Enabled = senderContainer.CanUndo;
			barButtonRedo.Enabled = senderContainer.CanRedo;
		}

		private void toolStripMenuItemEnglish_Click()
		{
			Program.GetBalanceCore().ActiveLanguage = @"en";
		}

		private void toolStripMenuItemRussian_Click()
		{
			Program.GetBalanceCore().ActiveLanguage = @"ru";
		}
		#endregion Undo, Redo
		#region ILocalizableControlManager members
		/// <summary>
		/// Controls are appended without a duplicate check, so registering the same control twice
		/// adds it twice.
		/// </summary>
		public void RegisterLocalizableControl(ILocalizableControl control)
        {
            ViewsList.Add(control);
        }
		#endregion
		#region Localization loading
        /// <summary>
        /// An empty ViewsList is taken to mean the built-in controls have not registered yet, so
        /// they register before the first switch. The form, docking and ribbon resources are then
        /// switched, settings editors, hyperlink and status bar texts are reloaded, registered
        /// controls are switched, and the contents form layout is restored last.
        /// </summary>
        private void LoadAllLocalizationFromResource(string curName)
        {
            if (ViewsList.Count == 0)
            {
                searchControl1.RegisterForLokalization();
                searchControl2.RegisterForLokalization();
                ribbonGalleryCheckListControl1.RegisterForLocalozation();
                popupSelectorControl1.RegisterForLocalization();
                favorites.RegisterForLocalization();
            }
            RTLanguareSwitcher.SwitchLanguageInForm(
                this, this.subscribersForm, this.dockingManager, this.Ribbon,
                curName,
                new ComponentResourceManager(typeof(MainRibbonForm)));
            readSetObject();
            translatehyper();
            translatePrintControls();
            RTLanguareSwitcher.SwitchLangaageInControls(ViewsList, curName);
            LoadLayoutContentView();
        }


        /// <summary>
        /// The connection and proxy settings are read again into their editors.
        /// </summary>
        private void readSetObject()
        {
            LoadUserSettings();
            LoadUpdateOptions();
        }

        private void translatehyper()
        {
            hyperLinkControl.RegistreForLocalization();
        }

        /// <summary>
        /// The status bar items (print progress and status) are not on a ribbon page, so the
        /// switcher does not reach them; their captions are applied here.
        /// </summary>
        private void translatePrintControls()
        {
            // Each status bar item gets the resources stored under its own Name; an item with no
            // matching entries keeps its current text.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainRibbonForm));
            foreach (BarItemLink link in resultRibbonStatusBar.ItemLinks)
                resources.ApplyResources(link.Item, link.Item.Name);
        }

        private void LoadLayoutContentView()
        {
            if (_contentViewForm != null)
                _contentViewForm.RestoreLayoutConfiguration();
        }

		#endregion
        #region MS Word Events
        public event EditNoParameter boldClick;
		public event EditNoParameter italicClick;
        public event EditNoParameter underlineClick;
        public event EditNoParameter JLeftClick;
        public event EditNoParameter JRightClick;
        public event EditNoParameter JCenterClick;
        public event EditNoParameter JWidthClick;
        public event EditNoParameter OpenInDreamweaverClick;
        public event EditNoParameter SaveClick;
        public event EditNoParameter DeleteClick;
        public event EditorFontChange OnFontChange;
        /// <summary>
        /// Returns false when nothing is subscribed. With several subscribers, the delegate call
        /// yields the last handler's result.
        /// </summary>
        public bool InsertHyper(object obj)
        {
            if(OnHyperInsert != null)
            return OnHyperInsert(obj);
            return false;
        }
        /// <summary>
        /// True only when the active MDI child is a DocumentEditor.
        /// </summary>
        public bool IsDocumentEditor()
        {
            if (this.ActiveMdiChild is DocumentEditor)
                return true;
            return false;
        }
            
        public event HyperInsertedDeleg OnHyperInsert;

        #endregion

        /// <summary>
        /// Passes null, so the editor is constructed with no document artifact.
        /// </summary>
        private void createDocument()
        {
        	createDocument(null);
        }

        private void AddDocumentItemClick(object sender, ItemClickEventArgs e)
        {
            createDocument();
        }
        
        /// <summary>
        /// The cast throws InvalidCastException for an artifact that is not a DocumentArtifact;
        /// null passes through.
        /// </summary>
        private void createDocument(Artifact doc)
        {
            DocumentEditor f = new DocumentEditor((DocumentArtifact)doc);
            f.MdiParent = this;
            f.Show();
        }
        
		/// <summary>
		/// Returns at once; the overloads below do the actual status and progress work.
		/// </summary>
		public void Gui_SetUpdateStatus()
		{
			return;				
		}
		#region Events
		/// <summary>
		/// Progress is a fraction scaled by IntActivity.Maximum. If that maximum is 100, then 0.25
		/// gives 25. Hiding the item leaves its caption and value unchanged.
		/// </summary>
		public void Gui_SetUpdateProgress(bool visible, string status, double progress)
        {
            if (visible)
            {
                barUpdateProgress.Visibility = BarItemVisibility.Always;
                barUpdateProgress.Caption = status;
                barUpdateProgress.EditValue = IntActivity.Maximum * progress;

            }
            else
            {
                barUpdateProgress.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Shows the status item with the given caption, or hides it and keeps the old caption.
        /// </summary>
        public void Gui_SetUpdateStatus(bool visible, string status)
        {
            if (visible)
            {
                barUpdateStatus.Visibility = BarItemVisibility.Always;
                barUpdateStatus.Caption = status;
            }
            else
            {
                barUpdateStatus.Visibility = BarItemVisibility.Never;
            }
        }
        #endregion
    	
        /// <summary>
        /// Under a trial subscription a limitation dialog replaces printing. Otherwise the selected
        /// tab's child must implement IPrintable for the cast to succeed.
        /// </summary>
        private void printEditorItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ZalvaRa.PelrinorKeys.SecurityKey.TrialSubscription)
            {
				TrialSubscriptionLimitationShowDialog();
            }
			else
                ((IPrintable)this.xtraTabbedMdiManager1.SelectedPage.MdiChild).Print();
        }

        /// <summary>
        /// Same trial check as printing, then the selected child's PrintPreview.
        /// </summary>
        private void printPreviewEditorItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ZalvaRa.PelrinorKeys.SecurityKey.TrialSubscription)
            {
				TrialSubscriptionLimitationShowDialog();
            }
			else
                ((IPrintable)this.xtraTabbedMdiManager1.SelectedPage.MdiChild).PrintPreview();
        }

        /// <summary>
        /// Same trial check, but the selected child must implement IPrintableEx for PageSetup.
        /// </summary>
        private void pageSetupEditorItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ZalvaRa.PelrinorKeys.SecurityKey.TrialSubscription)
            {
				TrialSubscriptionLimitationShowDialog();
            }
			else
                ((IPrintableEx)this.xtraTabbedMdiManager1.SelectedPage.MdiChild).PageSetup();
        }
    }   
}

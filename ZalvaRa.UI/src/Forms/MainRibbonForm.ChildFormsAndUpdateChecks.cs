using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.History;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.Options;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Utils;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTabbedMdi;
using Evderen.PExplorer.Collections;

namespace ZalvaRa.UI.Forms
{
	/// <summary>
	/// A form that is a container for all the form parts.
	/// Provides a menu, toolbar, combo-box for quick edition switching, etc.
	/// It is actually a MDI container, so each section's part of UI is loaded into
	/// a new mdi tab.
	/// </summary>
	public partial class MainRibbonForm : RibbonForm, HistoryOriginator, IArtifactView, IMainWindow
	{
        public void PrintEnabled(bool x)
        {
            atx.Enabled = x;
            aty.Enabled = x;
        }

        /// <summary>
        /// Editions with ID 5, 6, 13 or 14 are kept out of the switcher. Every other edition is
        /// listed.
        /// </summary>
        private bool IsProperArtifactInEditionSwitcher(Artifact x)
        {
            if ((x.ID != (int)BalanceEditions.Sluzhebnye && x.ID != (int)BalanceEditions.Normativnie_Dockumenty) 
                && x.ID != (int)BalanceEditions.Metod_Posobia && x.ID != (int)BalanceEditions.Prakt_Rukovodstva)
            {
                return true;
            }
            else
            {
                return false;
            } 
        
        }

		/// <summary>
		/// Loads all editions into combo-box. The result is delivered asynchronously
		/// </summary>
		private void LoadAllEditions()
		{
            //start obtaining editions, if the collection was not pre-initialized
            if (!SearchArtifact.GetAllEditions.Result.IsLoaded)
            {
                // The load is synchronous, so the loop below sees the full collection.
                SearchArtifact.GetAllEditions.Result.StartLoadingSync();
            }


			//iterate over editions
			foreach (Artifact ga in SearchArtifact.GetAllEditions.Result.Artifacts)
			{
                if (IsProperArtifactInEditionSwitcher(ga))
                {
                    EditionArtifact art = (EditionArtifact) ga;
                    //add edition keeper containing edition
                    editionKeepers.Add(
                        new EditionKeeper(art, null, true, (BalanceEditions) art.ID));
                }
			}
            

			// The images are assigned by list position, so they must be set after the collection
			// is filled and before the combo is filled.
			SetEditionSwitcherImages();
		    FillEditionSwitcherItems();
			popupSelectorControl1.continueInit();

            // This is deferred to the message queue, so the active edition is selected only after
            // the current initialization finishes.
            BeginInvoke(new Closer(setCorrectEditionLater));
		}

        private void setCorrectEditionLater()
        {
            // detecting edition
            int correctEditionIndex = CommonOptions.ActiveEdition;
            // FindIndex returns -1 when the stored edition is not among the listed ones, and that
            // -1 is passed on unchanged.
            int correctIndex = editionKeepers.FindIndex(e => ((EditionArtifact) e.Edition).ID == correctEditionIndex);
            setActiveEdition(correctIndex);
            ShowActiveEdition(correctIndex);
        }

        /// <summary>
        /// Fills the edition combo-box with edition names
        /// </summary>
        private void FillEditionSwitcherItems()
        {
            ((CollectionBase)_activeEditionRepositoryItem.Items).Clear();
            foreach (EditionKeeper key in editionKeepers)
            {
                _activeEditionRepositoryItem.Items.Add(((Artifact)key.Edition).GetName(Program.GetBalanceCore().ActiveLanguage));
            }
        }
        
        /// <summary>
        /// Internal set of images
        /// </summary>
        private void SetEditionSwitcherImages()
        {
            ImageCollection editionPictures = Program.GetBalanceCore().ActiveLanguage == "uytgfgnhgbidgnm" ? popupSelectorControl1.EditionPicturesUkr : popupSelectorControl1.EditionPicturesRus;
            for (int i = 0; i < editionKeepers.Count; i++)
            {
                // The first four positions use images 0 to 3. From position 4 on, two images are
                // skipped, so position 4 takes image 6, position 5 takes image 7, and so on.
                if (i > 3) editionKeepers[i].Image = editionPictures.Images[i + 2];
                else editionKeepers[i].Image = editionPictures.Images[i];
            }
        }
        
        /// <summary>
        /// Save button click event handler
        /// </summary>
        private void SaveButtonItemClick(object sender, ItemClickEventArgs e)
        {
            ChildForm cForm = xtraTabbedMdiManager1.SelectedPage.MdiChild as ChildForm;
            if (cForm != null)
                cForm.ACB_clicked("uytgfgnhgbidgnm");
        }
        
        /// <summary>
        /// Fills the edition combo-box and shows the active edition's name
        /// </summary>
        private void CheckForAnyFill()
        {
            ((CollectionBase)_activeEditionRepositoryItem.Items).Clear();
            foreach (EditionKeeper key in editionKeepers)
            {
                _activeEditionRepositoryItem.Items.Add(((Artifact)key.Edition).GetName(Program.GetBalanceCore().ActiveLanguage));
            }
            _activeEditionCombo.EditValue = ((EditionArtifact) _edition.Edition).GetName(Program.GetBalanceCore().ActiveLanguage);
        }

        /// <summary>
        /// Save as button click event handler
        /// </summary>
        private void SaveAsButtonitemClick(object sender, ItemClickEventArgs e)
        {
            ChildForm cForm = xtraTabbedMdiManager1.SelectedPage.MdiChild as ChildForm;
            if (cForm != null)
                cForm.ACB_clicked("oijlohnm");
        }

        /// <summary>
        /// Open a selected form, that will issue an event,
        /// that will create a tab that will load a selected one single edition, etc)
        /// </summary>
        public void CreateChildForm(Artifact overview)
        {
            BeginInvoke(new CreateChildFormDelegate(_createChildForm),overview, string.Empty, false, false);
        }

        public void CreateChildForm(Artifact overview, bool check)
        {
            BeginInvoke(new CreateChildFormDelegate(_createChildForm), overview, string.Empty, check, false);
        }

        public void CreateChildForm(Artifact overview, string uri, bool check)
        {
            BeginInvoke(new CreateChildFormDelegate(_createChildForm), overview, uri, check, false);
        }

        public void CreateChildForm(Artifact overview, string uri, bool check, bool search)
        {
            BeginInvoke(new CreateChildFormDelegate(_createChildForm), overview, uri, check, search);
        }

        /// <summary>
        /// Open a selected form, that will issue an event,
        /// that will create a tab that will load a selected one single edition, etc)
        /// </summary>
        private void _createChildForm(Artifact overview, string uri, bool check, bool search)
        {
            // An overview already open in a tab is brought to the front, and the code then carries
            // on. A new overview with the check flag opens its page and returns early.
            if (!isNotContainedInUIAlready(overview))
                MoveToAlreadyCreatedFormWithSpecifiedOverview(overview);
            else if (check)
            {
                // An explicit uri wins over the overview's own one. A null or empty uri falls back
                // to it.
                CreateChildForm(string.IsNullOrEmpty(uri) ? overview.BUri : uri);

                return;
            }
            
            ChildForm childForm = null;
            XtraMdiTabPage page = null;
            //find a tab holding a child form
            foreach (XtraMdiTabPage p in xtraTabbedMdiManager1.Pages)
            {
                if (p.MdiChild as ChildForm != null)
                {
                    page = p;
                    childForm = (ChildForm) p.MdiChild;
                }
            }

            if (childForm != null) //re-use (change) already created tab
            {
                // The tab switch and the artifact change are recorded as one compound history
                // step, so a single undo reverts both.
                CurrentHistoryContainer.BeginCompoundDo();
                xtraTabbedMdiManager1.SelectedPage = page;
                Program.GetBalanceCore().ActiveArtifact_Set(overview, this);
                CurrentHistoryContainer.EndCompound();
            }
            else   //create new tab
            {
                CreateChildForm(string.IsNullOrEmpty(uri) ? overview.BUri : uri);
            }

            // A search is requested only if the tab now selected holds a ChildForm.
            if (search && xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm)
                ((ChildForm)xtraTabbedMdiManager1.SelectedPage.MdiChild).SetSearch();
        }



		private void MoveToAlreadyCreatedFormWithSpecifiedOverview(Artifact overview)
		{
			foreach (XtraMdiTabPage page in xtraTabbedMdiManager1.Pages)
			{
				if (page.MdiChild is ChildForm)
				{
					if (((ChildForm) (page.MdiChild)).GetDocument() == overview)
					{
						xtraTabbedMdiManager1.SelectedPage = page;	
						return;
					}
				}
			}
		}

        /// <summary>
        /// Set an image to a specified page
        /// </summary>
        public void MDISetImageByChild(object child, int imageIndex)
        {
            // This assumes every page has an MdiChild. If no tab holds the given child, the image
            // is left unchanged.
            XtraMdiTabPage page = (XtraMdiTabPage)PLinq.FirstOrDefault(xtraTabbedMdiManager1.Pages, e => ((XtraMdiTabPage)e).MdiChild.Equals(child));
            if (page != null)
                page.ImageIndex = imageIndex;
        }

        /// <summary>
        /// Makes the document shown in the activated tab the core's active artifact.
        /// </summary>
        private void MDIChildActivate(Artifact overview)
        {
            Program.GetBalanceCore().ActiveArtifact_Set(overview, this);
        }

        /// <summary>
        /// A check for already opened tab with particular overview in it
        /// </summary>
        private bool isNotContainedInUIAlready(Artifact overview)
        {
            foreach (XtraMdiTabPage page in xtraTabbedMdiManager1.Pages)
            {
                if (page.MdiChild is ChildForm)
                {
                    if (((ChildForm)(page.MdiChild)).GetDocument() == overview)
                        return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Updates the ribbon state when the active tab changes
        /// </summary>
        private void MDIChildActivate(object sender, EventArgs e)
        {
            // The previous tab state is saved before m_ActivMDITabSource is replaced, and never while an undo or
            // redo is replaying, or the replay would record itself. Nothing is saved on the first
            // activation because m_ActivMDITabSource is still null.
            if (!CurrentHistoryContainer.UndoRedoExecuting && m_ActivMDITabSource != null) 
                CurrentHistoryContainer.Do(SaveState());
            m_ActivMDITabSource = xtraTabbedMdiManager1.SelectedPage;
            if (xtraTabbedMdiManager1.SelectedPage.MdiChild is IPrintable)
            {
                atx.Enabled = true;
                aty.Enabled = !((IPrintable)xtraTabbedMdiManager1.SelectedPage.MdiChild).Calculating;
            }

            atz.Enabled = (xtraTabbedMdiManager1.SelectedPage.MdiChild is IPrintableEx);

            // For content views, the two print buttons follow _contentViewForm instead of the IPrintable
            // defaults set above, since this check runs later.
            if (xtraTabbedMdiManager1.SelectedPage.MdiChild is ContentViewForm)
            {
                atx.Enabled = _contentViewForm.IsActive();
                aty.Enabled = _contentViewForm.IsActive();
            }

            auc.Enabled = aud.Enabled = (xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm);
            rpgcText.Visible = xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm;

            if (xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm)
            {
                axe.Visible = false;
                baw.Visible = false;
                MDIChildActivate(((ChildForm)(xtraTabbedMdiManager1.SelectedPage.MdiChild)).GetDocument());
                // Search marks are shown (SetSearch) only while the format button's image index is
                // below 52.
                if(bcm.LargeImageIndex < 52) ((ChildForm)(xtraTabbedMdiManager1.SelectedPage.MdiChild)).SetSearch();
            }
            else if (xtraTabbedMdiManager1.SelectedPage.MdiChild is DocumentEditor)
            {
                axe.Visible = true;
                baw.Visible = false;
                mainRibbon.SelectedPage = axf; 
            }
                
            else if(xtraTabbedMdiManager1.SelectedPage.MdiChild is UpdateSender)
            {
                axe.Visible = false;
                baw.Visible = true;
                mainRibbon.SelectedPage = bax;
            }
            else
            {
                baw.Visible = false;
                axe.Visible = false;
            }
                
        }
        
        private void OnMdiPageRemoved(object sender, MdiTabPageEventArgs e)
        {
            // History entries that point at the closed tab are dropped, so undo can never reselect
            // a page that no longer exists.
            CurrentHistoryContainer.RemoveIf(m => (m is ZalvaRa.UI.History.MainFormMemento &&
                                             e.Page == ((ZalvaRa.UI.History.MainFormMemento) m).ActiveTab));
        }

        /// <summary>
        /// When user clicks on subscribers manager menu.
        /// </summary>
        private void ShowSubscriberManagementFormClick(object sender, ItemClickEventArgs e)
        {
            // This reuses the single open subscribers tab if there is one, and otherwise creates a
            // new form and keeps it in subscribersForm.
            for (int i = 0; i < xtraTabbedMdiManager1.Pages.Count; i++)
            {
                if (xtraTabbedMdiManager1.Pages[i].MdiChild.Equals(subscribersForm))
                {
                    xtraTabbedMdiManager1.SelectedPage = xtraTabbedMdiManager1.Pages[i];
                    return;
                }
            }
            subscribersForm = new SubscribersManagementForm();
            subscribersForm.MdiParent = this;
            subscribersForm.Show();
        }

        /// <summary>
        /// When user clicks on group editor menu.
        /// </summary>
        private void OnShowGroupEditor(object sender, ItemClickEventArgs e)
        {
            // This reuses the single open group editor tab if there is one.
            for (int i = 0; i < xtraTabbedMdiManager1.Pages.Count; i++)
            {
                if (xtraTabbedMdiManager1.Pages[i].MdiChild.Equals(groupEditorForm))
                {
                    xtraTabbedMdiManager1.SelectedPage = xtraTabbedMdiManager1.Pages[i];
                    return;
                }
            }
            groupEditorForm = new GroupEditorForm();
            groupEditorForm.MdiParent = this;
            groupEditorForm.Show();
        }

        /// <summary>
        /// When user clicks on show non normativ docs in particular tab.
        /// </summary>
        private void OnActiveFormShowOtherDocumentsClick(object sender, ItemClickEventArgs e)
        {
            if (ActiveMdiChild is ChildForm)
            {
                MDIChildActivate(((ChildForm)(xtraTabbedMdiManager1.SelectedPage.MdiChild)).GetDocument());
                // An editor already showing the current object is focused instead of opening a
                // second one.
                foreach (object mdipage in xtraTabbedMdiManager1.Pages)
                {
                    Form child = ((XtraMdiTabPage)mdipage).MdiChild;
                    if (child is DocumentEditor &&
                        ((DocumentEditor)child).DocumentArtifact.Equals(m_currentArtifact))
                    {
                        child.Focus();
                        return;
                    }
                }

                if (m_currentArtifact != null)
                {
                    createDocument(m_currentArtifact);
                }
            }
            else
            {
                XtraMessageBox.Show(this, "oijmobsn",
                                                     StringLocalizer.Instance.GetString(
                                                         "ApplicationName",
                                                         Program.GetBalanceCore().ActiveLanguage),
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Warning);
            }
        }

        private void OnSyncFormClick(object sender, ItemClickEventArgs e)
        {
            if (syncFormAction != null)
                syncFormAction();
        }

        /// <summary>
        /// When user click on the updater tab
        /// </summary>
        private void OnContextUpdaterClick(object sender, ItemClickEventArgs e)
        {
            baw.Visible = true;
            mainRibbon.SelectedPage = bax;

            // Update tabs are matched by form name, so at most one UpdateSender tab exists.
            for (int i = 0; i < xtraTabbedMdiManager1.Pages.Count; i++)
            {
                if (xtraTabbedMdiManager1.Pages[i].MdiChild.Name == UpdateSender.ViewName())
                {
                    xtraTabbedMdiManager1.SelectedPage = xtraTabbedMdiManager1.Pages[i];
                    return;
                }
            }
            UpdateSender updateSender = new UpdateSender();
            updateSender.MdiParent = this;
            updateSender.Show();
        }

        private string FontColorState
        {
            get { return fontColorState; }
            set { fontColorState = value; }
        }

        /// <summary>
        /// Raised when the font color is changed
        /// </summary>
        public event OnFontChangeDeleg OnFontColorChange
        {
            // Adding and removing handlers is serialized on the form instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onFontValChanging += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onFontValChanging -= value; }
        }

        /// <summary>
        /// Set font color
        /// </summary>
        private void OnSetFontColorClick(object sender, ItemClickEventArgs e)
        {
            switch (e.Item.Name)
            {
                case "btnBlackFontColoCommand":
                    FontColorState = "Black";
                    azw.LargeImageIndex = 68;
                    break;
                case "btnRedFontColorCommand":
                    FontColorState = "Red";
                    azw.LargeImageIndex = 78;
                    break;
                case "btnGreenFontColorCommand":
                    FontColorState = "Green";
                    azw.LargeImageIndex = 76;
                    break;
                case "btnBlueFontColorCommand":
                    FontColorState = "Blue";
                    azw.LargeImageIndex = 77;
                    break;
            }
            // Handlers receive the colour name. If the item name matches no case, the previous
            // colour is sent again.
            if(_onFontValChanging != null)_onFontValChanging(FontColorState);
        }

        /// <summary>
        /// This sets the image on the given button and returns the formatting tag. An unknown item
        /// returns null and leaves the image unchanged.
        /// </summary>
        private string SetFontSubscript_TagAndReturnItsDescription(BarButtonItem btn, ItemClickEventArgs e)
        {
            switch (e.Item.Name)
            {
                case "btnBold":
                    btn.LargeImageIndex = 47;
                    return "!BF!";
                case "btnItalic":
                    btn.LargeImageIndex = 51;
                    return "!I!";
                case "btnUnder":
                    btn.LargeImageIndex = 49;
                    return "!U!";
                case "btnStrike":
                    btn.LargeImageIndex = 50;
                    return "!St!";
                case "btnSub":
                    btn.LargeImageIndex = 48;
                    return "!Sub!";
                case "btnSup":
                    btn.LargeImageIndex = 46;
                    return "!Sup!";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Formats the text selected in the active document with the command the tag names
        /// (a null tag, from an unknown item, changes nothing).
        /// </summary>
        private void ApplyFontTag(string tag)
        {
            ChildForm child = xtraTabbedMdiManager1.SelectedPage.MdiChild as ChildForm;
            string command = null;
            switch (tag)
            {
                case "!BF!": command = "Bold"; break;
                case "!I!": command = "Italic"; break;
                case "!U!": command = "Underline"; break;
                case "!St!": command = "StrikeThrough"; break;
                case "!Sub!": command = "Subscript"; break;
                case "!Sup!": command = "Superscript"; break;
            }
            if (child != null && command != null && child.TextSelected())
                child.CurrentSelection().execCommand(command, false, null);
        }

        /// <summary>
        /// Shows or hides the list of normative documents beside the text of the active document.
        /// </summary>
        private void MnShowResizer_clicked(object sender, ItemClickEventArgs e)
        {
            ChildForm child = xtraTabbedMdiManager1.SelectedPage.MdiChild as ChildForm;
            if (child != null)
                child.ShowNormativeList(!child.IsNormativeListVisible());
        }

        private void OnSetFontSubscriptClick(object sender, ItemClickEventArgs e)
        {
            if (xtraTabbedMdiManager1.SelectedPage.MdiChild is ChildForm)
            {
                ApplyFontTag(SetFontSubscript_TagAndReturnItsDescription(bcm, e));
                ((ChildForm)(xtraTabbedMdiManager1.SelectedPage.MdiChild)).SetSearch();
                if (((ChildForm)(xtraTabbedMdiManager1.SelectedPage.MdiChild)).IsNormativeListVisible()) MnShowResizer_clicked(sender,e);
            }
        }

		/// <summary>
		/// Opens key configuration for the selected subscriber, unless it is a trial one.
		/// </summary>
		private void SubscriberOnlineStatusCheck(object sender, ItemClickEventArgs e)
		{
            SubscriberArtifact art = subscribersForm.GetFocusedSubscriber();
            // Any nonzero trial value blocks key configuration and shows the trial name instead.
            if (art.IsTrial() != 0)
            {
                XtraMessageBox.Show(this,
                                               "oigoddhppdmgdigaghmcn" 
                                               + art.GetTrialName()
                                               + "oiglkgl",
                                               StringLocalizer.Instance.GetString("oirodfldj", Program.GetBalanceCore().ActiveLanguage),
                                               MessageBoxButtons.OK,
                                               MessageBoxIcon.Information);
                return;
            }

		    KeyConfigForm kcf = new KeyConfigForm(art);
            kcf.ShowDialog(this);
		}

        /// <summary>
        /// The flag is read and written only under updateCheckInProgressLock, since the supervisor
        /// thread polls it.
        /// </summary>
        private bool isUpdateCheckInProgress()
        {
            lock (updateCheckInProgressLock)
            {
                return updateCheckInProgress;
            }
        }
        private void setCheckForUpdatesInProgress(bool value)
        {
            lock (updateCheckInProgressLock)
            {
                updateCheckInProgress = value;
            }
        }

        /// <summary>
        /// Returns 0 when idle, 1 when the updater is active, and 2 when a check is in progress.
        /// The check-in-progress test comes last, so 2 takes precedence over 1. The supervisor
        /// thread is not counted: it polls this itself and is started before the updater.
        /// </summary>
        private int isUpdaterRunningNow()
        {
            lock (updaterActivityLock)
            {
                int returnValue = 0;
                if (OnlineUpdater.OnlineUpdater.Instance.UpdateInProgress()) 
                    returnValue = 1;
                if (isUpdateCheckInProgress()) 
                    returnValue = 2;
                return returnValue;
            }
        }

        public bool UpdateProcessSupervisorIsRunning()
        {
            lock (supervisorLock)
            {
                return !(supervisorThread == null);
            }
        }

        private void startUpdateProcessSupervisor()
        {
            startUpdateProcessSupervisor(0);
        }

        /// <summary>
        /// This does nothing if a supervisor thread already exists, so at most one runs at a time
        /// under supervisorLock. The two menu items are disabled here and their previous states
        /// saved, so the thread can restore them.
        /// </summary>
        private void startUpdateProcessSupervisor(int firstSleepOffset)
        {
            lock (supervisorLock)
            {
                if (supervisorThread != null)
                {
                    return;
                }
                startUpdateWasEnabled = avd.Enabled;
                avd.Enabled = false;
                stopUpdateWasEnabled = ave.Enabled;
                ave.Enabled = false;
                DownloaderInfoFormStartStopButtonSetMode(true, false); 
                // The offset is read by the thread as extra milliseconds added to its first sleep.
                supervisorFirstSleepOffset = firstSleepOffset;
                ThreadStart ts = new ThreadStart(updateProcessSupervisorMethod);
                supervisorThread = new Thread(ts);
                supervisorThread.Start();
            }
        }

        private void updateProcessSupervisorMethod()
        {
            try
            {
                bool work = true;
                bool addedMore = false;
                bool cancelled = false;
                int sleepSpan = 350;
                int repeatTimes = 0;
                int delayedWork = 0;

                // Give at least a little offset to an updater, waiting for it, it gets finished.
                Thread.Sleep(supervisorFirstSleepOffset + 2 * sleepSpan);

                // If nothing reports as running after that wait, the loop is skipped and the
                // buttons are restored at once.
                if (isUpdaterRunningNow() > 0)
                {
                    while (work)
                    {
                        // From the third pass on (after roughly 700 ms of polling), the start/stop
                        // button switches to its second mode, and only once.
                        if (!addedMore && repeatTimes > 1)
                        {
                            DownloaderInfoFormStartStopButtonSetMode(false, true);
                            addedMore = true;
                        }
                        // Cancelling is offered only while isUpdaterRunningNow reports 2, meaning
                        // the check stage and not the download. The cancelled flag keeps this from
                        // being set more than once.
                        if (addedMore && !cancelled && repeatTimes > 1 && (isUpdaterRunningNow() == 2))
                        {
                            // allow cancel, update is in progress but yet in checking stage.
                            DownloaderInfoFormStartStopButtonSetMode(false, false);
                            cancelled = true;
                        }
                        Thread.Sleep(sleepSpan);                            // delay
                        // Any pass that still sees activity resets the idle counter, so a brief
                        // gap between updater stages does not end the watch.
                        if (isUpdaterRunningNow() > 0)  delayedWork = 0;    // updater still seems to work
                        else                            delayedWork++;      // updater might be getting finished
                        // Once idle passes begin, polling speeds up from 350 ms to 250 ms, so
                        // ending the watch takes about 500 ms after activity stops.
                        sleepSpan = (delayedWork > 0) ? 250 : 350;          // decrease sleeptime at the end of waiting cycle
                        // The loop ends after two idle polls in a row. One idle poll followed by
                        // renewed activity keeps it going.
                        work = (delayedWork < 2);
                        repeatTimes++;
                    }
                }
                // This restores the enabled states saved by startUpdateProcessSupervisor before
                // the thread started. It runs whether or not the wait loop ran.
                avd.Enabled = startUpdateWasEnabled;
                ave.Enabled = stopUpdateWasEnabled;

                bool isExpired = SecurityKey.TrialSubscription && SecurityKey.IsExpired();
                // The start/stop button is re-enabled only if the key is not an expired trial.
                DownloaderInfoFormStartStopButtonSetMode(true, !isExpired);
            }
            finally
            {
                lock (supervisorLock)
                {
                    // The thread reference is cleared in finally, so a supervisor can be started
                    // again even if the watch threw. UpdateProcessSupervisorIsRunning turns false
                    // here.
                    supervisorThread = null;
                }
            }
            // The follow-up steps run only after the reference is cleared. They start only when
            // the last action was 1, the subscriber group in mode 0 is shown, a subscriber ID is
            // set, and the key is not a trial.
            ResetState();
            if (aru == 1 && GetCurrentSubscriberMode() == 0 && SecurityKey.SubscriberId > 0 && (!SecurityKey.TrialSubscription))
            {
                BackupAllFilesOfOneSubscriber();
                onSetendingFilesInRibbonUI();
                onSubscribersMenuReturnsForClientInfoPromt();
            }
        }

        /// <summary>
        /// Keeps a copy of the update files downloaded for the subscriber in the folder updates are
        /// saved to (CommonOptions.UpdateSaveFolder), when one is set.
        /// </summary>
        private void BackupAllFilesOfOneSubscriber()
        {
            string folder = OnlineUpdater.OnlineUpdater.Instance.GetUpdatesToInstallDirectory(false);
            List<string> files = OnlineUpdater.OnlineUpdater.Instance.GetUpdatesToInstallList(false);
            if (string.IsNullOrEmpty(CommonOptions.UpdateSaveFolder) || folder == null || files == null)
                return;
            Directory.CreateDirectory(CommonOptions.UpdateSaveFolder);
            foreach (string file in files)
                if (File.Exists(Path.Combine(folder, file)))
                    File.Copy(Path.Combine(folder, file), Path.Combine(CommonOptions.UpdateSaveFolder, Path.GetFileName(file)), true);
        }

        /// <summary>
        /// Shows on the ribbon's update status how many downloaded update files wait to be
        /// installed.
        /// </summary>
        private void onSetendingFilesInRibbonUI()
        {
            List<string> files = OnlineUpdater.OnlineUpdater.Instance.GetUpdatesToInstallList(false);
            Gui_SetUpdateStatus(true, StringLocalizer.Instance.GetString("UpdatesWaitingToInstall", Program.GetBalanceCore().ActiveLanguage) + ": " + (files == null ? 0 : files.Count));
        }

        //command is given here from ui handler...
        internal void CheckForOnlineUpdates()
        {
            CheckForOnlineUpdatesPhase1(null, 1);
        }

        private void CheckForOnlineUpdatesPhase1(string baseUri, int action)
        {
            // The supervisor is started before the running check, so the buttons are locked even
            // when this call returns early.
            startUpdateProcessSupervisor();
            if (isUpdaterRunningNow() > 0)
            {
                Logger.Info("1");
                return;
            }
            // The action is stored so the supervisor can decide on its follow-up steps after the
            // update finishes.
            aru = action;
            OnlineUpdater.OnlineUpdater.Instance.CheckForUpdates(baseUri, action);
            CheckForOnlineUpdatesPhase2(action, false);
        }

        /// <summary>
        /// The explicit-from-menu flag is guarded by explicitFromMenuLock for the same reason.
        /// </summary>
        private bool isExplicitFromMenu()
        {
            lock (explicitFromMenuLock)
            {
                return explicitFromMenu;
            }
        }
        private void setExplicitFromMenu(bool value)
        {
            lock (explicitFromMenuLock)
            {
                explicitFromMenu = value;
            }
        }

        /// <summary>
        /// This is the explicit menu path. It refuses with a dialog while an update is running, and
        /// it resets the menu flag in finally even if CheckForUpdates throws.
        /// </summary>
        private void CheckForOnlineUpdatesPhase1(string baseUri, int action, bool check)
        {
            if (isUpdaterRunningNow() > 0)
            {
                Logger.Info("1");
                CantActivateWhileUpdateRunningShowDialog();
                return;
            }
            try
            {
                setExplicitFromMenu(true);
                aru = action;
                OnlineUpdater.OnlineUpdater.Instance.CheckForUpdates(baseUri, action, check);
                CheckForOnlineUpdatesPhase2(action, check);
            } finally {
                setExplicitFromMenu(false);
            }
        }

       public void CantActivateWhileUpdateRunningShowDialog()
       {
            // Any language other than the one compared here gets the first message.
            bool ukrainian = Program.GetBalanceCore().ActiveLanguage != "uytgfgnhgbidgnm";
            string message;
            if (ukrainian)
            {
                message = "oihdlndpdnnodcp";
            }
            else
            {
                message = "kfdm";
            }
            XtraMessageBox.Show(this, message,
                                                 StringLocalizer.Instance.GetString("oirodfldj", Program.GetBalanceCore().ActiveLanguage),
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Information);
        
        }

        private void CheckForOnlineUpdatesPhase2(int action, bool check)
        {
            // Action 0 with the check flag leads to the subscriber follow-up. Action 2 without the
            // flag leads to the file actions follow-up. Any other combination does nothing.
            if (check && action == 0)
            {
                onSubscribersMenuReturns();   
            }
            else if (!check && action == 2)
            {
                CheckForApplicationUpdate();
            }
        }

        /// <summary>
        /// Runs in the wait dialog of onSubscribersMenuReturns: waits until the updater has
        /// finished checking the subscriber (at most five minutes), moving the progress bar.
        /// </summary>
        private void CheckSubscriberStatus(object sender, BackgroundWorker backPorter, out object result)
        {
            for (int i = 0; i < 5 * 60 * 2 && OnlineUpdater.OnlineUpdater.Instance.UpdateInProgress(); i++)
            {
                Thread.Sleep(500);
                backPorter.ReportProgress(CalculateProgressValue(i));
            }
            result = null;
        }

        private int GetCurrentSubscriberMode()
        {
            // The two ribbon groups encode the mode: only bfb visible gives 0, only bfd visible
            // gives 1, and neither visible gives 2. Both visible falls through to 0.
            if (bfb.Visible && !bfd.Visible) return 0;
            if (!bfb.Visible && bfd.Visible) return 1;
            if (!bfb.Visible && !bfd.Visible) return 2;

            return 0;
        }

        /// <summary>
        /// On menu chosen to update subscriber's data.
        /// </summary>
        private void onSubscribersMenuReturns()
        {
            // The mode is read before the dialog, so a higher mode afterwards means the status
            // check advanced the subscriber.
            int currentMode = GetCurrentSubscriberMode();
            string proper = Program.GetBalanceCore().ActiveLanguage == "oijlohnm" ?
                "oieihglb" 
                : "oigocgfgm";
            try
            {
                // The form is registered as active only while its dialog is open, and it is
                // unregistered in finally even if the dialog throws.
                using (AsyncExecutionForm frmr = new AsyncExecutionForm(proper, new AsyncExecutionForm.AsyncExecDeleg(CheckSubscriberStatus), false, false))
                {
                    asf = 1;
                    SetExecutingForm(frmr);
                    frmr.ShowDialog(this);
                }
            } finally {
                SetExecutingForm(null);
            }
            ResetState();
            if (GetCurrentSubscriberMode() > currentMode)
            {
                if (SecurityKey.TrialSubscription)
                {
                    int proc = 0;
                    // Trial types 1, 2 and 3 map to the edition with the same ID, and type 100
                    // maps to edition 1. Any other type leaves the edition unchanged.
                    int type = SecurityKey.GetTrialSubscriptionType();
                    if (type == 1 || type == 2 || type == 3) 
                        proc = type;
                    else if (type == 100)
                        proc = 1;
                    // The edition is switched only if the current one differs, to avoid resetting
                    // the switcher needlessly.
                    if (proc>0 && ((EditionArtifact)(_edition.Edition)).ID != proc)
                    {
                        CommonOptions.ActiveEdition = proc;
                        setCorrectEditionLater();
                    }
                }

                onSubscribersMenuReturnsSetUpdateIndicator();
                PromptForFilesDownload();

            }
            else
            {
                // Error code 1 is a login error, 2 and 6 are account errors, and 5 is a purchase
                // error. Any other code, including 0, gets the general message.
                int errorCode = OnlineUpdater.OnlineUpdater.Instance.GetLastHttpErrorCode();
                if (errorCode == 1)
                {
                    ProceedLoginError(errorCode);
                }
                else if (errorCode == 2 ||
                    errorCode == 6)
                {
                    proceedAccountError(errorCode);
                }
                else if (errorCode == 5)
                {
                    ProceedPurchaseError(errorCode);
                }
                else
                {
                    ProceedCommonSubscrError(errorCode);
                }
                // The follow-up prompt runs after an error as well, so registration or a silent
                // check is still offered.
                onSubscribersMenuReturnsForClientInfoPromt();
            }
        }

        /// <summary>
        /// sets correctly the indicator about updations
        /// </summary>
        private void onSubscribersMenuReturnsSetUpdateIndicator()
        {
            chkAutoUpdate.Enabled = true;
            // When auto-update is off, the user is asked. The answer is both stored in the options
            // and shown on the toggle.
            if (CommonOptions.IsAutoUpdateEnabled)
            {
                chkAutoUpdate.EditValue = true;
            }
            else
            {
                chkAutoUpdate.EditValue = false;
                bool ukrainian = Program.GetBalanceCore().ActiveLanguage != "uytgfgnhgbidgnm";
                string message;
                if (ukrainian)
                {
                    message = "oigmoblkoepalgpkj";
                }
                else
                {
                    message = "oigceoifllijgje";
                }
                DialogResult result = XtraMessageBox.Show(this, message,
                                                    StringLocalizer.Instance.GetString("oirodfldj", Program.GetBalanceCore().ActiveLanguage),
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    CommonOptions.IsAutoUpdateEnabled = true;
                    chkAutoUpdate.EditValue = true;
                }
                else
                {
                    CommonOptions.IsAutoUpdateEnabled = false;
                    chkAutoUpdate.EditValue = false;
                }
            }
        }

        /// <summary>
        /// Continues with subscriber registration or a silent update check,
        /// depending on the currently shown ribbon group.
        /// </summary>
        private void onSubscribersMenuReturnsForClientInfoPromt()
        {
            // Mode 2 does nothing here.
            int currentMode = GetCurrentSubscriberMode();
            if (currentMode == 0)
                RegisterAndActivateSubscriber();
            else if (currentMode == 1)
		    {
                CheckForOnlineUpdates();
		    }
        }

        /// <summary>
        /// Proceeds situation when login error occured while updatint, shows message to user.
        /// </summary>
        private void ProceedLoginError(int errorCode)
        {
            bool ukrainian = Program.GetBalanceCore().ActiveLanguage != "uytgfgnhgbidgnm";
            string message;
            if (ukrainian)
            {
                message = "oigprslmpokoddnmpihg";
            }
            else
            {
                message = "kilfopkdomgdoddrgldkll";
            }
            XtraMessageBox.Show(this, message,
                                                 StringLocalizer.Instance.GetString("oihthjdop", Program.GetBalanceCore().ActiveLanguage),
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Proceeds situation when account error occured while updatint, shows message to user.
        /// </summary>
        private void proceedAccountError(int errorCode)
        {
            bool ukrainian = Program.GetBalanceCore().ActiveLanguage != "uytgfgnhgbidgnm";
            string message;
            if (ukrainian)
            {
                message = "moblkodhgmidkkelpclmcmBHPALMNM";
            }
            else
            {
                message = "doimgtLMKNMKJNHBBMNMKPGCR";
            }

            XtraMessageBox.Show(this, message,
                                                 StringLocalizer.Instance.GetString("oihthjdop", Program.GetBalanceCore().ActiveLanguage),
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Stop);
        }


        /// <summary>
        /// Proceeds situation when purchase not found, shows message to user.
        /// </summary>
        private void ProceedPurchaseError(int errorCode)
        {
            bool ukrainian = Program.GetBalanceCore().ActiveLanguage != "uytgfgnhgbidgnm";
            string message;

            if (ukrainian)
            {
                message = "oivolononcolfdclmbvfnomtflctldojakhnobothnhl";
            }
            else
            {
                message = "peomcomomovnnFMFMNKJNJJHKJNKLNLKNCBJKNIIKMKlkjiulkujkllmklolmlkolumlplmbmocojbybjbojbhoibihijkiljlihlbon";
            }

            XtraMessageBox.Show(this, message,
                                                 StringLocalizer.Instance.GetString("oihthjdop", Program.GetBalanceCore().ActiveLanguage),
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Proceeds situation when an unexpected subscription error occured, shows message to user.
        /// </summary>
        private void ProceedCommonSubscrError(int errorCode)
        {
            bool ukrainian = Program.GetBalanceCore().ActiveLanguage != "uytgfgnhgbidgnm";
            string message;

            if (ukrainian)
            {
                // The error code is embedded in the message text.
                message = "oierhlhmokommccpglkodhgnmmnvohdholmdlkol8obmbnohbmbk"
                    + errorCode + "oigoffpfmklodl";
            }
            else
            {
                message = "oigoeocogieofblmkltlllddmkfmlmomolfln8kommbousomm"
                    + errorCode + "oigoffpfmklodl";
            }

            XtraMessageBox.Show(this, message,
                                                 StringLocalizer.Instance.GetString("oihthjdop", Program.GetBalanceCore().ActiveLanguage),
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Asks the user whether to download files now; if so, checks for updates
        /// and shows the downloader.
        /// </summary>
        private void PromptForFilesDownload()
        {
            bool ukrainian = Program.GetBalanceCore().ActiveLanguage != "uytgfgnhgbidgnm";
            string message;
            if (ukrainian)
            {
                message = "oienggchlmlikomlkokoMKOKjklejlklhlcl";
            }
            else
            {
                message = "oignodoifbljiomlkokoloknoMGMJNMMkmllnljkjlmlmllh";
            }
            DialogResult result = XtraMessageBox.Show(this, message,
                                                StringLocalizer.Instance.GetString("oirodfldj", Program.GetBalanceCore().ActiveLanguage),
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question);

            // Declining ends here. Accepting runs a new update check first and then shows the
            // downloader.
            if (result != DialogResult.Yes) return;
            CheckForOnlineUpdates();
            DownloaderInfoFormShowDialog();
        }
    }
}

namespace ZalvaRa.UI.Forms
{
	partial class MainRibbonForm
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the ribbon, status bar, dock panels and tabbed MDI manager, and joins the
		/// handlers of the partials to their items and to the form's events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainRibbonForm));
			this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.resultRibbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
			this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPage3 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPage4 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.dockingManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
			this.contentContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.dockPanel1 = new DevExpress.XtraBars.Docking.DockPanel();
			this.controlContainer3 = new DevExpress.XtraBars.Docking.ControlContainer();
			this.dockPanel3 = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel4 = new DevExpress.XtraBars.Docking.DockPanel();
			this.searchControlContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.rpg_Edition = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.applicationMenu1 = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
			this.miReadXml = new DevExpress.XtraBars.BarButtonItem();
			this.rpg_Chapter = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController();
			this.cbSearch = new DevExpress.XtraBars.BarEditItem();
			this.cbSearchEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.favorites = new ZalvaRa.UI.Forms.Favorites();
			this.content = new ZalvaRa.UI.Forms.Content();
			this.guide = new ZalvaRa.UI.Forms.Guide();
			this.guidePanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.guideContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.xtraTabbedMdiManager1 = new DevExpress.XtraTabbedMdi.XtraTabbedMdiManager(this.components);
			this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup5 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup6 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup7 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this._smallHotImages = new DevExpress.Utils.ImageCollection(this.components);
			this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
			this.grpDoc = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup8 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup9 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup10 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup11 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.miSave = new DevExpress.XtraBars.BarButtonItem();
			this.miCancelChanges = new DevExpress.XtraBars.BarButtonItem();
			this.miFirstEdition = new DevExpress.XtraBars.BarButtonItem();
			this.beChapter = new DevExpress.XtraBars.BarEditItem();
			this.chapterEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.miPrev = new DevExpress.XtraBars.BarButtonItem();
			this.miNext = new DevExpress.XtraBars.BarButtonItem();
			this.bgrFirstNext = new DevExpress.XtraBars.BarButtonGroup();
			this.miLastEdition = new DevExpress.XtraBars.BarButtonItem();
			this.miCopy = new DevExpress.XtraBars.BarButtonItem();
			this.miCut = new DevExpress.XtraBars.BarButtonItem();
			this.miPaste = new DevExpress.XtraBars.BarButtonItem();
			this.miUndo = new DevExpress.XtraBars.BarButtonItem();
			this.bgrEdit = new DevExpress.XtraBars.BarButtonGroup();
			this.barMarkForDelete = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem10 = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup12 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barButtonItem11 = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barEditItem2 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barEditItem3 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barButtonItem12 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem13 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem14 = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItem4 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem5 = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem3 = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem6 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.barEditItem7 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.barEditItem8 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemDateEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.barEditItem9 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemDateEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.barButtonItem15 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem16 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem17 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem18 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem19 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonGroup1 = new DevExpress.XtraBars.BarButtonGroup();
			this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
			this.barButtonItem20 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonGroup2 = new DevExpress.XtraBars.BarButtonGroup();
			this.barButtonGroup3 = new DevExpress.XtraBars.BarButtonGroup();
			this.barButtonItem21 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem22 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem24 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem30 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem31 = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItem10 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
			this.barEditItem11 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemPopupContainerEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.bindingSource1 = new System.Windows.Forms.BindingSource();
			this.editions = new ZalvaRa.UI.Editions();
			this.bindingSource2 = new System.Windows.Forms.BindingSource();
			this.barStaticItem4 = new DevExpress.XtraBars.BarStaticItem();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barEditItem12 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemPopupContainerEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.searchCategory = new DevExpress.XtraEditors.PopupContainerControl();
			this.searchControl1 = new ZalvaRa.UI.Controls.SearchControl();
			this.searchControl2 = new ZalvaRa.UI.Controls.SearchControl();
			this.fontEditor = new DevExpress.XtraEditors.PopupContainerControl();
			this.markEditor = new DevExpress.XtraEditors.PopupContainerControl();
			this.searchTopicsForm = new ZalvaRa.UI.Forms.SearchForms.TopicSelector();
			this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
			this.HistoryDoc = new DevExpress.XtraBars.Docking.DockPanel();
			this.historyContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.rpgcText = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
			this.docMenuItem = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this._fontNameEdit = new DevExpress.XtraBars.BarEditItem();
			this._fontNameEditor = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
			this.beFontSize = new DevExpress.XtraBars.BarEditItem();
			this._fontSizeList = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this._miClearFormat = new DevExpress.XtraBars.BarButtonItem();
			this._miDecreaseIndent = new DevExpress.XtraBars.BarButtonItem();
			this._miIncreaseIndent = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup13 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this._miStrikeOut = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem32 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem33 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem34 = new DevExpress.XtraBars.BarButtonItem();
			this.rpgTextStyle = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this._textAligmentSelector = new DevExpress.XtraBars.BarListItem();
			this._miAlignLeft = new DevExpress.XtraBars.BarButtonItem();
			this._miAlignRight = new DevExpress.XtraBars.BarButtonItem();
			this._miCenter = new DevExpress.XtraBars.BarButtonItem();
			this.btnalign = new DevExpress.XtraBars.BarButtonGroup();
			this.btnBulletList = new DevExpress.XtraBars.BarButtonItem();
			this.btnnumberlist = new DevExpress.XtraBars.BarButtonItem();
			this._butIndDecrease = new DevExpress.XtraBars.BarButtonItem();
			this._butIndIncrease = new DevExpress.XtraBars.BarButtonItem();
			this.bOpenCallEditions = new DevExpress.XtraBars.BarListItem();
			this.bOpenOrders = new DevExpress.XtraBars.BarListItem();
			this.btnUnderline = new DevExpress.XtraBars.BarButtonItem();
			this.btnItalic = new DevExpress.XtraBars.BarButtonItem();
			this.btnSubXY = new DevExpress.XtraBars.BarButtonItem();
			this.btnSupXY = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem35 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem36 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonGroup4 = new DevExpress.XtraBars.BarButtonGroup();
			this.barButtonItem37 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem38 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem39 = new DevExpress.XtraBars.BarButtonItem();
			this.btnsuper = new DevExpress.XtraBars.BarCheckItem();
			this.btnSub = new DevExpress.XtraBars.BarCheckItem();
			this.barHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem23 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem40 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem41 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem42 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem43 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem44 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem45 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem46 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem47 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem48 = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem5 = new DevExpress.XtraBars.BarStaticItem();
			this.rgbiSkins = new DevExpress.XtraBars.Ribbon.RibbonGalleryBarItem();
			this.barButtonItem25 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem26 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem27 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem28 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem29 = new DevExpress.XtraBars.BarButtonItem();
			this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.miClose = new DevExpress.XtraBars.BarButtonItem();
			this.miAppExit = new DevExpress.XtraBars.BarButtonItem();
			this.btnOptions = new DevExpress.XtraBars.BarButtonItem();
			this._miPrint = new DevExpress.XtraBars.BarButtonItem();
			this.btnAddDocument = new DevExpress.XtraBars.BarButtonItem();
			this.rpgEditor = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnEditorSave = new DevExpress.XtraBars.BarButtonItem();
			this.btnEditorDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnEditorBold = new DevExpress.XtraBars.BarButtonItem();
			this.btnEditorItalic = new DevExpress.XtraBars.BarButtonItem();
			this.btnEditorJustify = new DevExpress.XtraBars.BarButtonItem();
			this.btnEditorDreamweaver = new DevExpress.XtraBars.BarButtonItem();
			this._miPreview = new DevExpress.XtraBars.BarButtonItem();
			this.btnInsertHyperLink = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup15 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnLoadPattern = new DevExpress.XtraBars.BarButtonItem();
			this.btnSavePattern = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonGroup15 = new DevExpress.XtraBars.BarButtonGroup();
			this.barStaticItem6 = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem13 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.btnElectorOpen = new DevExpress.XtraBars.BarButtonItem();
			this.btnElectorPrint = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItem14 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barEditItem15 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
			this.popChapters = new DevExpress.XtraBars.PopupMenu();
			this.barEditItem16 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.barEditItem17 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemColorEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
			this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
			this.barEditItem18 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit6 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barEditItem19 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemFontEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
			this.barEditItem20 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemGridLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
			this.gridLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.miSimpleTextRefresh = new DevExpress.XtraBars.BarButtonItem();
			this.miCompleteHtmlRefresh = new DevExpress.XtraBars.BarButtonItem();
			this.miLoadFromSimple = new DevExpress.XtraBars.BarButtonItem();
			this.miHyperLinkLoadText = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem49 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem50 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem51 = new DevExpress.XtraBars.BarButtonItem();
			this.subscribersCategory = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
			this.subscribersPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup16 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup17 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItem52 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem53 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonGroup5 = new DevExpress.XtraBars.BarButtonGroup();
			this.subscribersMngmnt = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.subscribersChapters = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.bAddSubscriber = new DevExpress.XtraBars.BarButtonItem();
			this.bRemoveSubscriber = new DevExpress.XtraBars.BarButtonItem();
			this.bAddDocument = new DevExpress.XtraBars.BarButtonItem();
			this.bRemoveDocument = new DevExpress.XtraBars.BarButtonItem();
			this.cbNewOnly = new DevExpress.XtraBars.BarCheckItem();
			this.cbDemo = new DevExpress.XtraBars.BarCheckItem();
			this.bEMailContent = new DevExpress.XtraBars.BarButtonItem();
			this.bSMTPSettings = new DevExpress.XtraBars.BarButtonItem();
			this.bToDisk = new DevExpress.XtraBars.BarButtonItem();
			this.bSendUpdate = new DevExpress.XtraBars.BarButtonItem();
			this.cpComplete = new DevExpress.XtraBars.BarEditItem();
			this.iProgressBar = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.cpCurrent = new DevExpress.XtraBars.BarEditItem();
			this.iProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.folderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
			this.bRemoveAllDocs = new DevExpress.XtraBars.BarButtonItem();
			this.smallIcons = new DevExpress.Utils.ImageCollection(this.components);
			this.hotImages = new DevExpress.Utils.ImageCollection(this.components);
			this.rpg_EditionCloning = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.beNewDate = new DevExpress.XtraBars.BarEditItem();
			this.repoNewDate = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.bChapterNewDate = new DevExpress.XtraBars.BarEditItem();
			this.repoChapterDate = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barEditItem21 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit7 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barEditItem22 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit8 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.btnCloneFromTopic = new DevExpress.XtraBars.BarButtonItem();
			this.searchResultsPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.searchResultsContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.searchResultsControl = new ZalvaRa.UI.Controls.SrchResultsControl();
			this.dictionaryPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.dictionaryContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.dictionaryControl = new ZalvaRa.UI.Controls.DictionaryControl();
			this.btnDictionary = new DevExpress.XtraBars.BarButtonItem();
			this.btnSearchInDict = new DevExpress.XtraBars.BarButtonItem();
			this.bEnqueueMail = new DevExpress.XtraBars.BarButtonItem();
			this.btnReplace = new DevExpress.XtraBars.BarButtonItem();
			this.beRtfFind = new DevExpress.XtraBars.BarEditItem();
			this.repoRtfFind = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.beRtfReplace = new DevExpress.XtraBars.BarEditItem();
			this.repoRtfReplace = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btnRtfReplace = new DevExpress.XtraBars.BarButtonItem();
			this.docTools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnMarkRootKeys = new DevExpress.XtraBars.BarButtonItem();
			this.dictionaryTranslation = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPage5 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup18 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnCloneTask = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem54 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonGroup6 = new DevExpress.XtraBars.BarButtonGroup();
			this.barButtonGroup7 = new DevExpress.XtraBars.BarButtonGroup();
			this.barButtonGroup8 = new DevExpress.XtraBars.BarButtonGroup();
			this.ribbonPageGroup19 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItem55 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem56 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem57 = new DevExpress.XtraBars.BarButtonItem();
			this.btnConfigureKey = new DevExpress.XtraBars.BarButtonItem();
			this.popupSelectorControl1 = new ZalvaRa.UI.Controls.PopupSelectorControl();
			this.barEditItem23 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.imageCollection2 = new DevExpress.Utils.ImageCollection(this.components);
			this.barButtonItem58 = new DevExpress.XtraBars.BarButtonItem();
			this.mainRibbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.barEditItem24 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barEditItem25 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemPopupContainerEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.popupContainerControl2 = new DevExpress.XtraEditors.PopupContainerControl();
			this.ribbonPageGroup20 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItem59 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem60 = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemFontEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
			this.cbFontEdit = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemPopupContainerEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.ribbonGalleryBarItem1 = new DevExpress.XtraBars.Ribbon.RibbonGalleryBarItem();
			this.ribbonGalleryCheckListControl1 = new ZalvaRa.UI.Controls.RibbonGalleryCheckListControl(this.components);
			this.cbFontSize = new DevExpress.XtraBars.BarEditItem();
			this.repoFontSize = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.ribbonGalleryListControl1 = new ZalvaRa.UI.Controls.RibbonGalleryListControl(this.components);
			this.barButtonItem61 = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItem26 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit9 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barStaticItem7 = new DevExpress.XtraBars.BarStaticItem();
			this.ribbonPageGroup21 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItem62 = new DevExpress.XtraBars.BarButtonItem();
			this.btnImport = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup22 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItem63 = new DevExpress.XtraBars.BarButtonItem();
			this.hyperLinkContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.hyperLinkControl = new ZalvaRa.UI.Controls.HyperLinkControl();
			this.HyperLinkDoc = new DevExpress.XtraBars.Docking.DockPanel();
			this.btnOpenInWord = new DevExpress.XtraBars.BarButtonItem();
			this.btnOpenInFP = new DevExpress.XtraBars.BarButtonItem();
			this.btnEnableSubscribers = new DevExpress.XtraBars.BarButtonItem();
			this.btnDisableSubscribers = new DevExpress.XtraBars.BarButtonItem();
			this.btnRemoveHyperLink = new DevExpress.XtraBars.BarButtonItem();
			this.btnInsertImage = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem64 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem65 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem66 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem67 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem68 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem69 = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu();
			this.btnEnableWSpaceChars = new DevExpress.XtraBars.BarCheckItem();
			this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
			this.bEnqueueServer = new DevExpress.XtraBars.BarButtonItem();
			this.popGroup = new DevExpress.XtraBars.PopupMenu();
			this.bOpenGroup = new DevExpress.XtraBars.BarButtonItem();
			this.bOpenTask = new DevExpress.XtraBars.BarButtonItem();
			this.btnLinkedFiles = new DevExpress.XtraBars.BarButtonItem();
			this.btnInsertPicture = new DevExpress.XtraBars.BarButtonItem();
			this.btnCommonSettings = new DevExpress.XtraBars.BarButtonItem();
			this.btnPrintPreview = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem70 = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemPopupContainerEdit6 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.btnAddSubscribersToGroups = new DevExpress.XtraBars.BarButtonItem();
			this.btnRemoveSubscribersFromGroups = new DevExpress.XtraBars.BarButtonItem();
			this.docLangGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnExportTask = new DevExpress.XtraBars.BarButtonItem();
			this.beShow20rows = new DevExpress.XtraBars.BarCheckItem();
			this.bResendUpdates = new DevExpress.XtraBars.BarButtonItem();
			this.popMenu1 = new DevExpress.XtraBars.PopupMenu();
			this.sendAll = new DevExpress.XtraBars.BarButtonItem();
			this.popContainer = new DevExpress.XtraBars.PopupControlContainer();
			this.btnEnqueueSpb = new DevExpress.XtraBars.BarButtonItem();
			this.bUpdateToDb = new DevExpress.XtraBars.BarButtonItem();
			this.btnImportTask = new DevExpress.XtraBars.BarButtonItem();
			this.grpTask = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItem71 = new DevExpress.XtraBars.BarButtonItem();
			this.subscribersGroups = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.axe = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
			this.baw = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
			this.axf = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.bax = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this._activeEditionCombo = new DevExpress.XtraBars.BarEditItem();
			this.btnEditionsInfo = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPage1Docs = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.atx = new DevExpress.XtraBars.BarButtonItem();
			this.aty = new DevExpress.XtraBars.BarButtonItem();
			this.atz = new DevExpress.XtraBars.BarButtonItem();
			this.auc = new DevExpress.XtraBars.BarButtonItem();
			this.aud = new DevExpress.XtraBars.BarButtonItem();
			this.btnOtherDocs = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroupArtifacts = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonUndo = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonRedo = new DevExpress.XtraBars.BarButtonItem();
			this.btnDocSearch = new DevExpress.XtraBars.BarButtonItem();
			this.btnHistoryShowAll = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroupPrekon = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.barButtonItemConsultHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barSystem = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.auq = new DevExpress.XtraBars.BarButtonItem();
			this.awi = new DevExpress.XtraBars.BarButtonItem();
			this.bcx = new DevExpress.XtraBars.BarButtonItem();
			this.aur = new DevExpress.XtraBars.BarButtonItem();
			this.aut = new DevExpress.XtraBars.BarButtonItem();
			this.aus = new DevExpress.XtraBars.BarButtonItem();
			this.bfb = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnActivateSubscriber = new DevExpress.XtraBars.BarButtonItem();
			this.bfd = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.prolongationSites = new DevExpress.XtraBars.BarButtonItem();
			this.sitesButton = new DevExpress.XtraBars.BarButtonItem();
			this.atw = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnActiveDownload = new DevExpress.XtraBars.BarButtonItem();
			this.asp = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnShowComparator = new DevExpress.XtraBars.BarButtonItem();
			this.btnShowComparator1 = new DevExpress.XtraBars.BarButtonItem();
			this.btnShowComparator2 = new DevExpress.XtraBars.BarButtonItem();
			this.dtaCompareTo = new DevExpress.XtraBars.BarEditItem();
			this.atv = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnShowCardPanel = new DevExpress.XtraBars.BarButtonItem();
			this.btnShowCardPanel1 = new DevExpress.XtraBars.BarButtonItem();
			this.btnShowCardPanel2 = new DevExpress.XtraBars.BarButtonItem();
			this.dtaSelectedArtifact = new DevExpress.XtraBars.BarEditItem();
			this.ribbonPage1Tools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.btnPrint = new DevExpress.XtraBars.BarButtonItem();
			this.btnExport = new DevExpress.XtraBars.BarButtonItem();
			this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
			this.btnFind = new DevExpress.XtraBars.BarButtonItem();
			this.btnPrint1 = new DevExpress.XtraBars.BarButtonItem();
			this.btnExport1 = new DevExpress.XtraBars.BarButtonItem();
			this.btnCopy1 = new DevExpress.XtraBars.BarButtonItem();
			this.btnFind1 = new DevExpress.XtraBars.BarButtonItem();
			this._docNameEdit = new DevExpress.XtraBars.BarEditItem();
			this._docTextEdit = new DevExpress.XtraBars.BarEditItem();
			this._searchIDEdit = new DevExpress.XtraBars.BarEditItem();
			this._searchPublishDateStartEdit = new DevExpress.XtraBars.BarEditItem();
			this._searchPublishDateEndEdit = new DevExpress.XtraBars.BarEditItem();
			this._includedCommercialVersionsCheckBox = new DevExpress.XtraBars.BarCheckItem();
			this.searchButton = new DevExpress.XtraBars.BarButtonItem();
			this.btnClearSearch = new DevExpress.XtraBars.BarButtonItem();
			this.btnClearTopics = new DevExpress.XtraBars.BarButtonItem();
			this.btnSearchOptions = new DevExpress.XtraBars.BarButtonItem();
			this.topicGalleryItem = new DevExpress.XtraBars.Ribbon.RibbonGalleryBarItem();
			this.btnCheckUpdates = new DevExpress.XtraBars.BarButtonItem();
			this.btnUpdateToolbar = new DevExpress.XtraBars.BarButtonItem();
			this.btnDownloads = new DevExpress.XtraBars.BarButtonItem();
			this.btnUpdateFromFolder = new DevExpress.XtraBars.BarButtonItem();
			this.btnUpdateService = new DevExpress.XtraBars.BarButtonItem();
			this.btnUpdateCompany = new DevExpress.XtraBars.BarButtonItem();
			this.btnUpdateHistory = new DevExpress.XtraBars.BarButtonItem();
			this.chkAutoUpdate = new DevExpress.XtraBars.BarEditItem();
			this.avd = new DevExpress.XtraBars.BarButtonItem();
			this.ave = new DevExpress.XtraBars.BarButtonItem();
			this.txtServerNameSettings = new DevExpress.XtraBars.BarEditItem();
			this.txtLoginSettings = new DevExpress.XtraBars.BarEditItem();
			this.txtPasswordSettings = new DevExpress.XtraBars.BarEditItem();
			this.chkSaveUserPasswordSettings = new DevExpress.XtraBars.BarEditItem();
			this.btnSaveSettings = new DevExpress.XtraBars.BarButtonItem();
			this.btnClearLogin = new DevExpress.XtraBars.BarButtonItem();
			this.btnConnect1 = new DevExpress.XtraBars.BarButtonItem();
			this.btnFileOpen = new DevExpress.XtraBars.BarButtonItem();
			this.btnConnect2 = new DevExpress.XtraBars.BarButtonItem();
			this.btnConnect = new DevExpress.XtraBars.BarButtonItem();
			this.settingsServerEdit = new DevExpress.XtraBars.BarEditItem();
			this.settingsPortEdit = new DevExpress.XtraBars.BarEditItem();
			this.settingsUserEdit = new DevExpress.XtraBars.BarEditItem();
			this.settingsPasswordEdit = new DevExpress.XtraBars.BarEditItem();
			this.settingsEnabledCheckBoxEdit = new DevExpress.XtraBars.BarCheckItem();
			this.submitButton = new DevExpress.XtraBars.BarButtonItem();
			this.cancelButton = new DevExpress.XtraBars.BarButtonItem();
			this.btnBalance = new DevExpress.XtraBars.BarButtonItem();
			this.btnEnglish = new DevExpress.XtraBars.BarButtonItem();
			this.edtSkinListerT = new DevExpress.XtraBars.BarEditItem();
			this.zoomScaleComboBox = new DevExpress.XtraBars.BarEditItem();
			this.btnRestoreLayout = new DevExpress.XtraBars.BarButtonItem();
			this.btnAbout = new DevExpress.XtraBars.BarButtonItem();
			this.btnContacts = new DevExpress.XtraBars.BarButtonItem();
			this.btnSite = new DevExpress.XtraBars.BarButtonItem();
			this.btnSubscribers = new DevExpress.XtraBars.BarButtonItem();
			this.btnGroupEditor = new DevExpress.XtraBars.BarButtonItem();
			this.btnSubscriberProperties = new DevExpress.XtraBars.BarButtonItem();
			this.btnUpdateSender = new DevExpress.XtraBars.BarButtonItem();
			this.btnReports = new DevExpress.XtraBars.BarButtonItem();
			this.adminButton = new DevExpress.XtraBars.BarCheckItem();
			this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
			this.btnSync = new DevExpress.XtraBars.BarButtonItem();
			this.gearsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.filterPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.splitterPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.bcm = new DevExpress.XtraBars.BarButtonItem();
			this.btnBold = new DevExpress.XtraBars.BarButtonItem();
			this.btnUnder = new DevExpress.XtraBars.BarButtonItem();
			this.btnStrike = new DevExpress.XtraBars.BarButtonItem();
			this.btnSup = new DevExpress.XtraBars.BarButtonItem();
			this.azw = new DevExpress.XtraBars.BarButtonItem();
			this.btnBlackFontColoCommand = new DevExpress.XtraBars.BarButtonItem();
			this.btnRedFontColorCommand = new DevExpress.XtraBars.BarButtonItem();
			this.btnGreenFontColorCommand = new DevExpress.XtraBars.BarButtonItem();
			this.btnBlueFontColorCommand = new DevExpress.XtraBars.BarButtonItem();
			this._btnMarker = new DevExpress.XtraBars.BarButtonItem();
			this.btnMarkerEditor = new DevExpress.XtraBars.BarButtonItem();
			this.btnMarkerExecute = new DevExpress.XtraBars.BarButtonItem();
			this.btnMarkerSelect = new DevExpress.XtraBars.BarButtonItem();
			this.btnNewComment = new DevExpress.XtraBars.BarButtonItem();
			this.btnNewSimpleComment = new DevExpress.XtraBars.BarButtonItem();
			this.statusBar = new DevExpress.XtraBars.BarStaticItem();
			this.pbStatus = new DevExpress.XtraBars.BarEditItem();
			this.barUpdateStatus = new DevExpress.XtraBars.BarStaticItem();
			this.barUpdateProgress = new DevExpress.XtraBars.BarEditItem();
			this._activeEditionRepositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repoCompareTo = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoSelectedArtifact = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoDocName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoDocText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoSearchID = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoDateStart = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.repoDateEnd = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.repoAutoUpdate = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repoServerName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoLogin = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoPassword = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoSavePassword = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repoProxyServer = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoProxyPort = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoProxyUser = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repoProxyPassword = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.popupControlContainer1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repoZoom = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repoStatusProgress = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.IntActivity = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.dockLeft = new DevExpress.XtraBars.Docking.DockPanel();
			this.dckDocsList = new DevExpress.XtraBars.Docking.DockPanel();
			this.dckTasksTree = new DevExpress.XtraBars.Docking.DockPanel();
			this.docGroupsWindow = new DevExpress.XtraBars.Docking.DockPanel();
			this.widgetBar = new DevExpress.XtraBars.Docking.DockPanel();
			this.widgetContainer = new DevExpress.XtraBars.Docking.ControlContainer();
			this.dockRight = new DevExpress.XtraBars.Docking.DockPanel();
			this.documentTreeTabbedDockPayload = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanelPrintPreview = new DevExpress.XtraBars.Docking.DockPanel();
			this.docContentPreviewDock = new DevExpress.XtraBars.Docking.DockPanel();
			this._updatesBar = new DevExpress.XtraBars.Docking.DockPanel();
			this.downloadProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.mainRibbon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dockingManager)).BeginInit();
			this.SuspendLayout();
			// 
			// mainRibbon
			// 
			this.mainRibbon.Name = "mainRibbon";
			this.mainRibbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._activeEditionCombo,
			this.btnEditionsInfo,
			this.atx,
			this.aty,
			this.atz,
			this.auc,
			this.aud,
			this.btnOtherDocs,
			this.barButtonUndo,
			this.barButtonRedo,
			this.btnDocSearch,
			this.btnHistoryShowAll,
			this.barButtonItemConsultHelp,
			this.barButtonItem8,
			this.barButtonItem4,
			this.barButtonItem6,
			this.barButtonItem9,
			this.auq,
			this.awi,
			this.bcx,
			this.aur,
			this.aut,
			this.aus,
			this.btnActivateSubscriber,
			this.prolongationSites,
			this.sitesButton,
			this.btnActiveDownload,
			this.btnShowComparator,
			this.btnShowComparator1,
			this.btnShowComparator2,
			this.dtaCompareTo,
			this.btnShowCardPanel,
			this.btnShowCardPanel1,
			this.btnShowCardPanel2,
			this.dtaSelectedArtifact,
			this.btnPrint,
			this.btnExport,
			this.btnCopy,
			this.btnFind,
			this.btnPrint1,
			this.btnExport1,
			this.btnCopy1,
			this.btnFind1,
			this._docNameEdit,
			this._docTextEdit,
			this._searchIDEdit,
			this._searchPublishDateStartEdit,
			this._searchPublishDateEndEdit,
			this._includedCommercialVersionsCheckBox,
			this.searchButton,
			this.btnClearSearch,
			this.btnClearTopics,
			this.btnSearchOptions,
			this.ribbonGalleryBarItem1,
			this.topicGalleryItem,
			this.btnCheckUpdates,
			this.btnUpdateToolbar,
			this.btnDownloads,
			this.btnUpdateFromFolder,
			this.btnUpdateService,
			this.btnUpdateCompany,
			this.btnUpdateHistory,
			this.chkAutoUpdate,
			this.avd,
			this.ave,
			this.txtServerNameSettings,
			this.txtLoginSettings,
			this.txtPasswordSettings,
			this.chkSaveUserPasswordSettings,
			this.btnSaveSettings,
			this.btnClearLogin,
			this.btnConnect1,
			this.btnFileOpen,
			this.btnConnect2,
			this.btnConnect,
			this.settingsServerEdit,
			this.settingsPortEdit,
			this.settingsUserEdit,
			this.settingsPasswordEdit,
			this.settingsEnabledCheckBoxEdit,
			this.submitButton,
			this.cancelButton,
			this.btnBalance,
			this.btnEnglish,
			this.rgbiSkins,
			this.edtSkinListerT,
			this.zoomScaleComboBox,
			this.btnRestoreLayout,
			this.barButtonItem3,
			this.barButtonItem5,
			this.barHelp,
			this.btnAbout,
			this.btnContacts,
			this.btnSite,
			this.miAppExit,
			this.btnSubscribers,
			this.btnGroupEditor,
			this.btnEnableSubscribers,
			this.btnDisableSubscribers,
			this.btnAddSubscribersToGroups,
			this.btnRemoveSubscribersFromGroups,
			this.btnConfigureKey,
			this.btnSubscriberProperties,
			this.btnUpdateSender,
			this.bSMTPSettings,
			this.bEMailContent,
			this.btnReports,
			this.adminButton,
			this.btnRefresh,
			this.btnSync,
			this.btnAddDocument,
			this.btnEditorSave,
			this.btnEditorDelete,
			this.btnEditorBold,
			this.btnEditorItalic,
			this.btnUnderline,
			this._miAlignLeft,
			this._miCenter,
			this._miAlignRight,
			this.btnEditorJustify,
			this.cbFontEdit,
			this.btnInsertHyperLink,
			this.btnEditorDreamweaver,
			this.btnImport,
			this.btnOpenInWord,
			this.btnOpenInFP,
			this.btnRemoveHyperLink,
			this.btnInsertImage,
			this.bcm,
			this.btnBold,
			this.btnItalic,
			this.btnUnder,
			this.btnStrike,
			this.btnSub,
			this.btnSup,
			this.azw,
			this.btnBlackFontColoCommand,
			this.btnRedFontColorCommand,
			this.btnGreenFontColorCommand,
			this.btnBlueFontColorCommand,
			this._btnMarker,
			this.btnMarkerEditor,
			this.btnMarkerExecute,
			this.btnMarkerSelect,
			this.btnNewComment,
			this.btnNewSimpleComment,
			this.bAddSubscriber,
			this.bRemoveSubscriber,
			this.bAddDocument,
			this.bRemoveDocument,
			this.bRemoveAllDocs,
			this.bToDisk,
			this.bSendUpdate,
			this.bEnqueueMail,
			this.bEnqueueServer,
			this.bResendUpdates,
			this.bUpdateToDb,
			this.cbNewOnly,
			this.cbDemo,
			this.statusBar,
			this.pbStatus,
			this.barUpdateStatus,
			this.barUpdateProgress});
			this.mainRibbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
			this.ribbonPage1,
			this.ribbonPage2,
			this.ribbonPage3,
			this.ribbonPage4});
			this.mainRibbon.PageCategories.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageCategory[] {
			this.axe,
			this.baw,
			this.rpgcText});
			this.mainRibbon.StatusBar = this.resultRibbonStatusBar;
			this.mainRibbon.MinimizedChanged += new System.EventHandler(this.Ribbon_MinimizedChanged);
			// 
			// axe
			// 
			this.axe.Name = "axe";
			this.axe.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
			this.axf});
			resources.ApplyResources(this.axe, "axe");
			// 
			// baw
			// 
			this.baw.Name = "baw";
			this.baw.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
			this.bax});
			resources.ApplyResources(this.baw, "baw");
			// 
			// rpgcText: the document tab's text tools
			// 
			this.rpgcText.Name = "rpgcText";
			this.rpgcText.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
			this.docMenuItem});
			resources.ApplyResources(this.rpgcText, "rpgcText");
			this.docMenuItem.Name = "docMenuItem";
			this.docMenuItem.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
			this.rpgTextStyle,
			this.ribbonPageGroup13,
			this.docTools});
			resources.ApplyResources(this.docMenuItem, "docMenuItem");
			// 
			// ribbonPage1
			// 
			this.ribbonPage1.Name = "ribbonPage1";
			this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
			this.rpg_Edition,
			this.ribbonPage1Docs,
			this.ribbonPageGroupArtifacts,
			this.ribbonPageGroupPrekon,
			this.barSystem,
			this.bfb,
			this.bfd,
			this.atw,
			this.asp,
			this.atv,
			this.ribbonPage1Tools});
			resources.ApplyResources(this.ribbonPage1, "ribbonPage1");
			// 
			// ribbonPage2
			// 
			this.ribbonPage2.Name = "ribbonPage2";
			this.ribbonPage2.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
			this.ribbonPageGroup2,
			this.ribbonPageGroup3,
			this.ribbonPageGroup12});
			resources.ApplyResources(this.ribbonPage2, "ribbonPage2");
			// 
			// ribbonPage3
			// 
			this.ribbonPage3.Name = "ribbonPage3";
			this.ribbonPage3.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
			this.ribbonPageGroup4,
			this.ribbonPageGroup5,
			this.ribbonPageGroup6,
			this.ribbonPageGroup7,
			this.ribbonPageGroup8});
			resources.ApplyResources(this.ribbonPage3, "ribbonPage3");
			// 
			// ribbonPage4
			// 
			this.ribbonPage4.Name = "ribbonPage4";
			this.ribbonPage4.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
			this.subscribersMngmnt,
			this.ribbonPageGroup9,
			this.ribbonPageGroup10,
			this.gearsPageGroup,
			this.filterPageGroup,
			this.splitterPageGroup});
			resources.ApplyResources(this.ribbonPage4, "ribbonPage4");
			// 
			// axf
			// 
			this.axf.Name = "axf";
			resources.ApplyResources(this.axf, "axf");
			// 
			// bax
			// 
			this.bax.Name = "bax";
			this.bax.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
			this.subscribersChapters});
			resources.ApplyResources(this.bax, "bax");
			// 
			// rpg_Edition
			// 
			this.rpg_Edition.Name = "rpg_Edition";
			this.rpg_Edition.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._activeEditionCombo,
			this.btnEditionsInfo});
			resources.ApplyResources(this.rpg_Edition, "rpg_Edition");
			// 
			// ribbonPage1Docs
			// 
			this.ribbonPage1Docs.Name = "ribbonPage1Docs";
			this.ribbonPage1Docs.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.atx,
			this.aty,
			this.atz,
			this.auc,
			this.aud,
			this.btnOtherDocs});
			resources.ApplyResources(this.ribbonPage1Docs, "ribbonPage1Docs");
			// 
			// ribbonPageGroupArtifacts
			// 
			this.ribbonPageGroupArtifacts.Name = "ribbonPageGroupArtifacts";
			this.ribbonPageGroupArtifacts.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barButtonUndo,
			this.barButtonRedo,
			this.btnDocSearch,
			this.btnHistoryShowAll});
			resources.ApplyResources(this.ribbonPageGroupArtifacts, "ribbonPageGroupArtifacts");
			// 
			// ribbonPageGroupPrekon
			// 
			this.ribbonPageGroupPrekon.Name = "ribbonPageGroupPrekon";
			this.ribbonPageGroupPrekon.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barButtonItemConsultHelp});
			resources.ApplyResources(this.ribbonPageGroupPrekon, "ribbonPageGroupPrekon");
			// 
			// barSystem
			// 
			this.barSystem.Name = "barSystem";
			this.barSystem.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barButtonItem8,
			this.barButtonItem4,
			this.barButtonItem6,
			this.barButtonItem9,
			this.auq,
			this.awi,
			this.bcx,
			this.aur,
			this.aut,
			this.aus});
			resources.ApplyResources(this.barSystem, "barSystem");
			// 
			// bfb
			// 
			this.bfb.Name = "bfb";
			this.bfb.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnActivateSubscriber});
			resources.ApplyResources(this.bfb, "bfb");
			// 
			// bfd
			// 
			this.bfd.Name = "bfd";
			this.bfd.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.prolongationSites,
			this.sitesButton});
			resources.ApplyResources(this.bfd, "bfd");
			// 
			// atw
			// 
			this.atw.Name = "atw";
			this.atw.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnActiveDownload});
			resources.ApplyResources(this.atw, "atw");
			// 
			// asp
			// 
			this.asp.Name = "asp";
			this.asp.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnShowComparator,
			this.btnShowComparator1,
			this.btnShowComparator2,
			this.dtaCompareTo});
			resources.ApplyResources(this.asp, "asp");
			// 
			// atv
			// 
			this.atv.Name = "atv";
			this.atv.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnShowCardPanel,
			this.btnShowCardPanel1,
			this.btnShowCardPanel2,
			this.dtaSelectedArtifact});
			resources.ApplyResources(this.atv, "atv");
			// 
			// ribbonPage1Tools
			// 
			this.ribbonPage1Tools.Name = "ribbonPage1Tools";
			this.ribbonPage1Tools.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnPrint,
			this.btnExport,
			this.btnCopy,
			this.btnFind,
			this.btnPrint1,
			this.btnExport1,
			this.btnCopy1,
			this.btnFind1});
			resources.ApplyResources(this.ribbonPage1Tools, "ribbonPage1Tools");
			// 
			// ribbonPageGroup2
			// 
			this.ribbonPageGroup2.Name = "ribbonPageGroup2";
			this.ribbonPageGroup2.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._docNameEdit,
			this._docTextEdit,
			this._searchIDEdit,
			this._searchPublishDateStartEdit,
			this._searchPublishDateEndEdit,
			this._includedCommercialVersionsCheckBox,
			this.searchButton,
			this.btnClearSearch,
			this.btnClearTopics,
			this.btnSearchOptions});
			resources.ApplyResources(this.ribbonPageGroup2, "ribbonPageGroup2");
			// 
			// ribbonPageGroup3
			// 
			this.ribbonPageGroup3.Name = "ribbonPageGroup3";
			this.ribbonPageGroup3.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.ribbonGalleryBarItem1});
			resources.ApplyResources(this.ribbonPageGroup3, "ribbonPageGroup3");
			// 
			// ribbonPageGroup12
			// 
			this.ribbonPageGroup12.Name = "ribbonPageGroup12";
			this.ribbonPageGroup12.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.topicGalleryItem});
			resources.ApplyResources(this.ribbonPageGroup12, "ribbonPageGroup12");
			// 
			// ribbonPageGroup4
			// 
			this.ribbonPageGroup4.Name = "ribbonPageGroup4";
			this.ribbonPageGroup4.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnCheckUpdates,
			this.btnUpdateToolbar,
			this.btnDownloads,
			this.btnUpdateFromFolder,
			this.btnUpdateService,
			this.btnUpdateCompany,
			this.btnUpdateHistory,
			this.chkAutoUpdate,
			this.avd,
			this.ave});
			resources.ApplyResources(this.ribbonPageGroup4, "ribbonPageGroup4");
			// 
			// ribbonPageGroup5
			// 
			this.ribbonPageGroup5.Name = "ribbonPageGroup5";
			this.ribbonPageGroup5.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.txtServerNameSettings,
			this.txtLoginSettings,
			this.txtPasswordSettings,
			this.chkSaveUserPasswordSettings,
			this.btnSaveSettings,
			this.btnClearLogin,
			this.btnConnect1,
			this.btnFileOpen,
			this.btnConnect2,
			this.btnConnect});
			resources.ApplyResources(this.ribbonPageGroup5, "ribbonPageGroup5");
			// 
			// ribbonPageGroup6
			// 
			this.ribbonPageGroup6.Name = "ribbonPageGroup6";
			this.ribbonPageGroup6.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.settingsServerEdit,
			this.settingsPortEdit,
			this.settingsUserEdit,
			this.settingsPasswordEdit,
			this.settingsEnabledCheckBoxEdit,
			this.submitButton,
			this.cancelButton});
			resources.ApplyResources(this.ribbonPageGroup6, "ribbonPageGroup6");
			// 
			// ribbonPageGroup7
			// 
			this.ribbonPageGroup7.Name = "ribbonPageGroup7";
			this.ribbonPageGroup7.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnBalance,
			this.btnEnglish,
			this.rgbiSkins,
			this.edtSkinListerT,
			this.zoomScaleComboBox,
			this.btnRestoreLayout,
			this.barButtonItem3,
			this.barButtonItem5});
			resources.ApplyResources(this.ribbonPageGroup7, "ribbonPageGroup7");
			// 
			// ribbonPageGroup8
			// 
			this.ribbonPageGroup8.Name = "ribbonPageGroup8";
			this.ribbonPageGroup8.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barHelp,
			this.btnAbout,
			this.btnContacts,
			this.btnSite,
			this.miAppExit});
			resources.ApplyResources(this.ribbonPageGroup8, "ribbonPageGroup8");
			// 
			// subscribersMngmnt
			// 
			this.subscribersMngmnt.Name = "subscribersMngmnt";
			this.subscribersMngmnt.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnSubscribers,
			this.btnGroupEditor,
			this.btnEnableSubscribers,
			this.btnDisableSubscribers,
			this.btnAddSubscribersToGroups,
			this.btnRemoveSubscribersFromGroups,
			this.btnConfigureKey,
			this.btnSubscriberProperties});
			resources.ApplyResources(this.subscribersMngmnt, "subscribersMngmnt");
			// 
			// ribbonPageGroup9
			// 
			this.ribbonPageGroup9.Name = "ribbonPageGroup9";
			this.ribbonPageGroup9.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnUpdateSender,
			this.bSMTPSettings,
			this.bEMailContent,
			this.btnReports});
			resources.ApplyResources(this.ribbonPageGroup9, "ribbonPageGroup9");
			// 
			// ribbonPageGroup10
			// 
			this.ribbonPageGroup10.Name = "ribbonPageGroup10";
			this.ribbonPageGroup10.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.adminButton,
			this.btnRefresh,
			this.btnSync,
			this.btnAddDocument});
			resources.ApplyResources(this.ribbonPageGroup10, "ribbonPageGroup10");
			// 
			// gearsPageGroup
			// 
			this.gearsPageGroup.Name = "gearsPageGroup";
			resources.ApplyResources(this.gearsPageGroup, "gearsPageGroup");
			// 
			// filterPageGroup
			// 
			this.filterPageGroup.Name = "filterPageGroup";
			resources.ApplyResources(this.filterPageGroup, "filterPageGroup");
			// 
			// splitterPageGroup
			// 
			this.splitterPageGroup.Name = "splitterPageGroup";
			resources.ApplyResources(this.splitterPageGroup, "splitterPageGroup");
			// 
			// rpgTextStyle
			// 
			this.rpgTextStyle.Name = "rpgTextStyle";
			this.rpgTextStyle.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.bcm,
			this.btnBold,
			this.btnItalic,
			this.btnUnder,
			this.btnStrike,
			this.btnSub,
			this.btnSup});
			resources.ApplyResources(this.rpgTextStyle, "rpgTextStyle");
			// 
			// ribbonPageGroup13
			// 
			this.ribbonPageGroup13.Name = "ribbonPageGroup13";
			this.ribbonPageGroup13.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.azw,
			this.btnBlackFontColoCommand,
			this.btnRedFontColorCommand,
			this.btnGreenFontColorCommand,
			this.btnBlueFontColorCommand});
			resources.ApplyResources(this.ribbonPageGroup13, "ribbonPageGroup13");
			// 
			// docTools
			// 
			this.docTools.Name = "docTools";
			this.docTools.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._btnMarker,
			this.btnMarkerEditor,
			this.btnMarkerExecute,
			this.btnMarkerSelect,
			this.btnNewComment,
			this.btnNewSimpleComment});
			resources.ApplyResources(this.docTools, "docTools");
			// 
			// subscribersChapters
			// 
			this.subscribersChapters.Name = "subscribersChapters";
			this.subscribersChapters.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.bAddSubscriber,
			this.bRemoveSubscriber,
			this.bAddDocument,
			this.bRemoveDocument,
			this.bRemoveAllDocs,
			this.bToDisk,
			this.bSendUpdate,
			this.bEnqueueMail,
			this.bEnqueueServer,
			this.bResendUpdates,
			this.bUpdateToDb,
			this.cbNewOnly,
			this.cbDemo});
			resources.ApplyResources(this.subscribersChapters, "subscribersChapters");
			// 
			// rpgEditor: the document editor's buttons; EditorButton_ItemClick raises its events
			// 
			this.btnEditorSave.Name = "btnEditorSave";
			this.btnEditorDelete.Name = "btnEditorDelete";
			this.btnEditorBold.Name = "btnEditorBold";
			this.btnEditorItalic.Name = "btnEditorItalic";
			this.btnUnderline.Name = "btnUnderline";
			this._miAlignLeft.Name = "_miAlignLeft";
			this._miCenter.Name = "_miCenter";
			this._miAlignRight.Name = "_miAlignRight";
			this.btnEditorJustify.Name = "btnEditorJustify";
			this.cbFontEdit.Name = "cbFontEdit";
			this.btnInsertHyperLink.Name = "btnInsertHyperLink";
			this.btnEditorDreamweaver.Name = "btnEditorDreamweaver";
			this.btnImport.Name = "btnImport";
			this.btnOpenInWord.Name = "btnOpenInWord";
			this.btnOpenInFP.Name = "btnOpenInFP";
			this.btnRemoveHyperLink.Name = "btnRemoveHyperLink";
			this.btnInsertImage.Name = "btnInsertImage";
			this.rpgEditor.Name = "rpgEditor";
			this.rpgEditor.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnEditorSave,
			this.btnEditorDelete,
			this.btnEditorBold,
			this.btnEditorItalic,
			this.btnUnderline,
			this._miAlignLeft,
			this._miCenter,
			this._miAlignRight,
			this.btnEditorJustify,
			this.cbFontEdit,
			this.btnInsertHyperLink,
			this.btnEditorDreamweaver,
			this.btnImport,
			this.btnOpenInWord,
			this.btnOpenInFP,
			this.btnRemoveHyperLink,
			this.btnInsertImage});
			resources.ApplyResources(this.rpgEditor, "rpgEditor");
			this.axf.Groups.Add(this.rpgEditor);
			foreach (DevExpress.XtraBars.BarItemLink link in this.rpgEditor.ItemLinks)
			{
				resources.ApplyResources(link.Item, link.Item.Name);
				link.Item.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditorButton_ItemClick);
			}
			this.cbFontEdit.Edit = this.repositoryItemFontEdit2;
			this.cbFontEdit.EditValueChanged += new System.EventHandler(this.EditorButton_ItemClick);
			// 
			// _activeEditionCombo
			// 
			this._activeEditionCombo.Name = "_activeEditionCombo";
			resources.ApplyResources(this._activeEditionCombo, "_activeEditionCombo");
			this._activeEditionCombo.Edit = this._activeEditionRepositoryItem;
			this._activeEditionCombo.Width = 160;
			this._activeEditionCombo.EditValueChanged += new System.EventHandler(this.ActiveEditionEditChanged);
			// 
			// btnEditionsInfo
			// 
			this.btnEditionsInfo.Name = "btnEditionsInfo";
			resources.ApplyResources(this.btnEditionsInfo, "btnEditionsInfo");
			this.btnEditionsInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditionsInformationButton_ItemClick);
			// 
			// atx
			// 
			this.atx.Name = "atx";
			resources.ApplyResources(this.atx, "atx");
			this.atx.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.printEditorItem_ItemClick);
			// 
			// aty
			// 
			this.aty.Name = "aty";
			resources.ApplyResources(this.aty, "aty");
			this.aty.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.printPreviewEditorItem_ItemClick);
			// 
			// atz
			// 
			this.atz.Name = "atz";
			resources.ApplyResources(this.atz, "atz");
			this.atz.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.pageSetupEditorItem_ItemClick);
			// 
			// auc
			// 
			this.auc.Name = "auc";
			resources.ApplyResources(this.auc, "auc");
			this.auc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveButtonItemClick);
			// 
			// aud
			// 
			this.aud.Name = "aud";
			resources.ApplyResources(this.aud, "aud");
			this.aud.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveAsButtonitemClick);
			// 
			// btnOtherDocs
			// 
			this.btnOtherDocs.Name = "btnOtherDocs";
			resources.ApplyResources(this.btnOtherDocs, "btnOtherDocs");
			this.btnOtherDocs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnActiveFormShowOtherDocumentsClick);
			// 
			// barButtonUndo
			// 
			this.barButtonUndo.Name = "barButtonUndo";
			resources.ApplyResources(this.barButtonUndo, "barButtonUndo");
			this.barButtonUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UndoBar_ItemClick);
			// 
			// barButtonRedo
			// 
			this.barButtonRedo.Name = "barButtonRedo";
			resources.ApplyResources(this.barButtonRedo, "barButtonRedo");
			this.barButtonRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RedoBar_ItemClick);
			// 
			// btnDocSearch
			// 
			this.btnDocSearch.Name = "btnDocSearch";
			resources.ApplyResources(this.btnDocSearch, "btnDocSearch");
			this.btnDocSearch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchButtonClick);
			// 
			// btnHistoryShowAll
			// 
			this.btnHistoryShowAll.Name = "btnHistoryShowAll";
			resources.ApplyResources(this.btnHistoryShowAll, "btnHistoryShowAll");
			this.btnHistoryShowAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HistoryShowAllClick);
			// 
			// barButtonItemConsultHelp
			// 
			this.barButtonItemConsultHelp.Name = "barButtonItemConsultHelp";
			resources.ApplyResources(this.barButtonItemConsultHelp, "barButtonItemConsultHelp");
			// 
			// barButtonItem8
			// 
			this.barButtonItem8.Name = "barButtonItem8";
			resources.ApplyResources(this.barButtonItem8, "barButtonItem8");
			this.barButtonItem8.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem8_ItemClick);
			// 
			// barButtonItem4
			// 
			this.barButtonItem4.Name = "barButtonItem4";
			resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
			this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
			// 
			// barButtonItem6
			// 
			this.barButtonItem6.Name = "barButtonItem6";
			resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
			this.barButtonItem6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem6_ItemClick);
			// 
			// barButtonItem9
			// 
			this.barButtonItem9.Name = "barButtonItem9";
			resources.ApplyResources(this.barButtonItem9, "barButtonItem9");
			// 
			// auq
			// 
			this.auq.Name = "auq";
			resources.ApplyResources(this.auq, "auq");
			// 
			// awi
			// 
			this.awi.Name = "awi";
			resources.ApplyResources(this.awi, "awi");
			// 
			// bcx
			// 
			this.bcx.Name = "bcx";
			resources.ApplyResources(this.bcx, "bcx");
			// 
			// aur
			// 
			this.aur.Name = "aur";
			resources.ApplyResources(this.aur, "aur");
			// 
			// aut
			// 
			this.aut.Name = "aut";
			resources.ApplyResources(this.aut, "aut");
			// 
			// aus
			// 
			this.aus.Name = "aus";
			resources.ApplyResources(this.aus, "aus");
			// 
			// btnActivateSubscriber
			// 
			this.btnActivateSubscriber.Name = "btnActivateSubscriber";
			resources.ApplyResources(this.btnActivateSubscriber, "btnActivateSubscriber");
			this.btnActivateSubscriber.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActivateSubscriberButton_Click);
			// 
			// prolongationSites
			// 
			this.prolongationSites.Name = "prolongationSites";
			resources.ApplyResources(this.prolongationSites, "prolongationSites");
			this.prolongationSites.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.prolongationSites_ItemClick);
			// 
			// sitesButton
			// 
			this.sitesButton.Name = "sitesButton";
			resources.ApplyResources(this.sitesButton, "sitesButton");
			this.sitesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.sitesButton_ItemClick);
			// 
			// btnActiveDownload
			// 
			this.btnActiveDownload.Name = "btnActiveDownload";
			resources.ApplyResources(this.btnActiveDownload, "btnActiveDownload");
			this.btnActiveDownload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.hintActiveDownload_ItemClick);
			// 
			// btnShowComparator
			// 
			this.btnShowComparator.Name = "btnShowComparator";
			resources.ApplyResources(this.btnShowComparator, "btnShowComparator");
			this.btnShowComparator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowComparator_ItemClick);
			// 
			// btnShowComparator1
			// 
			this.btnShowComparator1.Name = "btnShowComparator1";
			resources.ApplyResources(this.btnShowComparator1, "btnShowComparator1");
			this.btnShowComparator1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowComparator1_ItemClick);
			// 
			// btnShowComparator2
			// 
			this.btnShowComparator2.Name = "btnShowComparator2";
			resources.ApplyResources(this.btnShowComparator2, "btnShowComparator2");
			this.btnShowComparator2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowComparator2_ItemClick);
			// 
			// dtaCompareTo
			// 
			this.dtaCompareTo.Name = "dtaCompareTo";
			resources.ApplyResources(this.dtaCompareTo, "dtaCompareTo");
			this.dtaCompareTo.Edit = this.repoCompareTo;
			// 
			// btnShowCardPanel
			// 
			this.btnShowCardPanel.Name = "btnShowCardPanel";
			resources.ApplyResources(this.btnShowCardPanel, "btnShowCardPanel");
			this.btnShowCardPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowCardPanel_ItemClick);
			// 
			// btnShowCardPanel1
			// 
			this.btnShowCardPanel1.Name = "btnShowCardPanel1";
			resources.ApplyResources(this.btnShowCardPanel1, "btnShowCardPanel1");
			this.btnShowCardPanel1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowCardPanel1_ItemClick);
			// 
			// btnShowCardPanel2
			// 
			this.btnShowCardPanel2.Name = "btnShowCardPanel2";
			resources.ApplyResources(this.btnShowCardPanel2, "btnShowCardPanel2");
			this.btnShowCardPanel2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowCardPanel2_ItemClick);
			// 
			// dtaSelectedArtifact
			// 
			this.dtaSelectedArtifact.Name = "dtaSelectedArtifact";
			resources.ApplyResources(this.dtaSelectedArtifact, "dtaSelectedArtifact");
			this.dtaSelectedArtifact.Edit = this.repoSelectedArtifact;
			// 
			// btnPrint
			// 
			this.btnPrint.Name = "btnPrint";
			resources.ApplyResources(this.btnPrint, "btnPrint");
			this.btnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrint_ItemClick);
			// 
			// btnExport
			// 
			this.btnExport.Name = "btnExport";
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExport_ItemClick);
			// 
			// btnCopy
			// 
			this.btnCopy.Name = "btnCopy";
			resources.ApplyResources(this.btnCopy, "btnCopy");
			this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
			// 
			// btnFind
			// 
			this.btnFind.Name = "btnFind";
			resources.ApplyResources(this.btnFind, "btnFind");
			this.btnFind.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFind_ItemClick);
			// 
			// btnPrint1
			// 
			this.btnPrint1.Name = "btnPrint1";
			resources.ApplyResources(this.btnPrint1, "btnPrint1");
			this.btnPrint1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrint1_ItemClick);
			// 
			// btnExport1
			// 
			this.btnExport1.Name = "btnExport1";
			resources.ApplyResources(this.btnExport1, "btnExport1");
			this.btnExport1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExport1_ItemClick);
			// 
			// btnCopy1
			// 
			this.btnCopy1.Name = "btnCopy1";
			resources.ApplyResources(this.btnCopy1, "btnCopy1");
			this.btnCopy1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy1_ItemClick);
			// 
			// btnFind1
			// 
			this.btnFind1.Name = "btnFind1";
			resources.ApplyResources(this.btnFind1, "btnFind1");
			this.btnFind1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFind1_ItemClick);
			// 
			// _docNameEdit
			// 
			this._docNameEdit.Name = "_docNameEdit";
			resources.ApplyResources(this._docNameEdit, "_docNameEdit");
			this._docNameEdit.Edit = this.repoDocName;
			this._docNameEdit.EditValueChanged += new System.EventHandler(this._docNameEdit_TextChanged);
			// 
			// _docTextEdit
			// 
			this._docTextEdit.Name = "_docTextEdit";
			resources.ApplyResources(this._docTextEdit, "_docTextEdit");
			this._docTextEdit.Edit = this.repoDocText;
			this._docTextEdit.EditValueChanged += new System.EventHandler(this._docNameEdit_TextChanged);
			// 
			// _searchIDEdit
			// 
			this._searchIDEdit.Name = "_searchIDEdit";
			resources.ApplyResources(this._searchIDEdit, "_searchIDEdit");
			this._searchIDEdit.Edit = this.repoSearchID;
			this._searchIDEdit.EditValueChanged += new System.EventHandler(this._docNameEdit_TextChanged);
			// 
			// _searchPublishDateStartEdit
			// 
			this._searchPublishDateStartEdit.Name = "_searchPublishDateStartEdit";
			resources.ApplyResources(this._searchPublishDateStartEdit, "_searchPublishDateStartEdit");
			this._searchPublishDateStartEdit.Edit = this.repoDateStart;
			this._searchPublishDateStartEdit.EditValueChanged += new System.EventHandler(this._searchPublishDateStartEdit_EditValueChanged);
			// 
			// _searchPublishDateEndEdit
			// 
			this._searchPublishDateEndEdit.Name = "_searchPublishDateEndEdit";
			resources.ApplyResources(this._searchPublishDateEndEdit, "_searchPublishDateEndEdit");
			this._searchPublishDateEndEdit.Edit = this.repoDateEnd;
			this._searchPublishDateEndEdit.EditValueChanged += new System.EventHandler(this._searchPublishDateEndEdit_EditValueChanged);
			// 
			// _includedCommercialVersionsCheckBox
			// 
			this._includedCommercialVersionsCheckBox.Name = "_includedCommercialVersionsCheckBox";
			resources.ApplyResources(this._includedCommercialVersionsCheckBox, "_includedCommercialVersionsCheckBox");
			// 
			// searchButton
			// 
			this.searchButton.Name = "searchButton";
			resources.ApplyResources(this.searchButton, "searchButton");
			this.searchButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchButtonClick);
			// 
			// btnClearSearch
			// 
			this.btnClearSearch.Name = "btnClearSearch";
			resources.ApplyResources(this.btnClearSearch, "btnClearSearch");
			this.btnClearSearch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ClearSearchRibbonPageItemClick);
			// 
			// btnClearTopics
			// 
			this.btnClearTopics.Name = "btnClearTopics";
			resources.ApplyResources(this.btnClearTopics, "btnClearTopics");
			this.btnClearTopics.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ClearTopicList);
			// 
			// btnSearchOptions
			// 
			this.btnSearchOptions.Name = "btnSearchOptions";
			resources.ApplyResources(this.btnSearchOptions, "btnSearchOptions");
			this.btnSearchOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.optionsButton_ItemClick);
			// 
			// ribbonGalleryBarItem1
			// 
			this.ribbonGalleryBarItem1.Name = "ribbonGalleryBarItem1";
			resources.ApplyResources(this.ribbonGalleryBarItem1, "ribbonGalleryBarItem1");
			// 
			// topicGalleryItem
			// 
			this.topicGalleryItem.Name = "topicGalleryItem";
			resources.ApplyResources(this.topicGalleryItem, "topicGalleryItem");
			// 
			// btnCheckUpdates
			// 
			this.btnCheckUpdates.Name = "btnCheckUpdates";
			resources.ApplyResources(this.btnCheckUpdates, "btnCheckUpdates");
			this.btnCheckUpdates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCheckUpdates_ItemClick);
			// 
			// btnUpdateToolbar
			// 
			this.btnUpdateToolbar.Name = "btnUpdateToolbar";
			resources.ApplyResources(this.btnUpdateToolbar, "btnUpdateToolbar");
			this.btnUpdateToolbar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UpdateToolbarButtonClick);
			// 
			// btnDownloads
			// 
			this.btnDownloads.Name = "btnDownloads";
			resources.ApplyResources(this.btnDownloads, "btnDownloads");
			this.btnDownloads.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DownloadsButtonClick);
			// 
			// btnUpdateFromFolder
			// 
			this.btnUpdateFromFolder.Name = "btnUpdateFromFolder";
			resources.ApplyResources(this.btnUpdateFromFolder, "btnUpdateFromFolder");
			this.btnUpdateFromFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DownloadSelectedUpdate);
			// 
			// btnUpdateService
			// 
			this.btnUpdateService.Name = "btnUpdateService";
			resources.ApplyResources(this.btnUpdateService, "btnUpdateService");
			this.btnUpdateService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UpdateServiceClick);
			// 
			// btnUpdateCompany
			// 
			this.btnUpdateCompany.Name = "btnUpdateCompany";
			resources.ApplyResources(this.btnUpdateCompany, "btnUpdateCompany");
			this.btnUpdateCompany.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UpdateCompanyClick);
			// 
			// btnUpdateHistory
			// 
			this.btnUpdateHistory.Name = "btnUpdateHistory";
			resources.ApplyResources(this.btnUpdateHistory, "btnUpdateHistory");
			this.btnUpdateHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UpdateHistoryClick);
			// 
			// chkAutoUpdate
			// 
			this.chkAutoUpdate.Name = "chkAutoUpdate";
			resources.ApplyResources(this.chkAutoUpdate, "chkAutoUpdate");
			this.chkAutoUpdate.Edit = this.repoAutoUpdate;
			this.chkAutoUpdate.EditValueChanged += new System.EventHandler(this.AutoUpdateCheckChanged);
			// 
			// avd
			// 
			this.avd.Name = "avd";
			resources.ApplyResources(this.avd, "avd");
			// 
			// ave
			// 
			this.ave.Name = "ave";
			resources.ApplyResources(this.ave, "ave");
			// 
			// txtServerNameSettings
			// 
			this.txtServerNameSettings.Name = "txtServerNameSettings";
			resources.ApplyResources(this.txtServerNameSettings, "txtServerNameSettings");
			this.txtServerNameSettings.Edit = this.repoServerName;
			// 
			// txtLoginSettings
			// 
			this.txtLoginSettings.Name = "txtLoginSettings";
			resources.ApplyResources(this.txtLoginSettings, "txtLoginSettings");
			this.txtLoginSettings.Edit = this.repoLogin;
			// 
			// txtPasswordSettings
			// 
			this.txtPasswordSettings.Name = "txtPasswordSettings";
			resources.ApplyResources(this.txtPasswordSettings, "txtPasswordSettings");
			this.txtPasswordSettings.Edit = this.repoPassword;
			// 
			// chkSaveUserPasswordSettings
			// 
			this.chkSaveUserPasswordSettings.Name = "chkSaveUserPasswordSettings";
			resources.ApplyResources(this.chkSaveUserPasswordSettings, "chkSaveUserPasswordSettings");
			this.chkSaveUserPasswordSettings.Edit = this.repoSavePassword;
			this.chkSaveUserPasswordSettings.EditValue = false;
			// 
			// btnSaveSettings
			// 
			this.btnSaveSettings.Name = "btnSaveSettings";
			resources.ApplyResources(this.btnSaveSettings, "btnSaveSettings");
			this.btnSaveSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.accessSettingsSave);
			// 
			// btnClearLogin
			// 
			this.btnClearLogin.Name = "btnClearLogin";
			resources.ApplyResources(this.btnClearLogin, "btnClearLogin");
			this.btnClearLogin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnClearLogin_ItemClick);
			// 
			// btnConnect1
			// 
			this.btnConnect1.Name = "btnConnect1";
			resources.ApplyResources(this.btnConnect1, "btnConnect1");
			this.btnConnect1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnConnect1_ItemClick_1);
			// 
			// btnFileOpen
			// 
			this.btnFileOpen.Name = "btnFileOpen";
			resources.ApplyResources(this.btnFileOpen, "btnFileOpen");
			this.btnFileOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFileOpen_ItemClick);
			// 
			// btnConnect2
			// 
			this.btnConnect2.Name = "btnConnect2";
			resources.ApplyResources(this.btnConnect2, "btnConnect2");
			this.btnConnect2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnConnect2_ItemClick);
			// 
			// btnConnect
			// 
			this.btnConnect.Name = "btnConnect";
			resources.ApplyResources(this.btnConnect, "btnConnect");
			this.btnConnect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnConnect1_ItemClick);
			// 
			// settingsServerEdit
			// 
			this.settingsServerEdit.Name = "settingsServerEdit";
			resources.ApplyResources(this.settingsServerEdit, "settingsServerEdit");
			this.settingsServerEdit.Edit = this.repoProxyServer;
			// 
			// settingsPortEdit
			// 
			this.settingsPortEdit.Name = "settingsPortEdit";
			resources.ApplyResources(this.settingsPortEdit, "settingsPortEdit");
			this.settingsPortEdit.Edit = this.repoProxyPort;
			// 
			// settingsUserEdit
			// 
			this.settingsUserEdit.Name = "settingsUserEdit";
			resources.ApplyResources(this.settingsUserEdit, "settingsUserEdit");
			this.settingsUserEdit.Edit = this.repoProxyUser;
			// 
			// settingsPasswordEdit
			// 
			this.settingsPasswordEdit.Name = "settingsPasswordEdit";
			resources.ApplyResources(this.settingsPasswordEdit, "settingsPasswordEdit");
			this.settingsPasswordEdit.Edit = this.repoProxyPassword;
			// 
			// settingsEnabledCheckBoxEdit
			// 
			this.settingsEnabledCheckBoxEdit.Name = "settingsEnabledCheckBoxEdit";
			resources.ApplyResources(this.settingsEnabledCheckBoxEdit, "settingsEnabledCheckBoxEdit");
			this.settingsEnabledCheckBoxEdit.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ProxySettingsEnabledCheckBox_EditValueChanged);
			// 
			// submitButton
			// 
			this.submitButton.Name = "submitButton";
			resources.ApplyResources(this.submitButton, "submitButton");
			this.submitButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ProxySubmitButtonPress);
			// 
			// cancelButton
			// 
			this.cancelButton.Name = "cancelButton";
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ProxyCancelButtonPress);
			// 
			// btnBalance
			// 
			this.btnBalance.Name = "btnBalance";
			resources.ApplyResources(this.btnBalance, "btnBalance");
			this.btnBalance.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnBalance_ItemClick);
			// 
			// btnEnglish
			// 
			this.btnEnglish.Name = "btnEnglish";
			resources.ApplyResources(this.btnEnglish, "btnEnglish");
			this.btnEnglish.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEnglish_ItemClick);
			// 
			// rgbiSkins
			// 
			this.rgbiSkins.Name = "rgbiSkins";
			resources.ApplyResources(this.rgbiSkins, "rgbiSkins");
			// 
			// edtSkinListerT
			// 
			this.edtSkinListerT.Name = "edtSkinListerT";
			resources.ApplyResources(this.edtSkinListerT, "edtSkinListerT");
			this.edtSkinListerT.Edit = this.popupControlContainer1;
			this.edtSkinListerT.EditValueChanged += new System.EventHandler(this.edtSkinListerT_EditValueChanged);
			// 
			// zoomScaleComboBox
			// 
			this.zoomScaleComboBox.Name = "zoomScaleComboBox";
			resources.ApplyResources(this.zoomScaleComboBox, "zoomScaleComboBox");
			this.zoomScaleComboBox.Edit = this.repoZoom;
			this.zoomScaleComboBox.EditValueChanged += new System.EventHandler(this.zoomScaleComboBox_TextChanged);
			// 
			// btnRestoreLayout
			// 
			this.btnRestoreLayout.Name = "btnRestoreLayout";
			resources.ApplyResources(this.btnRestoreLayout, "btnRestoreLayout");
			this.btnRestoreLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestoreLayout_ItemClick);
			// 
			// barButtonItem3
			// 
			this.barButtonItem3.Name = "barButtonItem3";
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
			// 
			// barButtonItem5
			// 
			this.barButtonItem5.Name = "barButtonItem5";
			resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
			this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
			// 
			// barHelp
			// 
			this.barHelp.Name = "barHelp";
			resources.ApplyResources(this.barHelp, "barHelp");
			this.barHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HelpClick);
			// 
			// btnAbout
			// 
			this.btnAbout.Name = "btnAbout";
			resources.ApplyResources(this.btnAbout, "btnAbout");
			this.btnAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AboutClick);
			// 
			// btnContacts
			// 
			this.btnContacts.Name = "btnContacts";
			resources.ApplyResources(this.btnContacts, "btnContacts");
			this.btnContacts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ContactsClick);
			// 
			// btnSite
			// 
			this.btnSite.Name = "btnSite";
			resources.ApplyResources(this.btnSite, "btnSite");
			this.btnSite.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SiteClick);
			// 
			// miAppExit
			// 
			this.miAppExit.Name = "miAppExit";
			resources.ApplyResources(this.miAppExit, "miAppExit");
			this.miAppExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exitAppMainInvoker);
			// 
			// btnSubscribers
			// 
			this.btnSubscribers.Name = "btnSubscribers";
			resources.ApplyResources(this.btnSubscribers, "btnSubscribers");
			this.btnSubscribers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowSubscriberManagementFormClick);
			// 
			// btnGroupEditor
			// 
			this.btnGroupEditor.Name = "btnGroupEditor";
			resources.ApplyResources(this.btnGroupEditor, "btnGroupEditor");
			this.btnGroupEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowGroupEditor);
			// 
			// btnEnableSubscribers
			// 
			this.btnEnableSubscribers.Name = "btnEnableSubscribers";
			resources.ApplyResources(this.btnEnableSubscribers, "btnEnableSubscribers");
			this.btnEnableSubscribers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SubscribersEnabledClicked);
			// 
			// btnDisableSubscribers
			// 
			this.btnDisableSubscribers.Name = "btnDisableSubscribers";
			resources.ApplyResources(this.btnDisableSubscribers, "btnDisableSubscribers");
			this.btnDisableSubscribers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SubscribersDisabledClicked);
			// 
			// btnAddSubscribersToGroups
			// 
			this.btnAddSubscribersToGroups.Name = "btnAddSubscribersToGroups";
			resources.ApplyResources(this.btnAddSubscribersToGroups, "btnAddSubscribersToGroups");
			this.btnAddSubscribersToGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.addBtn_Click);
			// 
			// btnRemoveSubscribersFromGroups
			// 
			this.btnRemoveSubscribersFromGroups.Name = "btnRemoveSubscribersFromGroups";
			resources.ApplyResources(this.btnRemoveSubscribersFromGroups, "btnRemoveSubscribersFromGroups");
			this.btnRemoveSubscribersFromGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.removeBtn_Click);
			// 
			// btnConfigureKey
			// 
			this.btnConfigureKey.Name = "btnConfigureKey";
			resources.ApplyResources(this.btnConfigureKey, "btnConfigureKey");
			this.btnConfigureKey.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SubscriberOnlineStatusCheck);
			// 
			// btnSubscriberProperties
			// 
			this.btnSubscriberProperties.Name = "btnSubscriberProperties";
			resources.ApplyResources(this.btnSubscriberProperties, "btnSubscriberProperties");
			this.btnSubscriberProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SubscriberPropertiesButton_Click);
			// 
			// btnUpdateSender
			// 
			this.btnUpdateSender.Name = "btnUpdateSender";
			resources.ApplyResources(this.btnUpdateSender, "btnUpdateSender");
			this.btnUpdateSender.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnContextUpdaterClick);
			// 
			// bSMTPSettings
			// 
			this.bSMTPSettings.Name = "bSMTPSettings";
			resources.ApplyResources(this.bSMTPSettings, "bSMTPSettings");
			this.bSMTPSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ConfigurateSMTPButton_ItemClick);
			// 
			// bEMailContent
			// 
			this.bEMailContent.Name = "bEMailContent";
			resources.ApplyResources(this.bEMailContent, "bEMailContent");
			this.bEMailContent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EMailTextButton_ItemClick);
			// 
			// btnReports
			// 
			this.btnReports.Name = "btnReports";
			resources.ApplyResources(this.btnReports, "btnReports");
			this.btnReports.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ReportsButtonClick);
			// 
			// adminButton
			// 
			this.adminButton.Name = "adminButton";
			resources.ApplyResources(this.adminButton, "adminButton");
			this.adminButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.adminButton_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Name = "btnRefresh";
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButton_Click);
			// 
			// btnSync
			// 
			this.btnSync.Name = "btnSync";
			resources.ApplyResources(this.btnSync, "btnSync");
			this.btnSync.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSyncFormClick);
			// 
			// btnAddDocument
			// 
			this.btnAddDocument.Name = "btnAddDocument";
			resources.ApplyResources(this.btnAddDocument, "btnAddDocument");
			this.btnAddDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddDocumentItemClick);
			// 
			// bcm
			// 
			this.bcm.Name = "bcm";
			resources.ApplyResources(this.bcm, "bcm");
			this.bcm.LargeImageIndex = 47;
			// 
			// btnBold
			// 
			this.btnBold.Name = "btnBold";
			resources.ApplyResources(this.btnBold, "btnBold");
			this.btnBold.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontSubscriptClick);
			// 
			// btnItalic
			// 
			this.btnItalic.Name = "btnItalic";
			resources.ApplyResources(this.btnItalic, "btnItalic");
			this.btnItalic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontSubscriptClick);
			// 
			// btnUnder
			// 
			this.btnUnder.Name = "btnUnder";
			resources.ApplyResources(this.btnUnder, "btnUnder");
			this.btnUnder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontSubscriptClick);
			// 
			// btnStrike
			// 
			this.btnStrike.Name = "btnStrike";
			resources.ApplyResources(this.btnStrike, "btnStrike");
			this.btnStrike.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontSubscriptClick);
			// 
			// btnSub
			// 
			this.btnSub.Name = "btnSub";
			resources.ApplyResources(this.btnSub, "btnSub");
			this.btnSub.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontSubscriptClick);
			// 
			// btnSup
			// 
			this.btnSup.Name = "btnSup";
			resources.ApplyResources(this.btnSup, "btnSup");
			this.btnSup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontSubscriptClick);
			// 
			// azw
			// 
			this.azw.Name = "azw";
			resources.ApplyResources(this.azw, "azw");
			this.azw.LargeImageIndex = 68;
			// 
			// btnBlackFontColoCommand
			// 
			this.btnBlackFontColoCommand.Name = "btnBlackFontColoCommand";
			resources.ApplyResources(this.btnBlackFontColoCommand, "btnBlackFontColoCommand");
			this.btnBlackFontColoCommand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontColorClick);
			// 
			// btnRedFontColorCommand
			// 
			this.btnRedFontColorCommand.Name = "btnRedFontColorCommand";
			resources.ApplyResources(this.btnRedFontColorCommand, "btnRedFontColorCommand");
			this.btnRedFontColorCommand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontColorClick);
			// 
			// btnGreenFontColorCommand
			// 
			this.btnGreenFontColorCommand.Name = "btnGreenFontColorCommand";
			resources.ApplyResources(this.btnGreenFontColorCommand, "btnGreenFontColorCommand");
			this.btnGreenFontColorCommand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontColorClick);
			// 
			// btnBlueFontColorCommand
			// 
			this.btnBlueFontColorCommand.Name = "btnBlueFontColorCommand";
			resources.ApplyResources(this.btnBlueFontColorCommand, "btnBlueFontColorCommand");
			this.btnBlueFontColorCommand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSetFontColorClick);
			// 
			// _btnMarker
			// 
			this._btnMarker.Name = "_btnMarker";
			resources.ApplyResources(this._btnMarker, "_btnMarker");
			this._btnMarker.LargeImageIndex = 46;
			this._btnMarker.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TextMarkerClick);
			// 
			// btnMarkerEditor
			// 
			this.btnMarkerEditor.Name = "btnMarkerEditor";
			resources.ApplyResources(this.btnMarkerEditor, "btnMarkerEditor");
			this.btnMarkerEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.MarkerEditor);
			// 
			// btnMarkerExecute
			// 
			this.btnMarkerExecute.Name = "btnMarkerExecute";
			resources.ApplyResources(this.btnMarkerExecute, "btnMarkerExecute");
			this.btnMarkerExecute.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.MarkerExecute);
			// 
			// btnMarkerSelect
			// 
			this.btnMarkerSelect.Name = "btnMarkerSelect";
			resources.ApplyResources(this.btnMarkerSelect, "btnMarkerSelect");
			this.btnMarkerSelect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditorButton_Click);
			// 
			// btnNewComment
			// 
			this.btnNewComment.Name = "btnNewComment";
			resources.ApplyResources(this.btnNewComment, "btnNewComment");
			this.btnNewComment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewCommentOpenPopup);
			// 
			// btnNewSimpleComment
			// 
			this.btnNewSimpleComment.Name = "btnNewSimpleComment";
			resources.ApplyResources(this.btnNewSimpleComment, "btnNewSimpleComment");
			this.btnNewSimpleComment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewSimpleCommentClick);
			// 
			// bAddSubscriber
			// 
			this.bAddSubscriber.Name = "bAddSubscriber";
			resources.ApplyResources(this.bAddSubscriber, "bAddSubscriber");
			// 
			// bRemoveSubscriber
			// 
			this.bRemoveSubscriber.Name = "bRemoveSubscriber";
			resources.ApplyResources(this.bRemoveSubscriber, "bRemoveSubscriber");
			// 
			// bAddDocument
			// 
			this.bAddDocument.Name = "bAddDocument";
			resources.ApplyResources(this.bAddDocument, "bAddDocument");
			// 
			// bRemoveDocument
			// 
			this.bRemoveDocument.Name = "bRemoveDocument";
			resources.ApplyResources(this.bRemoveDocument, "bRemoveDocument");
			// 
			// bRemoveAllDocs
			// 
			this.bRemoveAllDocs.Name = "bRemoveAllDocs";
			resources.ApplyResources(this.bRemoveAllDocs, "bRemoveAllDocs");
			// 
			// bToDisk
			// 
			this.bToDisk.Name = "bToDisk";
			resources.ApplyResources(this.bToDisk, "bToDisk");
			// 
			// bSendUpdate
			// 
			this.bSendUpdate.Name = "bSendUpdate";
			resources.ApplyResources(this.bSendUpdate, "bSendUpdate");
			// 
			// bEnqueueMail
			// 
			this.bEnqueueMail.Name = "bEnqueueMail";
			resources.ApplyResources(this.bEnqueueMail, "bEnqueueMail");
			// 
			// bEnqueueServer
			// 
			this.bEnqueueServer.Name = "bEnqueueServer";
			resources.ApplyResources(this.bEnqueueServer, "bEnqueueServer");
			// 
			// bResendUpdates
			// 
			this.bResendUpdates.Name = "bResendUpdates";
			resources.ApplyResources(this.bResendUpdates, "bResendUpdates");
			// 
			// bUpdateToDb
			// 
			this.bUpdateToDb.Name = "bUpdateToDb";
			resources.ApplyResources(this.bUpdateToDb, "bUpdateToDb");
			// 
			// cbNewOnly
			// 
			this.cbNewOnly.Name = "cbNewOnly";
			resources.ApplyResources(this.cbNewOnly, "cbNewOnly");
			// 
			// cbDemo
			// 
			this.cbDemo.Name = "cbDemo";
			resources.ApplyResources(this.cbDemo, "cbDemo");
			// 
			// statusBar
			// 
			this.statusBar.Name = "statusBar";
			resources.ApplyResources(this.statusBar, "statusBar");
			// 
			// pbStatus
			// 
			this.pbStatus.Name = "pbStatus";
			resources.ApplyResources(this.pbStatus, "pbStatus");
			this.pbStatus.Edit = this.repoStatusProgress;
			this.pbStatus.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// barUpdateStatus
			// 
			this.barUpdateStatus.Name = "barUpdateStatus";
			resources.ApplyResources(this.barUpdateStatus, "barUpdateStatus");
			// 
			// barUpdateProgress
			// 
			this.barUpdateProgress.Name = "barUpdateProgress";
			resources.ApplyResources(this.barUpdateProgress, "barUpdateProgress");
			this.barUpdateProgress.Edit = this.IntActivity;
			this.barUpdateProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// resultRibbonStatusBar
			// 
			this.resultRibbonStatusBar.Name = "resultRibbonStatusBar";
			this.resultRibbonStatusBar.Ribbon = this.mainRibbon;
			this.resultRibbonStatusBar.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.statusBar,
			this.pbStatus,
			this.barUpdateStatus,
			this.barUpdateProgress});
			// 
			// repository items
			// 
			this._activeEditionRepositoryItem.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
			this._activeEditionRepositoryItem.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.popupControlContainer1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repoZoom.Items.AddRange(new object[] { "50%", "75%", "100%", "150%", "200%" });
			this.repoPassword.PasswordChar = '*';
			this.repoProxyPassword.PasswordChar = '*';
			this.IntActivity.Maximum = 100;
			this.repoStatusProgress.Maximum = 100;
			// 
			// dockingManager
			// 
			this.dockingManager.Form = this;
			this.dockingManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
			this.dockLeft,
			this.dockRight});
			// 
			// _updatesBar
			// 
			this._updatesBar.Name = "_updatesBar";
			this.dockRight.Controls.Add(this._updatesBar);
			resources.ApplyResources(this._updatesBar, "_updatesBar");
			// 
			// docContentPreviewDock
			// 
			this.docContentPreviewDock.Name = "docContentPreviewDock";
			this.dockRight.Controls.Add(this.docContentPreviewDock);
			resources.ApplyResources(this.docContentPreviewDock, "docContentPreviewDock");
			// 
			// dockPanelPrintPreview
			// 
			this.dockPanelPrintPreview.Name = "dockPanelPrintPreview";
			this.dockRight.Controls.Add(this.dockPanelPrintPreview);
			resources.ApplyResources(this.dockPanelPrintPreview, "dockPanelPrintPreview");
			// 
			// documentTreeTabbedDockPayload
			// 
			this.documentTreeTabbedDockPayload.Name = "documentTreeTabbedDockPayload";
			this.dockRight.Controls.Add(this.documentTreeTabbedDockPayload);
			resources.ApplyResources(this.documentTreeTabbedDockPayload, "documentTreeTabbedDockPayload");
			// 
			// HyperLinkDoc
			// 
			this.HyperLinkDoc.Name = "HyperLinkDoc";
			this.hyperLinkContainer.Name = "hyperLinkContainer";
			this.hyperLinkContainer.Controls.Add(this.hyperLinkControl);
			this.hyperLinkControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HyperLinkDoc.Controls.Add(this.hyperLinkContainer);
			this.dockRight.Controls.Add(this.HyperLinkDoc);
			resources.ApplyResources(this.HyperLinkDoc, "HyperLinkDoc");
			// 
			// HistoryDoc
			// 
			this.HistoryDoc.Name = "HistoryDoc";
			this.historyContainer.Name = "historyContainer";
			this.historyContainer.Controls.Add(this.searchControl2);
			this.searchControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HistoryDoc.Controls.Add(this.historyContainer);
			this.dockRight.Controls.Add(this.HistoryDoc);
			resources.ApplyResources(this.HistoryDoc, "HistoryDoc");
			// 
			// dictionaryPanel
			// 
			this.dictionaryPanel.Name = "dictionaryPanel";
			this.dictionaryContainer.Name = "dictionaryContainer";
			this.dictionaryContainer.Controls.Add(this.dictionaryControl);
			this.dictionaryControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dictionaryPanel.Controls.Add(this.dictionaryContainer);
			this.dockRight.Controls.Add(this.dictionaryPanel);
			resources.ApplyResources(this.dictionaryPanel, "dictionaryPanel");
			// 
			// searchResultsPanel
			// 
			this.searchResultsPanel.Name = "searchResultsPanel";
			this.searchResultsContainer.Name = "searchResultsContainer";
			this.searchResultsContainer.Controls.Add(this.searchResultsControl);
			this.searchResultsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.searchTopicsForm.TopLevel = false;
			this.searchTopicsForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.searchTopicsForm.Dock = System.Windows.Forms.DockStyle.Top;
			this.searchTopicsForm.Height = 200;
			this.searchTopicsForm.Visible = true;
			this.searchResultsContainer.Controls.Add(this.searchTopicsForm);
			this.searchResultsPanel.Controls.Add(this.searchResultsContainer);
			this.dockRight.Controls.Add(this.searchResultsPanel);
			resources.ApplyResources(this.searchResultsPanel, "searchResultsPanel");
			// 
			// dockPanel4
			// 
			this.dockPanel4.Name = "dockPanel4";
			this.searchControlContainer.Name = "searchControlContainer";
			this.searchControlContainer.Controls.Add(this.searchControl1);
			this.searchControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dockPanel4.Controls.Add(this.searchControlContainer);
			this.dockRight.Controls.Add(this.dockPanel4);
			resources.ApplyResources(this.dockPanel4, "dockPanel4");
			// 
			// dockRight
			// 
			this.dockRight.Name = "dockRight";
			this.dockRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.dockRight.Width = 240;
			this.dockRight.Tabbed = true;
			this.dockRight.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
			resources.ApplyResources(this.dockRight, "dockRight");
			// 
			// dockPanel3
			// 
			this.dockPanel3.Name = "dockPanel3";
			this.controlContainer3.Name = "controlContainer3";
			this.controlContainer3.Controls.Add(this.favorites);
			this.favorites.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dockPanel3.Controls.Add(this.controlContainer3);
			this.dockLeft.Controls.Add(this.dockPanel3);
			resources.ApplyResources(this.dockPanel3, "dockPanel3");
			// 
			// dockPanel1
			// 
			this.dockPanel1.Name = "dockPanel1";
			this.contentContainer.Name = "contentContainer";
			this.contentContainer.Controls.Add(this.content);
			this.content.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dockPanel1.Controls.Add(this.contentContainer);
			this.dockLeft.Controls.Add(this.dockPanel1);
			resources.ApplyResources(this.dockPanel1, "dockPanel1");
			// 
			// guidePanel
			// 
			this.guidePanel.Name = "guidePanel";
			this.guideContainer.Name = "guideContainer";
			this.guideContainer.Controls.Add(this.guide);
			this.guide.Dock = System.Windows.Forms.DockStyle.Fill;
			this.guidePanel.Controls.Add(this.guideContainer);
			this.dockLeft.Controls.Add(this.guidePanel);
			resources.ApplyResources(this.guidePanel, "guidePanel");
			// 
			// widgetBar
			// 
			this.widgetBar.Name = "widgetBar";
			this.widgetContainer.Name = "widgetContainer";
			this.widgetContainer.Controls.Add(this.popupSelectorControl1);
			this.popupSelectorControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.widgetBar.Controls.Add(this.widgetContainer);
			this.dockLeft.Controls.Add(this.widgetBar);
			resources.ApplyResources(this.widgetBar, "widgetBar");
			// 
			// docGroupsWindow
			// 
			this.docGroupsWindow.Name = "docGroupsWindow";
			this.dockLeft.Controls.Add(this.docGroupsWindow);
			resources.ApplyResources(this.docGroupsWindow, "docGroupsWindow");
			// 
			// dckTasksTree
			// 
			this.dckTasksTree.Name = "dckTasksTree";
			this.dockLeft.Controls.Add(this.dckTasksTree);
			resources.ApplyResources(this.dckTasksTree, "dckTasksTree");
			// 
			// dckDocsList
			// 
			this.dckDocsList.Name = "dckDocsList";
			this.dockLeft.Controls.Add(this.dckDocsList);
			resources.ApplyResources(this.dckDocsList, "dckDocsList");
			// 
			// dockLeft
			// 
			this.dockLeft.Name = "dockLeft";
			this.dockLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.dockLeft.Width = 240;
			this.dockLeft.Tabbed = true;
			this.dockLeft.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
			resources.ApplyResources(this.dockLeft, "dockLeft");
			this.dockLeft.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.dockContainer1_ControlRemoved);
			// 
			// xtraTabbedMdiManager1
			// 
			this.IsMdiContainer = true;
			this.xtraTabbedMdiManager1.MdiParent = this;
			this.xtraTabbedMdiManager1.PageRemoved += new DevExpress.XtraTabbedMdi.MdiTabPageEventHandler(this.OnMdiPageRemoved);
			// 
			// MainRibbonForm
			// 
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.dockRight);
			this.Controls.Add(this.dockLeft);
			this.Controls.Add(this.resultRibbonStatusBar);
			this.Controls.Add(this.mainRibbon);
			this.Ribbon = this.mainRibbon;
			this.StatusBar = this.resultRibbonStatusBar;
			this.Name = "MainRibbonForm";
			resources.ApplyResources(this, "$this");
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.handleMainWindowLoad);
			this.Shown += new System.EventHandler(this.handleFormShown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.handleFormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.handleFormClosed);
			this.MdiChildActivate += new System.EventHandler(this.MDIChildActivate);
			this.Activated += new System.EventHandler(this.MainRibbonForm_Activated);
			this.VisibleChanged += new System.EventHandler(this.MainRibbonForm_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.dockingManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mainRibbon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DevExpress.XtraBars.Ribbon.RibbonPageCategory axe;
		private DevExpress.XtraBars.Ribbon.RibbonPageCategory baw;
		private DevExpress.XtraBars.Ribbon.RibbonPage axf;
		private DevExpress.XtraBars.Ribbon.RibbonPage bax;
		private DevExpress.XtraBars.BarEditItem _activeEditionCombo;
		private DevExpress.XtraBars.BarButtonItem btnEditionsInfo;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPage1Docs;
		private DevExpress.XtraBars.BarButtonItem atx;
		private DevExpress.XtraBars.BarButtonItem aty;
		private DevExpress.XtraBars.BarButtonItem atz;
		private DevExpress.XtraBars.BarButtonItem auc;
		private DevExpress.XtraBars.BarButtonItem aud;
		private DevExpress.XtraBars.BarButtonItem btnOtherDocs;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupArtifacts;
		private DevExpress.XtraBars.BarButtonItem barButtonUndo;
		private DevExpress.XtraBars.BarButtonItem barButtonRedo;
		private DevExpress.XtraBars.BarButtonItem btnDocSearch;
		private DevExpress.XtraBars.BarButtonItem btnHistoryShowAll;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupPrekon;
		private DevExpress.XtraBars.BarButtonItem barButtonItemConsultHelp;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup barSystem;
		private DevExpress.XtraBars.BarButtonItem auq;
		private DevExpress.XtraBars.BarButtonItem awi;
		private DevExpress.XtraBars.BarButtonItem bcx;
		private DevExpress.XtraBars.BarButtonItem aur;
		private DevExpress.XtraBars.BarButtonItem aut;
		private DevExpress.XtraBars.BarButtonItem aus;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup bfb;
		private DevExpress.XtraBars.BarButtonItem btnActivateSubscriber;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup bfd;
		private DevExpress.XtraBars.BarButtonItem prolongationSites;
		private DevExpress.XtraBars.BarButtonItem sitesButton;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup atw;
		private DevExpress.XtraBars.BarButtonItem btnActiveDownload;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup asp;
		private DevExpress.XtraBars.BarButtonItem btnShowComparator;
		private DevExpress.XtraBars.BarButtonItem btnShowComparator1;
		private DevExpress.XtraBars.BarButtonItem btnShowComparator2;
		private DevExpress.XtraBars.BarEditItem dtaCompareTo;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup atv;
		private DevExpress.XtraBars.BarButtonItem btnShowCardPanel;
		private DevExpress.XtraBars.BarButtonItem btnShowCardPanel1;
		private DevExpress.XtraBars.BarButtonItem btnShowCardPanel2;
		private DevExpress.XtraBars.BarEditItem dtaSelectedArtifact;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPage1Tools;
		private DevExpress.XtraBars.BarButtonItem btnPrint;
		private DevExpress.XtraBars.BarButtonItem btnExport;
		private DevExpress.XtraBars.BarButtonItem btnCopy;
		private DevExpress.XtraBars.BarButtonItem btnFind;
		private DevExpress.XtraBars.BarButtonItem btnPrint1;
		private DevExpress.XtraBars.BarButtonItem btnExport1;
		private DevExpress.XtraBars.BarButtonItem btnCopy1;
		private DevExpress.XtraBars.BarButtonItem btnFind1;
		private DevExpress.XtraBars.BarEditItem _docNameEdit;
		private DevExpress.XtraBars.BarEditItem _docTextEdit;
		private DevExpress.XtraBars.BarEditItem _searchIDEdit;
		private DevExpress.XtraBars.BarEditItem _searchPublishDateStartEdit;
		private DevExpress.XtraBars.BarEditItem _searchPublishDateEndEdit;
		private DevExpress.XtraBars.BarCheckItem _includedCommercialVersionsCheckBox;
		private DevExpress.XtraBars.BarButtonItem searchButton;
		private DevExpress.XtraBars.BarButtonItem btnClearSearch;
		private DevExpress.XtraBars.BarButtonItem btnClearTopics;
		private DevExpress.XtraBars.BarButtonItem btnSearchOptions;
		private DevExpress.XtraBars.Ribbon.RibbonGalleryBarItem topicGalleryItem;
		private DevExpress.XtraBars.BarButtonItem btnCheckUpdates;
		private DevExpress.XtraBars.BarButtonItem btnUpdateToolbar;
		private DevExpress.XtraBars.BarButtonItem btnDownloads;
		private DevExpress.XtraBars.BarButtonItem btnUpdateFromFolder;
		private DevExpress.XtraBars.BarButtonItem btnUpdateService;
		private DevExpress.XtraBars.BarButtonItem btnUpdateCompany;
		private DevExpress.XtraBars.BarButtonItem btnUpdateHistory;
		private DevExpress.XtraBars.BarEditItem chkAutoUpdate;
		private DevExpress.XtraBars.BarButtonItem avd;
		private DevExpress.XtraBars.BarButtonItem ave;
		private DevExpress.XtraBars.BarEditItem txtServerNameSettings;
		private DevExpress.XtraBars.BarEditItem txtLoginSettings;
		private DevExpress.XtraBars.BarEditItem txtPasswordSettings;
		private DevExpress.XtraBars.BarEditItem chkSaveUserPasswordSettings;
		private DevExpress.XtraBars.BarButtonItem btnSaveSettings;
		private DevExpress.XtraBars.BarButtonItem btnClearLogin;
		private DevExpress.XtraBars.BarButtonItem btnConnect1;
		private DevExpress.XtraBars.BarButtonItem btnFileOpen;
		private DevExpress.XtraBars.BarButtonItem btnConnect2;
		private DevExpress.XtraBars.BarButtonItem btnConnect;
		private DevExpress.XtraBars.BarEditItem settingsServerEdit;
		private DevExpress.XtraBars.BarEditItem settingsPortEdit;
		private DevExpress.XtraBars.BarEditItem settingsUserEdit;
		private DevExpress.XtraBars.BarEditItem settingsPasswordEdit;
		private DevExpress.XtraBars.BarCheckItem settingsEnabledCheckBoxEdit;
		private DevExpress.XtraBars.BarButtonItem submitButton;
		private DevExpress.XtraBars.BarButtonItem cancelButton;
		private DevExpress.XtraBars.BarButtonItem btnBalance;
		private DevExpress.XtraBars.BarButtonItem btnEnglish;
		private DevExpress.XtraBars.BarEditItem edtSkinListerT;
		private DevExpress.XtraBars.BarEditItem zoomScaleComboBox;
		private DevExpress.XtraBars.BarButtonItem btnRestoreLayout;
		private DevExpress.XtraBars.BarButtonItem btnAbout;
		private DevExpress.XtraBars.BarButtonItem btnContacts;
		private DevExpress.XtraBars.BarButtonItem btnSite;
		private DevExpress.XtraBars.BarButtonItem btnSubscribers;
		private DevExpress.XtraBars.BarButtonItem btnGroupEditor;
		private DevExpress.XtraBars.BarButtonItem btnSubscriberProperties;
		private DevExpress.XtraBars.BarButtonItem btnUpdateSender;
		private DevExpress.XtraBars.BarButtonItem btnReports;
		private DevExpress.XtraBars.BarCheckItem adminButton;
		private DevExpress.XtraBars.BarButtonItem btnRefresh;
		private DevExpress.XtraBars.BarButtonItem btnSync;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgEditor;
		private DevExpress.XtraBars.BarButtonItem btnEditorSave;
		private DevExpress.XtraBars.BarButtonItem btnEditorDelete;
		private DevExpress.XtraBars.BarButtonItem btnEditorBold;
		private DevExpress.XtraBars.BarButtonItem btnEditorItalic;
		private DevExpress.XtraBars.BarButtonItem btnEditorJustify;
		private DevExpress.XtraBars.BarButtonItem btnEditorDreamweaver;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup gearsPageGroup;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup filterPageGroup;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup splitterPageGroup;
		private DevExpress.XtraBars.BarButtonItem bcm;
		private DevExpress.XtraBars.BarButtonItem btnBold;
		private DevExpress.XtraBars.BarButtonItem btnUnder;
		private DevExpress.XtraBars.BarButtonItem btnStrike;
		private DevExpress.XtraBars.BarButtonItem btnSup;
		private DevExpress.XtraBars.BarButtonItem azw;
		private DevExpress.XtraBars.BarButtonItem btnBlackFontColoCommand;
		private DevExpress.XtraBars.BarButtonItem btnRedFontColorCommand;
		private DevExpress.XtraBars.BarButtonItem btnGreenFontColorCommand;
		private DevExpress.XtraBars.BarButtonItem btnBlueFontColorCommand;
		private DevExpress.XtraBars.BarButtonItem _btnMarker;
		private DevExpress.XtraBars.BarButtonItem btnMarkerEditor;
		private DevExpress.XtraBars.BarButtonItem btnMarkerExecute;
		private DevExpress.XtraBars.BarButtonItem btnMarkerSelect;
		private DevExpress.XtraBars.BarButtonItem btnNewComment;
		private DevExpress.XtraBars.BarButtonItem btnNewSimpleComment;
		private DevExpress.XtraBars.BarStaticItem statusBar;
		private DevExpress.XtraBars.BarEditItem pbStatus;
		private DevExpress.XtraBars.BarStaticItem barUpdateStatus;
		private DevExpress.XtraBars.BarEditItem barUpdateProgress;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _activeEditionRepositoryItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoCompareTo;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoSelectedArtifact;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoDocName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoDocText;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoSearchID;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repoDateStart;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repoDateEnd;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repoAutoUpdate;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoServerName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoLogin;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoPassword;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repoSavePassword;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoProxyServer;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoProxyPort;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoProxyUser;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoProxyPassword;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox popupControlContainer1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoZoom;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repoStatusProgress;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar IntActivity;
		private DevExpress.XtraBars.Docking.DockPanel dockLeft;
		private DevExpress.XtraBars.Docking.DockPanel guidePanel;
		private DevExpress.XtraBars.Docking.ControlContainer guideContainer;
		private DevExpress.XtraBars.Docking.DockPanel dckDocsList;
		private DevExpress.XtraBars.Docking.DockPanel dckTasksTree;
		private DevExpress.XtraBars.Docking.DockPanel docGroupsWindow;
		private DevExpress.XtraBars.Docking.DockPanel widgetBar;
		private DevExpress.XtraBars.Docking.ControlContainer widgetContainer;
		private DevExpress.XtraBars.Docking.DockPanel dockRight;
		private DevExpress.XtraBars.Docking.DockPanel documentTreeTabbedDockPayload;
		private DevExpress.XtraBars.Docking.DockPanel dockPanelPrintPreview;
		private DevExpress.XtraBars.Docking.DockPanel docContentPreviewDock;
		private DevExpress.XtraBars.Docking.DockPanel _updatesBar;
		private DevExpress.XtraEditors.ProgressBarControl downloadProgressBar;
	}
}

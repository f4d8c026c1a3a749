/*
 * Declares the fields of the main ribbon window, a DevExpress RibbonForm that also implements
 * HistoryOriginator, IArtifactView and IMainWindow. The fields fall into three groups: ribbon,
 * bar, dock and editor components that make up the window; delegate-typed handler slots for
 * editing and formatting commands; and state values, lock objects and a thread reference. Because
 * the class is partial, the compiler merges these fields into one type with every other
 * MainRibbonForm declaration in the assembly, so all of that code shares them. Only a few state
 * fields have initializers; every other field starts at its type's default (null, false or 0).
 */
namespace ZalvaRa.UI.Forms
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTabbedMdi;
    using ZalvaRa.DomainLogic.DomainModel;
    using ZalvaRa.DomainLogic.History;
    using ZalvaRa.UI.Utils;
    using ZalvaRa.DomainLogic.Interfaces;
    using ZalvaRa.CommonUI.Forms;

    public partial class MainRibbonForm : RibbonForm, HistoryOriginator, IArtifactView, IMainWindow
    {
        #region Fields

        private bool isLastChapter;
        private ContentViewForm _contentViewForm;
        private EditionKeeper _edition;
        private Artifact _source;
        private string _topic;
        private string _searchText;
        private ChoiceServerForm _server_selector_form;
        /// <summary>
        /// Each EditNoParameter field holds one delegate and starts as null because it has no
        /// initializer. Invoking it before a handler is assigned throws NullReferenceException, so
        /// each call needs a null check or an assignment made earlier.
        /// </summary>
        private EditNoParameter _onChapterChange;
        private EditNoParameter _onCopy;
        private EditNoParameter _onCut;
        private EditNoParameter _onDecreaseIndent;
        private EditNoParameter _onIncreaseIndent;
        private EditNoParameter _onPaste;
        private EditNoParameter _onRedo;
        private EditNoParameter _onSelectAll;
        private EditNoParameter _onUndo;
        private EditNoParameter _onClear;
        /// <summary>
        /// These handler slots use other delegate types than EditNoParameter, so each needs a
        /// handler with that type's signature. Like the slots above, each is null until assigned.
        /// </summary>
        private EditorFontChange _onFontChanging;
        private HyperInsertedDeleg _onHyperInserted;
        private OnFontChangeDeleg _onFontValChanging;
        /// <summary>
        /// A string field with no initializer, so it is null and not an empty string until it is
        /// set.
        /// </summary>
        private string _onFontValue;
        private bool _onLastChapter;
        private bool _docOpen;
        private EditorMarkerDeelg _onMarkerChanging;
        /// <summary>
        /// Ribbon pages are the tabs of mainRibbon, and RibbonPageGroup fields are the labelled
        /// sections inside those pages. A page, a group or a bar item appears on the ribbon only
        /// after it is added to the right collection of its parent.
        /// </summary>
        private RibbonPage ribbonPage1;
        private RibbonStatusBar resultRibbonStatusBar;
        private RibbonPage ribbonPage2;
        private RibbonPage ribbonPage3;
        private RibbonPageGroup ribbonPageGroup1;
        private RibbonPageGroup ribbonPageGroup2;
        private RibbonPage ribbonPage4;
        /// <summary>
        /// In DevExpress docking, the DockManager owns the DockPanel fields, and each panel shows
        /// its content through a ControlContainer. Moving a control to another panel means
        /// reparenting it into that panel's container.
        /// </summary>
        private DockManager dockingManager;
        private ControlContainer contentContainer;
        private DockPanel dockPanel1;
        private ControlContainer controlContainer3;
        private DockPanel dockPanel3;
        private DockPanel dockPanel4;
        private ControlContainer searchControlContainer;
        private RibbonPageGroup rpg_Edition;
        private ApplicationMenu applicationMenu1;
        private BarButtonItem miReadXml;
        private RibbonPageGroup rpg_Chapter;
        private BarAndDockingController barAndDockingController1;
        /// <summary>
        /// In DevExpress, each BarEditItem shows an in-place editor described by a RepositoryItem.
        /// Editor settings, such as a combo box's item list, live on the repository item, while the
        /// current value is the bar item's EditValue. That is why the two fields come in pairs.
        /// </summary>
        private BarEditItem cbSearch;
        private RepositoryItemComboBox cbSearchEdit;
        private Favorites favorites;
        private Content content;
        private Guide guide;
        /// <summary>
        /// XtraTabbedMdiManager shows the MDI child forms of this window as tabs. The active tab is
        /// an XtraMdiTabPage, the type of m_ActivMDITabSource.
        /// </summary>
        private XtraTabbedMdiManager xtraTabbedMdiManager1;
        private RibbonPageGroup ribbonPageGroup3;
        private RibbonPageGroup ribbonPageGroup4;
        private RibbonPageGroup ribbonPageGroup5;
        private RibbonPageGroup ribbonPageGroup6;
        private RibbonPageGroup ribbonPageGroup7;
        /// <summary>
        /// ImageCollection fields hold indexed image lists. Bar items that use them refer to images
        /// by position, so inserting or removing an image shifts the index of every image after it.
        /// </summary>
        private DevExpress.Utils.ImageCollection _smallHotImages;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private RibbonPageGroup grpDoc;
        private RibbonPageGroup ribbonPageGroup8;
        private RibbonPageGroup ribbonPageGroup9;
        private RibbonPageGroup ribbonPageGroup10;
        private RibbonPageGroup ribbonPageGroup11;
        private BarButtonItem miSave;
        private BarButtonItem miCancelChanges;
        private BarButtonItem miFirstEdition;
        private BarEditItem beChapter;
        private RepositoryItemComboBox chapterEdit;
        private BarButtonItem miPrev;
        private BarButtonItem miNext;
        private BarButtonGroup bgrFirstNext;
        private BarButtonItem miLastEdition;
        private BarButtonItem miCopy;
        private BarButtonItem miCut;
        private BarButtonItem miPaste;
        private BarButtonItem miUndo;
        private BarButtonGroup bgrEdit;
        private BarButtonItem barMarkForDelete;
        private BarButtonItem barButtonItem2;
        private BarButtonItem barButtonItem3;
        private BarButtonItem barButtonItem4;
        private BarButtonItem barButtonItem5;
        private BarButtonItem barButtonItem7;
        private BarButtonItem barButtonItem8;
        private BarButtonItem barButtonItem9;
        private BarButtonItem barButtonItem10;
        private RibbonPageGroup ribbonPageGroup12;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private BarButtonItem barButtonItem11;
        private BarEditItem barEditItem1;
        private RepositoryItemTextEdit repositoryItemTextEdit2;
        private BarEditItem barEditItem2;
        private RepositoryItemTextEdit repositoryItemTextEdit3;
        private BarEditItem barEditItem3;
        private RepositoryItemTextEdit repositoryItemTextEdit4;
        private BarButtonItem barButtonItem12;
        private BarButtonItem barButtonItem13;
        private BarButtonItem barButtonItem14;
        private BarEditItem barEditItem4;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private BarStaticItem barStaticItem1;
        private BarEditItem barEditItem5;
        private BarStaticItem barStaticItem2;
        private BarStaticItem barStaticItem3;
        private BarEditItem barEditItem6;
        private RepositoryItemDateEdit repositoryItemDateEdit1;
        private BarEditItem barEditItem7;
        private RepositoryItemDateEdit repositoryItemDateEdit2;
        private BarEditItem barEditItem8;
        private RepositoryItemDateEdit repositoryItemDateEdit3;
        private BarEditItem barEditItem9;
        private RepositoryItemDateEdit repositoryItemDateEdit4;
        private BarButtonItem barButtonItem15;
        private BarButtonItem barButtonItem16;
        private BarButtonItem barButtonItem17;
        private BarButtonItem barButtonItem18;
        private BarButtonItem barButtonItem19;
        private BarButtonGroup barButtonGroup1;
        private BarCheckItem barCheckItem1;
        private BarButtonItem barButtonItem20;
        private BarButtonGroup barButtonGroup2;
        private BarButtonGroup barButtonGroup3;
        private BarButtonItem barButtonItem21;
        private BarButtonItem barButtonItem22;
        private BarButtonItem barButtonItem24;
        private BarButtonItem barButtonItem30;
        private BarButtonItem barButtonItem31;
        private BarEditItem barEditItem10;
        /// <summary>
        /// A RepositoryItemPopupContainerEdit opens a PopupContainerControl as its drop-down. Each
        /// popup edit field therefore needs a PopupContainerControl, such as
        /// popupContainerControl1, assigned to it to show anything.
        /// </summary>
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
        private BarEditItem barEditItem11;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit2;
        /// <summary>
        /// A BindingSource sits between a data source and bound controls and tracks the current
        /// item for them.
        /// </summary>
        private BindingSource bindingSource1;
        private ZalvaRa.UI.Editions editions;
        private BindingSource bindingSource2;
        private BarStaticItem barStaticItem4;
        private RepositoryItemComboBox repositoryItemComboBox1;
        private BarEditItem barEditItem12;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit3;
        private DevExpress.XtraEditors.PopupContainerControl searchCategory;
        private ZalvaRa.UI.Controls.SearchControl searchControl1;
        private ZalvaRa.UI.Controls.SearchControl searchControl2;
        private DevExpress.XtraEditors.PopupContainerControl fontEditor;
        private DevExpress.XtraEditors.PopupContainerControl markEditor;
        private ZalvaRa.UI.Forms.SearchForms.TopicSelector searchTopicsForm;
        private BarButtonItem btnRedo;
        private DockPanel HistoryDoc;
        private ControlContainer historyContainer;
        private RibbonPageCategory rpgcText;
        private RibbonPage docMenuItem;
        private BarEditItem _fontNameEdit;
        private RepositoryItemFontEdit _fontNameEditor;
        private BarEditItem beFontSize;
        private RepositoryItemComboBox _fontSizeList;
        private BarButtonItem _miClearFormat;
        private BarButtonItem _miDecreaseIndent;
        private BarButtonItem _miIncreaseIndent;
        private RibbonPageGroup ribbonPageGroup13;
        private BarButtonItem _miStrikeOut;
        private BarButtonItem barButtonItem32;
        private BarButtonItem barButtonItem33;
        private BarButtonItem barButtonItem34;
        private RibbonPageGroup rpgTextStyle;
        private BarListItem _textAligmentSelector;
        private BarButtonItem _miAlignLeft;
        private BarButtonItem _miAlignRight;
        private BarButtonItem _miCenter;
        private BarButtonGroup btnalign;
        private BarButtonItem btnBulletList;
        private BarButtonItem btnnumberlist;
        private BarButtonItem _butIndDecrease;
        private BarButtonItem _butIndIncrease;
        private BarListItem bOpenCallEditions;
        private BarListItem bOpenOrders;
        private BarButtonItem btnUnderline;
        private BarButtonItem btnItalic;
        private BarButtonItem btnSubXY;
        private BarButtonItem btnSupXY;
        private BarButtonItem barButtonItem35;
        private BarButtonItem barButtonItem36;
        private BarButtonGroup barButtonGroup4;
        private BarButtonItem barButtonItem37;
        private BarButtonItem barButtonItem38;
        private BarButtonItem barButtonItem39;
        private BarCheckItem btnsuper;
        private BarCheckItem btnSub;
        private BarButtonItem barHelp;
        private BarButtonItem barButtonItem23;
        private BarButtonItem barButtonItem40;
        private BarButtonItem barButtonItem41;
        private BarButtonItem barButtonItem42;
        private BarButtonItem barButtonItem43;
        private BarButtonItem barButtonItem44;
        private BarButtonItem barButtonItem45;
        private BarButtonItem barButtonItem46;
        private BarButtonItem barButtonItem47;
        private BarButtonItem barButtonItem48;
        private BarStaticItem barStaticItem5;
        private RibbonGalleryBarItem rgbiSkins;
        private BarButtonItem barButtonItem25;
        private BarButtonItem barButtonItem26;
        private BarButtonItem barButtonItem27;
        private BarButtonItem barButtonItem28;
        private BarButtonItem barButtonItem29;
        /// <summary>
        /// A DefaultLookAndFeel component sets the default look-and-feel for DevExpress controls
        /// that don't override it.
        /// </summary>
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private BarButtonItem miClose;
        private BarButtonItem miAppExit;
        private BarButtonItem btnOptions;
        private BarButtonItem _miPrint;
        /// <summary>
        /// Unlike most components here, this button is public, so types outside the form can reach
        /// it. Renaming or removing any public or internal component field breaks that outside
        /// code.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem btnAddDocument;
        private BarButtonItem _miPreview;
        private BarButtonItem btnInsertHyperLink;
        private RibbonPageGroup ribbonPageGroup15;
        private BarButtonItem btnLoadPattern;
        private BarButtonItem btnSavePattern;
        private BarButtonGroup barButtonGroup15;
        private BarStaticItem barStaticItem6;
        private BarEditItem barEditItem13;
        /// <summary>
        /// RepositoryItemProgressBar draws the value of its BarEditItem as a progress bar. The
        /// Minimum and Maximum of the repository item set the range the value is read against.
        /// </summary>
        private RepositoryItemProgressBar repositoryItemProgressBar1;
        private BarButtonItem btnElectorOpen;
        private BarButtonItem btnElectorPrint;
        private BarEditItem barEditItem14;
        private RepositoryItemTextEdit repositoryItemTextEdit5;
        private BarEditItem barEditItem15;
        private RepositoryItemColorEdit repositoryItemColorEdit1;
        /// <summary>
        /// A PopupMenu is a context menu of bar items that is shown on demand, either at a point or
        /// linked to a control.
        /// </summary>
        private PopupMenu popChapters;
        private BarEditItem barEditItem16;
        private RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private BarEditItem barEditItem17;
        private RepositoryItemColorEdit repositoryItemColorEdit2;
        private BarSubItem barSubItem1;
        private BarEditItem barEditItem18;
        private RepositoryItemTextEdit repositoryItemTextEdit6;
        private BarEditItem barEditItem19;
        private RepositoryItemFontEdit repositoryItemFontEdit1;
        private BarEditItem barEditItem20;
        private RepositoryItemGridLookUpEdit repositoryItemGridLookUpEdit1;
        private GridView gridLookUpEditView;
        private BarButtonItem miSimpleTextRefresh;
        private BarButtonItem miCompleteHtmlRefresh;
        private BarButtonItem miLoadFromSimple;
        private BarButtonItem miHyperLinkLoadText;
        private BarButtonItem barButtonItem49;
        private BarButtonItem barButtonItem50;
        private BarButtonItem barButtonItem51;
        private RibbonPageCategory subscribersCategory;
        private RibbonPage subscribersPage;
        private RibbonPageGroup ribbonPageGroup16;
        private RibbonPageGroup ribbonPageGroup17;
        private BarButtonItem barButtonItem52;
        private BarButtonItem barButtonItem53;
        private BarButtonGroup barButtonGroup5;
        private RibbonPageGroup subscribersMngmnt;
        private RibbonPageGroup subscribersChapters;
        /// <summary>
        /// These subscriber and mailing buttons are public for the same reason as btnAddDocument,
        /// and the same rule applies: renaming any of them breaks every reference from other types.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem bAddSubscriber;
        public DevExpress.XtraBars.BarButtonItem bRemoveSubscriber;
        public DevExpress.XtraBars.BarButtonItem bAddDocument;
        public DevExpress.XtraBars.BarButtonItem bRemoveDocument;
        public DevExpress.XtraBars.BarCheckItem cbNewOnly;
        public DevExpress.XtraBars.BarCheckItem cbDemo;
        public DevExpress.XtraBars.BarButtonItem bEMailContent;
        public DevExpress.XtraBars.BarButtonItem bSMTPSettings;
        public DevExpress.XtraBars.BarButtonItem bToDisk;
        public DevExpress.XtraBars.BarButtonItem bSendUpdate;
        /// <summary>
        /// cpComplete and cpCurrent are separate progress-bar edit items, each with its own
        /// repository item, iProgressBar and iProgressBar1. Each takes its range from its own
        /// repository item.
        /// </summary>
        private BarEditItem cpComplete;
        private RepositoryItemProgressBar iProgressBar;
        private BarEditItem cpCurrent;
        private RepositoryItemProgressBar iProgressBar1;
        /// <summary>
        /// A FolderBrowserDialog returns the chosen path in SelectedPath only when ShowDialog
        /// returns DialogResult.OK.
        /// </summary>
        private FolderBrowserDialog folderBrowserDlg;
        public DevExpress.XtraBars.BarButtonItem bRemoveAllDocs;
        private DevExpress.Utils.ImageCollection smallIcons;
        private DevExpress.Utils.ImageCollection hotImages;
        private RibbonPageGroup rpg_EditionCloning;
        private BarEditItem beNewDate;
        private RepositoryItemTextEdit repoNewDate;
        private BarEditItem bChapterNewDate;
        private RepositoryItemTextEdit repoChapterDate;
        private BarEditItem barEditItem21;
        private RepositoryItemTextEdit repositoryItemTextEdit7;
        private BarEditItem barEditItem22;
        private RepositoryItemTextEdit repositoryItemTextEdit8;
        private RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private BarButtonItem btnCloneFromTopic;
        private DockPanel searchResultsPanel;
        private ControlContainer searchResultsContainer;
        private ZalvaRa.UI.Controls.SrchResultsControl searchResultsControl;
        private DockPanel dictionaryPanel;
        private ControlContainer dictionaryContainer;
        private ZalvaRa.UI.Controls.DictionaryControl dictionaryControl;
        private BarButtonItem btnDictionary;
        private BarButtonItem btnSearchInDict;
        public BarButtonItem bEnqueueMail;
        private BarButtonItem btnReplace;
        private BarEditItem beRtfFind;
        private RepositoryItemTextEdit repoRtfFind;
        private BarEditItem beRtfReplace;
        private RepositoryItemTextEdit repoRtfReplace;
        private BarButtonItem btnRtfReplace;
        private RibbonPageGroup docTools;
        private BarButtonItem btnMarkRootKeys;
        private RibbonPageGroup dictionaryTranslation;
        private BarButtonItem barButtonItem1;
        private RibbonPage ribbonPage5;
        private RibbonPageGroup ribbonPageGroup18;
        private BarButtonItem btnCloneTask;
        private BarButtonItem barButtonItem54;
        private BarButtonGroup barButtonGroup6;
        private BarButtonGroup barButtonGroup7;
        private BarButtonGroup barButtonGroup8;
        private RibbonPageGroup ribbonPageGroup19;
        private BarButtonItem barButtonItem55;
        private BarButtonItem barButtonItem56;
        private BarButtonItem barButtonItem57;
        /// <summary>
        /// Internal, not public: only code in the same assembly can reach this button.
        /// </summary>
        internal DevExpress.XtraBars.BarButtonItem btnConfigureKey;
        private ZalvaRa.UI.Controls.PopupSelectorControl popupSelectorControl1;
        private BarEditItem barEditItem23;
        private RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.Utils.ImageCollection imageCollection2;
        private BarButtonItem barButtonItem58;
        public DevExpress.XtraBars.Ribbon.RibbonControl mainRibbon;
        private BarEditItem barEditItem24;
        private RepositoryItemComboBox repositoryItemComboBox2;
        private BarEditItem barEditItem25;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit4;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl2;
        private RibbonPageGroup ribbonPageGroup20;
        private BarButtonItem barButtonItem59;
        private BarButtonItem barButtonItem60;
        private RepositoryItemFontEdit repositoryItemFontEdit2;
        public DevExpress.XtraBars.BarEditItem cbFontEdit;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit5;
        private RibbonGalleryBarItem ribbonGalleryBarItem1;
        private ZalvaRa.UI.Controls.RibbonGalleryCheckListControl ribbonGalleryCheckListControl1;
        public DevExpress.XtraBars.BarEditItem cbFontSize;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoFontSize;
        private ZalvaRa.UI.Controls.RibbonGalleryListControl ribbonGalleryListControl1;
        private BarButtonItem barButtonItem61;
        private BarEditItem barEditItem26;
        private RepositoryItemTextEdit repositoryItemTextEdit9;
        private BarStaticItem barStaticItem7;
        private RibbonPageGroup ribbonPageGroup21;
        private BarButtonItem barButtonItem62;
        public DevExpress.XtraBars.BarButtonItem btnImport;
        private RibbonPageGroup ribbonPageGroup22;
        private BarButtonItem barButtonItem63;
        private ControlContainer hyperLinkContainer;
        private ZalvaRa.UI.Controls.HyperLinkControl hyperLinkControl;
        public DevExpress.XtraBars.Docking.DockPanel HyperLinkDoc;
        public DevExpress.XtraBars.BarButtonItem btnOpenInWord;
        public DevExpress.XtraBars.BarButtonItem btnOpenInFP;
        internal DevExpress.XtraBars.BarButtonItem btnEnableSubscribers;
        internal DevExpress.XtraBars.BarButtonItem btnDisableSubscribers;
        public DevExpress.XtraBars.BarButtonItem btnRemoveHyperLink;
        public DevExpress.XtraBars.BarButtonItem btnInsertImage;
        private BarButtonItem barButtonItem64;
        private BarButtonItem barButtonItem65;
        private BarButtonItem barButtonItem66;
        private BarButtonItem barButtonItem67;
        private BarButtonItem barButtonItem68;
        private BarButtonItem barButtonItem69;
        private PopupMenu popupMenu1;
        private BarCheckItem btnEnableWSpaceChars;
        public DevExpress.XtraBars.BarButtonItem barButtonItem6;
        public BarButtonItem bEnqueueServer;
        private PopupMenu popGroup;
        private BarButtonItem bOpenGroup;
        private BarButtonItem bOpenTask;
        private BarButtonItem btnLinkedFiles;
        private BarButtonItem btnInsertPicture;
        private BarButtonItem btnCommonSettings;
        private BarButtonItem btnPrintPreview;
        private BarButtonItem barButtonItem70;
        private RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit6;
        public DevExpress.XtraBars.BarButtonItem btnAddSubscribersToGroups;
        public DevExpress.XtraBars.BarButtonItem btnRemoveSubscribersFromGroups;
        public DevExpress.XtraBars.Ribbon.RibbonPageGroup docLangGroup;
        private BarButtonItem btnExportTask;
        private BarCheckItem beShow20rows;
        public DevExpress.XtraBars.BarButtonItem bResendUpdates;
        private PopupMenu popMenu1;
        private BarButtonItem sendAll;
        /// <summary>
        /// A PopupControlContainer hosts arbitrary controls in a popup that DevExpress bar items
        /// can show as a drop-down.
        /// </summary>
        private PopupControlContainer popContainer;
        private BarButtonItem btnEnqueueSpb;
        public DevExpress.XtraBars.BarButtonItem bUpdateToDb;
        private BarButtonItem btnImportTask;
        private RibbonPageGroup grpTask;
        private BarButtonItem barButtonItem71;
        private RibbonPageGroup subscribersGroups;
        /// <summary>
        /// An Artifact reference and a string with no initializers, so both are null until
        /// assigned.
        /// </summary>
        private Artifact _updateArtifact;
        private string updateImportSource;

        /// <summary>
        /// Static, so one predicate is shared by every MainRibbonForm instance and lives as long as
        /// the type. Assigning it from one window changes it for all windows. It starts as null and
        /// must be assigned before any call invokes it.
        /// </summary>
        private static Predicate<EditionKeeper> _editionPredicate;

        /// <summary>
        /// State the partials keep between calls.
        /// </summary>
        private Artifact selectedArtifact;
        private Artifact subscriberOptions;
        private string updateDownloadMessage;
        private string updateDownloadDetails;
        private bool _hasUpdates;
        /// <summary>
        /// Starts true, unlike the false default of bool, so code can tell that the first show of
        /// the form hasn't yet happened.
        /// </summary>
        private bool isFirstFormShow = true;
        /// <summary>
        /// Also starts true instead of false.
        /// </summary>
        private bool MustCheckServerAccessible = true;
        /// <summary>
        /// Starts at -1 rather than the int default of 0, so the value at construction can be told
        /// apart from a stored 0.
        /// </summary>
        private int docsViewMode = -1;
        /// <summary>
        /// Starts at ModalOperation.None.
        /// </summary>
        private ModalOperation formClosingModalOperation = ModalOperation.None;
        private bool firstLoad;
        private string lastStatusString;
        private string lockedStatus;
        private XtraMdiTabPage m_ActivMDITabSource;
        /// <summary>
        /// Created with the form, so the dictionary is never null, even if no child form has been
        /// added. A second Add with an existing int key throws ArgumentException, while assignment
        /// through the indexer replaces the existing entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, ChildForm> m_ChildForms = new System.Collections.Generic.Dictionary<int, ChildForm>();
        private HistoryContainer m_HistoryManager;
        /// <summary>
        /// An int with no initializer, so it starts at 0.
        /// </summary>
        private int m_NextChildFormId;
        private Artifact m_currentArtifact;
        private Artifact m_userArtifact;
        private int m_progress;
        /// <summary>
        /// A delegate slot of the same type as the editing handlers, also null until assigned.
        /// </summary>
        private EditNoParameter syncFormAction;
        private int aru;
        private bool updateCheckInProgress;
        /// <summary>
        /// Each lock object is a separate instance created with the form. Keep each one unchanged
        /// after construction: lock statements on two different instances don't exclude each other,
        /// so replacing one would let code that locked the old instance run at the same time as
        /// code that locks the new one.
        /// </summary>
        private object updateCheckInProgressLock = new object();
        private object updaterActivityLock = new object();
        private object supervisorLock = new object();
        /// <summary>
        /// A Thread reference that is null until a thread object is assigned. Holding the reference
        /// does not start the thread or keep it alive.
        /// </summary>
        private System.Threading.Thread supervisorThread;
        private bool startUpdateWasEnabled;
        private bool stopUpdateWasEnabled;
        /// <summary>
        /// No initializer, so it starts at 0.
        /// </summary>
        private int supervisorFirstSleepOffset;
        private bool explicitFromMenu;
        /// <summary>
        /// Another lock object created with the form. The same rule about keeping it unchanged
        /// applies here.
        /// </summary>
        private object explicitFromMenuLock = new object();
        private int asf;
        private string fontColorState;
        private bool _ProxyControlsSetEnabledFlag;
        private int _editMode;
        private AsyncExecutionForm _executingForm;
        /// <summary>
        /// A lock object created with the form, declared next to _executingForm, which starts as
        /// null.
        /// </summary>
        private object _executingFormLocker = new object();
        /// <summary>
        /// An int, not a bool, so it can hold values other than 0 and 1. It starts at 0.
        /// </summary>
        private int _preInitialized;
        /// <summary>
        /// Starts at 100 instead of 0.
        /// </summary>
        private int _zoom = 100;
        /// <summary>
        /// Both previous queries start as null, so comparing either one with a non-null query
        /// string gives a mismatch until a query has been stored.
        /// </summary>
        private string previousTextSearchQuery;
        private string previousTitleSearchQuery;
        private string CurrMarkerName;
        private string selectedMarker;
        private bool activationMode;
        /// <summary>
        /// Field-like public events. Outside code can only add or remove handlers with += and -=,
        /// and only this class can raise them. Each event is null while it has no handlers, so
        /// raising one needs a null check.
        /// </summary>
        public event EditNoParameter prolongationSitesClickEvent;
        public event EditNoParameter sitesClickEvent;

        #endregion Fields
    }
}

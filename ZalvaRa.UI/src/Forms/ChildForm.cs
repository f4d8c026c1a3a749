/*
 * Shows one document in an embedded web browser inside a child form and lays user annotations over
 * the page: coloured markers, hover comments, search-hit highlighting, zoom, scroll restore and
 * printing. A FrameArtifactView adapter built in Load feeds the page into the browser. When a page
 * finishes loading, DocumentCompleted hooks the DOM events, re-reads the document and selection,
 * and repaints comments and markers. It then applies search marks, the pending scroll and the
 * zoom. Most annotation steps act on the one shared text range _selContent, which SelectElement
 * moves by character offsets before each paint, so these steps depend on running one after
 * another. Markers and comments live in two lists of artifact wrappers, and their stored start and
 * count are rewritten when a new range overlaps them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Microsoft.Win32;

using mshtml;

using ZalvaRa.PelrinorKeys;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.UI.ArtifactViews;
using ZalvaRa.UI.Controls;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Клиентское окно реализовано через WebBrowser
    /// -использование механизма ссылок и анкоров HTML
    /// </summary>
    public class ChildForm : DevExpress.XtraEditors.XtraForm, ZalvaRa.UI.Utils.IPrintable, ZalvaRa.UI.Utils.IPrintableEx
    {
        /// <summary>
        /// Signature for subscribers of MdiChildClosed, which receive this form's instance id when
        /// the form closes.
        /// </summary>
        public delegate void ChildFormClosed(int instanceId);
        /// <summary>
        /// Used with BeginInvoke to post NavigateToUri onto the message queue instead of calling it
        /// inside the current handler.
        /// </summary>
        private delegate void UriDelegate(Uri uri);
        /// <summary>
        /// Used with BeginInvoke for the deferred parameterless steps MarkSearchResults and
        /// CheckScroll.
        /// </summary>
        private delegate void VoidDelegate();

        /// <summary>
        /// Backing delegate of the MdiChildClosed event; FormClosed invokes it directly.
        /// </summary>
        private ChildFormClosed _mdiChildClosed;

        /// <summary>
        /// Hover pop-up that shows a comment's text. MouseOver positions and shows it; MouseLeave,
        /// ClearComments, HideCommentWindow, EditComment and AddComment hide it.
        /// </summary>
        private CommentWindowShow _ws = new CommentWindowShow();

        /// <summary>
        /// Shared text range. Several methods replace it with a fresh range from the selection, and
        /// SelectElement moves it, so every BackColor paint lands on whatever range it holds at
        /// that moment.
        /// </summary>
        private IHTMLTxtRange _selContent;
        /// <summary>
        /// DOM of the current page. UpdateDocumentSelection reassigns it on each Navigated and
        /// DocumentCompleted, and TextMarker and AddComment create their selection ranges from it.
        /// </summary>
        private IHTMLDocument2 _doc;
        /// <summary>
        /// Character offset to scroll to after the next completed load; -1 means no scroll is
        /// pending.
        /// </summary>
        private int _scrollPosition = -1;
        /// <summary>
        /// Marking mode. While it is true, each mouse-up over selected text adds a marker of the
        /// name the main window reports.
        /// </summary>
        private bool _isMarking = false;
        /// <summary>
        /// Pointer name of the marker being applied; FromString turns it into the stored
        /// f_marker_id.
        /// </summary>
        private string _marker;
        private FrameArtifactView _articleViewAdapter;
        private InfoPanelArtifactView _infoPanelAdapter;
        /// <summary>
        /// Artifact exposed only through GetBuri and SetBuri.
        /// </summary>
        private Artifact fa_Bookmark;
        /// <summary>
        /// Pending scroll restore. SetScrollState sets it, CheckScroll applies it once, and
        /// Deactivate drops it.
        /// </summary>
        private bool mustScroll = false;
        private int savedScrollTop = 0;
        /// <summary>
        /// Zoom percent. Each DocumentCompleted overwrites it with the main window's Zoom before it
        /// is applied.
        /// </summary>
        private int _pageZoom;
        private int _childInstanceId = -1;
        /// <summary>
        /// When empty, Load builds the adapter without a document id; otherwise the id is passed to
        /// FrameArtifactView.
        /// </summary>
        private string _currentEmbeddedDocumentId = String.Empty;
        private string[] _searchStrings;
        private bool _isSearching = false;
        /// <summary>
        /// Language used to filter the loaded markers and comments and to stamp new ones. It starts
        /// as the core's active language at construction.
        /// </summary>
        public string _OverriddenLanguage = Program.GetBalanceCore().ActiveLanguage;

        /// <summary>
        /// Copy of _commentLink taken when the context menu opens. Moving the mouse off the link
        /// clears _commentLink before a menu item is clicked, so the click handlers read this copy.
        /// </summary>
        private string _requestedNavigate = null;

        /// <summary>
        /// Toggled by Ctrl+D; a bookmark is added only on the switch to true.
        /// </summary>
        private bool inBookMarsMode = false;

        /// <summary>
        /// Comments kept for the current language and datasource. A comment's index in this list is
        /// written into the "type" attribute of its highlighted elements, so removing an entry
        /// leaves stale indices until HighlightComments runs again.
        /// </summary>
        private List<Comment> _commentInProcess = new List<Comment>();

        /// <summary>
        /// Markers kept for the current language and datasource. Entries flagged by remove stay in
        /// the list until removeMarks deletes them.
        /// </summary>
        private List<HTMLMarker> _htmlMarkerInProcess = new List<HTMLMarker>();

        /// <summary>
        /// True while EditComment's dialog is open; MouseOver opens no pop-up during that time.
        /// </summary>
        private bool bCommentWindowEditShow = false;

        private string _commentLink = null;

        // folders preconditions
        private string _preTempPath;

        private WebBrowser aWebBrowser;
        public SaveFileDialog saveFileDialog;
        private InfoPanelControl MDIinfoPanel;
        private ContextMenuStrip fd_WebBrowserContextMenu;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripMenuItem localizedToNewTabToolStripMenuItem;
        private ToolStripMenuItem localizedToolStripMenuItem1;

        /// <summary>
        /// Designer container that owns the context menu; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ChildForm(int instanceId)
        {
            // The id is stored before InitializeComponent so it is in place for the rest of
            // construction.
            _childInstanceId = instanceId;
            InitializeComponent();
            // Forces the pop-up's handle to exist before the first hover shows it.
            if (!_ws.Created)
                _ws.CreateControl();
            // Reads the current TempPath registry value into _preTempPath so FormClosed can write
            // it back after printing has changed it.
            LoadText();
        }

        public ChildForm(int instanceId, string contextDocId)
        {
            // Unlike the other constructor, this one does not call LoadText, so _preTempPath stays
            // null.
            _childInstanceId = instanceId;
            _currentEmbeddedDocumentId = contextDocId;
            InitializeComponent();
            if (!_ws.Created)
                _ws.CreateControl();
        }

        public event ChildFormClosed MdiChildClosed
        {
            // Synchronized makes add and remove lock on this instance, so concurrent subscriptions
            // do not lose a handler.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add { _mdiChildClosed += value; }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove { _mdiChildClosed -= value; }
        }

        public IHTMLTxtRange CurrentSelection()
        {
            return _selContent;
        }
        public bool TextSelected()
        {
            // A null or empty range text both count as no selection.
            if (String.IsNullOrEmpty(_selContent.text))
                return false;
            else
                return true;
        }
        public int CurrentScrollPos()
        {
            return _scrollPosition;
        }
        public void SetScrollPos(int x)
        {
            _scrollPosition = x;
        }
        public bool IsMarking()
        {
            return _isMarking;
        }
        public void SetIsMarking(bool x)
        {
            _isMarking = x;
        }
        public int GetInstanceId()
        {
            return _childInstanceId;
        }
        /// <summary>
        /// Save / save as of the shown document: its HTML goes to the file chosen in
        /// saveFileDialog. The argument is the caller's opaque id of the button.
        /// </summary>
        public void ACB_clicked(string button)
        {
            // Writes the browser's current DocumentText; cancelling the dialog writes nothing.
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                System.IO.File.WriteAllText(saveFileDialog.FileName, GetContent());
        }

        /// <summary>
        /// The list of normative documents beside the text (the info panel).
        /// </summary>
        public bool IsNormativeListVisible()
        {
            return MDIinfoPanel.Visible;
        }

        public void ShowNormativeList(bool x)
        {
            MDIinfoPanel.Visible = x;
        }

        public bool IsCommentable()
        {
            // Commenting is enabled or disabled through the Enabled flag of the info panel's
            // popupContainer.
            return MDIinfoPanel.popupContainer.Enabled;
        }
        public void SetEnablednessOfCommenting(bool x)
        {
            MDIinfoPanel.popupContainer.Enabled = x;
        }
        /// <summary>
        /// Script error dialogs of the page are shown only while a document is displayed (FrameArtifactView).
        /// </summary>
        public void EnableErrorReporting(bool x)
        {
            // The flag is inverted because the browser property suppresses errors rather than
            // enabling them.
            aWebBrowser.ScriptErrorsSuppressed = !x;
        }
        public string GetOverriddenLanguage()
        {
            return _OverriddenLanguage;
        }
        public void SetOverriddenLanguage(string x)
        {
            _OverriddenLanguage = x;

            // Raising an active-artifact change with the same artifact as both old and new makes
            // the adapter render the page again in the new language. The scroll offset is read
            // before that and requested afterwards; CheckScroll applies it once the new page
            // completes.
            if (_articleViewAdapter.artif != null)
            {
                int scrollState = GetCurrentScrollState();
                _articleViewAdapter.OnActiveArtifactChanged(_articleViewAdapter.artif, _articleViewAdapter.artif, _articleViewAdapter);
                SetScrollState(scrollState);
            }
        }
        public Artifact GetDocument()
        {
            return _articleViewAdapter.artif;
        }
        public Artifact GetBuri()
        {
            return fa_Bookmark;
        }
        public void SetBuri(Artifact x)
        {
            fa_Bookmark = x;
        }
        public int GetCurrentScrollState()
        {
            // Returns -1 when there is no document or body, the same value SetScrollState ignores.
            return (aWebBrowser.Document == null || aWebBrowser.Document.Body == null) ? -1 : aWebBrowser.Document.Body.ScrollTop;
        }
        public void SetScrollState(int x)
        {
            if (aWebBrowser.Document != null && aWebBrowser.Document.Body != null && x != -1)
            {
                // Only records the request; CheckScroll, posted at the end of DocumentCompleted,
                // performs the scroll.
                mustScroll = true;
                savedScrollTop = x;
            }
        }

        public int GetWebBrowserZoom()
        {
            return _pageZoom;
        }
        public void SetWebBrowserZoom(int x)
        {
            _pageZoom = x;
            // Sets the body's inline style to, for example, "zoom: 125%;" for x = 125. With no
            // document only the field changes, and the next DocumentCompleted replaces it with the
            // main window's zoom.
            if (aWebBrowser.Document != null)
                aWebBrowser.Document.Body.Style = "zoom: " + x + "%;";
        }

        /// <summary>
        /// Navigation handlers are hooked here and not in InitializeComponent. The adapters are
        /// also created here, so other methods that use them need Load to have run first.
        /// </summary>
        private void ChildForm_Load(object sender, EventArgs e)
        {
            // События Навигации
            aWebBrowser.Navigating += new WebBrowserNavigatingEventHandler(DocContent_Navigating);
            aWebBrowser.Navigated += new WebBrowserNavigatedEventHandler(DocContent_Navigated);

            _infoPanelAdapter = new InfoPanelArtifactView(MDIinfoPanel);

            // инициализация адаптеров
            if (_currentEmbeddedDocumentId == String.Empty)
                _articleViewAdapter = new FrameArtifactView(this);
            else
                _articleViewAdapter = new FrameArtifactView(this, _currentEmbeddedDocumentId);
        }

        public void SetContentByLocalUri(string x)
        {
            // Stops the current load, then posts the navigation so it runs after the current
            // message completes. new Uri throws when x is not an absolute URI.
            aWebBrowser.Stop();
            aWebBrowser.BeginInvoke(new UriDelegate(NavigateToUri), new Uri(x));
        }

        private void NavigateToUri(Uri uri)
        {
            aWebBrowser.Navigate(uri);
        }

        public void SetContent(string x)
        {
            aWebBrowser.Stop();
            // Assigning DocumentText starts a new load, and DocumentCompleted follows later.
            aWebBrowser.DocumentText = x;
        }

        public string GetContent()
        {
            return aWebBrowser.DocumentText;
        }

        private void ChildForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Subscribers are notified first, then both adapters are unregistered, and last the
            // TempPath value captured at construction is written back.
            _mdiChildClosed(GetInstanceId());
            _articleViewAdapter.UnregisterView();
            _infoPanelAdapter.UnregisterView();

            SetCurrentDir(_preTempPath);
        }

        void DocContent_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.ToString() == _articleViewAdapter.artif.BUri) return;
            if (e.Url.ToString().StartsWith(@"file:///"))
            {
                e.Cancel = true;
                _articleViewAdapter.NavigateLink(e.Url.ToString(), false);
            }
            else if (e.Url.ToString().ToLower().StartsWith("http://"))
            {
                e.Cancel = true;
                NavigateToWeb(e.Url.ToString());
            }
        }

        private void NavigateToWeb(string url)
        {
            // With shell execution, the URL opens in whatever application the system associates
            // with it.
            Process p = new Process();
            p.StartInfo = new System.Diagnostics.ProcessStartInfo(url);
            p.Start();
        }

        void DocContent_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Each navigation produces a new Document object, so the MouseUp handler is attached
            // again each time before the selection state is refreshed.
            aWebBrowser.Document.MouseUp += new HtmlElementEventHandler(_ChildFormWeb_MouseUp);

            UpdateDocumentSelection();
        }

        private void ControlPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Keys outside this list are marked as input keys, so the browser handles them as
            // ordinary input. Arrows, Home, End, Space, Ctrl+F, Ctrl+D and Ctrl+P keep default
            // preview processing; the Ctrl+Space clause is already covered by Space.
            if (!(e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ||  e.KeyCode == Keys.Left || e.KeyCode == Keys.Right
                || e.KeyCode == Keys.Home || e.KeyCode == Keys.End || (e.KeyCode == Keys.F && e.Control) ||
                (e.KeyCode == Keys.D && e.Control) ||
                ((e.KeyCode == Keys.Space || (e.KeyCode == Keys.Space && e.Control)) || 
                (e.KeyCode == Keys.P && e.Control))))
            {
                e.IsInputKey = true;
            }

            // The first Ctrl+D adds the current document to the favorites and enters bookmark
            // mode; the next one only leaves it.
            if (e.KeyCode == Keys.D && e.Control)
                if (inBookMarsMode)
                {
                    inBookMarsMode = false;
                }
                else
                {
                    inBookMarsMode = true;
                    ((MainRibbonForm)Program.GetBalanceCore().MainWindow).GetFavorites().AddBookmark(_articleViewAdapter.artif);
                }
        }

        public int GetSelectLength()
        {
            // Reads the live selection on each call without touching _selContent and counts raw
            // characters, unlike GetSelectionLength, which strips characters first.
            IHTMLDocument2 _doc = (IHTMLDocument2)aWebBrowser.Document.DomDocument;
            IHTMLTxtRange _sel = (IHTMLTxtRange)_doc.selection.createRange();
            return (_sel.text == null ? 0 : _sel.text.Length);
        }

        public int GetSelectPosition()
        {
            IHTMLDocument2 _doc = (IHTMLDocument2)aWebBrowser.Document.DomDocument;
            // Also refreshes the shared range, so GetSelectText afterwards returns this
            // selection's text.
            _selContent = (IHTMLTxtRange)_doc.selection.createRange();
            IHTMLTxtRange aTextRange = _selContent.duplicate();

            // Moving a copy back by int.MaxValue characters collapses it to the document start and
            // returns minus the distance moved. A selection 40 characters in gives move = -40 and
            // pos = 40, while _selContent itself stays unchanged.
            int pos = -aTextRange.move("character", -int.MaxValue);
            return pos;
        }

        public string GetSelectText()
        {
            return _selContent.text;
        }

        public void ScrollToPosition(int x)
        {
            IHTMLDocument2 _doc = (IHTMLDocument2)aWebBrowser.Document.DomDocument;
            _selContent = (IHTMLTxtRange)_doc.selection.createRange();

            // The range is scrolled to the document end first and then to x, so the final
            // scrollIntoView always moves back up to the target.
            SelectElement(int.MaxValue, int.MaxValue);

            _selContent.scrollIntoView(true);
            SelectElement(x, x);
            _selContent.scrollIntoView(true);
        }

        private void SelectElement(int from, int to)
        {
            // Offsets of zero or less clamp to 0. Both ends collapse to the document start, the
            // end is advanced to toPos, and then the start to fromPos. SelectElement(10, 25)
            // covers characters 10 to 25, and SelectElement(x, x) leaves a caret at x.
            int fromPos = (from > 0) ? from : 0;
            int toPos = (to > 0) ? to : 0;

            _selContent.moveStart("character", -int.MaxValue);
            _selContent.moveEnd("character", -int.MaxValue);
            _selContent.moveEnd("character", toPos);
            _selContent.moveStart("character", fromPos);
        }

        public void OnDocumentDisplayed(DocumentArtifact document)
        {
            var mainWindow = ((MainRibbonForm)Program.GetBalanceCore().MainWindow);
            // Runs in a fixed order: update check, then key data read and test, with the
            // error-dialog callback passed in, then the info panel and a state reset, and only
            // then the subscriber checks.
            mainWindow.ExecuteCheckUpdatesOnProgramStart();

            SecurityKey.ReadUserData();
            SecurityKey.TestKey(mainWindow.CritialSystemErrorShowDialog);

            _infoPanelAdapter.OnDocumentDisplayed(document);

            mainWindow.ResetState();

            // A subscriber id of 0 counts the same as an explicit registration request.
            // mustAuthorizeUser also includes every case where registration is required.
            bool mustRegisterTrialUser = SecurityKey.MustRegisterSubscriber || SecurityKey.SubscriberId == 0;
            bool mustAuthorizeUser = mustRegisterTrialUser || SecurityKey.SubscriberAuthorizationData == null;

            if (mustRegisterTrialUser || mustAuthorizeUser || SecurityKey.PartialTrialMode())
            {
                // When RegisterAndActivateSubscriber returns true the method stops, and the
                // trial-expiry dialog is not shown.
                if (mainWindow.RegisterAndActivateSubscriber())
                    return;
            }

            // The ended-trial dialog appears only for a trial subscription that IsExpired reports
            // as expired.
            if (SecurityKey.TrialSubscription && SecurityKey.IsExpired())
            {
                mainWindow.OpenTrialSubscriptionEndedDialog();
            }
        }

        public int FromString(string v)
        {
            // Maps pointer names to the stored f_marker_id values 1 to 6 and returns 0 for any
            // other name. ToString(int) maps them back, so 0 becomes the empty string.
            switch (v)
            {
                case "SelectPointer":
                    return 1;
                case "TextPointer":
                    return 2;
                case "AreaPointer":
                    return 3;
                case "LinePointer":
                    return 4;
                case "RectanglePointer":
                    return 5;
                case "EllipsePointer":
                    return 6;
                default:
                    return 0;
            }
        }

        public string ToString(int v)
        {
            switch (v)
            {
                case 1:
                    return "SelectPointer";
                case 2:
                    return "TextPointer";
                case 3:
                    return "AreaPointer";
                case 4:
                    return "LinePointer";
                case 5:
                    return "RectanglePointer";
                case 6:
                    return "EllipsePointer";
                default:
                    return String.Empty;
            }
        }
        public void LoadMarks()
        {
            // Loads the document's markers synchronously if needed, rebuilds the working list and
            // paints it. The document must already be set, and _selContent must belong to the
            // current page.
            MarkersCollection markersCollection = (MarkersCollection)GetDocument()["markers"];
            if (!markersCollection.IsLoaded)
                markersCollection.StartLoadingSync();
            _htmlMarkerInProcess.Clear();

            foreach (Artifact a in markersCollection.Artifacts)
            {
                // Keeps only markers in the current language whose f_datasource equals that of the
                // main window's fa_Buri.
                if (Convert.ToString(a["f_liste_lang"]) == _OverriddenLanguage 
                    && Convert.ToInt32(a["f_datasource"]) == Convert.ToInt32(((MainRibbonForm)Program.GetBalanceCore().MainWindow).fa_Buri["f_datasource"]))
                    _htmlMarkerInProcess.Add(new HTMLMarker(a));
            }
            LoadMarkers();
        }

        public void LoadMarkers()
        {
            foreach (HTMLMarker mark in _htmlMarkerInProcess)
            {
                // Each marker's pointer name is passed as the BackColor value, and LinePointer
                // markers are painted with the SelectPointer name. A range that selects no text is
                // flagged through remove.
                string marker = ToString(Convert.ToInt32(mark.getMarker()["f_marker_id"]));
                SelectElement(Convert.ToInt32(mark.getMarker()["f_start"]), Convert.ToInt32(mark.getMarker()["f_start"]) + Convert.ToInt32(mark.getMarker()["f_count"]));
                if (_selContent.text == null)
                {
                    remove(_htmlMarkerInProcess.IndexOf(mark));
                }
                if (marker == "LinePointer")
                {
                    marker = "SelectPointer";
                }

                _selContent.execCommand("BackColor", false, marker);
            }
        }

        public bool TextMarker(string marker)
        {
            // Records the requested marker name and takes a fresh range from the current
            // selection.
            _marker = marker;
            _selContent = (IHTMLTxtRange)_doc.selection.createRange();
            if (_selContent.text != null)
            {
                addMarker();
            }
            else
            {
                // With no selected text, marking mode takes whatever ChangeMarkerButtonImage
                // returns, so later mouse-ups can add markers.
                _isMarking = ((MainRibbonForm)Program.GetBalanceCore().MainWindow).ChangeMarkerButtonImage();
            }
            return _isMarking;
        }

        private void addMarker()
        {
            // The end is start plus GetSelectionLength, which counts the selection without the
            // characters it strips. A selection "a, b" starting at 100 gives end 102.
            int selectionBegin = GetStartOfSelection();
            int selectionEnd = GetStartOfSelection() + GetSelectionLength();
            // SelectPointer only erases existing markers under the selection; any other name
            // erases overlapping markers and comments and then paints the new marker.
            if (_marker == "SelectPointer")
            {
                cutMarker(selectionBegin, selectionEnd);
            }
            else
            {
                cutMarker(selectionBegin, selectionEnd, _marker);
            }
            // Clears the visible selection and leaves the shared range as a caret at the start of
            // the former selection.
            _doc.execCommand("Unselect", false, null);
            SelectElement(selectionBegin, selectionBegin);
        }

        private void cutMarker(int begin, int end)
        {
            // Trims existing markers against [begin, end). For a marker at 10–30: a selection of
            // 5–40 removes it, 15–20 splits it into 10–15 and 20–30, 5–20 shrinks it to 20–30, and
            // 20–40 shrinks it to 10–20. Markers already flagged are skipped.
            for (int i = 0; i < _htmlMarkerInProcess.Count; i++ )
            {
                if (_htmlMarkerInProcess[i].GetIsModified())
                    continue;

                int markerBegin = Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_start"]);
                int markerEnd = Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_start"]) + Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_count"]);

                string marker = ToString(Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_marker_id"]));

                if (markerBegin >= begin && markerEnd <= end)
                {
                    remove(i);
                }

                // After a split the scan stops, because the two new pieces were appended to the
                // list being scanned.
                if (begin > markerBegin && end < markerEnd)
                {
                    remove(i);

                    addNewMarker(markerBegin, begin, marker);
                    addNewMarker(end, markerEnd, marker);
                    break;
                }

                if (begin <= markerBegin && end < markerEnd && end > markerBegin)
                {
                    decreaseMarker(i, end, markerEnd);
                }
                else if (begin > markerBegin && begin < markerEnd && end >= markerEnd)
                {
                    decreaseMarker(i, markerBegin, begin);
                }
            }

            // Deletes the flagged markers from storage and from the list.
            removeMarks();
        }

        private void addNewMarker(int begin, int end, string marker)
        {
            // Paints the range first, then stores the marker. The stored start and count match the
            // painted offsets, so LoadMarkers repaints the same characters later.
            SelectElement(begin, end);
            _selContent.execCommand("BackColor", false, marker);
            _doc.execCommand("Unselect", false, null);

            MarkersCollection markersCollection = (MarkersCollection)GetDocument()["markers"];

            if (!markersCollection.IsLoaded)
                markersCollection.StartLoadingSync();
            ArtifactStub newMarker = markersCollection.AddNewChild();
            // New markers are stored with f_datasource 1, while LoadMarks keeps markers whose
            // f_datasource equals that of the main window's fa_Buri.
            newMarker["f_datasource"] = 1;
            newMarker["f_start"] = begin;
            newMarker["f_count"] = end - begin;
            newMarker["f_marker_id"] = FromString(marker);
            newMarker["f_liste_lang"] = _OverriddenLanguage;
            newMarker["UserID"] = ((MainRibbonForm)Program.GetBalanceCore().MainWindow).fa_Buri.ID;
            int countOfMarkers = markersCollection.Artifacts.Count;

            // The artifact that SaveChild returns is wrapped and appended, so later trims work on
            // the saved record.
            Artifact savedMarker = markersCollection.SaveChild(newMarker);
            _htmlMarkerInProcess.Add(new HTMLMarker(savedMarker));
        }

        private void cutMarker(int x, int y, string marker)
        {
            // Without a document nothing happens. Otherwise overlapping markers and comments are
            // trimmed before the new marker is added over [x, y).
            if (GetDocument() == null)
                return;

            cutMarkerAndComments(x, y);

            addNewMarker(x, y, marker);
        }

        private void decreaseMarker(int markerIndex, int begin, int end)
        {
            // First clears the paint over the marker's old range.
            SelectElement(Convert.ToInt32(_htmlMarkerInProcess[markerIndex].getMarker()["f_start"]),
                Convert.ToInt32(_htmlMarkerInProcess[markerIndex].getMarker()["f_start"])
                + Convert.ToInt32(_htmlMarkerInProcess[markerIndex].getMarker()["f_count"]));

            _selContent.execCommand("BackColor", false, "SelectPointer");
            _doc.execCommand("Unselect", false, null);

            // Stores the shortened range, saves it synchronously, and then repaints only the new
            // span with the marker's own name.
            _htmlMarkerInProcess[markerIndex].getMarker()["f_start"] = begin;
            _htmlMarkerInProcess[markerIndex].getMarker()["f_count"] = end - begin;
            _htmlMarkerInProcess[markerIndex].getMarker().SaveSync();

            SelectElement(begin, end);
            _selContent.execCommand("BackColor", false, 
                ToString(Convert.ToInt32(_htmlMarkerInProcess[markerIndex].getMarker()["f_marker_id"])));

            _doc.execCommand("Unselect", false, null);
        }

        private void remove(int markerIndex)
        {
            // Clears the paint and only flags the marker; removeMarks deletes it later, so list
            // indices stay valid while callers scan the list.
            SelectElement(Convert.ToInt32(_htmlMarkerInProcess[markerIndex].getMarker()["f_start"]), Convert.ToInt32(_htmlMarkerInProcess[markerIndex].getMarker()["f_start"]) + Convert.ToInt32(_htmlMarkerInProcess[markerIndex].getMarker()["f_count"]));
            _selContent.execCommand("BackColor", false, "SelectPointer");
            _doc.execCommand("Unselect", false, null);
            _htmlMarkerInProcess[markerIndex].SetIsModifiedTotal(true);
        }

        /// <summary>
        /// Runs backwards so RemoveAt does not shift entries that have not been visited yet. The
        /// owning collection is taken from each marker's document.
        /// </summary>
        private void removeMarks()
        {
            // The owning collection is loaded synchronously before DeleteChild when it is not yet
            // loaded.
            for (int i = _htmlMarkerInProcess.Count - 1; i >= 0; i--)
            {
                if (_htmlMarkerInProcess[i].GetIsModified())
                {
                    Artifact tmp = _htmlMarkerInProcess[i].getMarker();
                    Artifact tmp2 = (Artifact)tmp["document"];
                    MarkersCollection coll = (MarkersCollection)tmp2["markers"];
                    if (!coll.IsLoaded)
                        coll.StartLoadingSync();
                    coll.DeleteChild(tmp);
                    _htmlMarkerInProcess.RemoveAt(i);
                }
            }
        }

        public void SetSearch()
        {
            _isSearching = true;
        }
        public void SetSearchStrings(string x)
        {
            // Splits the raw query into terms and stores them for MarkSearchResults.
            SearchStrings(ParseSrchString(x));
        }

        public string[] ParseSrchString(string input)
        {
            List<string> searched = new List<string>();
            string word = string.Empty;
            bool space = false;
            // A space splits terms only when it is directly followed by 'И'. That letter and the
            // space after it are skipped, and other spaces are dropped. "tax И rate" yields
            // ["tax", "rate"], and "a b" yields ["ab"].
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] == ' ')
                {
                    if (i + 1 < input.Length && input[i + 1] == 'И')
                    {
                        searched.Add(word);
                        word = string.Empty;
                        space = true;
                    }
                    else
                    {
                        space = false;
                    }
                }
                else
                {
                    if (!space)
                        word += input[i];
                }

            }
            // The last word is always added, so an empty input yields one empty term, which
            // MarkSearchResults skips.
            searched.Add(word);

            return searched.ToArray();
        }
        public void SearchStrings(string[] x)
        {
            _searchStrings = x;
        }

        /// <summary>
        /// Each term that has at least one hit takes the next style in order, so terms after the
        /// fifth with hits are not marked. Empty terms are skipped. After each term with hits the
        /// range goes back to the document start, so the next term searches the whole text.
        /// </summary>
        public void MarkSearchResults()
        {
            bool mark = false;

            string[] stylebyte = new string[] { "SearchResult1", "SearchResult2", "SearchResult3", 
                "SearchResult4", "SearchResult5" };
         
            // счетчик обработанных слов
            int ci = 0;

            // общий цикл
            for (int i = 0; i < _searchStrings.Length && ci < stylebyte.Length; i++ )
            {
                // присутствие в общем цикле слова, длина которого не равна 0.
                if (_searchStrings[i].Length != 0)
                {
                    // поиск и регистрация найденных совпадений
                    if (_selContent.findText(_searchStrings[i], 1, 0x0))
                    {
                        // findText is called with count 1 and flags 0, so each search runs forward
                        // from the range's current position.
                        mark = true;
                        _selContent.execCommand("BackColor", false, stylebyte[ci]);
                        // Moving the start to the end collapses the range after the hit, so the
                        // next findText continues past it.
                        _selContent.setEndPoint("StartToEnd", _selContent);

                        while (_selContent.findText(_searchStrings[i], 1, 0x0))
                        {
                            _selContent.execCommand("BackColor", false, stylebyte[ci]);
                            _selContent.setEndPoint("StartToEnd", _selContent);
                        }
                    }
                }

                if (mark)
                {
                    // Collapses the range back to the document start for the next term.
                    _selContent.move("character", -int.MaxValue);

                    // обработнанное слово поиска.
                    ci ++; 

                    mark = false;
                }
            }
            _isSearching = false;
        }

        internal void LoadComments(Artifact document)
        {
            // Loads the document's comments synchronously if needed before filtering them.
            ArtifactCollection ar = (ArtifactCollection)document["comments"];
            if (!ar.IsLoaded)
                ar.StartLoadingSync();

            LoadComments(ar);
        }

        private void LoadComments(ArtifactCollection ar)
        {
            // Clearing first means a repeated load replaces the list rather than appending
            // duplicates.
            if (_commentInProcess.Count != 0)
                _commentInProcess.Clear();

            foreach (Artifact a in ar.Artifacts)
            {
                // Keeps comments in the current language whose f_datasource is 1 or equals that of
                // the main window's fa_Buri.
                if (Convert.ToString(a["f_liste_lang"]) == _OverriddenLanguage
                    && (Convert.ToInt32(a["f_datasource"]) == Convert.ToInt32(((MainRibbonForm)Program.GetBalanceCore().MainWindow).fa_Buri["f_datasource"])
                        || Convert.ToInt32(a["f_datasource"]) == 1))
                    _commentInProcess.Add(new Comment(a));
            }
        }

        public void SaveComments()
        {
            // Sets the deleted or modified flag on each comment through MarkAsDeleted or
            // MarkAsModified, collecting the same objects in updatedComments, then empties the
            // working list and hides the pop-up.
            List<Comment> comments = _commentInProcess;
            List<Comment> updatedComments = new List<Comment>();
            foreach (Comment comment in comments)
            {
                Comment updatedComment = comment;
                if (comment.GetIsDeleted())
                    updatedComment.MarkAsDeleted();
                else if (comment.IsModified())
                    updatedComment.MarkAsModified();

                updatedComments.Add(updatedComment);
            }

            ClearComments();
        }

        private void ClearComments()
        {
            _commentInProcess.Clear();
            _ws.Visible = false;
        }

        public void HideCommentWindow()
        {
            // The pop-up is detached from its owner before being hidden.
            _ws.Owner = null;
            _ws.Visible = false;
        }

        void _ChildFormWeb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Document-level hover handlers are attached on each load, because each load brings a
            // new Document.
            aWebBrowser.Document.MouseOver += new HtmlElementEventHandler(_ChildFormWeb_MouseOver);
            aWebBrowser.Document.MouseLeave += new HtmlElementEventHandler(_ChildFormWeb_MouseLeave);

            // Each link gets leave and click handlers that reset the hover state and the main
            // window's status.
            foreach (HtmlElement el in aWebBrowser.Document.Links)
            {
                el.MouseLeave += new HtmlElementEventHandler(Link_MouseLeave);
                el.Click += new HtmlElementEventHandler(Link_Click);
            }

            // The DOM and range must be refreshed before comments and markers are painted, because
            // both paint through _selContent.
            UpdateDocumentSelection();

            HighlightComments();

            LoadMarks();

            // The blank page gets no search marking or position scroll.
            if (e.Url.OriginalString != "about:blank")
            {
                // Подсветка поисковых результатов
                if (_isSearching)
                {
                    SetSearchStrings(((MainRibbonForm)Program.GetBalanceCore().MainWindow).GetSearchString());
                    // Search marking is posted so that it runs after this handler returns.
                    this.BeginInvoke(new VoidDelegate(MarkSearchResults));
                }

                if (_scrollPosition != -1)
                {
                    // The pending offset is used once, then reset.
                    ScrollToPosition(_scrollPosition);
                    _scrollPosition = -1;
                }
            }

            _pageZoom = ((MainRibbonForm)Program.GetBalanceCore().MainWindow).Zoom;
            SetWebBrowserZoom(_pageZoom);
            // The scroll restore is posted so that it runs after the zoom and other queued work.
            this.BeginInvoke(new VoidDelegate(CheckScroll));
        }

        private void CheckScroll()
        {
            if (mustScroll)
            {
                // Applies the offset saved by SetScrollState once, then clears the request.
                aWebBrowser.Document.Body.ScrollTop = savedScrollTop;
                mustScroll = false;
            }
        }

        private void Link_MouseLeave(object sender, HtmlElementEventArgs e)
        {
            // Leaving a link clears the link remembered for the context menu and resets the status
            // line.
            _commentLink = null;

            ResetMainWindowStateSoftly();
        }

        private void Link_Click(object sender, HtmlElementEventArgs e)
        {
            // Clicking a link clears the comment list and hides the pop-up before navigation goes
            // ahead.
            ClearComments();
            ResetMainWindowStateSoftly();
        }

        private HtmlElement GetThreeTimesUp(HtmlElement el)
        {
            // Looks for an EM at el itself or up to three ancestors above it. MouseOver passes the
            // parent, so EM elements up to four levels above the hovered element are found;
            // otherwise it returns null.
            if (el.TagName == "EM")
                return el;

            HtmlElement tmp = el.Parent;
            for (int i = 0; i < 3; ++i) 
            {
                if (tmp == null)
                    return null;

                if (tmp.TagName == "EM")
                    return tmp;

                tmp = tmp.Parent;
            }

            return null;
        }


        private void _ChildFormWeb_MouseOver(object sender, HtmlElementEventArgs e)
        {
            // The remembered link is cleared first, then set again by ProcessHrefComment if an EM
            // with an href is found near the hovered element.
            _commentLink = null;

            HtmlElement tmp;

            if (e.ToElement == null)
                return;

            if (e.ToElement.TagName == "EM")
            {
                ProcessHrefComment(e.ToElement);
            }
            else if (e.ToElement.TagName == "A")
            {
                tmp = GetParent(e.ToElement);
                if (tmp != null)
                {
                    ProcessHrefComment(tmp);
                }
            }
            else if (e.ToElement.Parent != null)
            {
                tmp = GetThreeTimesUp(e.ToElement.Parent);

                if (tmp != null)
                    ProcessHrefComment(tmp);
            }

            // The comment index is read from the element's "type" attribute, or from its parent's
            // when the element has none.
            string type = e.ToElement.GetAttribute("type");
            if (type.Length == 0)
            {
                if (e.ToElement.Parent == null)
                    return;
                type = e.ToElement.Parent.GetAttribute("type");
            }

            if (!bCommentWindowEditShow && type.Length != 0)
            {
                int index;
                // A value that does not parse as an index into _commentInProcess is ignored.
                if (!int.TryParse(type, out index) || index < 0 || index >= _commentInProcess.Count)
                    return;

                // Shows the pop-up only for a different comment or when it is hidden, and only
                // when the comment text is not empty.
                if ((index != _ws.CommentIndex || _ws.Visible == false) && Convert.ToString(_commentInProcess[index].getComment()["f_doc_fram_sas_meta_lock"]) != string.Empty)
                {
                    int x_offset = 0;
                    int y_offset = -1;

                    // Near the right edge the pop-up goes left of the cursor. By default it goes
                    // above the cursor, or below when there is too little room at the top.
                    if (e.MousePosition.X + _ws.Width > this.Width - 10)
                        x_offset = -1;

                    if (e.MousePosition.Y - _ws.Height < 10)
                        y_offset = 0;

                    Point screenDimensions = this.PointToScreen(e.MousePosition);

                    _ws.Form = this;
                    _ws.CommentIndex = index;
                    _ws.SetCommentForShowing(Convert.ToString(_commentInProcess[index].getComment()["f_doc_fram_sas_meta_lock"]));
                    _ws.Owner = this.ParentForm;
                    _ws.Visible = true;

                    // With offset -1, Top = Y − (Height + 30) + 15; with 0, Top = Y + 15. For
                    // Height 100 and Y 300 that gives 185 above and 315 below.
                    _ws.Top = screenDimensions.Y + y_offset * (_ws.Height + 30) + 15;
                    _ws.Left = screenDimensions.X + x_offset * (_ws.Width + 30) + 15;

                    if (_ws.Visible)
                        _ws.UpdateMessage();
                    // Focus returns to the parent form, so the pop-up does not keep keyboard
                    // focus.
                    this.ParentForm.Focus();
                }
                // Hovering a commented element, whether newly shown or not, cancels any pending
                // hide.
                _ws.StopHide();
            }
        }

        private void _ChildFormWeb_MouseLeave(object sender, HtmlElementEventArgs e)
        {
            // Empties the pop-up text and asks it to prepare hiding; a new hover over a comment
            // calls StopHide.
            _commentLink = null;
            _ws.SetCommentForShowing(string.Empty);
            _ws.PrepareToHide();
        }

        private void ResetMainWindowStateSoftly()
        {
            ((MainRibbonForm)Program.GetBalanceCore().MainWindow).ResetStateSoftly();
        }

        private void _ChildFormWeb_MouseUp(object sender, HtmlElementEventArgs e)
        {
            // The stored range is replaced only for a text selection, so clicks that select
            // nothing keep the last range.
            if (_doc.selection.type == "Text")
                _selContent = (IHTMLTxtRange)_doc.selection.createRange();

            // если пользователь еще в Режиме Выделения И выделил какой-либо текст
            if (_isMarking && _selContent.text != null)
            {
                _marker = ((MainRibbonForm)Program.GetBalanceCore().MainWindow).GetDesignatedMarkerName();
                addMarker();
            }
        }

        internal void EditComment(int index)
        {
            // Blocks hover pop-ups for the whole of the modal edit and hides the current pop-up.
            bCommentWindowEditShow = true;
            _ws.Visible = false;

            CommentWindowEdit cwe = new CommentWindowEdit();
            cwe.SetCommentForEditting(Convert.ToString(_commentInProcess[index].getComment()["f_doc_fram_sas_meta_lock"]));
            cwe.StartPosition = FormStartPosition.Manual;
            cwe.Left = _ws.Left;
            cwe.Top = _ws.Top;

            if (cwe.ShowDialog() == DialogResult.OK)
            {
                // Confirming with empty text deletes the comment through CutMarkerReal.
                if (cwe.GetCommentForEditting() == string.Empty)
                {
                    CutMarkerReal(index);
                }
                else
                {
                    // The comment is saved only when the text actually changed.
                    if (Convert.ToString(_commentInProcess[index].getComment()["f_doc_fram_sas_meta_lock"]) != cwe.GetCommentForEditting())
                    {
                        Artifact comment = _commentInProcess[index].getComment();
                        comment["f_doc_fram_sas_meta_lock"] = cwe.GetCommentForEditting();
                        comment.Save();
                    }
                }
            }

            bCommentWindowEditShow = false;
        }

        public void HighlightComments()
        {
            // Paints each comment in list order. This must run after _commentInProcess is rebuilt,
            // because the painted "type" attributes hold list indices.
            for (int i = 0; i < _commentInProcess.Count; i++)
            {
                ApplyCommenting(i);
            }
        }

        private void RemoveComment(int index)
        {
            // Flags the comment, blanks and saves its text, deletes it from the document's
            // collection, and removes it from the list, which shifts the indices of the comments
            // after it.
            _commentInProcess[index].SetIsDeleted(true);

            _commentInProcess[index].getComment()["f_doc_fram_sas_meta_lock"] = string.Empty;
            _commentInProcess[index].getComment().SaveSync();
            Artifact a2 = _commentInProcess[index].getComment();
            Artifact a3 = (Artifact)a2["document"];
            CommentCollection anoColl = (CommentCollection)a3["comments"];
            if (!anoColl.IsLoaded)
                anoColl.StartLoadingSync();

            anoColl.DeleteChild(a2);
            _commentInProcess.RemoveAt(index);
            Logger.Info("Comment has been deleted");
        }

        private void ApplyCommenting(int index)
        {
            // Selects the stored range. An empty range on a real page means the text is gone, and
            // the comment is deleted.
            SelectElement(Convert.ToInt32(_commentInProcess[index].getComment()["f_start"]), Convert.ToInt32(_commentInProcess[index].getComment()["f_start"]) + Convert.ToInt32(_commentInProcess[index].getComment()["f_count"]));
            if (_selContent.text == null && _doc.url != "about:blank")
            {
                RemoveComment(index);
            }
            else
            {
                string empty = index.ToString();
                // Red is painted first so SetAttribute can find the elements that carry this range
                // by the background colour #FF0000.
                _selContent.execCommand("BackColor", false, "#ff0000");
                IHTMLElement objParentElement = _selContent.parentElement();

                // Tagged elements get this comment's list index as "type"; a comment with empty
                // text gets an empty value, which MouseOver ignores.
                SetAttribute(objParentElement, "type", Convert.ToString(_commentInProcess[index].getComment()["f_doc_fram_sas_meta_lock"]) == string.Empty ? string.Empty : empty, "#FF0000");

                if (!_commentInProcess[index].GetIsDeleted())
                {
                    // Non-deleted comments with f_datasource 1 are repainted #FFF8DC; others keep
                    // the red paint.
                    if (Convert.ToInt32(_commentInProcess[index].getComment()["f_datasource"]) == 1)
                        _selContent.execCommand("BackColor", false, "#FFF8DC");
                }
                else
                {
                    // Deleted comments are repainted with SelectPointer.
                    _selContent.execCommand("BackColor", false, "SelectPointer");
                }
                _doc.execCommand("Unselect", false, null);
            }
        }

        private void SetAttribute(IHTMLElement tag, string attrName, string attrValue, string cssValue)
        {
            // Tags the element and its descendants whose background is the given colour, compared
            // in upper case. The root itself is tagged last, and only if its own colour matches.
            List<IHTMLElement> handled = new List<IHTMLElement>();
            SetAttribute(tag, attrName, attrValue, cssValue, handled);

            if (tag.style != null && tag.style.backgroundColor != null && tag.style.backgroundColor.ToString().ToUpperInvariant() == cssValue)
                tag.setAttribute(attrName, attrValue, 0);
        }
        private void SetAttribute(IHTMLElement tag, string attrName, string attrValue, string cssValue, List<IHTMLElement> handled)
        {
            // The handled list stops elements from being processed twice, because tag.all already
            // contains every descendant and the recursion visits them again.
            if (handled.Contains(tag)) return;
            handled.Add(tag);
            IHTMLElementCollection children = (IHTMLElementCollection)tag.all;
            foreach (IHTMLElement child in children)               //iterate objects under tag
            {
                if ((child.style != null && child.style.backgroundColor != null && child.style.backgroundColor.ToString().ToUpperInvariant() == cssValue) ||
                    (tag.style != null && tag.style.backgroundColor != null && tag.style.backgroundColor.ToString().ToUpperInvariant() == cssValue))
                {
                    // A child is tagged when its own background matches or when the element being
                    // scanned matches.
                    child.setAttribute(attrName, attrValue, 0);
                }

                SetAttribute(child, attrName, attrValue, cssValue, handled);                              //Recurse through all the items   
            }
        }

        private void UpdateDocumentSelection()
        {
            // Both fields must be refreshed after each load, because ranges from an earlier
            // document do not belong to the new one.
            _doc = (IHTMLDocument2)aWebBrowser.Document.DomDocument;
            _selContent = (IHTMLTxtRange)_doc.selection.createRange();
        }

        public void CreateComment(int index)
        {
            AddComment(index);
        }

        /// <summary>
        /// Добавление примечаний
        /// </summary>
        public void AddComment(int index)
        {
            // Takes a fresh range from the current selection; the index argument ends up as the
            // new comment's f_datasource.
            _selContent = (IHTMLTxtRange)_doc.selection.createRange();
            if (_selContent.text != null)
            {
                _ws.Visible = false;

                // Offsets are taken before the dialog opens, while the selection is still intact.
                int selectionBegin = GetStartOfSelection();
                int selectionEnd = GetStartOfSelection() + GetSelectionLength();
               
                CommentWindowEdit cwe = new CommentWindowEdit();

                if (cwe.ShowDialog() == DialogResult.OK)
                {
                    if (cwe.GetCommentForEditting() != string.Empty)
                    {
                        // Overlapping markers and comments are trimmed before the new comment is
                        // saved, so ranges do not stack.
                        cutMarkerAndComments(selectionBegin, selectionEnd);
                        SaveComment(selectionBegin, selectionEnd, cwe.GetCommentForEditting(), index);
                        // Reloads the connections and the list so that indices and "type"
                        // attributes match the stored comments.
                        GetDocument().ReloadConnections();
                        LoadComments(GetDocument());
                        HighlightComments(); 
                    }
                }
            }
        }

        public int GetStartOfSelection()
        {
            // Same back-to-start measure as GetSelectPosition, on the stored range.
            IHTMLTxtRange ARange = _selContent.duplicate();
            int pos = -ARange.move("character", -int.MaxValue);
            return pos;
        }

        private int GetSelectionLength()
        {
            // Removes every occurrence of each listed character and returns the remaining length.
            // "a, b.c" loses ",", " " and "." and gives 3.
            string strSelText = _selContent.text;
            int beginningOfStringTags;
            string containers = "<>;=:/\\.,“#”\r\n ";
            for (int i = 0; i < containers.Length; ++i)
            {
                while (true)
                {
                    beginningOfStringTags = strSelText.IndexOf(containers[i]);

                    if (beginningOfStringTags == -1)
                        break;

                    strSelText = strSelText.Remove(beginningOfStringTags, 1);
                }
            }

            return strSelText.Length;
        }

        private void cutMarkerAndComments(int x, int y)
        {
            // The marker pass matches cutMarker, with x and y as the new range.
            for (int i = 0; i < _htmlMarkerInProcess.Count; i++)
            {
                if (_htmlMarkerInProcess[i].GetIsModified())
                    continue;

                int _begin = Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_start"]);
                int _end = Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_start"]) + Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_count"]);

                string _marker = ToString(Convert.ToInt32(_htmlMarkerInProcess[i].getMarker()["f_marker_id"]));

                if (_begin >= x && _end <= y )
                {
                    remove(i);
                }

                if (x > _begin && y < _end)
                {
                    remove(i);

                    addNewMarker(_begin, x, _marker);
                    addNewMarker(y, _end, _marker);
                    break;
                }

                if (x <= _begin && y < _end && y > _begin)
                {
                    decreaseMarker(i, y, _end);
                }
                else if (x > _begin && x < _end && y >= _end)
                {
                    decreaseMarker(i, _begin, x);
                }
            }

            // Flagged markers are deleted before the comment pass.
            removeMarks();

            // is another HTML-Markup already present?
            for (int i = 0; i < _commentInProcess.Count; i++)
            {
                // Deleted comments are skipped because their ranges no longer count.
                if (_commentInProcess[i].GetIsDeleted())
                    continue;

                int _begin = Convert.ToInt32(_commentInProcess[i].getComment()["f_start"]);
                int _end = Convert.ToInt32(_commentInProcess[i].getComment()["f_start"]) + Convert.ToInt32(_commentInProcess[i].getComment()["f_count"]);

                // full intercept
                if (_begin >= x && _end <= y)
                {
                    // CutMarkerReal reloads the whole list, after which the index i may refer to a
                    // different comment, so the scan starts over.
                    CutMarkerReal(i);
                    i = -1;
                    continue;
                }

                // split
                if (x > _begin && y < _end)
                {
                    // save comment data first!
                    string _callout = Convert.ToString(_commentInProcess[i].getComment()["f_doc_fram_sas_meta_lock"]);
                    // Text and f_datasource are read before CutMarkerReal deletes the comment and
                    // reloads the list.
                    int _markupType = Convert.ToInt32(_commentInProcess[i].getComment()["f_datasource"]);

                    CutMarkerReal(i);

                    SaveComment(_begin, x, _callout, _markupType);
                    SaveComment(y, _end, _callout, _markupType);
                    // After a split the two new pieces were appended, so the scan ends here.
                    return;
                }

                // partian intercept.
                if (x <= _begin && y < _end && y > _begin)
                {
                    // A comment whose start lies inside [x, y) shrinks to [y, end); one whose end
                    // lies inside it shrinks to [begin, x).
                    decreaseComment(i, y, _end);
                }
                else if (x > _begin && x < _end && y >= _end)
                {
                    decreaseComment(i, _begin, x);
                }
            }
        }

        private void CutMarkerReal(int index)
        {
            // Blanks and saves the text and repaints, so the element's "type" is cleared before
            // the record is deleted.
            _commentInProcess[index].SetIsDeleted(true);
            _commentInProcess[index].getComment()["f_doc_fram_sas_meta_lock"] = string.Empty;
            _commentInProcess[index].getComment().SaveSync();
            ApplyCommenting(index);
            Artifact a2 = _commentInProcess[index].getComment();
            Artifact a3 = (Artifact)a2["document"];
            CommentCollection anoColl = (CommentCollection)a3["comments"];
            if (!anoColl.IsLoaded)
                anoColl.StartLoadingSync();

            anoColl.DeleteChild(a2);
            _commentInProcess.RemoveAt(index);
            Logger.Info("Comment has been deleted");
            // The list is rebuilt and repainted, so indices and "type" attributes are consistent
            // again.
            GetDocument().ReloadConnections();
            LoadComments(GetDocument());
            HighlightComments();
        }

        private void SaveComment(int x, int y, string callout, int index)
        {
            CommentCollection commentsCollection = (CommentCollection)GetDocument()["comments"];
            ArtifactStub newComment = commentsCollection.AddNewChild();
            newComment["f_doc_fram_sas_meta_lock"] = callout;
            // The caller's value is stored as f_datasource; ApplyCommenting uses the value 1 to
            // choose the #FFF8DC colour.
            newComment["f_datasource"] = index;
            newComment["f_start"] = x;
            newComment["f_count"] = y - x;
            newComment["f_liste_lang"] = _OverriddenLanguage;
            newComment["UserID"] = ((MainRibbonForm)Program.GetBalanceCore().MainWindow).fa_Buri.ID;
            int countOfComment = commentsCollection.Artifacts.Count;
            Artifact lastArtifact = commentsCollection.SaveChild(newComment);
            _commentInProcess.Add(new Comment(lastArtifact));
            Logger.Info("Comment has been created");
            // The new comment is last in the list, so its index becomes its "type" value.
            ApplyCommenting(_commentInProcess.Count - 1);
        }

        private void decreaseComment(int markerIndex, int begin, int end)
        {
            // The text is blanked and saved first so the repaint of the old range clears its
            // "type", and then the text is restored on the shortened range.
            string s = Convert.ToString(_commentInProcess[markerIndex].getComment()["f_doc_fram_sas_meta_lock"]);

            _commentInProcess[markerIndex].getComment()["f_doc_fram_sas_meta_lock"] = string.Empty;
            _commentInProcess[markerIndex].getComment().SaveSync();

            ApplyCommenting(markerIndex);

            _commentInProcess[markerIndex].getComment()["f_doc_fram_sas_meta_lock"] = s;

            _commentInProcess[markerIndex].getComment()["f_start"] = begin;
            _commentInProcess[markerIndex].getComment()["f_count"] = end - begin;

            _commentInProcess[markerIndex].getComment().SaveSync();
            ApplyCommenting(markerIndex);
            // The modified flag is set only after the new range is saved and painted.
            _commentInProcess[markerIndex].SetIsModifiedTotal(true);
        }

        private void ProcessHrefComment(HtmlElement el)
        {
            string href = el.GetAttribute("href");
            if (href.Length != 0)
            {
                if (!href.StartsWith("file:///"))
                {
                    ((MainRibbonForm)Program.GetBalanceCore().MainWindow).SetStatusStringSoftly(href);
                }
                else
                {
                    _commentLink = href;

                    SearchArtifact mySA = ZalvaRa.DomainLogic.DomainModel.Artifacts.SearchArtifact.GetSAByBUri(href);

                    if (!mySA.Result.IsLoaded)
                        mySA.Result.StartLoadingSync();

                    // When the search finds nothing, the link is still remembered but the status
                    // line is left unchanged.
                    if (mySA.Result.Artifacts.Count == 0)
                        return;

                    string closeTitle = mySA.Result.Artifacts[0].GetName(Program.GetBalanceCore().ActiveLanguage);
                    // The title is cut to one character per six pixels of main-window height. A
                    // height of 600 allows 100 characters, so a 130-character title shows its
                    // first 100 plus "...".
                    int maxCharShow = ((MainRibbonForm)Program.GetBalanceCore().MainWindow).Height / 6;
                    if (closeTitle.Length > maxCharShow)
                        ((MainRibbonForm)Program.GetBalanceCore().MainWindow).SetStatusStringSoftly(closeTitle.Substring(0, maxCharShow) + "...");
                    else
                        ((MainRibbonForm)Program.GetBalanceCore().MainWindow).SetStatusStringSoftly(closeTitle);
                }
            }
        }

        private HtmlElement GetParent(HtmlElement el)
        {
            // Climbs through nested A elements to the first EM above them; any other tag gives
            // null.
            if (el.TagName == "EM")
                return el;
            else if (el.TagName == "A")
                return GetParent(el.Parent);
            else
                return null;
        }

        /// <summary>
        /// Documents of edition 12 are printed through ImagePrintingForm. Other documents first
        /// write their edition and issue titles into TempPath and then use the
        /// browser's print dialog.
        /// </summary>
        public void Print()
        {
            // The edition is reached through the document's "issue" artifact and is compared by
            // ID.
            if ((((Artifact)GetDocument()["issue"])["edition"] as Artifact).ID == 12)
            {
                using (ImagePrintingForm ipf = new ImagePrintingForm(GetDocument() as DocumentArtifact, false))
                {
                    ipf.ShowDialog(this);
                }
            }
            else
            {
                // TempPath receives "<edition name> <issue name> []" in the active language before
                // the dialog opens; FormClosed writes the earlier value back.
                SetCurrentDir(((Artifact)((Artifact)GetDocument()["issue"])["edition"]).GetName(Program.GetBalanceCore().ActiveLanguage) + ' ' + ((Artifact)GetDocument()["issue"]).GetName(Program.GetBalanceCore().ActiveLanguage) + " []");
                aWebBrowser.ShowPrintDialog();
            }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool Calculating { get { return false; } }

        public void PrintPreview()
        {
            // Same edition test as Print, but ImagePrintingForm gets true and the browser's
            // preview dialog is used.
            if ((((Artifact)GetDocument()["issue"])["edition"] as Artifact).ID == 12)
            {
                using (ImagePrintingForm ipf = new ImagePrintingForm(GetDocument() as DocumentArtifact, true))
                {
                    ipf.ShowDialog(this);
                }
            }
            else
            {
                SetCurrentDir(((Artifact)((Artifact)GetDocument()["issue"])["edition"]).GetName(Program.GetBalanceCore().ActiveLanguage) + ' ' + ((Artifact)GetDocument()["issue"]).GetName(Program.GetBalanceCore().ActiveLanguage) + " []");
                aWebBrowser.ShowPrintPreviewDialog();
            }
        }

        public void PageSetup()
        {
            // Page setup does nothing for edition ID 12, because those documents print through
            // ImagePrintingForm.
            if ((((Artifact)GetDocument()["issue"])["edition"] as Artifact).ID == 12)
            {
                return;
            }
            else
            {
                aWebBrowser.ShowPageSetupDialog();
            }
        }

        private void LoadText()
        {            
            try
            {
                // A missing subkey or value throws here, and the catch then creates the subkey
                // with default values and an empty TempPath.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Mozilla\Mozilla Firefox\AuroraTimes", true);
                _preTempPath = key.GetValue("TempPath").ToString();
                key.Close();
            }
            catch
            {
                // Writes the default values, so the next read finds the subkey and its TempPath
                // value.
                Registry.CurrentUser.CreateSubKey(@"Software\Mozilla\Mozilla Firefox\AuroraTimes");
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Mozilla\Mozilla Firefox\AuroraTimes", true);
                key.SetValue("TempPath", string.Empty);
                key.SetValue("content-files", string.Empty);
                key.SetValue("size", "false");
                key.SetValue("rounded_corners", "false");
                key.SetValue("pages", "false");
                key.SetValue("date", "false");
                _preTempPath = string.Empty;
                key.Close();
            }
        }

        private void SetCurrentDir(string dir)
        { 
            try 
            {
                // Sets TempPath and clears content-files; any registry failure is ignored.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Mozilla\Mozilla Firefox\AuroraTimes", true);
                key.SetValue("TempPath", dir);
                key.SetValue("content-files", string.Empty);
                key.Close();
            }
            catch
            {
            }
        }

        private void ChildForm_Deactivate(object sender, EventArgs e)
        {
            // Leaving the form cancels a scroll restore that CheckScroll has not applied yet.
            mustScroll = false;
        }

        private void fd_WebBrowserContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Taken before the menu is shown, because leaving the link clears _commentLink.
            _requestedNavigate = _commentLink;

            bool enabled = !string.IsNullOrEmpty(_commentLink);
            
            // Each item gets its own label: print, open in this frame (NavigateLink false), open in a new tab (true).
            printToolStripMenuItem.Text = StringLocalizer.Instance.GetString("LabelPrint", Program.GetBalanceCore().ActiveLanguage);
            localizedToNewTabToolStripMenuItem.Text = StringLocalizer.Instance.GetString("LabelOpenFrame", Program.GetBalanceCore().ActiveLanguage);
            localizedToolStripMenuItem1.Text = StringLocalizer.Instance.GetString("LabelOpenInNewTab", Program.GetBalanceCore().ActiveLanguage);
            
            // Both open-link items appear only when a file link was under the mouse.
            localizedToNewTabToolStripMenuItem.Visible = enabled;
            localizedToolStripMenuItem1.Visible = enabled;
        }
        #region Print-related functions

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Trial subscribers get the limitation dialog instead of printing.
            if (SecurityKey.TrialSubscription)
            {
                ((MainRibbonForm)Program.GetBalanceCore().MainWindow).TrialSubscriptionLimitationShowDialog();
            }
            else
                Print();
        }

        #endregion

        #region Comment-navigation context-menu functions

        private void localizedToNewTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a remembered link the click does nothing.
            if (string.IsNullOrEmpty(_requestedNavigate))
                return;

            _articleViewAdapter.NavigateLink(_requestedNavigate, false);
        }

        private void localizedToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_requestedNavigate))
                return;

            _articleViewAdapter.NavigateLink(_requestedNavigate, true);
        }

        #endregion

        protected override void Dispose(bool componentDispose)
        {
            // The base form disposes the controls; the container releases the context menu.
            if (componentDispose && components != null)
            {
                components.Dispose();
            }
            base.Dispose(componentDispose);
        }

        /// <summary>
        /// The browser's own context menu is turned off so the custom menu is used, and script
        /// errors start suppressed. Key and DocumentCompleted handlers are hooked here, while the
        /// navigation handlers wait for Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChildForm));
            this.aWebBrowser = new System.Windows.Forms.WebBrowser();
            this.fd_WebBrowserContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.localizedToNewTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.localizedToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.MDIinfoPanel = new ZalvaRa.UI.Controls.InfoPanelControl();
            this.fd_WebBrowserContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // aWebBrowser
            // 
            this.aWebBrowser.AccessibleDescription = null;
            this.aWebBrowser.AccessibleName = null;
            resources.ApplyResources(this.aWebBrowser, "aWebBrowser");
            this.aWebBrowser.ContextMenuStrip = this.fd_WebBrowserContextMenu;
            this.aWebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.aWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.aWebBrowser.Name = "aWebBrowser";
            this.aWebBrowser.ScriptErrorsSuppressed = true;
            this.aWebBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ControlPreviewKeyDown);
            this.aWebBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this._ChildFormWeb_DocumentCompleted);
            // 
            // fd_WebBrowserContextMenu
            // 
            this.fd_WebBrowserContextMenu.AccessibleDescription = null;
            this.fd_WebBrowserContextMenu.AccessibleName = null;
            resources.ApplyResources(this.fd_WebBrowserContextMenu, "fd_WebBrowserContextMenu");
            this.fd_WebBrowserContextMenu.BackgroundImage = null;
            this.fd_WebBrowserContextMenu.Font = null;
            this.fd_WebBrowserContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printToolStripMenuItem,
            this.localizedToNewTabToolStripMenuItem,
            this.localizedToolStripMenuItem1});
            this.fd_WebBrowserContextMenu.Name = "fd_WebBrowserContextMenu";
            this.fd_WebBrowserContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.fd_WebBrowserContextMenu_Opening);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.AccessibleDescription = null;
            this.printToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.BackgroundImage = null;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // localizedToNewTabToolStripMenuItem
            // 
            this.localizedToNewTabToolStripMenuItem.AccessibleDescription = null;
            this.localizedToNewTabToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.localizedToNewTabToolStripMenuItem, "localizedToNewTabToolStripMenuItem");
            this.localizedToNewTabToolStripMenuItem.BackgroundImage = null;
            this.localizedToNewTabToolStripMenuItem.Name = "localizedToNewTabToolStripMenuItem";
            this.localizedToNewTabToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.localizedToNewTabToolStripMenuItem.Click += new System.EventHandler(this.localizedToNewTabToolStripMenuItem_Click);
            // 
            // localizedToolStripMenuItem1
            // 
            this.localizedToolStripMenuItem1.AccessibleDescription = null;
            this.localizedToolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.localizedToolStripMenuItem1, "localizedToolStripMenuItem1");
            this.localizedToolStripMenuItem1.BackgroundImage = null;
            this.localizedToolStripMenuItem1.Name = "localizedToolStripMenuItem1";
            this.localizedToolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.localizedToolStripMenuItem1.Click += new System.EventHandler(this.localizedToolStripMenuItem1_Click);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // MDIinfoPanel
            // 
            this.MDIinfoPanel.AccessibleDescription = null;
            this.MDIinfoPanel.AccessibleName = null;
            resources.ApplyResources(this.MDIinfoPanel, "MDIinfoPanel");
            this.MDIinfoPanel.BackgroundImage = null;
            this.MDIinfoPanel.Font = null;
            this.MDIinfoPanel.Name = "MDIinfoPanel";
            // 
            // ChildForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aWebBrowser);
            this.Controls.Add(this.MDIinfoPanel);
            this.Icon = null;
            this.Name = "ChildForm";
            this.Deactivate += new System.EventHandler(this.ChildForm_Deactivate);
            this.Load += new System.EventHandler(this.ChildForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ChildForm_FormClosed);
            this.fd_WebBrowserContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds one comment artifact together with the deleted and modified flags that the cutting
        /// and saving code sets; it does not save by itself.
        /// </summary>
        public class Comment
        {
            private Artifact _comment;
            private bool _isModified = false;
            private bool _isDeleted = false;

            public Comment(Artifact comment)
            {
                _comment = comment;
            }

            public Artifact getComment()
            {
                return _comment;
            }

            public void setComment(Artifact comment)
            {
                _comment = comment;
            }

            public bool IsModified()
            {
                return _isModified;
            }

            public void SetIsModifiedTotal(bool x)
            {
                _isModified = x;
            }

            public bool GetIsDeleted()
            {
                return _isDeleted;
            }

            public void SetIsDeleted(bool x)
            {
                _isDeleted = x;
            }

            internal void MarkAsDeleted()
            {
                _isDeleted = true;
            }

            internal void MarkAsModified()
            {
                _isModified = true;
            }
        }

        /// <summary>
        /// Holds one marker artifact with a flag that remove sets and removeMarks acts on.
        /// </summary>
        public class HTMLMarker
        {
            private Artifact _marker;
            private bool _isModified = false;

            public HTMLMarker(Artifact marker)
            {
                _marker = marker;
            }

            public Artifact getMarker()
            {
                return _marker;
            }

            public void setMarker(Artifact marker)
            {
                _marker = marker;
            }

            public bool GetIsModified()
            {
                return _isModified;
            }

            public void SetIsModifiedTotal(bool x)
            {
                _isModified = x;
            }
        }
    }
}

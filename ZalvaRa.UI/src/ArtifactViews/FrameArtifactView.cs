/*
 * Shows one document in a child form: a link is resolved through a SearchArtifact, its first hit
 * becomes the active artifact, and when that DocumentArtifact reaches this view its file is
 * written to a fresh temporary folder and loaded into the form by local URI. _State and _SetState
 * choose what the form shows: a loading text, the document, a failure text or nothing. Core
 * callbacks drive the flow: first ResultReady for the pending search, then ArtifactLoaded or
 * ContentChanged for the document. Navigation data is kept in fields between NavigateLink and
 * those callbacks.
 */
using System;
using System.Text;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Forms;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.ArtifactViews
{
    partial class FrameArtifactView : IArtifactView
    {
        ChildForm mForm;

        /// <summary>
        /// Shared by all instances and only incremented, so each view gets a distinct Name:
        /// FrameArtifactView0, FrameArtifactView1 and so on.
        /// </summary>
        static int mViewsCount = 0;
        string _name;
        /// <summary>
        /// Registration precedes NavigateLink, which calls OnArtifactUpdated at once when the
        /// search result is already loaded. Without a URI the search result page is opened.
        /// </summary>
        public FrameArtifactView(ChildForm form)
        {
            mForm = form;
            _name = "FrameArtifactView" + mViewsCount++;
            Program.GetBalanceCore().RegisterView(this);
            NavigateLink("balance://search/result.aspx", false);
        }
        public FrameArtifactView(ChildForm form,string uri)
        {
            mForm = form;
            _name = "FrameArtifactView" + mViewsCount++;
            Program.GetBalanceCore().RegisterView(this);
            NavigateLink(uri, false);
        }

        private eStates _GetState()
        {
            return _State;
        }
        /// <summary>
        /// There is no equality check, so setting DisplayDocument again re-renders the document,
        /// which ContentChanged updates rely on.
        /// </summary>
        private void _SetState(eStates value)
        {
            eStates old = _State;
            _State = value;
            _SetState(_State, old);
        }
        Artifact _artif;
        public Artifact artif
        {
            get { return _artif; }
            set { _artif = value; }
        }
        private void _SetState(eStates newState, eStates oldState)
        {
            if (newState == eStates.DisplayDocument)
            {
                DisplayArtifact(this.artif);
            }
            else if (newState == eStates.DisplayLoading)
            {
                DisplayLoading(this.artif);
            }
            else if (newState == eStates.DisplayLoadingFailed)
            {
                DisplayLoadingFailed(artif);
            }
            else if (newState == eStates.Unloaded)
            {
                mForm.SetContent(string.Empty);
            }
        }

        public void DisplayArtifact(Artifact artifact)
        {
            ZalvaRa.UI.Forms.MainRibbonForm mainWin = (ZalvaRa.UI.Forms.MainRibbonForm)Program.GetBalanceCore().MainWindow;
            Artifact concreteRef = (Artifact)artifact["issue"];
            Artifact concrete = (Artifact)concreteRef["edition"];
            // убрали выбор языка
            mainWin.docLangGroup.Visible = concrete.ID != (int)BalanceEditions.Docs_for_Consult && concrete.ID != (int)BalanceEditions.Blanki;
            // The language group follows this document's edition, but the tab image follows the
            // main window's current edition: 1 for overridden language "en", 2 otherwise, and -1
            // for Blanki and Docs_for_Consult.
            if (mainWin.GetCurrentEditionKeeper().EdName != BalanceEditions.Blanki && mainWin.GetCurrentEditionKeeper().EdName!= BalanceEditions.Docs_for_Consult)
            {
                mainWin.MDISetImageByChild(mForm, mForm.GetOverriddenLanguage() == "en" ? 1 : 2);
            }
            else
            {
                mainWin.MDISetImageByChild(mForm, -1);
            }


            FileArtifact video = (FileArtifact)artifact["file"];
            if (!video.Initialized)
                video.LoadSync(/* async = */ true);
            // A randomly named subfolder per display keeps saves apart; SaveToDisk returns the
            // written file's path, which replaces path.
            string path = System.IO.Path.Combine(ZalvaRa.DomainLogic.FileUtility.FileUtility.BalanceTemporaryFolder, System.IO.Path.GetRandomFileName());
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            path = video.SaveToDisk(path, mForm.GetOverriddenLanguage(), true);
            mForm.SetContentByLocalUri(path);
           
            // Scrolls only when NavigateLink parsed a numeric #fragment and this artifact is the
            // search's first hit; resetting i_comm to -1 keeps later redraws from scrolling again.
            if (SA != null && i_comm != -1 && SA.Result.IsLoaded && SA.Result.Artifacts.Count > 0 && SA.Result.Artifacts[0] == artifact)
            {
                mForm.ScrollToPosition(i_comm);
                i_comm = -1;
            }
            // "en" selects titleukr and other languages select titlerus. Titles over 43 characters
            // become 40 plus "...": a 50-character title gives 43 characters, while one of exactly
            // 43 stays whole.
            string text = (string)artifact[mForm.GetOverriddenLanguage() == "en" ? "titleukr" : "titlerus"];
            if (text.Length > 43)
                ((System.Windows.Forms.Form)mForm).Text = text.Substring(0, 40) + "...";
            else
                ((System.Windows.Forms.Form)mForm).Text = text;

            // Uses the artif field, the same object _SetState passed in; OnActiveArtifactChanged
            // sets it only to DocumentArtifacts, which this cast assumes.
            mForm.OnDocumentDisplayed((DocumentArtifact)artif);

            mForm.LoadComments(artif);

            mForm.EnableErrorReporting(true);

        }

        public void DisplayLoading(Artifact a)
        {
            string text = StringLocalizer.Instance.GetString("WelcomePageText", Program.GetBalanceCore().ActiveLanguage);
            ((System.Windows.Forms.Form)mForm).Text = text;
            mForm.SetContent(text);
            mForm.EnableErrorReporting(false);
        }

        public void DisplayLoadingFailed(Artifact a)
        {
            string text = StringLocalizer.Instance.GetString("LoadingFailedText", Program.GetBalanceCore().ActiveLanguage);
            ((System.Windows.Forms.Form)mForm).Text = text;
            mForm.SetContent(text);
        }
        public string Name
        {
            get { return _name; }
        }

        public void Initialize()
        {
                             
        }

        public void Shutdown()
        {
            

        }
        /// <summary>
        /// получить документ, показываемый при ошибке
        /// </summary>
        /// <returns></returns>
        private Artifact GetArtifForErr()
        {
            // Created and loaded synchronously on the first call only; later calls reuse SA_ERR.
            if (SA_ERR == null)
            {
                SA_ERR = SearchArtifact.GetSAByBUri(ERROR_ARTIF);
                SA_ERR.Result.StartLoadingSync();
            }
            return SA_ERR.Result.Artifacts.Count > 0 ? SA_ERR.Result.Artifacts[0] : null;
        }

        SearchArtifact SA_ERR = null;
        /// <summary>
        /// BUri документа, показываемого при ошибке; в базе такого документа нет (id 0 не находится),
        /// поэтому GetArtifForErr возвращает null.
        /// </summary>
        static readonly string ERROR_ARTIF = DocumentArtifact.CreateBUri(0);
        public void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind kind)
        {
            if (artifact == SA && kind == ArtifactUpdateKind.ResultReady)
            {
                // With newWindow set, the hit opens in a new child form with the original link,
                // and the early return leaves this view untouched. Otherwise the hit is activated
                // with this view as initiator, which OnActiveArtifactChanged accepts even when
                // this form is not active.
                if (SA.Result.IsLoaded && SA.Result.Artifacts.Count > 0)
                {
                    // От нового окна требуется открыть именно найденый документ 
                    if (flag_new_window)
                    {
                        (Program.GetBalanceCore().MainWindow as MainRibbonForm).CreateChildForm(SA.Result.Artifacts[0], fn_new_window, true);
                        return;
                    }
                    Program.GetBalanceCore().ActiveArtifact_Set(SA.Result.Artifacts[0], this);
                }
                else
                    if (GetArtifForErr() != null)
                        Program.GetBalanceCore().ActiveArtifact_Set(GetArtifForErr(), this);
                // Both branches then clear the form through Unloaded.
                _SetState(eStates.Unloaded);
            }
            else if (this.artif == artifact)
            {
                // repaint document if content was changed or document initialized
                if (kind == ArtifactUpdateKind.ContentChanged ||
                    kind == ArtifactUpdateKind.ArtifactLoaded)
                    _SetState(eStates.DisplayDocument);

                // artifact loading (e.g. content) was failed
                if (kind == ArtifactUpdateKind.ArtifactLoadingFailed)
                    _SetState(eStates.DisplayLoadingFailed);
            }

        }

        /// <summary>
        /// Перехватываем уведомления от менеджера. Только, если 
        /// активно это окно
        /// </summary>
        public void OnActiveArtifactChanged(Artifact newArtifact, Artifact oldArtifact, IArtifactView initiator)
        {
            // Notifications from other views are dropped unless this form is showing: a top-level
            // form must be visible, and an MDI child must be its parent's active child.
            if ((mForm.MdiParent == null && mForm.Visible == false ||
                    mForm.MdiParent != null && mForm.MdiParent.ActiveMdiChild != mForm) && initiator != this)
                return;

            if (newArtifact is ZalvaRa.DomainLogic.DomainModel.Artifacts.DocumentArtifact)
            {
                this.artif = newArtifact;
                if (newArtifact is DocumentArtifact)
                {
                    FileArtifact docFile = (FileArtifact)newArtifact["file"];
                    // An initialized file is shown at once by passing through DisplayLoading and a
                    // simulated ArtifactLoaded; otherwise the loading text stays until
                    // OnArtifactUpdated reports the document.
                    if (docFile.Initialized)
                    {
                        // artifact was already initialized - we can display it
                        _SetState(eStates.DisplayLoading);
                        OnArtifactUpdated(newArtifact, ArtifactUpdateKind.ArtifactLoaded);
                    }
                    else
                    {
                        // loading lazy-loaded file data
                        docFile.Load(/* asynch = */ true);
                        _SetState(eStates.DisplayLoading);
                    }
                }
            }
        }
        /// <summary>
        /// Replaying activation with this view as initiator redraws the document in the new
        /// language even if the form is inactive; with no document nothing happens.
        /// </summary>
        public void OnCurentCultureChanged(string newLanguage, string oldLanguage)
        {
            mForm._OverriddenLanguage = newLanguage;
            OnActiveArtifactChanged(this.artif, this.artif, this);
        }

        SearchArtifact SA = null;
        bool flag_new_window = false;
        int i_comm = -1;
        string fn_new_window = String.Empty;

        /// <summary>
        /// A link ending in page.aspx#25 sets i_comm to 25. A non-numeric fragment gives -1, and so
        /// does a link with no '#' (LastIndexOf gives -1, so the whole link is parsed). Links
        /// without .aspx leave i_comm unchanged.
        /// </summary>
        public void NavigateLink(string fn, bool newWindow)
        {
            flag_new_window = newWindow;
            // The pending fields are set before loading, since the ResultReady callback reads
            // them.
            SA = SearchArtifact.GetSAByBUri(fn);
            fn_new_window = fn;
            if (fn.Contains(".aspx") && fn.LastIndexOf('#')< fn.Length)
            {
                string tmp = fn.Substring(fn.LastIndexOf('#') + 1);
                bool IsNumber = Int32.TryParse(tmp, out i_comm);
                i_comm = IsNumber ? i_comm : -1;
            }
            // Если нужно, то сначала запускаем поиск
            if (!SA.Result.IsLoaded)
                SA.Result.StartLoading();
            else
                OnArtifactUpdated(SA, ArtifactUpdateKind.ResultReady);
        }

        public void UnregisterView()
        {
            Program.GetBalanceCore().UnregisterView(this);
        }

        #region Private constants

        private enum eStates
        {
            DisplayLoading,
            DisplayDocument,
            DisplayLoadingFailed,
            Unloaded
        };

        #endregion

        #region Private variables

        private eStates _State = eStates.Unloaded;

        #endregion

    }
}

/*
 * Connects the content form to the core. The view registers itself in the constructor, keeps the
 * last edition, issue or topic that was made active, and starts loading that artifact's children.
 * It fills the form once the children are already loaded or when a DocumentsLoaded update arrives.
 * Editions fill the form by years from their Issues, while issues and topics fill it from their
 * Documents. Updates for artifacts other than LastArt are ignored unless the artifact is an
 * edition.
 */
using System;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.UI.Forms;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.UI.ArtifactViews
{
    public class ContentArtifactView : IArtifactView
    {
        ContentViewForm _form;
        string _name;
        private Artifact _lastArt;

        public ContentArtifactView(ContentViewForm form)
        {
            _form = form;
            _name = "Content";

            Program.GetBalanceCore().RegisterView(this);
        }


        #region IArtifactView Members

        public Artifact LastArt
        {
            get { return _lastArt; }
            set { _lastArt = value; }
        }
        /// <summary>
        /// When true, an issue's DocumentsLoaded update shows the edition's issues for the form's
        /// date; DisplayLoading clears it before it starts loading a non-topic artifact.
        /// </summary>
        public bool showsMonth = false;

        public void DisplayDocument(Artifact artif)
        {
            _form.MainWindow.CreateChildForm(artif);
        }
        /// <summary>
        /// Same as DisplayDocument, but asks the main window for a new tab.
        /// </summary>
        public void DisplayDocumentNewTab(Artifact artif)
        {
            _form.MainWindow.CreateChildForm(artif,true);
          
        }
      

        /// <summary>
        /// Called after documents are loaded; when showsMonth is set, an issue update redraws the form's
        /// edition issues for the form's date instead of the issue's own documents.
        /// </summary>
        public void DisplayArtifact(Artifact artif)
        {
            if (artif is IssueArtifact)
            {
                if (showsMonth)
                {
                    if (_form._mainArtifact is EditionArtifact)
                        _form.SetContentForDocuments((ArtifactCollection)_form._mainArtifact["Issues"], _form.DateTime);
                }
                else 
                {
                    _form.SetContentForDocuments((ArtifactCollection)artif["Documents"]);
                }
                
            }

            if (artif is EditionArtifact)
            {
                _form.SetContentForYears((ArtifactCollection)artif["Issues"]);
            }

            if (artif is TopicArtifact)
            {
                _form.SetContentForDocuments((ArtifactCollection)artif["Documents"]);
            }

        }

        /// <summary>
        /// Shows content at once when it is already loaded; otherwise starts loading and leaves the
        /// drawing to OnArtifactUpdated.
        /// </summary>
        public void DisplayLoading(Artifact artif)
        {
          
            if (artif is TopicArtifact)
            {
                // Topics are checked through their Documents collection rather than GetChildren,
                // and return without touching showsMonth.
                if (!((ArtifactCollection)artif["Documents"]).IsLoaded)
                    ((ArtifactCollection)artif["Documents"]).StartLoading();
                else _form.SetContentForDocuments((ArtifactCollection)artif["Documents"]);
                    
                return;
            }


            
            // This check uses GetChildren, while the drawing below reads Issues or Documents.
            if (artif.GetChildren().IsLoaded)
            {
                   
                    if (artif is IssueArtifact)
                    {
                        _form.SetContentForDocuments((ArtifactCollection)artif["Documents"]);
                    }

                    if (artif is EditionArtifact)
                    {
                        _form.SetContentForYears((ArtifactCollection)artif["Issues"]);
                    }

                    return;

            }
            // Clearing showsMonth here makes the coming DocumentsLoaded update show the issue's own
            // documents.
            showsMonth = false;
            
            artif.GetChildren().StartLoading();

        }

        public void DisplayLoadingFailed(Artifact artif)
        {
            
        }


        public string Name
        {
            get { return _name; }
        }

        public void Initialize()
        {
          
        }

        public void OnCurentCultureChanged(string newLang, string oldLang)
        {
            // The title only switches between two texts; any language other than "ru" gets
            // "Content".
            _form.Text = Program.GetBalanceCore().ActiveLanguage == "ru" ? "Document" : "Content";
            _form.OnCultureChanged();
        }

        public void Shutdown()
        {
           
        }

        /// <summary>
        /// Editions pass even when they are not LastArt; any other artifact must be LastArt,
        /// compared by reference. Both update kinds are tested, so one call handles either.
        /// </summary>
        public void OnArtifactUpdated(ZalvaRa.DomainLogic.DomainModel.Artifact updatedArt, ArtifactUpdateKind updateKind)
        {
            if (!(updatedArt is EditionArtifact))
                if (updatedArt != LastArt)
                    return;
            if (updateKind == ArtifactUpdateKind.DocumentsLoaded)
                    DisplayArtifact(updatedArt);

            if (updateKind == ArtifactUpdateKind.LoadingError)
                    DisplayLoadingFailed(updatedArt);
        }

        /// <summary>
        /// Other artifact kinds leave LastArt and the form unchanged. Topics start loading in the
        /// else branch; issues and editions start loading in the checks below.
        /// </summary>
        public void OnActiveArtifactChanged(ZalvaRa.DomainLogic.DomainModel.Artifact art, 
            ZalvaRa.DomainLogic.DomainModel.Artifact prevArt, ZalvaRa.DomainLogic.Interfaces.IArtifactView callerView)
        {
            // A topic becomes LastArt too, so its documents-loaded notice is not dropped.
            if (art is EditionArtifact || art is IssueArtifact)
                LastArt = art;
            else if (art is TopicArtifact)
            {
                LastArt = art;
                DisplayLoading(art);

            }
            
            if (art is IssueArtifact)
            {
                DisplayLoading(art);
                return;
            }

            if (art is EditionArtifact)
            {
                DisplayLoading(art);
                return;
            }

           
        }

        /// <summary>
        /// Shutdown does nothing, so this is the only member here that removes the view from the
        /// core.
        /// </summary>
        public void UnregisterView()
        {
            Program.GetBalanceCore().UnregisterView(this);
        }


        #endregion
    }
}

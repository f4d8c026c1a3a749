using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.ArtifactViews;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.UI.Controls;
using ZalvaRa.Options;
using System.Text.RegularExpressions;
using System.IO;

namespace ZalvaRa.UI.Forms
{
    public class DocumentEditor : DevExpress.XtraEditors.XtraForm
    {
        private ZalvaRa.UI.ArtifactViews.InfoPanelArtifactView infoPanelView;

        #region Control declarations

        private SplitContainerControl containerMain;
        private XtraTabControl tabMain;
        private XtraTabPage pageRUS;
        private XtraTabPage pageUKR;
        private PopupContainerControl popupContainerClassification;
        private PickIssueControl pickIssue;
        private XtraTabPage pageIssue;
        private XtraTabPage pageRubric;
        private GridControl gcMain;
        private GridView gridView1;
        private GridColumn columnTypeName;
        private GridColumn columnName;
        private GridColumn columnValue;
        private RepositoryItemDateEdit repoItemDateEdit;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private RepositoryItemPopupContainerEdit repositoryItemIssue;
        private RepositoryItemPopupContainerEdit repositoryItemRubric;
        private PopupContainerControl popupContainerRubric;
        private PickRubricControl pickRubric;
        private XtraTabPage pageType;
        private PopupContainerControl popupContainerType;
        private PickTypeControl pickType;
        private RepositoryItemPopupContainerEdit repositoryItemType;
        private XtraTabPage pageTopics;
        private PopupContainerControl popupContainerTopics;
        private PickTopicControl pickTopic;
        private RepositoryItemPopupContainerEdit repositoryItemTopics;
        private XtraTabPage pageAttachment;
        private PopupContainerControl popupContainerAttachment;
        private PickAttachementControl pickAttachement;
        private RepositoryItemPopupContainerEdit repositoryItemAttachments;
        private HTMLEditorControl htmlDescriptionRUS;
        private HTMLEditorControl htmlDescriptionUKR;
        private XtraTabPage pageRefDocs;
        private PopupContainerControl popupContainerRefDocs;
        private LinkDisplayerControl displayerRefDocs;
        private RepositoryItemPopupContainerEdit repositoryItemRefDocs;
        private XtraTabPage pageDependendDocs;
        private PopupContainerControl popupContainerDepDocs;
        private DocumentSelectorControl displayerDepDocs;
        private RepositoryItemPopupContainerEdit repositoryItemDepDocs;
        private ZalvaRa.UI.Controls.InfoPanelControl infoPanel;
        private RepositoryItemTextEdit repositoryItemTitle;

        #endregion Control declarations

        public DocumentEditor(DocumentArtifact da)
        {
            isLoaded = da == null;
            changed = false;
            DocumentArtifact = da ?? CreateNew();

            InitializeComponent();

            MainWindow = Program.GetBalanceCore().MainWindow as MainRibbonForm;
            CreateGrid();

            Text = Program.GetBalanceCore().ActiveLanguage == "ru" ? "Редактор документов" : "Редактор документiв";
            htmlDescriptionRUS.statusStringChangedEvent += new HTMLEditorControl.StatusStringChangedEventHandler(htmlDescriptionRUS_StatusStringChanged);
            htmlDescriptionUKR.statusStringChangedEvent += new HTMLEditorControl.StatusStringChangedEventHandler(htmlDescriptionUKR_StatusStringChanged);
            pageUKR.PageVisible = !DocHasEditType();
            if (DocHasEditType())
                pageRUS.Text = "Объекты документа";
        }

        private bool isLoaded { get; set; }

        private bool changed { get; set; }

        public DocumentArtifact DocumentArtifact { get; set; }

        public EditionArtifact Edition { get { return (EditionArtifact)((Artifact)DocumentArtifact["Issue"])["Edition"]; } }

        private MainRibbonForm MainWindow { get; set; }

        #region Control Methods

        private HTMLEditorControl ActiveEditor
        {
            get
            {
                return tabMain.SelectedTabPageIndex == 0 ? htmlDescriptionRUS : htmlDescriptionUKR;
            }
            set
            {
                tabMain.SelectedTabPageIndex = value.Equals(htmlDescriptionRUS) ? 0 : 1;
            }
        }

        #endregion

        #region Artifact Methods

        bool DocHasEditType()
        {
            return Edition.ID == 11 || Edition.ID == 12;
        }

        bool DocHasParentDocument()
        {
            return entries[11].FieldValue != null;
        }

        DocumentArtifact CreateNew()
        {
            SearchArtifact sa = SearchArtifact.GetSAByBUri("balance://edition/" + CommonOptions.ActiveEdition);
            sa.Result.StartLoadingSync();
            Artifact ea = sa.Result.Artifacts[0];

            ArtifactCollection issues = (ArtifactCollection)ea["Issues"];
            if (!issues.IsLoaded) issues.StartLoadingSync();

            ArtifactCollection classifications = (ArtifactCollection)ea["rubrics"];
            if (!classifications.IsLoaded) classifications.StartLoadingSync();

            Artifact issue;

            if (issues.Artifacts.Count == 0)
            {
                if (!SearchArtifact.GetAllIssues.Result.IsLoaded) SearchArtifact.GetAllIssues.Result.StartLoadingSync();
                DateTime dtdefault = DateTime.MinValue;
                SearchArtifact.GetAllIssues.Result.Artifacts.ForEach(delegate(Artifact x) { if (Convert.ToDateTime(x["dDate"]) > dtdefault) { dtdefault = Convert.ToDateTime(x["dDate"]); } });
                issue = SearchArtifact.GetAllIssues.Result.Artifacts.Find(delegate(Artifact x) { return Convert.ToDateTime(x["dDate"]) == dtdefault; });
            }
            else
            {
                DateTime dtdefault = DateTime.MinValue;
                issues.Artifacts.ForEach(delegate(Artifact x) { if (Convert.ToDateTime(x["dDate"]) > dtdefault) { dtdefault = Convert.ToDateTime(x["dDate"]); } });
                issue = issues.Artifacts.Find(delegate(Artifact x) { return Convert.ToDateTime(x["dDate"]) == dtdefault; });
            }

            Artifact classification;
            if (classifications.Artifacts.Count == 0)
            {
                if (!SearchArtifact.GetAllRubrics.Result.IsLoaded) SearchArtifact.GetAllRubrics.Result.StartLoadingSync();
                int i = SearchArtifact.GetAllRubrics.Result.Artifacts.FindIndex(delegate(Artifact x) { return x["NameRus"].ToString() == "Фрагмент газеты"; });
                classification = SearchArtifact.GetAllRubrics.Result.Artifacts[i != -1 ? i : SearchArtifact.GetAllRubrics.Result.Artifacts.Count - 1];
            }
            else
            {
                var i = classifications.Artifacts.FindIndex(delegate(Artifact x) { return x["NameRus"].ToString() == "Фрагмент газеты"; });
                classification = classifications.Artifacts[i != -1 ? i : classifications.Artifacts.Count - 1];
            }

            if (!SearchArtifact.GetAllTypes.Result.IsLoaded) SearchArtifact.GetAllTypes.Result.StartLoadingSync();

            Artifact type = SearchArtifact.GetAllTypes.Result.Artifacts.Find(delegate(Artifact x) { return x.ID == 9; });

            ArtifactCollection typeColl = (ArtifactCollection)issue["documents"];
            if (!typeColl.IsLoaded) typeColl.StartLoadingSync();

            ArtifactStub doc = typeColl.AddNewChild();

            doc["TitleRus"] = string.Empty;
            doc["TitleUkr"] = string.Empty;
            doc["FileID"] = 0;
            doc["ModifyDate"] = DateTime.Now;
            doc["TypeID"] = type.ID;
            doc["AuthorizeDate"] = string.Empty;
            doc["Keywords"] = string.Empty;
            doc["RubricID"] = classification.ID;
            doc["Redaction"] = -1;
            doc["State"] = 2;

            DocumentArtifact da = (DocumentArtifact)typeColl.SaveChild(doc);

            FileArtifact f = FileArtifact.CreateNewEmptyFile(da);
            da["FileID"] = f.ID;

            da.ReloadConnections();

            return da;
        }


        #endregion

        #region Grid Methods

        private FieldEntry[] entries;

        /// <summary>
        /// Creates grid of field entries for the DocumentArtifact the current editor displays.
        /// </summary>
        private void CreateGrid()
        {
            ((ArtifactCollection)DocumentArtifact["Topics"]).StartLoadingSync();
            List<TopicArtifact> topics = new List<TopicArtifact>();
            foreach (Artifact ta in ((ArtifactCollection)DocumentArtifact["Topics"]).Artifacts)
            {
                topics.Add((TopicArtifact)ta);
            }

            ArtifactCollection refcol = (ArtifactCollection)DocumentArtifact["oldversions"];
            if (!refcol.IsLoaded) refcol.StartLoadingSync();

            entries = new FieldEntry[12];

            entries[0] = new FieldEntry();
            entries[0].FieldName = "Классификация";
            entries[0].FieldCaption = "Выпуск";
            entries[0].FieldValue = new ArtifactWrap((Artifact)DocumentArtifact["Issue"]);

            entries[1] = new FieldEntry();
            entries[1].FieldName = "Классификация";
            entries[1].FieldCaption = "Рубрика";
            entries[1].FieldValue = new ArtifactWrap((Artifact)DocumentArtifact["rubric"]);

            entries[2] = new FieldEntry();
            entries[2].FieldName = "Классификация";
            entries[2].FieldCaption = "Тип";
            entries[2].FieldValue = new ArtifactWrap((Artifact)DocumentArtifact["type"]);

            entries[3] = new FieldEntry();
            entries[3].FieldName = "Классификация";
            entries[3].FieldCaption = "Темы";
            entries[3].FieldValue = new ArtifactCollectionWrap<TopicArtifact>(topics);

            entries[4] = new FieldEntry();
            entries[4].FieldName = "Свойства";
            entries[4].FieldCaption = "Заголовок";
            entries[4].FieldValue = DocumentArtifact["TitleRus"];

            entries[5] = new FieldEntry();
            entries[5].FieldName = "Свойства";
            entries[5].FieldCaption = "Краткое содержимое";
            entries[5].FieldValue = DocumentArtifact["TitleUkr"];

            entries[6] = new FieldEntry();
            entries[6].FieldName = "Свойства";
            entries[6].FieldCaption = "CreationDate";
            entries[6].FieldValue = DocumentArtifact["dDateAccept"];

            entries[7] = new FieldEntry();
            entries[7].FieldName = "Свойства";
            entries[7].FieldCaption = "Yandex Keywords";
            entries[7].FieldValue = DocumentArtifact["Keywords"];

            entries[8] = new FieldEntry();
            entries[8].FieldName = "Свойства";
            entries[8].FieldCaption = "Google Keywords";
            entries[8].FieldValue = DocumentArtifact["AuthorizeDate"];

            entries[9] = new FieldEntry();
            entries[9].FieldName = "Связи";
            entries[9].FieldCaption = "Плавающий документ";
            entries[9].FieldValue = "...";

            entries[10] = new FieldEntry();
            entries[10].FieldName = "Связи";
            entries[10].FieldCaption = "Редактура";
            entries[10].FieldValue = "...";

            entries[11] = new FieldEntry();
            entries[11].FieldName = "Связи";
            entries[11].FieldCaption = "Объекты документа";
            entries[11].FieldValue = refcol.Artifacts.Count == 0 ? null : new ArtifactCollectionWrap<Artifact>(new List<Artifact>(refcol.Artifacts));

            InitializePickDependendDocuments();

            gcMain.DataSource = entries;
            gridView1.ExpandAllGroups();

            pickAttachement.Attachments = (List<AttachmentArtifact>)null;
            pickAttachement.Files = (List<string>)null;
            pickAttachement.ExcludedAttachments = (List<AttachmentArtifact>)null;
        }

        private void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (!e.Column.Equals(columnValue)) return;

            switch (e.RowHandle)
            {
                case 0: e.RepositoryItem = repositoryItemIssue; break;
                case 1: e.RepositoryItem = repositoryItemRubric; break;
                case 2: e.RepositoryItem = repositoryItemType; break;
                case 3: e.RepositoryItem = repositoryItemTopics; break;
                case 4:
                case 5:
                    e.RepositoryItem = repositoryItemTitle;
                    repositoryItemTitle.ReadOnly = DocHasParentDocument();
                    break;
                case 6: e.RepositoryItem = repoItemDateEdit; break;
                case 9: e.RepositoryItem = repositoryItemAttachments; break;
                case 10: e.RepositoryItem = repositoryItemRefDocs; break;
                case 11: e.RepositoryItem = repositoryItemDepDocs; break;
                default: e.RepositoryItem = repositoryItemTextEdit1; break;
            }
        }

        #region Grid SetValue After Show Pickup

        private void repositoryItemIssue_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            if (pickIssue.SelectedIssues == null || pickIssue.SelectedIssues.Count == 0) e.Value = null;
            else
                e.Value = new ArtifactWrap(pickIssue.SelectedIssues[0]);

            entries[0].FieldValue = e.Value;
        }

        private void repositoryItemIssue_Popup(object sender, EventArgs e)
        {
            ArtifactCollection issues = (ArtifactCollection)Edition["Issues"];
            if (!issues.IsLoaded) issues.StartLoadingSync();

            List<IssueArtifact> allIssues = new List<IssueArtifact>();

            foreach (Artifact a in issues.Artifacts)
            {
                allIssues.Add((IssueArtifact)a);
            }

            List<IssueArtifact> selectedIssues = new List<IssueArtifact>();

            if (entries[0].FieldValue != null)
                selectedIssues.Add((IssueArtifact)((ArtifactWrap)entries[0].FieldValue).Artif);

            pickIssue.Issues = allIssues;
            pickIssue.SelectedIssues = selectedIssues;
            pickIssue.Initialize();
            pickIssue.ExpandSelectedIssues();
        }

        private void repositoryItemRubric_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            if (pickRubric.SlaveList == null || pickRubric.SlaveList.Count == 0) e.Value = null;
            else
                e.Value = new ArtifactWrap(pickRubric.SlaveList[0]);
            entries[1].FieldValue = e.Value;
        }

        private void repositoryItemRubric_Popup(object sender, EventArgs e)
        {
            ArtifactCollection classifications = (ArtifactCollection)Edition["rubrics"];
            if (!classifications.IsLoaded) classifications.StartLoadingSync();

            List<RubricArtifact> allRubrics = new List<RubricArtifact>();

            foreach (Artifact a in classifications.Artifacts)
            {
                allRubrics.Add((RubricArtifact)a);
            }

            List<RubricArtifact> selectedRubrics = new List<RubricArtifact>();
            if (entries[1].FieldValue != null)
                selectedRubrics.Add((RubricArtifact)((ArtifactWrap)entries[1].FieldValue).Artif);

            pickRubric.MasterList = allRubrics;
            pickRubric.SlaveList = selectedRubrics;
            pickRubric.Initialize();
            pickRubric.ExpandSelected();
        }

        private void repositoryItemType_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            if (pickType.ChosenTypeArtifactList == null || pickType.ChosenTypeArtifactList.Count == 0) e.Value = null;
            else
                e.Value = new ArtifactWrap(pickType.ChosenTypeArtifactList[0]);
            entries[2].FieldValue = e.Value;
        }

        private void repositoryItemType_Popup(object sender, EventArgs e)
        {
            if (!SearchArtifact.GetAllTypes.Result.IsLoaded) SearchArtifact.GetAllTypes.Result.StartLoadingSync();

            List<TypeArtifact> allTypes = new List<TypeArtifact>();

            foreach (Artifact a in SearchArtifact.GetAllTypes.Result.Artifacts)
            {
                allTypes.Add((TypeArtifact)a);
            }

            List<TypeArtifact> selectedTypes = new List<TypeArtifact>();
            if (entries[2].FieldValue != null)
                selectedTypes.Add((TypeArtifact)((ArtifactWrap)entries[2].FieldValue).Artif);


            pickType.PickedTypeArtifactList = allTypes;
            pickType.ChosenTypeArtifactList = selectedTypes;
            pickType.Initialize();
            pickType.ExpandSelected();
        }

        private void repositoryItemTopics_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            if (pickTopic.InitialSelectedList == null || pickTopic.InitialSelectedList.Count == 0) e.Value = new ArtifactCollectionWrap<TopicArtifact>(new List<TopicArtifact>());
            else e.Value = new ArtifactCollectionWrap<TopicArtifact>(pickTopic.InitialSelectedList);
            entries[3].FieldValue = e.Value;
        }

        private void repositoryItemTopics_Popup(object sender, EventArgs e)
        {
            if (!SearchArtifact.GetAllTopics.Result.IsLoaded) SearchArtifact.GetAllTopics.Result.StartLoadingSync();

            List<TopicArtifact> allTopics = new List<TopicArtifact>();

            foreach (Artifact a in SearchArtifact.GetAllTopics.Result.Artifacts)
            {
                if (((Artifact)((Artifact)a["supertopic"])["Edition"]).Equals(Edition))
                    allTopics.Add((TopicArtifact)a);
            }

            List<TopicArtifact> selectedTopics = new List<TopicArtifact>();
            if (entries[3].FieldValue != null)
                selectedTopics.AddRange(((ArtifactCollectionWrap<TopicArtifact>)entries[3].FieldValue).Artifacts);

            pickTopic.InitialList = allTopics;
            pickTopic.InitialSelectedList = selectedTopics;
            pickTopic.Initialize(Edition);
            pickTopic.ExpandSelected();
        }
        
        private void repositoryItemAttachments_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // Does nothing
        }

        private void repositoryItemAttachments_Popup(object sender, EventArgs e)
        {
            if (pickAttachement.Attachments == null)
            {
                pickAttachement.Attachments = new List<AttachmentArtifact>();
                ArtifactCollection attachments = (ArtifactCollection)DocumentArtifact["Attachments"];
                if (!attachments.IsLoaded) attachments.StartLoadingSync();
                foreach (Artifact a in attachments.Artifacts)
                {
                    pickAttachement.Attachments.Add((AttachmentArtifact)a);
                }
            }
            pickAttachement.Initialize();
        }

        #endregion

        private void SetGridValues()
        {
            Artifact oldIssue = (Artifact)DocumentArtifact["Issue"];
            Artifact newIssue = ((ArtifactWrap)entries[0].FieldValue).Artif;
            DocumentEditor_dpSelectedPickedArtifactHandler(oldIssue, newIssue);

            Artifact oldRubric = (Artifact)DocumentArtifact["Rubric"];
            Artifact newRubric = ((ArtifactWrap)entries[1].FieldValue).Artif;
            DocumentEditor_dpSelectedPickedArtifactHandler(oldRubric, newRubric);

            ArtifactCollection coll = (ArtifactCollection)DocumentArtifact["Topics"];
            if (!coll.IsLoaded) coll.StartLoadingSync();
            List<Artifact> cur1 = coll.Artifacts ?? new List<Artifact>();
            List<Artifact> cur2 = new List<Artifact>();
            foreach (TopicArtifact t in ((ArtifactCollectionWrap<TopicArtifact>)entries[3].FieldValue).Artifacts)
                cur2.Add(t);
            for (int i = 0; i < cur1.Count; ) if (!cur2.Contains(cur1[i])) coll.DisconnectChild(cur1[i]); else { cur2.Remove(cur1[i]); ++i; }
            foreach (Artifact t in cur2) coll.AddExistingChild(t);


            ArtifactCollection refColl = (ArtifactCollection)DocumentArtifact["oldversions"];
            if (!refColl.IsLoaded) refColl.StartLoadingSync();
            for (int i = 0; i < refColl.Artifacts.Count; )
                refColl.DisconnectChild(refColl.Artifacts[i]);
            if (entries[11].FieldValue != null && entries[11].FieldValue is ArtifactCollectionWrap<Artifact>)
                foreach (Artifact t in ((ArtifactCollectionWrap<Artifact>)entries[11].FieldValue).Artifacts)
                {
                    refColl.AddExistingChild(t);
                    ((ArtifactCollection)t["oldversions"]).Invalidate();
                }

           

            ArtifactCollection colA = (ArtifactCollection)DocumentArtifact["Attachments"];
            if (!colA.IsLoaded) colA.StartLoadingSync();

            if (pickAttachement.ExcludedAttachments != null)
            {
                foreach (AttachmentArtifact at in pickAttachement.ExcludedAttachments)
                {
                    FileArtifact f = (FileArtifact)at["File"];
                    f.Delete();
                    colA.DeleteChild(at);
                }
            }
            if (pickAttachement.Files != null)
            {
                foreach (string at in pickAttachement.Files)
                {
                    if (!File.Exists(at)) 
                    { 
                        continue; 
                    }
                    else
                    {

                        ArtifactStub attstub = colA.AddNewChild();
                        FileArtifact f = CreateAttachmentFile(at, attstub);
                        attstub["FileID"] = f.ID;
                        attstub["NameRus"] = attstub["NameUkr"] = Path.GetFileName(at);
                        colA.SaveChild(attstub);
                    }
                }
            }

            pickAttachement.Files = (List<string>)null;
            pickAttachement.ExcludedAttachments = (List<AttachmentArtifact>)null;
            pickAttachement.Attachments = (List<AttachmentArtifact>)null;

            DocumentArtifact["TypeID"] = ((ArtifactWrap)entries[2].FieldValue).Artif.ID;
            DocumentArtifact["TitleRus"] = entries[4].FieldValue.ToString();
            DocumentArtifact["TitleUkr"] = entries[5].FieldValue.ToString();
            DocumentArtifact["ModifyDate"] = DateTime.Now;
            DocumentArtifact["Keywords"] = entries[7].FieldValue == null ? null : entries[7].FieldValue.ToString();
            DocumentArtifact["dDateAccept"] = entries[6].FieldValue == null ? null : entries[6].FieldValue;
            DocumentArtifact["AuthorizeDate"] = entries[8].FieldValue == null ? null : entries[8].FieldValue.ToString();
            DocumentArtifact.SaveSync();
            DocumentArtifact.ReloadConnections();
        }

        private void WriteHTML()
        {
            htmlDescriptionRUS.SetEncoding();
            htmlDescriptionUKR.SetEncoding();

            HTMLEditorControl htmlMain = htmlDescriptionRUS;
            HTMLEditorControl htmlOther = DocHasEditType() ? htmlDescriptionRUS : htmlDescriptionUKR;
            FileArtifact f = (FileArtifact)DocumentArtifact["File"];
            f.LoadSync(true);
            List<string> images = htmlMain.GetImages();
            f.SetImages(images.ToArray(), "RUS");
            List<string> images1 = htmlOther.GetImages();
            f.SetImages(images1.ToArray(), "UKR");

            File.WriteAllText(htmlMain.GetEditingFile(), htmlMain.GetBodyHtml());
            File.WriteAllText(htmlOther.GetEditingFile(), htmlOther.GetBodyHtml());


            

            f.SetText(htmlMain.GetBodyHtml(), FileArtifact.BuildIndex(htmlMain.GetBodyText()), "RUS");
            f.SetText(htmlOther.GetBodyHtml(), FileArtifact.BuildIndex(htmlOther.GetBodyText()), "UKR");
            f.SaveAndCompress();

            List<Artifact> newChildren =  GetReferences(htmlMain.GetBodyHtml(), htmlOther.GetBodyHtml());

            ArtifactCollection refColl = (ArtifactCollection)DocumentArtifact["outbound"];
            if (!refColl.IsLoaded) refColl.StartLoadingSync();

            for (int i = 0; i < refColl.Artifacts.Count; )
                if (!newChildren.Contains(refColl.Artifacts[i]))
                    refColl.DisconnectChild(refColl.Artifacts[i]);
                else
                    i++;

            foreach (Artifact ch in newChildren)
                if (!refColl.Artifacts.Contains(ch))
                    refColl.AddExistingChild(ch);

            
            BeginInvoke(new InvokedMethod(InitializePickDependendDocuments));
            BeginInvoke(new InvokedMethod(RefreshRelatedInfoById));
        }

        private void RefreshRelatedInfoById()
        {
            infoPanelView.OnDocumentDisplayed(DocumentArtifact);
            infoPanel.Enabled = true;
        }

        private List<Artifact> GetReferences(string html1, string html2)
        {
            List<int> data1 = GetReferencesFromHTML(html1);
            List<int> data2 = GetReferencesFromHTML(html2);
            foreach (int i in data2)
            {
                int temp = i;
                if (!data1.Contains(temp)) data1.Add(temp);
            }
            List<Artifact> result = new List<Artifact>();
            foreach (int i in data1)
            {
                int ii = i;

                SearchArtifact by = SearchArtifact.GetSAByBUri("balance://document/" + ii);
                by.Result.StartLoadingSync();

                result.AddRange(by.Result.Artifacts);
            }

            return result;
        }

        private static List<int> GetReferencesFromHTML(string html)
        {
            List<int> temp = new List<int>();
            MatchCollection match = Regex.Matches(html, "HREF\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);

            foreach (Match m in match)
            {
                foreach (Group g in m.Groups)
                {
                    string str = g.Value;
                    if (!str.StartsWith("balance://document/")) { continue; }
                    str = str.Substring("balance://document/".Length);
                    int sl = str.LastIndexOf("#TARGET");
                    if (sl != -1)
                        str = str.Substring(0, sl);
                    int j = System.Int32.Parse(str);
                    if (!temp.Contains(j))
                        temp.Add(j);
                }
            }

            return temp;
        }

        private void RemoveDocument(Artifact doc)
        {
            ArtifactCollection coll = (ArtifactCollection)doc["documents"];
            if (!coll.IsLoaded) coll.StartLoadingSync();
            coll.DisconnectChild(DocumentArtifact);
        }

        #endregion

        #region Controls events handlers

        /// <summary>
        /// Handles save button click
        /// </summary>
        private void SaveClickHandler()
        {
            if (!IsForeground()) return; // if current document window isn't foreground, we ignore the event
            ActiveEditor.Focus();
            BeginInvoke(new InvokedMethod(DoSave));
        }

        private void DoSave()
        {
            if (!ValidateEntries() || !ValidateExtra()) return; // validate user-entered data

            if (!ChangeExternalEditorsState(htmlDescriptionRUS)) return; // take over changes of the external editor
            if (!ChangeExternalEditorsState(htmlDescriptionUKR)) return; // take over changes of the external editor
            SetGridValues();
            WriteHTML();
            changed = isLoaded;
        }

        void DocumentEditor_dpSelectedPickedArtifactHandler(Artifact oldparent, Artifact newparent)
        {
            if (!oldparent.Equals(newparent))
            {
                ArtifactCollection oldc = (ArtifactCollection)oldparent["documents"];
                ArtifactCollection newc = (ArtifactCollection)newparent["documents"];
                if (!oldc.IsLoaded) oldc.StartLoadingSync();
                if (!newc.IsLoaded) newc.StartLoadingSync();

                oldc.DisconnectChild(DocumentArtifact);
                newc.AddExistingChild(DocumentArtifact);
            }
        }
  
        private FileArtifact CreateAttachmentFile(string fileName, Artifact parent)
        {
            FileArtifact filem = FileArtifact.CreateNewEmptyFile(parent);
            filem.LoadSync(true);

            byte[] bM = File.ReadAllBytes(fileName);
            filem.SetBytes(bM, string.Empty, "RUS");
            filem.SetBytes(bM, string.Empty, "UKR");
            filem.SaveAndCompress();

            return filem;
        }

        private void htmlDescriptionRUS_StatusStringChanged(object sender, string str)
        {
            ChangeStatusString(str);
        }

        private void htmlDescriptionUKR_StatusStringChanged(object sender, string str)
        {
            ChangeStatusString(str);
        }

        /// <summary>
        /// Takes over the data changed in the external editor.
        /// </summary>
        /// <returns>false if the user cancelled</returns>
        private bool ChangeExternalEditorsState(HTMLEditorControl editor)
        {
            HTMLEditorControl.ExternalEditorState state;
            while (true)
            {
                state = editor.TestExternalEditorState();
                if (state == HTMLEditorControl.ExternalEditorState.FailedToLaunch)
                {
                    string text = StringLocalizer.Instance.GetString("Не удалось получить данные из внешнего редактора", Program.GetBalanceCore().ActiveLanguage);
                    string caption = StringLocalizer.Instance.GetString("Вопрос", Program.GetBalanceCore().ActiveLanguage);
                    if (XtraMessageBox.Show(text, caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        return false;
                }
                else
                {
                    if (state != HTMLEditorControl.ExternalEditorState.DataWasChanged)
                        state = editor.TestExternalEditorState();
                    if (state == HTMLEditorControl.ExternalEditorState.DataWasChanged)
                        editor.UpdateWithExternalEditor();
                    break;
                }
            }
            return true;
        }

        #endregion

        #region Form handlers

        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void DocumentEditor_Load(object sender, EventArgs e)
        {
            htmlDescriptionRUS.isChanged = true;
            htmlDescriptionUKR.isChanged = true;
            WriteAttachments();

            infoPanelView = new ZalvaRa.UI.ArtifactViews.InfoPanelArtifactView(this.infoPanel);
            
            BeginInvoke(new InvokedMethod(RefreshRelatedInfoById));
        }

        /// <summary>
        /// Ensures we don't leave 'dead' instances on toolbar or menubar.
        /// </summary>
        private void DocumentEditor_Closed(object sender, FormClosingEventArgs e)
        {

            if (!ChangeExternalEditorsState(htmlDescriptionRUS) || !ChangeExternalEditorsState(htmlDescriptionUKR))
            {
                e.Cancel = true;
                return;
            }

            if (isLoaded && !changed) // newly created document was never saved: delete it
            {
                ArtifactCollection co = (ArtifactCollection)((Artifact)DocumentArtifact["Issue"])["documents"];
                co.DeleteChild(DocumentArtifact);
            }           

            UnsetHandlers();

            infoPanelView.UnregisterView();
        }
        #endregion

        #region Init / Cancel Pick Dependend Docs
        private void InitializePickDependendDocuments()
        {
            ArtifactCollection refs = (ArtifactCollection)DocumentArtifact["outbound"];
            ArtifactCollection refedby = (ArtifactCollection)DocumentArtifact["inbound"];
            if (!refs.IsLoaded) refs.StartLoadingSync();
            if (!refedby.IsLoaded) refedby.StartLoadingSync();
            displayerRefDocs.Outbounds.Clear();
            displayerRefDocs.Inbounds.Clear();
            foreach (Artifact a in refs.Artifacts)
                displayerRefDocs.Outbounds.Add(new ArtifactWrap(a));
            foreach (Artifact a in refedby.Artifacts)
                displayerRefDocs.Inbounds.Add(new ArtifactWrap(a));
        }

        private void repositoryItemDepDocs_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            if (displayerDepDocs.SelectedDocuments.Count > 0)
            {
                ArtifactCollectionWrap<Artifact> at = new ArtifactCollectionWrap<Artifact>
                    (new List<Artifact>(displayerDepDocs.SelectedDocuments));
                e.Value = at;
                at.Artifacts[0] = GetOldestVersion(at.Artifacts[0]);
                Artifact a = at.Artifacts[0];
                entries[4].FieldValue = a.GetName("ru");
                entries[5].FieldValue = a.GetName("UKR");
                ArtifactCollection topics = (ArtifactCollection)a["Topics"];
                if (!topics.IsLoaded) topics.StartLoadingSync();
                List<TopicArtifact> ats = new List<TopicArtifact>();
                foreach(Artifact x in topics.Artifacts)
                    ats.Add((TopicArtifact)x);
                entries[3].FieldValue = new ArtifactCollectionWrap<TopicArtifact>(ats);
                ((BaseView)gridView1).RefreshData();
            }
            else
                e.Value = null;
            entries[11].FieldValue = e.Value;
            displayerDepDocs.Shutdown();
        }

        private Artifact GetOldestVersion(Artifact document)
        {
            ArtifactCollection olderVersions = (ArtifactCollection)document["oldversions"];
            if (!olderVersions.IsLoaded) olderVersions.StartLoadingSync();
            return olderVersions.Artifacts.Count == 0 ? document : GetOldestVersion(olderVersions.Artifacts[0]);
        }

        private void repositoryItemDepDocs_Popup(object sender, EventArgs e)
        {
            displayerDepDocs.SelectedDocuments.Clear();
            displayerDepDocs.DocumentLimit = 1;
            if(entries[11].FieldValue != null)
                displayerDepDocs.SelectedDocuments = new List<Artifact>(((ArtifactCollectionWrap<Artifact>)entries[11].FieldValue).Artifacts);
            displayerDepDocs.Init();
        }
        #endregion
        #region InitWriteAttachments

        private void WriteAttachments()
        {
            FileArtifact f = (FileArtifact)DocumentArtifact["File"];
            f.LoadSync(true);

            htmlDescriptionRUS.SetCurrentFile(f.SaveToDisk(htmlDescriptionRUS.HtmlFolder, "RUS", true));
            htmlDescriptionUKR.SetCurrentFile(f.SaveToDisk(htmlDescriptionUKR.HtmlFolder, "UKR", true));

            MainWindow.SaveClick += new MainRibbonForm.EditNoParameter(SaveClickHandler);
            MainWindow.boldClick += new MainRibbonForm.EditNoParameter(DoBold);
            MainWindow.italicClick += new MainRibbonForm.EditNoParameter(DoItalic);
            MainWindow.underlineClick += new MainRibbonForm.EditNoParameter(DoUnderline);
            MainWindow.JLeftClick += new MainRibbonForm.EditNoParameter(DoLeftJustified);
            MainWindow.JCenterClick += new MainRibbonForm.EditNoParameter(DoCenterJustified);
            MainWindow.JRightClick += new MainRibbonForm.EditNoParameter(DoRightJustified);
            MainWindow.JWidthClick += new MainRibbonForm.EditNoParameter(DoFullJustified);
            MainWindow.DeleteClick += new MainRibbonForm.EditNoParameter(HandleDeleteClick);
            MainWindow.cbFontEdit.EditValueChanged += new EventHandler(FontChange);
            MainWindow.OpenInDreamweaverClick += new MainRibbonForm.EditNoParameter(RunDreamweaver);
            MainWindow.repoFontSize.Leave += new EventHandler(SizeChange);
            MainWindow.btnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnImport_ItemClick);
            MainWindow.OnHyperInsert += new MainRibbonForm.HyperInsertedDeleg(PrepareToInsert);
            MainWindow.btnOpenInWord.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(repoItemOpenInWord_ItemClick);
            MainWindow.btnOpenInFP.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(repoItemOpenInFP_ItemClick);
            MainWindow.btnRemoveHyperLink.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(repoItemRemoveHyperLink_ItemClick);
            MainWindow.btnInsertImage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(repoItemInsertImage_ItemClick);

            MainWindow.OnFontColorChange += new MainRibbonForm.OnFontChangeDeleg(FontColorChange);
            MainWindow.OnMarker += new MainRibbonForm.EditorMarkerDeelg(MarkerChange);
        }

        private void UnsetHandlers()
        {
            MainWindow.SaveClick -= new MainRibbonForm.EditNoParameter(SaveClickHandler);
            MainWindow.boldClick -= new MainRibbonForm.EditNoParameter(DoBold);
            MainWindow.italicClick -= new MainRibbonForm.EditNoParameter(DoItalic);
            MainWindow.underlineClick -= new MainRibbonForm.EditNoParameter(DoUnderline);
            MainWindow.JLeftClick -= new MainRibbonForm.EditNoParameter(DoLeftJustified);
            MainWindow.JCenterClick -= new MainRibbonForm.EditNoParameter(DoCenterJustified);
            MainWindow.JRightClick -= new MainRibbonForm.EditNoParameter(DoRightJustified);
            MainWindow.JWidthClick -= new MainRibbonForm.EditNoParameter(DoFullJustified);
            MainWindow.DeleteClick -= new MainRibbonForm.EditNoParameter(HandleDeleteClick);
            MainWindow.cbFontEdit.EditValueChanged -= new EventHandler(FontChange);
            MainWindow.OpenInDreamweaverClick -= new MainRibbonForm.EditNoParameter(RunDreamweaver);
            MainWindow.btnOpenInWord.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler(repoItemOpenInWord_ItemClick);
            MainWindow.repoFontSize.Leave -= new EventHandler(SizeChange);
            MainWindow.btnImport.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler(btnImport_ItemClick);
            MainWindow.OnHyperInsert -= new MainRibbonForm.HyperInsertedDeleg(PrepareToInsert);
            MainWindow.btnOpenInFP.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler(repoItemOpenInFP_ItemClick);
            MainWindow.btnRemoveHyperLink.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler(repoItemRemoveHyperLink_ItemClick);
            MainWindow.btnInsertImage.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler(repoItemInsertImage_ItemClick);

            MainWindow.OnFontColorChange -= new MainRibbonForm.OnFontChangeDeleg(FontColorChange);
            MainWindow.OnMarker -= new MainRibbonForm.EditorMarkerDeelg(MarkerChange);
        }

        private void FontColorChange(string newsize)
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.FontColor(newsize);
        }

        private void MarkerChange(string color)
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.TextMarker(color);
        }

        private void DoFullJustified()
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.JustifyFull();
        }

        private void DoRightJustified()
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.JustifyRight();
        }

        private void DoCenterJustified()
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.JustifyCenter();
        }

        private void DoLeftJustified()
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.JustifyLeft();
        }

        private void DoUnderline()
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.ToggleUnderline();
        }

        private void DoItalic()
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.ToggleItalic();
        }

        private void DoBold()
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.ToggleBold();
        }

        private void FontChange(object sender, EventArgs e)
        {
            if (!IsForeground()) return;
            string newFont = MainWindow.cbFontEdit.EditValue.ToString();
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.FontChange(newFont);
        }

        private void RunDreamweaver()
        {
            this.RunExternalEditor("Dreamweaver");
        }

        private void repoItemOpenInFP_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.RunExternalEditor("FrontPage");
        }

        private void repoItemOpenInWord_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.RunExternalEditor("Word");
        }

        private void SizeChange(object sender, EventArgs e)
        {
            if (!IsForeground()) return;
            int newSize = 0;
            switch (MainWindow.cbFontSize.EditValue.ToString())
            {
                case "Очень маленький": newSize = 1; break;
                case "Маленький": newSize = 2; break;
                case "Обычный": newSize = 3; break;
                case "Средний": newSize = 4; break;
                case "Большой": newSize = 5; break;
                case "Очень большой": newSize = 6; break;
                case "Громадный": newSize = 7; break;
                default: throw new Exception();
            }
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.FontSize(newSize);
        }

        private void repoItemInsertImage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.InsertImage();
        }

        private void repoItemRemoveHyperLink_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!IsForeground()) return;
            ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.RemoveHyperLink();
        }

        private bool PrepareToInsert(object o)
        {
            if (!IsForeground()) return false;

            if (o is DocumentArtifact)
            {
                return ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.AddHyperLink(((DocumentArtifact)o).BUri);
            }
            if (o is LinkToAnchor)
            {
                string address = ((Artifact)((LinkToAnchor)o).document).BUri;
                string additional = "#TARGET";
                {
                    int t = ((LinkToAnchor)o).position;
                    address = address + additional + t.ToString();
                }
                return ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.AddHyperLink(address);
            }

            return false;
        }

        private void btnImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!IsForeground()) return;
            OpenFileDialog of = new OpenFileDialog();
            of.Filter = @"только файлы HTML | *.html;*.htm";

            if (of.ShowDialog() == DialogResult.OK)
            {
                ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.OpenHTMLPage(of.FileName);
            }
        }

        private void RunExternalEditor(string editor)
        {
            if (!IsForeground()) return;
            HTMLEditorControl.ExternalEditorState state1 = htmlDescriptionRUS.TestExternalEditorState();
            HTMLEditorControl.ExternalEditorState state2 = htmlDescriptionUKR.TestExternalEditorState();
            if (state1 == HTMLEditorControl.ExternalEditorState.FailedToLaunch || state2 == HTMLEditorControl.ExternalEditorState.FailedToLaunch)
            {
                XtraMessageBox.Show(StringLocalizer.Instance.GetString("Нужно выбрать настройки подмены внешних редакторов в конфигураторе", Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString("Вопрос", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (state1 == HTMLEditorControl.ExternalEditorState.DataWasChanged)
                {
                    htmlDescriptionRUS.UpdateWithExternalEditor();
                }
                else
                    if (state2 == HTMLEditorControl.ExternalEditorState.DataWasChanged)
                    {
                        htmlDescriptionUKR.UpdateWithExternalEditor();
                    }

                DialogResult dr = XtraMessageBox.Show(StringLocalizer.Instance.GetString
                    ("Перезагрузить документ при следующем открытии во внутреннем редакторе?",
                    Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString("Вопрос", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dr == DialogResult.No) return;

                WriteHTML();

                ((DocumentEditor)MainWindow.ActiveMdiChild).ActiveEditor.OpenInExternalEditor(editor);
            }
        }

        private bool IsForeground()
        {
            if (this.Equals(MainWindow.ActiveMdiChild))
            {
                return true;
            }
            else return false;
        }

        private void ChangeStatusString(string str)
        {
            if (!IsForeground()) return;
            int maxLength = ((Form)(Program.GetBalanceCore().MainWindow as MainRibbonForm)).Height / 6;

            if (str.Length > maxLength)
                ((Program.GetBalanceCore().MainWindow as MainRibbonForm).GetStatusBarStaticItem() as DevExpress.XtraBars.BarItem).Caption = str.Substring(0, maxLength) + "...";
            else
                ((Program.GetBalanceCore().MainWindow as MainRibbonForm).GetStatusBarStaticItem() as DevExpress.XtraBars.BarItem).Caption = str;
        }
        #endregion

        private void ShowError(string error)
        {
            XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(error
                , Program.GetBalanceCore().ActiveLanguage), StringLocalizer.Instance.GetString
                ("Ошибка", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <returns>Are the entered values valid?</returns>
        private bool ValidateEntries()
        {
            if (entries[0].FieldValue == null || entries[1].FieldValue == null || entries[2].FieldValue == null)
            {
                ShowError("Необходимо задать рубрику, выпуск и тип документа");
                return false;
            }
            if (string.IsNullOrEmpty(entries[4].FieldValue as string) || string.IsNullOrEmpty(entries[5].FieldValue as string))
            {
                ShowError("Необходимо задать заголовки на обоих языках");
                return false;
            }
            Artifact issue = (Artifact)((ArtifactWrap)entries[0].FieldValue).Artif["Edition"];
            if (issue.ID == 15) return true;

            if (!((Artifact)((ArtifactWrap)entries[1].FieldValue).Artif["Edition"]).Equals(issue))
            {
                ShowError("Выпуск рубрики и выпуск, выбранный для документа, не совпадают");
                return false;
            }

            foreach (TopicArtifact curTopic in ((ArtifactCollectionWrap<TopicArtifact>)entries[3].FieldValue).Artifacts)
            {
                if (!((Artifact)((Artifact)curTopic["supertopic"])["Edition"]).Equals(issue))
                {
                    ShowError("Выпуск рубрики и выпуск, выбранный для документа, не совпадают");
                    return false;
                }
            }

            return true;
        }

        bool ValidateExtra()
        {
            return true;
        }

        /// <summary>
        /// Handles delete button click
        /// </summary>
        private void HandleDeleteClick()
        {
            if (!IsForeground()) return;

            if (XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("Документ будет удален. Продолжить?",
                Program.GetBalanceCore().ActiveLanguage), StringLocalizer.Instance.GetString("Вопрос",
                Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                changed = isLoaded;

                DocumentArtifact["State"] = 1;
                DocumentArtifact["ModifyDate"] = DateTime.Now;
                DocumentArtifact.Save();

                FileArtifact f = (FileArtifact)DocumentArtifact["File"];
                f.LoadSync(true);
                f.SetImages(new string[] {}, "RUS");
                f.SetImages(new string[] { }, "UKR");
                string s1, s2;
                s1 = @"<html><body bgcolor=""#FFFFF""></body></html>";
                s2 = @"<html><body bgcolor=""#FFFFF""></body></html>";
                File.WriteAllText(htmlDescriptionRUS.GetEditingFile(), s1);
                File.WriteAllText(htmlDescriptionUKR.GetEditingFile(), s2);
                f.SetText(s1, string.Empty, "RUS");
                f.SetText(s2, string.Empty, "UKR");
                f.SaveAndCompress();

                Close();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentEditor));
            this.containerMain = new SplitContainerControl();
            this.gcMain = new GridControl();
            this.gridView1 = new GridView();
            this.columnTypeName = new GridColumn();
            this.columnName = new GridColumn();
            this.columnValue = new GridColumn();
            this.repoItemDateEdit = new RepositoryItemDateEdit();
            this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            this.repositoryItemIssue = new RepositoryItemPopupContainerEdit();
            this.popupContainerClassification = new PopupContainerControl();
            this.pickIssue = new PickIssueControl();
            this.repositoryItemRubric = new RepositoryItemPopupContainerEdit();
            this.popupContainerRubric = new PopupContainerControl();
            this.pickRubric = new PickRubricControl();
            this.repositoryItemType = new RepositoryItemPopupContainerEdit();
            this.popupContainerType = new PopupContainerControl();
            this.pickType = new PickTypeControl();
            this.repositoryItemTopics = new RepositoryItemPopupContainerEdit();
            this.popupContainerTopics = new PopupContainerControl();
            this.pickTopic = new PickTopicControl();
            this.repositoryItemAttachments = new RepositoryItemPopupContainerEdit();
            this.popupContainerAttachment = new PopupContainerControl();
            this.pickAttachement = new PickAttachementControl();
            this.repositoryItemRefDocs = new RepositoryItemPopupContainerEdit();
            this.popupContainerRefDocs = new PopupContainerControl();
            this.displayerRefDocs = new LinkDisplayerControl();
            this.repositoryItemDepDocs = new RepositoryItemPopupContainerEdit();
            this.popupContainerDepDocs = new PopupContainerControl();
            this.displayerDepDocs = new DocumentSelectorControl();
            this.infoPanel = new ZalvaRa.UI.Controls.InfoPanelControl();
            this.tabMain = new XtraTabControl();
            this.pageRUS = new XtraTabPage();
            this.htmlDescriptionRUS = new HTMLEditorControl();
            this.pageUKR = new XtraTabPage();
            this.htmlDescriptionUKR = new HTMLEditorControl();
            this.pageIssue = new XtraTabPage();
            this.pageRubric = new XtraTabPage();
            this.pageType = new XtraTabPage();
            this.pageTopics = new XtraTabPage();
            this.pageAttachment = new XtraTabPage();
            this.pageRefDocs = new XtraTabPage();
            this.pageDependendDocs = new XtraTabPage();
            this.repositoryItemTitle = new RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.containerMain)).BeginInit();
            this.containerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemDateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemDateEdit.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemIssue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerClassification)).BeginInit();
            this.popupContainerClassification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRubric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerRubric)).BeginInit();
            this.popupContainerRubric.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerType)).BeginInit();
            this.popupContainerType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTopics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerTopics)).BeginInit();
            this.popupContainerTopics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAttachments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerAttachment)).BeginInit();
            this.popupContainerAttachment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRefDocs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerRefDocs)).BeginInit();
            this.popupContainerRefDocs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDepDocs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerDepDocs)).BeginInit();
            this.popupContainerDepDocs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.pageRUS.SuspendLayout();
            this.pageUKR.SuspendLayout();
            this.pageIssue.SuspendLayout();
            this.pageRubric.SuspendLayout();
            this.pageType.SuspendLayout();
            this.pageTopics.SuspendLayout();
            this.pageAttachment.SuspendLayout();
            this.pageRefDocs.SuspendLayout();
            this.pageDependendDocs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTitle)).BeginInit();
            this.SuspendLayout();
            // 
            // containerMain
            // 
            this.containerMain.Dock = DockStyle.Fill;
            this.containerMain.Location = new Point(0, 0);
            this.containerMain.Name = "containerMain";
            this.containerMain.Panel1.Controls.Add(this.gcMain);
            this.containerMain.Panel1.Text = "Panel1";
            this.containerMain.Panel2.Controls.Add(this.infoPanel);
            this.containerMain.Panel2.Controls.Add(this.tabMain);
            this.containerMain.Panel2.Text = "Panel2";
            this.containerMain.Size = new Size(945, 509);
            this.containerMain.SplitterPosition = 274;
            this.containerMain.TabIndex = 0;
            this.containerMain.Text = "containerMain";
            // 
            // gcMain
            // 
            this.gcMain.Dock = DockStyle.Fill;
            this.gcMain.EmbeddedNavigator.Name = string.Empty;
            this.gcMain.Location = new Point(0, 0);
            this.gcMain.MainView = this.gridView1;
            this.gcMain.Name = "gcMain";
            this.gcMain.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repoItemDateEdit,
                this.repositoryItemTextEdit1,
                this.repositoryItemIssue,
                this.repositoryItemRubric,
                this.repositoryItemType,
                this.repositoryItemTopics,
                this.repositoryItemAttachments,
                this.repositoryItemRefDocs,
                this.repositoryItemDepDocs,
                this.repositoryItemTitle});
            this.gcMain.Size = new Size(270, 505);
            this.gcMain.TabIndex = 0;
            this.gcMain.ViewCollection.AddRange(new BaseView[] {
                this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new GridColumn[] {
                this.columnTypeName,
                this.columnName,
                this.columnValue});
            this.gridView1.GridControl = this.gcMain;
            this.gridView1.GroupCount = 1;
            this.gridView1.GroupFormat = "[#image]{1}";
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowColumnHeaders = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.SortInfo.AddRange(new GridColumnSortInfo[] {
                new GridColumnSortInfo(this.columnTypeName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView1.CustomRowCellEdit += new CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
            // 
            // columnTypeName
            // 
            this.columnTypeName.Caption = "Category";
            this.columnTypeName.FieldName = "FieldName";
            this.columnTypeName.Name = "columnTypeName";
            this.columnTypeName.OptionsColumn.AllowEdit = false;
            this.columnTypeName.OptionsColumn.ReadOnly = true;
            this.columnTypeName.Visible = true;
            this.columnTypeName.VisibleIndex = 2;
            // 
            // columnName
            // 
            this.columnName.Caption = "Name";
            this.columnName.FieldName = "FieldCaption";
            this.columnName.Name = "columnName";
            this.columnName.OptionsColumn.AllowEdit = false;
            this.columnName.OptionsColumn.ReadOnly = true;
            this.columnName.Visible = true;
            this.columnName.VisibleIndex = 0;
            // 
            // columnValue
            // 
            this.columnValue.Caption = "Value";
            this.columnValue.FieldName = "FieldValue";
            this.columnValue.Name = "columnValue";
            this.columnValue.Visible = true;
            this.columnValue.VisibleIndex = 1;
            // 
            // repoItemDateEdit
            // 
            this.repoItemDateEdit.AutoHeight = false;
            this.repoItemDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repoItemDateEdit.Name = "repoItemDateEdit";
            this.repoItemDateEdit.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemIssue
            // 
            this.repositoryItemIssue.AutoHeight = false;
            this.repositoryItemIssue.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemIssue.CloseOnLostFocus = false;
            this.repositoryItemIssue.CloseOnOuterMouseClick = false;
            this.repositoryItemIssue.Name = "repositoryItemIssue";
            this.repositoryItemIssue.PopupControl = this.popupContainerClassification;
            this.repositoryItemIssue.ShowPopupCloseButton = false;
            this.repositoryItemIssue.Popup += new EventHandler(this.repositoryItemIssue_Popup);
            this.repositoryItemIssue.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.repositoryItemIssue_QueryResultValue);
            // 
            // popupContainerClassification
            // 
            this.popupContainerClassification.Controls.Add(this.pickIssue);
            this.popupContainerClassification.Location = new Point(3, 3);
            this.popupContainerClassification.Name = "popupContainerClassification";
            this.popupContainerClassification.Size = new Size(645, 467);
            this.popupContainerClassification.TabIndex = 0;
            // 
            // pickIssue
            // 
            this.pickIssue.Issues = (List<IssueArtifact>)null;
            this.pickIssue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pickIssue.Location = new Point(0, 0);
            this.pickIssue.MaxCount = 1;
            this.pickIssue.Name = "pickIssue";
            this.pickIssue.SelectedIssues = (List<IssueArtifact>)null;
            this.pickIssue.Size = new Size(645, 467);
            this.pickIssue.TabIndex = 0;
            // 
            // repositoryItemRubric
            // 
            this.repositoryItemRubric.AutoHeight = false;
            this.repositoryItemRubric.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemRubric.CloseOnLostFocus = false;
            this.repositoryItemRubric.CloseOnOuterMouseClick = false;
            this.repositoryItemRubric.Name = "repositoryItemRubric";
            this.repositoryItemRubric.PopupControl = this.popupContainerRubric;
            this.repositoryItemRubric.ShowPopupCloseButton = false;
            this.repositoryItemRubric.Popup += new EventHandler(this.repositoryItemRubric_Popup);
            this.repositoryItemRubric.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.repositoryItemRubric_QueryResultValue);
            // 
            // popupContainerRubric
            // 
            this.popupContainerRubric.Controls.Add(this.pickRubric);
            this.popupContainerRubric.Location = new Point(3, 3);
            this.popupContainerRubric.Name = "popupContainerRubric";
            this.popupContainerRubric.Size = new Size(645, 467);
            this.popupContainerRubric.TabIndex = 0;
            // 
            // pickRubric
            // 
            this.pickRubric.MasterList = (List<RubricArtifact>)null;
            this.pickRubric.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pickRubric.Location = new Point(0, 0);
            this.pickRubric.MaxTransferCount = 1;
            this.pickRubric.Name = "pickRubric";
            this.pickRubric.SlaveList = (List<RubricArtifact>)null;
            this.pickRubric.Size = new Size(645, 467);
            this.pickRubric.TabIndex = 0;
            // 
            // repositoryItemType
            // 
            this.repositoryItemType.AutoHeight = false;
            this.repositoryItemType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemType.Name = "repositoryItemType";
            this.repositoryItemType.PopupControl = this.popupContainerType;
            this.repositoryItemType.ShowPopupCloseButton = false;
            this.repositoryItemType.Popup += new EventHandler(this.repositoryItemType_Popup);
            this.repositoryItemType.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.repositoryItemType_QueryResultValue);
            // 
            // popupContainerType
            // 
            this.popupContainerType.Controls.Add(this.pickType);
            this.popupContainerType.Location = new Point(3, 3);
            this.popupContainerType.Name = "popupContainerType";
            this.popupContainerType.Size = new Size(645, 467);
            this.popupContainerType.TabIndex = 0;
            // 
            // pickType
            // 
            this.pickType.PickedTypeArtifactList = (List<TypeArtifact>)null;
            this.pickType.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pickType.Location = new Point(0, 0);
            this.pickType.MaximumSelected = 1;
            this.pickType.Name = "pickType";
            this.pickType.ChosenTypeArtifactList = (List<TypeArtifact>)null;
            this.pickType.Size = new Size(645, 467);
            this.pickType.TabIndex = 0;
            // 
            // repositoryItemTopics
            // 
            this.repositoryItemTopics.AutoHeight = false;
            this.repositoryItemTopics.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemTopics.CloseOnLostFocus = false;
            this.repositoryItemTopics.CloseOnOuterMouseClick = false;
            this.repositoryItemTopics.Name = "repositoryItemTopics";
            this.repositoryItemTopics.PopupControl = this.popupContainerTopics;
            this.repositoryItemTopics.ShowPopupCloseButton = false;
            this.repositoryItemTopics.Popup += new EventHandler(this.repositoryItemTopics_Popup);
            this.repositoryItemTopics.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.repositoryItemTopics_QueryResultValue);
            // 
            // popupContainerTopics
            // 
            this.popupContainerTopics.Controls.Add(this.pickTopic);
            this.popupContainerTopics.Location = new Point(3, 3);
            this.popupContainerTopics.Name = "popupContainerTopics";
            this.popupContainerTopics.Size = new Size(645, 467);
            this.popupContainerTopics.TabIndex = 0;
            // 
            // pickTopic
            // 
            this.pickTopic.InitialList = (List<TopicArtifact>)null;
            this.pickTopic.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pickTopic.Location = new Point(0, 0);
            this.pickTopic.MaximumTopics = int.MaxValue;
            this.pickTopic.Name = "pickTopic";
            this.pickTopic.InitialSelectedList = (List<TopicArtifact>)null;
            this.pickTopic.Size = new Size(645, 467);
            this.pickTopic.TabIndex = 0;
            // 
            // repositoryItemAttachments
            // 
            this.repositoryItemAttachments.AutoHeight = false;
            this.repositoryItemAttachments.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemAttachments.Name = "repositoryItemAttachments";
            this.repositoryItemAttachments.PopupControl = this.popupContainerAttachment;
            this.repositoryItemAttachments.ShowPopupCloseButton = false;
            this.repositoryItemAttachments.Popup += new EventHandler(this.repositoryItemAttachments_Popup);
            this.repositoryItemAttachments.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.repositoryItemAttachments_QueryResultValue);
            // 
            // popupContainerAttachment
            // 
            this.popupContainerAttachment.Controls.Add(this.pickAttachement);
            this.popupContainerAttachment.Location = new Point(3, 3);
            this.popupContainerAttachment.Name = "popupContainerAttachment";
            this.popupContainerAttachment.Size = new Size(432, 210);
            this.popupContainerAttachment.TabIndex = 0;
            // 
            // pickAttachement
            // 
            this.pickAttachement.Files = (List<string>)resources.GetObject("pickAttachement.AddedAttachments");
            this.pickAttachement.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pickAttachement.ExcludedAttachments = (List<AttachmentArtifact>)resources.GetObject("pickAttachement.SelectedAttachments");
            this.pickAttachement.Attachments = (List<AttachmentArtifact>)resources.GetObject("pickAttachement.ConnectedAttachments");
            this.pickAttachement.Location = new Point(0, 0);
            this.pickAttachement.Name = "pickAttachement";
            this.pickAttachement.Size = new Size(432, 210);
            this.pickAttachement.TabIndex = 0;
            // 
            // repositoryItemRefDocs
            // 
            this.repositoryItemRefDocs.AutoHeight = false;
            this.repositoryItemRefDocs.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemRefDocs.Name = "repositoryItemRefDocs";
            this.repositoryItemRefDocs.PopupControl = this.popupContainerRefDocs;
            this.repositoryItemRefDocs.ShowPopupCloseButton = false;
            // 
            // popupContainerRefDocs
            // 
            this.popupContainerRefDocs.Controls.Add(this.displayerRefDocs);
            this.popupContainerRefDocs.Location = new Point(3, 3);
            this.popupContainerRefDocs.Name = "popupContainerRefDocs";
            this.popupContainerRefDocs.Size = new Size(645, 258);
            this.popupContainerRefDocs.TabIndex = 0;
            // 
            // displayerRefDocs
            // 
            this.displayerRefDocs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.displayerRefDocs.Location = new Point(0, 0);
            this.displayerRefDocs.Name = "displayerRefDocs";
            this.displayerRefDocs.Size = new Size(645, 258);
            this.displayerRefDocs.TabIndex = 0;
            // 
            // repositoryItemDepDocs
            // 
            this.repositoryItemDepDocs.AutoHeight = false;
            this.repositoryItemDepDocs.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDepDocs.Name = "repositoryItemDepDocs";
            this.repositoryItemDepDocs.NullText = "(нет)";
            this.repositoryItemDepDocs.PopupControl = this.popupContainerDepDocs;
            this.repositoryItemDepDocs.ShowPopupCloseButton = false;
            this.repositoryItemDepDocs.Popup += new EventHandler(this.repositoryItemDepDocs_Popup);
            this.repositoryItemDepDocs.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.repositoryItemDepDocs_QueryResultValue);
            // 
            // popupContainerDepDocs
            // 
            this.popupContainerDepDocs.Controls.Add(this.displayerDepDocs);
            this.popupContainerDepDocs.Location = new Point(3, 3);
            this.popupContainerDepDocs.Name = "popupContainerDepDocs";
            this.popupContainerDepDocs.Size = new Size(645, 393);
            this.popupContainerDepDocs.TabIndex = 0;
            // 
            // displayerDepDocs
            // 
            this.displayerDepDocs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.displayerDepDocs.Location = new Point(0, 0);
            this.displayerDepDocs.Name = "displayerDepDocs";
            this.displayerDepDocs.Size = new Size(645, 393);
            this.displayerDepDocs.TabIndex = 0;
            // 
            // infoPanel
            // 
            this.infoPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.infoPanel.Location = new Point(0, 0);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new Size(661, 18);
            this.infoPanel.TabIndex = 1;
            // 
            // tabMain
            // 
            this.tabMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabMain.Location = new Point(0, 20);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedTabPage = this.pageRUS;
            this.tabMain.Size = new Size(661, 485);
            this.tabMain.TabIndex = 0;
            this.tabMain.TabPages.AddRange(new XtraTabPage[] {
                this.pageRUS,
                this.pageUKR,
                this.pageIssue,
                this.pageRubric,
                this.pageType,
                this.pageTopics,
                this.pageAttachment,
                this.pageRefDocs,
                this.pageDependendDocs});
            // 
            // pageRUS
            // 
            this.pageRUS.Controls.Add(this.htmlDescriptionRUS);
            this.pageRUS.Name = "pageRUS";
            this.pageRUS.Size = new Size(652, 454);
            this.pageRUS.Text = "Русский текст";
            // 
            // htmlDescriptionRUS
            // 
            this.htmlDescriptionRUS.BorderStyle = BorderStyle.Fixed3D;
            this.htmlDescriptionRUS.Dock = DockStyle.Fill;
            this.htmlDescriptionRUS.HtmlFolder = resources.GetString("htmlDescriptionRUS.HtmlFolder");
            this.htmlDescriptionRUS.isChanged = true;
            this.htmlDescriptionRUS.SetCurrentFile(null);
            this.htmlDescriptionRUS.Location = new Point(0, 0);
            this.htmlDescriptionRUS.Name = "htmlDescriptionRUS";
            this.htmlDescriptionRUS.Size = new Size(652, 454);
            this.htmlDescriptionRUS.TabIndex = 0;
            // 
            // pageUKR
            // 
            this.pageUKR.Controls.Add(this.htmlDescriptionUKR);
            this.pageUKR.Name = "pageUKR";
            this.pageUKR.Size = new Size(652, 454);
            this.pageUKR.Text = "Український текст";
            // 
            // htmlDescriptionUKR
            // 
            this.htmlDescriptionUKR.BorderStyle = BorderStyle.Fixed3D;
            this.htmlDescriptionUKR.Dock = DockStyle.Fill;
            this.htmlDescriptionUKR.HtmlFolder = resources.GetString("htmlDescriptionUKR.HtmlFolder");
            this.htmlDescriptionUKR.isChanged = true;
            this.htmlDescriptionUKR.SetCurrentFile(null);
            this.htmlDescriptionUKR.Location = new Point(0, 0);
            this.htmlDescriptionUKR.Name = "htmlDescriptionUKR";
            this.htmlDescriptionUKR.Size = new Size(652, 454);
            this.htmlDescriptionUKR.TabIndex = 0;
            // 
            // pageIssue
            // 
            this.pageIssue.Controls.Add(this.popupContainerClassification);
            this.pageIssue.Name = "pageIssue";
            this.pageIssue.PageVisible = false;
            this.pageIssue.Size = new Size(652, 454);
            this.pageIssue.Text = "pageIssue";
            // 
            // pageRubric
            // 
            this.pageRubric.Controls.Add(this.popupContainerRubric);
            this.pageRubric.Name = "pageRubric";
            this.pageRubric.PageVisible = false;
            this.pageRubric.Size = new Size(652, 454);
            this.pageRubric.Text = "pageRubric";
            // 
            // pageType
            // 
            this.pageType.Controls.Add(this.popupContainerType);
            this.pageType.Name = "pageType";
            this.pageType.PageVisible = false;
            this.pageType.Size = new Size(652, 454);
            this.pageType.Text = "pageType";
            // 
            // pageTopics
            // 
            this.pageTopics.Controls.Add(this.popupContainerTopics);
            this.pageTopics.Name = "pageTopics";
            this.pageTopics.PageVisible = false;
            this.pageTopics.Size = new Size(652, 454);
            this.pageTopics.Text = "pageTopics";
            // 
            // pageAttachment
            // 
            this.pageAttachment.Controls.Add(this.popupContainerAttachment);
            this.pageAttachment.Name = "pageAttachment";
            this.pageAttachment.PageVisible = false;
            this.pageAttachment.Size = new Size(652, 454);
            this.pageAttachment.Text = "pageAttachment";
            // 
            // pageRefDocs
            // 
            this.pageRefDocs.Controls.Add(this.popupContainerRefDocs);
            this.pageRefDocs.Name = "pageRefDocs";
            this.pageRefDocs.PageVisible = false;
            this.pageRefDocs.Size = new Size(652, 454);
            this.pageRefDocs.Text = "pageRefDocs";
            // 
            // pageDependendDocs
            // 
            this.pageDependendDocs.Controls.Add(this.popupContainerDepDocs);
            this.pageDependendDocs.Name = "pageDependendDocs";
            this.pageDependendDocs.PageVisible = false;
            this.pageDependendDocs.Size = new Size(652, 454);
            this.pageDependendDocs.Text = "pageDependendDocs";
            // 
            // repositoryItemTitle
            // 
            this.repositoryItemTitle.AutoHeight = false;
            this.repositoryItemTitle.Name = "repositoryItemTitle";
            // 
            // DocumentEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(945, 509);
            this.Controls.Add(this.containerMain);
            this.Name = "DocumentEditor";
            this.Text = "DocumentEditor";
            this.Load += new EventHandler(this.DocumentEditor_Load);
            this.FormClosing += new FormClosingEventHandler(this.DocumentEditor_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.containerMain)).EndInit();
            this.containerMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemDateEdit.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemDateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemIssue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerClassification)).EndInit();
            this.popupContainerClassification.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRubric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerRubric)).EndInit();
            this.popupContainerRubric.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerType)).EndInit();
            this.popupContainerType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTopics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerTopics)).EndInit();
            this.popupContainerTopics.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAttachments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerAttachment)).EndInit();
            this.popupContainerAttachment.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRefDocs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerRefDocs)).EndInit();
            this.popupContainerRefDocs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDepDocs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerDepDocs)).EndInit();
            this.popupContainerDepDocs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.pageRUS.ResumeLayout(false);
            this.pageUKR.ResumeLayout(false);
            this.pageIssue.ResumeLayout(false);
            this.pageRubric.ResumeLayout(false);
            this.pageType.ResumeLayout(false);
            this.pageTopics.ResumeLayout(false);
            this.pageAttachment.ResumeLayout(false);
            this.pageRefDocs.ResumeLayout(false);
            this.pageDependendDocs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTitle)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

    internal delegate void InvokedMethod();

}

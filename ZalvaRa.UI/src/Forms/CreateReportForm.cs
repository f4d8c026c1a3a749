/*
 * Lets the user pick a date range for one edition and then builds a ReportCreator document listing
 * the edition's documents from that range, grouped by section, topic and type. The constructor
 * loads the edition by its id and sets the range to the current month. OK normalises the bounds,
 * and prepareData fills the nested _docs dictionary synchronously. createWord then walks _docs on
 * a background worker behind an AsyncExecutionForm. createWord_completed runs afterwards and
 * reports an error, a cancellation or success, opening the report only on success. _docs and
 * _error are shared by these steps, so prepareData has to finish before createWord starts, and the
 * counting helpers only see keys that prepareData created.
 */
using ZalvaRa.DomainLogic;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Reports;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Dialog form whose only outcome is the report; it holds no result for its caller beyond the
    /// DialogResult set by its buttons.
    /// </summary>
    public class CreateReportForm : DevExpress.XtraEditors.XtraForm
    {
        #region Fields

        /// <summary>
        /// Designer controls built in InitializeComponent; both date editors send EditValueChanged
        /// to dtDateEdit_Changed, and btnOK carries the OK dialog result.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit dtFromDate;
        private DevExpress.XtraEditors.LabelControl lblEditionCaption;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private DevExpress.XtraEditors.LabelControl lblEditionName;
        private DevExpress.XtraEditors.GroupControl grpPeriod;
        private DevExpress.XtraEditors.DateEdit dtToDate;
        private DevExpress.XtraEditors.LabelControl lblFromDate;
        private DevExpress.XtraEditors.LabelControl lblToDate;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        /// <summary>
        /// Assigned once in the constructor and read later through the Edition property, so it is
        /// non-null for the rest of the form's life.
        /// </summary>
        EditionArtifact _editionArtifact;

        // First dictionary is themes, second is topics, third is datums, and last is
        // actual documents.
        private Dictionary<Artifact, Dictionary<Artifact, Dictionary<Artifact,
            List<Artifact>>>> _docs = new Dictionary<Artifact, Dictionary<Artifact,
                Dictionary<Artifact, List<Artifact>>>>();

        /// <summary>
        /// Only createWord's catch block sets this, on the worker; createWord_completed reads it to
        /// pick the error message over the other outcomes.
        /// </summary>
        private bool _error = false;

        /// <summary>
        /// Designer container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Fields


        #region Constructors and destructors

        /// <summary>
        /// Creates a new instance of the class <typeparamref name="CreateReportForm"/>.
        /// </summary>
        /// <param name="buid">The uri identifier of the edition to create the report for.</param>
        public CreateReportForm(int buid)
        {
            // The current time is read once so both default bounds use the same month, even if the
            // clock passes midnight during loading.
            DateTime dt = DateTime.Now;
            // The lookup key is the B-uri built from buid, so a wrong id reaches the search rather
            // than failing here.
            SearchArtifact sa = SearchArtifact.GetSAByBUri(
                EditionArtifact.CreateBUri(buid));
            // Loads the search result on the calling thread, so Artifacts is filled before it is
            // indexed and cast below.
            sa.Result.StartLoadingSync();

            // The search is assumed to return at least one artifact, and the first one is cast to
            // an edition.
            _editionArtifact = (EditionArtifact)sa.Result.Artifacts[0];
            // The labels and date editors exist only after this call, so the name and default
            // dates must be set after it.
            InitializeComponent();

            // The label text is also what createWord prints in the report header, so the header
            // uses the language active when the form opened.
            lblEditionName.Text = _editionArtifact.GetName(
                Program.GetBalanceCore().ActiveLanguage);
            // The default range is the whole current month, e.g. in February 2024 it runs from the
            // 1st to the 29th.
            dtFromDate.DateTime = new DateTime(
                dt.Year, dt.Month, 1);
            // DaysInMonth gives the last day, e.g. 30 in April or 31 in January; the time stays at
            // 00:00 until OK stretches it.
            dtToDate.DateTime = new DateTime(
                dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
        }

        #endregion Constructors and destructors


        #region Properties

        /// <summary>
        /// Gets the edition artifact connected with the report.
        /// </summary>
        private EditionArtifact Edition
        {
            get
            {
                // Only prepareData reads the edition through this property.
                return _editionArtifact;
            }
        }

        #endregion Properties


        #region EventHandling
        /// <summary>
        /// Handles the EditValueChanged events of 'dtFromDate' and 'dtToDate'
        /// </summary>
        /// <param name="sender">The parameter is not used.</param>
        /// <param name="e">The parameter is not used.</param>
        private void dtDateEdit_Changed(object sender, EventArgs e)
        {
            // OK stays disabled until both dates are set and the range is not reversed; the
            // editors report DateTime.MinValue when they have no date.
            btnOK.Enabled =
                dtToDate.DateTime >= dtFromDate.DateTime &&
                dtToDate.DateTime != DateTime.MinValue &&
                dtFromDate.DateTime != DateTime.MinValue;
        }

        /// <summary>
        /// af.ShowDialog blocks this handler until the progress dialog closes. Because btnOK has
        /// DialogResult.OK, a modally shown form then closes with OK once the handler returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The times are normalised before prepareData runs, because its filter reads these
            // controls. Setting the end to 23:59:59 lets documents from the last chosen day count.
            dtFromDate.DateTime = new DateTime(
                dtFromDate.DateTime.Year, dtFromDate.DateTime.Month,
                dtFromDate.DateTime.Day, 0, 0, 0);
            // The rewrite keeps To no earlier than From, since From can only move back to the
            // start of its day and To forward to the end of its day.
            dtToDate.DateTime = new DateTime(
                dtToDate.DateTime.Year, dtToDate.DateTime.Month,
                dtToDate.DateTime.Day, 23, 59, 59);

            // The grouped data must be complete before the worker starts, since createWord only
            // walks _docs and does no loading of its own.
            prepareData();

            // The report is built on a background worker behind a modal progress dialog;
            // createWord_completed runs when it ends.
            AsyncExecutionForm af = new AsyncExecutionForm(
                "AsyncExecutionProcessSelection",
                new AsyncExecutionForm.AsyncExecDeleg(createWord),
                null,
                true);
            // Subscribed before ShowDialog so the handler is attached before the worker can
            // finish.
            af.ExecutionCompleeted += new AsyncExecutionForm.AsyncExecCompleetedDeleg(
                createWord_completed);
            // The progress form is owned by this form, which keeps it on top of the dialog.
            af.ShowDialog(this);
        }

        /// <summary>
        /// result is the ReportCreator from createWord, or null when it failed; the cancel branch
        /// never touches it.
        /// </summary>
        private void createWord_completed(bool canceled, Exception exception, object result)
        {
            // The error flag is checked before the cancel flag, so a failure is reported as an
            // error even if the user also cancelled.
            if (_error)
            {
                // Texts come from the localizer in the active language, and the exception argument
                // is not shown.
                XtraMessageBox.Show(
                    this,
                    ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("UnExpectedError", Program.GetBalanceCore().ActiveLanguage),
                    ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("ErrorOccured", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else if (!canceled)
            {
                // XtraMessageBox.Show is modal, so the report opens only after the user closes
                // this message.
                XtraMessageBox.Show(
                    this,
                    ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("ReportWillBeOpened", Program.GetBalanceCore().ActiveLanguage),
                    ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("WordComposed", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                ((ReportCreator)result).ShowWord();
            }
            else
            {
                // A cancelled run may have produced a partly filled document, which is dropped
                // here.
                XtraMessageBox.Show(
                    this,
                    ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("WordCreationWasCanceled", Program.GetBalanceCore().ActiveLanguage),
                    ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("WordComposed", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Walks section, topic, type and document in that order and writes one heading per level
        /// with its count. Any exception sets _error and leaves result null instead of reaching the
        /// progress dialog.
        /// </summary>
        private void createWord(object sender, BackgroundWorker worker, out object result)
        {
            // The try covers everything from the progress maths to the last cast, and both
            // branches assign the out parameter as C# requires.
            try
            {
                // Progress advances once per section, e.g. 4 sections give steps of 25 up to 100.
                int progressDelta = (int)Math.Ceiling(100.0 / _docs.Keys.Count);
                // Holds the running total sent to ReportProgress.
                int progress = 0;

                // Created on the worker thread and handed back through result, not stored in a
                // field.
                ReportCreator document = new ReportCreator();

                // The bounds printed here are the normalised ones set in btnOK_Click, 00:00 and
                // 23:59:59.
                document.FormatHeader(lblEditionName.Text, dtFromDate.DateTime, dtToDate.DateTime);
                // Written once, before any section row.
                document.FormatTableHeader();

                foreach (KeyValuePair<Artifact, Dictionary<Artifact, Dictionary<Artifact, List<Artifact>>>> theme in _docs)
                {
                    // Cancellation is checked at every level so a long section or topic is left
                    // quickly; a partly written document is still returned but ignored by the
                    // completion handler.
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    // Progress is reported before the emptiness test, so sections skipped as empty
                    // still advance the bar.
                    progress += progressDelta;
                    worker.ReportProgress(progress);
                    // Sections, topics and types with no matching documents are skipped so the
                    // report holds no empty headings.
                    int themeCount = getThemeCount(theme.Key);
                    if (themeCount == 0)
                    {
                        continue;
                    }
                    // The count shown is the total over all topics and types of this section, e.g.
                    // topics holding 3 and 2 documents give 5.
                    document.InsertSuperTopic(
                        theme.Key.GetName(Program.GetBalanceCore().ActiveLanguage), themeCount);
                    foreach (KeyValuePair<Artifact, Dictionary<Artifact, List<Artifact>>> topic in theme.Value)
                    {
                        if (worker.CancellationPending)
                        {
                            break;
                        }
                        // Recomputed per topic from _docs; a topic with only types that have no
                        // documents gives 0 and is skipped.
                        int topicCount = getThemeTopicCount(
                            theme.Key, topic.Key);
                        if (topicCount == 0)
                        {
                            continue;
                        }
                        document.InsertTopic(
                            topic.Key.GetName(Program.GetBalanceCore().ActiveLanguage), topicCount);
                        foreach (KeyValuePair<Artifact, List<Artifact>> type in topic.Value)
                        {
                            if (worker.CancellationPending)
                            {
                                break;
                            }
                            if (type.Value.Count == 0)
                            {
                                continue;
                            }
                            // The count is the number of documents stored for this type in this
                            // topic.
                            document.InsertType(
                                type.Key.GetName(Program.GetBalanceCore().ActiveLanguage),
                                type.Value.Count);
                            foreach (Artifact doc in type.Value)
                            {
                                if (worker.CancellationPending)
                                {
                                    // break leaves only this innermost loop; each enclosing loop
                                    // reaches its own check and stops in turn.
                                    break;
                                }
                                // Each document must carry a dDateAccept and an issue, or the
                                // casts throw and the whole report fails.
                                document.InsertDocument(
                                    doc.GetName(Program.GetBalanceCore().ActiveLanguage),
                                    ((DateTime)doc["dDateAccept"]).ToShortDateString(),
                                    ((Artifact)doc["issue"]).GetName(Program.GetBalanceCore().ActiveLanguage),
                                    doc.BUri);
                            }
                        }
                    }
                }
                // Reached on normal completion and after a cancellation, so result is non-null
                // unless an exception occurred.
                result = document;
            }
            catch
            {
                // The exception itself is not kept, so the handler can only show a generic
                // message.
                _error = true;
                result = null;
            }
        }

        #endregion EventHandling

        /// <summary>
        /// Fills _docs with the edition's sections and topics, and under each topic groups the
        /// non-deleted documents in the chosen range by their type. Collections are loaded
        /// synchronously, so this blocks the UI thread.
        /// </summary>
        private void prepareData()
        {
            // The indexer result is cast to ArtifactCollection, and IsLoaded avoids loading a
            // collection that is already filled.
            ArtifactCollection themes = (ArtifactCollection)Edition["supertopics"];

            if (!themes.IsLoaded)
            {
                themes.StartLoadingSync();
            }

            // Each section becomes a key in _docs in the order of themes.Artifacts.
            foreach (Artifact theme in themes.Artifacts)
            {
                // Every section and topic gets an entry even when it ends up empty; the counting
                // helpers rely on those keys existing.
                _docs[theme] = new Dictionary<Artifact, Dictionary<Artifact, List<Artifact>>>();
                // Topics are loaded lazily per section, one synchronous load per section that is
                // not yet loaded.
                ArtifactCollection topics = (ArtifactCollection)theme["topics"];
                if (!topics.IsLoaded)
                {
                    topics.StartLoadingSync();
                }
                foreach (Artifact topic in topics.Artifacts)
                {
                    _docs[theme][topic] = new Dictionary<Artifact, List<Artifact>>();
                    // Documents are loaded per topic the same way, so a large edition makes many
                    // blocking loads on the UI thread.
                    ArtifactCollection news = (ArtifactCollection)topic["documents"];
                    if (!news.IsLoaded)
                    {
                        news.StartLoadingSync();
                    }
                    foreach (Artifact eachNews in news.Artifacts)
                    {
                        // A BUDeleted value of 1 marks the document as deleted (Documents has no
                        // such column, so none is). The range includes both bounds: the start
                        // day from 00:00 and the end day up to 23:59:59.
                        bool deleted = Convert.ToInt32(
                            eachNews["BUDeleted"]) == 1;
                        // The range test uses the issue's dDate, while the report prints the
                        // document's dDateAccept; the two dates can differ.
                        DateTime date = (DateTime)((Artifact)eachNews["issue"])["dDate"];
                        // E.g. with 1 March 00:00 to 31 March 23:59:59, an issue dated 31 March
                        // 18:00 is kept and one dated 1 April 00:00 is skipped.
                        if (date < dtFromDate.DateTime || date > dtToDate.DateTime ||
                            deleted)
                        {
                            continue;
                        }
                        // The type artifact is the innermost grouping key, so documents of one
                        // type in one topic share a list.
                        Artifact type = (Artifact)eachNews["type"];
                        // A type list is created only when a matching document is found, so every
                        // list stored here holds at least one document.
                        if (!_docs[theme][topic].ContainsKey(type))
                        {
                            _docs[theme][topic][type] = new List<Artifact>();
                        }
                        // Documents keep the order of the topic's collection within each type
                        // list.
                        _docs[theme][topic][type].Add(eachNews);
                    }
                }
            }
        }

        /// <summary>
        /// Sums the document counts of all topics in a section; the section must already be a key
        /// in _docs.
        /// </summary>
        private int getThemeCount(Artifact theme)
        {
            // Returns 0 for a section with no topics or no matching documents, which createWord
            // treats as empty.
            int themeCount = 0;
            foreach (KeyValuePair<Artifact, Dictionary<Artifact, List<Artifact>>> themeTopic in _docs[theme])
            {
                // Delegates to the per-topic sum, so both headings count documents the same way.
                themeCount += getThemeTopicCount(theme, themeTopic.Key);
            }
            return themeCount;
        }

        /// <summary>
        /// Sums the document counts of all types in one topic of a section; both keys must already
        /// exist in _docs.
        /// </summary>
        private int getThemeTopicCount(Artifact theme, Artifact themeTopic)
        {
            // Returns 0 when the topic has no type lists, which happens when no document passed
            // the filter.
            int topicCount = 0;
            foreach (KeyValuePair<Artifact, List<Artifact>> topicType in _docs[theme][themeTopic])
            {
                // Each list holds one entry per document, so its Count is the document count for
                // that type.
                topicCount += topicType.Value.Count;
            }
            return topicCount;
        }

        /// <summary>
        /// Standard form disposal: the designer components are released only on an explicit
        /// dispose, then the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most sizes, positions and texts come from the resource file by control name.
        /// AcceptButton lets Enter trigger OK while it is enabled, and CancelButton lets Escape
        /// close the form with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateReportForm));
            this.dtFromDate = new DevExpress.XtraEditors.DateEdit();
            this.lblEditionCaption = new DevExpress.XtraEditors.LabelControl();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lblEditionName = new DevExpress.XtraEditors.LabelControl();
            this.grpPeriod = new DevExpress.XtraEditors.GroupControl();
            this.dtToDate = new DevExpress.XtraEditors.DateEdit();
            this.lblFromDate = new DevExpress.XtraEditors.LabelControl();
            this.lblToDate = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.dtFromDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFromDate.Properties)).BeginInit();
            this.flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPeriod)).BeginInit();
            this.grpPeriod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtToDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtToDate.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // dtFromDate
            //
            resources.ApplyResources(this.dtFromDate, "dtFromDate");
            this.dtFromDate.BackgroundImage = null;
            this.dtFromDate.EditValue = null;
            this.dtFromDate.Name = "dtFromDate";
            this.dtFromDate.Properties.AccessibleDescription = null;
            this.dtFromDate.Properties.AccessibleName = null;
            this.dtFromDate.Properties.AutoHeight = ((bool)(resources.GetObject("dtFromDate.Properties.AutoHeight")));
            this.dtFromDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dtFromDate.Properties.Buttons"))))});
            this.dtFromDate.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("dtFromDate.Properties.Mask.AutoComplete")));
            this.dtFromDate.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("dtFromDate.Properties.Mask.BeepOnError")));
            this.dtFromDate.Properties.Mask.EditMask = resources.GetString("dtFromDate.Properties.Mask.EditMask");
            this.dtFromDate.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("dtFromDate.Properties.Mask.IgnoreMaskBlank")));
            this.dtFromDate.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("dtFromDate.Properties.Mask.MaskType")));
            this.dtFromDate.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("dtFromDate.Properties.Mask.PlaceHolder")));
            this.dtFromDate.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("dtFromDate.Properties.Mask.SaveLiteral")));
            this.dtFromDate.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("dtFromDate.Properties.Mask.ShowPlaceHolders")));
            this.dtFromDate.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("dtFromDate.Properties.Mask.UseMaskAsDisplayFormat")));
            this.dtFromDate.Properties.VistaTimeProperties.AccessibleDescription = null;
            this.dtFromDate.Properties.VistaTimeProperties.AccessibleName = null;
            this.dtFromDate.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.AutoHeight")));
            this.dtFromDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtFromDate.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.AutoComplete")));
            this.dtFromDate.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.BeepOnError")));
            this.dtFromDate.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("dtFromDate.Properties.VistaTimeProperties.Mask.EditMask");
            this.dtFromDate.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
            this.dtFromDate.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.MaskType")));
            this.dtFromDate.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.PlaceHolder")));
            this.dtFromDate.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.SaveLiteral")));
            this.dtFromDate.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
            this.dtFromDate.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("dtFromDate.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
            this.dtFromDate.EditValueChanged += new System.EventHandler(this.dtDateEdit_Changed);
            //
            // lblEditionCaption
            //
            this.lblEditionCaption.AccessibleDescription = null;
            this.lblEditionCaption.AccessibleName = null;
            resources.ApplyResources(this.lblEditionCaption, "lblEditionCaption");
            this.lblEditionCaption.Name = "lblEditionCaption";
            //
            // flowLayoutPanel
            //
            this.flowLayoutPanel.AccessibleDescription = null;
            this.flowLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.BackgroundImage = null;
            this.flowLayoutPanel.Controls.Add(this.lblEditionCaption);
            this.flowLayoutPanel.Controls.Add(this.lblEditionName);
            this.flowLayoutPanel.Font = null;
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            //
            // lblEditionName
            //
            this.lblEditionName.AccessibleDescription = null;
            this.lblEditionName.AccessibleName = null;
            resources.ApplyResources(this.lblEditionName, "lblEditionName");
            this.lblEditionName.Name = "lblEditionName";
            //
            // grpPeriod
            //
            this.grpPeriod.AccessibleDescription = null;
            this.grpPeriod.AccessibleName = null;
            resources.ApplyResources(this.grpPeriod, "grpPeriod");
            this.grpPeriod.Controls.Add(this.dtToDate);
            this.grpPeriod.Controls.Add(this.lblFromDate);
            this.grpPeriod.Controls.Add(this.lblToDate);
            this.grpPeriod.Controls.Add(this.flowLayoutPanel);
            this.grpPeriod.Controls.Add(this.dtFromDate);
            this.grpPeriod.Name = "grpPeriod";
            //
            // dtToDate
            //
            resources.ApplyResources(this.dtToDate, "dtToDate");
            this.dtToDate.BackgroundImage = null;
            this.dtToDate.EditValue = null;
            this.dtToDate.Name = "dtToDate";
            this.dtToDate.Properties.AccessibleDescription = null;
            this.dtToDate.Properties.AccessibleName = null;
            this.dtToDate.Properties.AutoHeight = ((bool)(resources.GetObject("dtToDate.Properties.AutoHeight")));
            this.dtToDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dtToDate.Properties.Buttons"))))});
            this.dtToDate.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("dtToDate.Properties.Mask.AutoComplete")));
            this.dtToDate.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("dtToDate.Properties.Mask.BeepOnError")));
            this.dtToDate.Properties.Mask.EditMask = resources.GetString("dtToDate.Properties.Mask.EditMask");
            this.dtToDate.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("dtToDate.Properties.Mask.IgnoreMaskBlank")));
            this.dtToDate.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("dtToDate.Properties.Mask.MaskType")));
            this.dtToDate.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("dtToDate.Properties.Mask.PlaceHolder")));
            this.dtToDate.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("dtToDate.Properties.Mask.SaveLiteral")));
            this.dtToDate.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("dtToDate.Properties.Mask.ShowPlaceHolders")));
            this.dtToDate.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("dtToDate.Properties.Mask.UseMaskAsDisplayFormat")));
            this.dtToDate.Properties.VistaTimeProperties.AccessibleDescription = null;
            this.dtToDate.Properties.VistaTimeProperties.AccessibleName = null;
            this.dtToDate.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.AutoHeight")));
            this.dtToDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtToDate.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.AutoComplete")));
            this.dtToDate.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.BeepOnError")));
            this.dtToDate.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("dtToDate.Properties.VistaTimeProperties.Mask.EditMask");
            this.dtToDate.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
            this.dtToDate.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.MaskType")));
            this.dtToDate.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.PlaceHolder")));
            this.dtToDate.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.SaveLiteral")));
            this.dtToDate.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
            this.dtToDate.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("dtToDate.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
            this.dtToDate.EditValueChanged += new System.EventHandler(this.dtDateEdit_Changed);
            //
            // lblFromDate
            //
            this.lblFromDate.AccessibleDescription = null;
            this.lblFromDate.AccessibleName = null;
            resources.ApplyResources(this.lblFromDate, "lblFromDate");
            this.lblFromDate.Name = "lblFromDate";
            //
            // lblToDate
            //
            this.lblToDate.AccessibleDescription = null;
            this.lblToDate.AccessibleName = null;
            resources.ApplyResources(this.lblToDate, "lblToDate");
            this.lblToDate.Name = "lblToDate";
            //
            // btnOK
            //
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            //
            // CreateReportForm
            //
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpPeriod);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "CreateReportForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.dtFromDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFromDate.Properties)).EndInit();
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPeriod)).EndInit();
            this.grpPeriod.ResumeLayout(false);
            this.grpPeriod.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtToDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtToDate.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * A user control for choosing a subset of issues from a full list, with an editor for creating,
 * updating and deleting issue records. Two UpdateDataTable instances back the two grids: the left
 * one is filled from Issues, the right one from SelectedIssues. Picking and unpicking change
 * SelectedIssues and the picked table together, and picking caps the selection at MaxCount.
 * Focusing a data row on the left loads that issue into the editor panel, whose buttons write
 * through the edition's artifact collections and then refresh matching rows in both tables.
 * Callers set Issues, SelectedIssues and MaxCount, call Initialize to fill the grids and restore
 * saved layouts, and call Shutdown to save them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Evderen.PExplorer.Collections;
using static ZalvaRa.UI.UpdateDSTableAdapters.UpdateDS;

namespace ZalvaRa.UI.Controls
{
    public class PickIssueControl : XtraUserControl
    {
        /// <summary>
        /// Issue currently loaded in the editor panel. Only UpdateEditor assigns it, and it is null
        /// when no data row is focused. Update and Delete act on it through SelectedArtifact.
        /// </summary>
        private Artifact artifact;
        /// <summary>
        /// updateDT holds one row per available issue, and pickedDT holds one row per entry of
        /// SelectedIssues. Each grid stays bound to its own instance for the control's lifetime.
        /// </summary>
        private UpdateDataTable updateDT = new UpdateDataTable(),
            pickedDT = new UpdateDataTable();
        private List<IssueArtifact> issues, selectedIssues;
        /// <summary>
        /// Upper bound on SelectedIssues, enforced only when picking. The default int.MaxValue
        /// means no limit.
        /// </summary>
        private int maxCount = int.MaxValue;
        /// <summary>
        /// Grid layouts are stored as XML in the application data folder. Initialize reads both
        /// files and Shutdown writes them.
        /// </summary>
        private string viewLayoutPath = Path.Combine(FileUtility.GetAppdataPath(), "PickIssueView.xml"),
            pickedViewLayoutPath = Path.Combine(FileUtility.GetAppdataPath(), "PickedIssueView.xml");

        private System.ComponentModel.IContainer components = null;
        private SplitContainerControl splitContainerControl;
        private GridControl gridControl;
        private GridView gridView;
        private GridColumn editionColumn;
        private GridColumn issueColumn;
        private GridColumn dateColumn;
        private SimpleButton pickButton;
        private GridControl pickedGridControl;
        private GridView pickedGridView;
        private GridColumn pickedEditionColumn;
        private GridColumn pickedIssueColumn;
        private GridColumn pickedDateColumn;
        private SimpleButton unpickButton;
        private PanelControl buttonsPanel;
        private PanelControl editorPanel;
        private TextEdit titleEdit;
        private LabelControl titleLabel;
        private LabelControl editionLabel;
        private ComboBoxEdit editionComboBox;
        private LabelControl shortNameLabel;
        private SimpleButton updateButton;
        private SimpleButton createButton;
        private CheckEdit isFerrochromEdit;
        private TextEdit shortNameEdit;
        private DateEdit dateEdit;
        private LabelControl dateLabel;
        private SimpleButton deleteButton;
        private CheckEdit isVisibleEdit;

        /// <summary>
        /// Tables are bound here once. Initialize fills them later, after the caller has supplied
        /// the lists.
        /// </summary>
        public PickIssueControl()
        {
            InitializeComponent();
            gridControl.DataSource = updateDT;
            pickedGridControl.DataSource = pickedDT;
        }

        /// <summary>
        /// Appends rows without clearing first. Initialize clears the table before calling this, so
        /// rows are not duplicated.
        /// </summary>
        private void UpdateGridControl()
        {
            foreach (IssueArtifact i in Issues)
            {
                updateDT.AddUpdateRow(CreateNewRow(updateDT, i));
            }
            gridView.CollapseAllGroups();
        }

        private void UpdateSelectedControl()
        {
            foreach (IssueArtifact i in SelectedIssues)
            {
                pickedDT.AddUpdateRow(CreateNewRow(pickedDT, i));
            }
            pickedGridView.CollapseAllGroups();
        }

        /// <summary>
        /// Builds a detached row from the issue. The caller adds it to the table. Names come from
        /// the active language, and the date is parsed from the text form of the artifact's dDate
        /// value.
        /// </summary>
        private UpdateRow CreateNewRow(UpdateDataTable dt, IssueArtifact i)
        {
            UpdateRow row = dt.NewUpdateRow();

            row.Issue = i;
            row.IssueName = i.GetName(Program.GetBalanceCore().ActiveLanguage);
            row.IssueID = i.ID;
            row.Edition = i["Edition"];
            row.EditionName = ((EditionArtifact)i["Edition"]).GetName(Program.GetBalanceCore().ActiveLanguage);
            row.Date = DateTimeParser.Parse(i["dDate"].ToString());

            return row;
        }

        /// <summary>
        /// Refreshes an existing row in place after its issue was edited. Rows whose Issue is not
        /// an IssueArtifact are left untouched.
        /// </summary>
        private void UpdateUpdateRow(UpdateRow row)
        {
            IssueArtifact i = row.Issue as IssueArtifact;
            if (i == null)
                return;
            row.IssueName = i.GetName(Program.GetBalanceCore().ActiveLanguage);
            row.IssueID = i.ID;
            row.Edition = i["Edition"];
            row.EditionName = ((EditionArtifact)i["Edition"]).GetName(Program.GetBalanceCore().ActiveLanguage);
            row.Date = DateTimeParser.Parse(i["dDate"].ToString());
        }

        /// <summary>
        /// Recursively expands a group row into every data row beneath it, so selecting a group
        /// selects its whole contents. Handles that yield no data row are skipped.
        /// </summary>
        private List<UpdateRow> CollectRowsFromGridView(UpdateDataTable dt, GridView gv, int rowHandle)
        {
            List<UpdateRow> rows = new List<UpdateRow>();

            if (gv.IsGroupRow(rowHandle))
            {
                for (int i = 0; i < gv.GetChildRowCount(rowHandle); i++)
                {
                    rows.AddRange(CollectRowsFromGridView(dt, gv, gv.GetChildRowHandle(rowHandle, i)));
                }
            }
            else
            {
                UpdateRow dataRow = (UpdateRow)gv.GetDataRow(rowHandle);
                if (dataRow != null)
                    rows.Add(dataRow);
            }

            return rows;
        }

        /// <summary>
        /// With no selection, this falls back to the focused row, so a double click or button press
        /// acts on the row under the cursor. The result may contain repeats if a group and one of
        /// its children are both selected.
        /// </summary>
        private List<IssueArtifact> CollectIssuesFromGridView(UpdateDataTable dt, GridView gridView)
        {
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows.Length == 0)
                selectedRows = new int[] { gridView.FocusedRowHandle };
            List<UpdateRow> rows = new List<UpdateRow>();

            foreach (int i in selectedRows)
            {
                rows.AddRange(CollectRowsFromGridView(dt, gridView, i));
            }
            List<IssueArtifact> issues = new List<IssueArtifact>();
            
            foreach (UpdateRow r in rows)
            {
                issues.Add((IssueArtifact)r.Issue);
            }

            return issues;
        }

        /// <summary>
        /// Matching uses Equals on the stored Issue, so every row holding an equal artifact is
        /// returned, not only the first.
        /// </summary>
        private List<UpdateRow> FindRows(UpdateDataTable dt, IssueArtifact issue)
        {
            List<UpdateRow> rows = new List<UpdateRow>();
            foreach (UpdateRow row in dt.Rows)
            {
                if (row.Issue.Equals(issue))
                    rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// Rows are collected first and then removed, so the table is not modified while FindRows
        /// enumerates it.
        /// </summary>
        private void RemoveIssue(UpdateDataTable dt, IssueArtifact issue)
        {
            List<UpdateRow> rows = FindRows(dt, issue);
            foreach (UpdateRow row in rows)
            {
                dt.RemoveUpdateRow(row);
            }
        }

        /// <summary>
        /// The list reference is kept as given, so the caller's list sees nothing until Initialize
        /// has run.
        /// </summary>
        public List<IssueArtifact> Issues
        {
            get { return issues; }
            set { issues = value; }
        }

        /// <summary>
        /// Pick, unpick and delete modify this same list in place, so the caller reads the final
        /// selection from its own list instance.
        /// </summary>
        public List<IssueArtifact> SelectedIssues
        {
            get { return selectedIssues; }
            set { selectedIssues = value; }
        }

        /// <summary>
        /// Lowering this value does not trim an existing selection until the next pick.
        /// </summary>
        public int MaxCount
        {
            get { return maxCount; }
            set { maxCount = value; }
        }

        /// <summary>
        /// Must be called after Issues and SelectedIssues are set. Null lists become empty lists.
        /// ForceInitialize runs before the layout restore so the views exist when XML is applied.
        /// Both layouts are restored inside one try, and any exception is only logged. The edition
        /// list is loaded synchronously if needed before the combo box is filled. Grid rows are
        /// built last.
        /// </summary>
        public void Initialize()
        {
            if (Issues == null)
                Issues = new List<IssueArtifact>();
            if (SelectedIssues == null)
                SelectedIssues = new List<IssueArtifact>();

            updateDT.Clear();
            pickedDT.Clear();

            gridControl.ForceInitialize();
            pickedGridControl.ForceInitialize();

            if (File.Exists(viewLayoutPath))
            {
                try
                {
                    gridView.RestoreLayoutFromXml(viewLayoutPath);
                    pickedGridView.RestoreLayoutFromXml(pickedViewLayoutPath);
                }
                catch (Exception e)
                {
                    Logger.Warning(e, "Failed to load view layout");
                }
            }

            editionComboBox.Properties.Items.Clear();
            if (!SearchArtifact.GetAllEditions.Result.IsLoaded)
                SearchArtifact.GetAllEditions.Result.StartLoadingSync();
            foreach (Artifact a in SearchArtifact.GetAllEditions.Result.Artifacts)
            {
                editionComboBox.Properties.Items.Add(new ArtifactViews.ArtifactWrap(a));
            }

            UpdateGridControl();
            UpdateSelectedControl();
            UpdatePickButton();
        }

        /// <summary>
        /// Saves both grid layouts for the next Initialize. Any failure is logged and swallowed.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                pickedGridView.SaveLayoutToXml(pickedViewLayoutPath);
                gridView.SaveLayoutToXml(viewLayoutPath);
            }
            catch (Exception e)
            {
                Logger.Warning(e, "Failed to save picker layout");
            }
        }

        public void ExpandAllIssues()
        {
            gridView.ExpandAllGroups();
        }

        public void ExpandSelectedIssues()
        {
            pickedGridView.ExpandAllGroups();
        }

        /// <summary>
        /// Keeps the first MaxCount - toPick.Count existing selections and drops the rest, then
        /// appends the picked issues until MaxCount is reached. Example: MaxCount 5, four selected,
        /// two picked gives needToRemove 3. Index 3 is dropped, leaving 3, and both picks are added
        /// for a total of 5. If more issues are picked than MaxCount, needToRemove is negative,
        /// every old selection is dropped, and only the first MaxCount picks are kept.
        /// Already-selected issues are not checked, so one can appear twice.
        /// </summary>
        private void pickButton_Click(object sender, EventArgs e)
        {
            if (!pickButton.Enabled)
                return;
            List<IssueArtifact> toPick = CollectIssuesFromGridView(updateDT, gridView);

            int needToRemove = MaxCount - toPick.Count;

            int i = 0;
            // The index advances only when nothing is removed, because RemoveAt shifts later items
            // down into slot i.
            while (i < SelectedIssues.Count)
            {
                if (i >= needToRemove)
                {
                    RemoveIssue(pickedDT, SelectedIssues[i]);
                    SelectedIssues.RemoveAt(i);
                }
                else
                    i++;
            }

            foreach (IssueArtifact iss in toPick)
            {
                if (SelectedIssues.Count >= MaxCount)
                    break;
                SelectedIssues.Add(iss);
                pickedDT.AddUpdateRow(CreateNewRow(pickedDT, iss));
            }

            UpdatePickButton();
        }

        /// <summary>
        /// Repeated Remove calls drop every copy of the issue from SelectedIssues, matching
        /// RemoveIssue, which drops every row for it from pickedDT.
        /// </summary>
        private void unpickButton_Click(object sender, EventArgs e)
        {
            if (!unpickButton.Enabled)
                return;
            List<IssueArtifact> toUnpick = CollectIssuesFromGridView(pickedDT, pickedGridView);

            foreach (IssueArtifact iss in toUnpick)
            {
                while (SelectedIssues.Remove(iss)) { }
                RemoveIssue(pickedDT, iss);
            }
            UpdatePickButton();
        }

        /// <summary>
        /// Only the unpick button is toggled; it is enabled exactly while the picked table has
        /// rows.
        /// </summary>
        private void UpdatePickButton()
        {
            unpickButton.Enabled = pickedDT.RowCount != 0;
        }

        /// <summary>
        /// Attached to the picked grid, so Delete unpicks the selected rows there.
        /// </summary>
        private void gridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
                unpickButton_Click(sender, null);
        }

        private void gridControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            pickButton_Click(this, null);
        }

        private void pickedGridControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            unpickButton_Click(this, null);
        }

        /// <summary>
        /// Predicate for finding the combo item whose wrapped artifact equals the edition of the
        /// issue in the editor.
        /// </summary>
        private bool EditionMatches(object item)
        {
            return ((ArtifactViews.ArtifactWrap)item).Artif.Equals(artifact["Edition"]);
        }

        private Artifact SelectedArtifact
        {
            get { return artifact; }
        }

        /// <summary>
        /// A null artifact clears every field and disables Update and Delete. Otherwise the fields
        /// are loaded from the artifact. A Type of 1 checks the box, and dDate is expected to hold
        /// a DateTime.
        /// </summary>
        private void UpdateEditor(Artifact a)
        {
            artifact = a;
            updateButton.Enabled = deleteButton.Enabled = artifact != null;
            if (artifact == null)
            {
                editionComboBox.SelectedIndex = -1;
                titleEdit.Text = shortNameEdit.Text = string.Empty;
                isFerrochromEdit.Checked = false;
                dateEdit.EditValue = null;
            }
            else
            {
                editionComboBox.SelectedItem = PLinq.FirstOrDefault(editionComboBox.Properties.Items, new Predicate<object>(EditionMatches));
                titleEdit.Text = artifact["NameRus"].ToString();
                shortNameEdit.Text = artifact["NameUkr"].ToString();
                isFerrochromEdit.Checked = Convert.ToInt32(artifact["Type"]) == 1;
                dateEdit.DateTime = (DateTime)artifact["dDate"];
            }
        }

        /// <summary>
        /// Grid handles follow display order after sorting and grouping, so the handle is mapped to
        /// a data source index before reading updateDT. Negative handles and group rows clear the
        /// editor.
        /// </summary>
        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (e.FocusedRowHandle >= 0 && !gridView.IsGroupRow(e.FocusedRowHandle))
                UpdateEditor((IssueArtifact)updateDT.GetUpdateRowAt(gridView.GetDataSourceRowIndex(e.FocusedRowHandle)).Issue);
            else
                UpdateEditor(null);
        }

        /// <summary>
        /// All four of edition, title, short name and date must be filled. The warning dialog is
        /// optional so the same test can silently drive the Create button state.
        /// </summary>
        private bool AreRequiredFieldsPresent(bool showWarning)
        {
            if (editionComboBox.SelectedItem == null || string.IsNullOrEmpty(titleEdit.Text) || string.IsNullOrEmpty(shortNameEdit.Text) || dateEdit.EditValue == null)
            {
                if (showWarning)
                {
                    XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("MissingRequiredFields", Program.GetBalanceCore().ActiveLanguage), StringLocalizer.Instance.GetString("Warning", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Validates the fields, then loads the chosen edition's issues and refuses creation when
        /// any has the same title or short name. Checkboxes are stored as 1 when checked and 2 when
        /// not. The saved child gets a new row in the left grid. The global issue search result is
        /// invalidated, and rerunning the enable check disables Create because the new issue now
        /// matches.
        /// </summary>
        private void createButton_Click(object sender, EventArgs e)
        {
            if (!AreRequiredFieldsPresent(true))
                return;

            Artifact selectedEdition = ((ArtifactViews.ArtifactWrap)editionComboBox.SelectedItem).Artif;
            ArtifactCollection children = (ArtifactCollection)selectedEdition["Issues"];
            if (!children.IsLoaded)
                children.StartLoadingSync();
            Artifact existing = PLinq.FirstOrDefault(children.Artifacts, new Predicate<Artifact>(ExistsTest));
            if (existing != null)
            {
                XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("ObjectExist", Program.GetBalanceCore().ActiveLanguage), StringLocalizer.Instance.GetString("Warning", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            ArtifactStub child = children.AddNewChild();
            child["NameRus"] = titleEdit.Text;
            child["NameUkr"] = shortNameEdit.Text;
            child["Type"] = isFerrochromEdit.Checked ? 1 : 2;
            child["dDate"] = dateEdit.DateTime;
            child["Visible"] = isVisibleEdit.Checked ? 1 : 2;
            updateDT.AddUpdateRow(CreateNewRow(updateDT, (IssueArtifact)children.SaveChild(child)));
            
            SearchArtifact.GetAllIssues.Result.Invalidate();
            editionComboBox_SelectedIndexChanged(null, null);
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            // The user confirms before the fields are validated, so a No answer skips validation
            // entirely.
            if (!AskUser("ShouldUpdateObject") || !AreRequiredFieldsPresent(true))
                return;

            SelectedArtifact["NameRus"] = titleEdit.Text;
            SelectedArtifact["NameUkr"] = shortNameEdit.Text;
            // The check box maps to Type 1 when checked and 2 when not; reading it back, Type 1
            // means checked.
            bool isFerrochrome = Convert.ToInt32(SelectedArtifact["Type"]) == 1;
            SelectedArtifact["Type"] = isFerrochromEdit.Checked ? 1 : 2;

            // Only a change of Type from anything else to 1 stamps the current time on every
            // related document and saves each one.
            if (!isFerrochrome && isFerrochromEdit.Checked)
            {
                ArtifactCollection relatedArticles = (ArtifactCollection)SelectedArtifact["documents"];
                if (!relatedArticles.IsLoaded)
                    relatedArticles.StartLoadingSync();
                foreach (Artifact a in relatedArticles.Artifacts)
                {
                    a["Date"] = System.DateTime.Now;
                    a.Save();
                }
            }

            int visible = isVisibleEdit.Checked ? 1 : 2;
            // Visible values are compared as strings so the boxed type of the stored value does
            // not affect the result.
            bool visibilityChanged = SelectedArtifact["Visible"].ToString() != visible.ToString();
            SelectedArtifact["Visible"] = visible;
            SelectedArtifact["dDate"] = dateEdit.DateTime;
            // The artifact is saved before any edition move, so the move works with the updated
            // record.
            SelectedArtifact.Save();

            // A changed edition is applied by detaching the issue from the old edition's Issues
            // collection and attaching it to the new one. Both are loaded first.
            if (!SelectedArtifact["Edition"].Equals(((ArtifactViews.ArtifactWrap)editionComboBox.SelectedItem).Artif))
            {
                ArtifactCollection from = (ArtifactCollection)((Artifact)SelectedArtifact["Edition"])["Issues"];
                ArtifactCollection to = (ArtifactCollection)((ArtifactViews.ArtifactWrap)editionComboBox.SelectedItem).Artif["Issues"];
                if (!from.IsLoaded)
                    from.StartLoadingSync();
                if (!to.IsLoaded)
                    to.StartLoadingSync();
                from.DisconnectChild(SelectedArtifact);
                to.AddExistingChild(SelectedArtifact);
            }
            else
            {
                // With the same edition, its Issues collection is invalidated and reloaded so it
                // reflects the saved changes.
                ArtifactCollection c = (ArtifactCollection)((Artifact)SelectedArtifact["Edition"])["Issues"];
                c.Invalidate();
                c.StartLoading();
            }

            // A visibility change is copied to every related document along with a fresh Date, and
            // each is saved.
            if (visibilityChanged)
            {
                ArtifactCollection relatedArticles = (ArtifactCollection)SelectedArtifact["documents"];
                if (!relatedArticles.IsLoaded)
                    relatedArticles.StartLoadingSync();
                foreach (Artifact a in relatedArticles.Artifacts)
                {
                    a["Visible"] = visible;
                    a["Date"] = System.DateTime.Now;
                    a.Save();
                }
            }

            // Rows showing this issue are refreshed in both tables so the grids display the new
            // names, edition and date.
            if (SelectedArtifact is IssueArtifact)
            {
                // update updategridview updaterow
                List<UpdateRow> rows = FindRows(updateDT, SelectedArtifact as IssueArtifact);
                foreach (UpdateRow row in rows)
                {
                    UpdateUpdateRow(row);
                }

                rows = FindRows(pickedDT, SelectedArtifact as IssueArtifact);
                foreach (UpdateRow row in rows)
                {
                    UpdateUpdateRow(row);
                }

                gridView.UpdateCurrentRow();
                pickedGridView.UpdateCurrentRow();
            }
        }

        /// <summary>
        /// When the edition's Issues collection is loaded, the delete goes through it so the loaded
        /// list stays consistent; otherwise the artifact deletes itself. The first matching row is
        /// removed from the left table, and every row and list entry is removed from the picked
        /// side.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (!AskUser("ShouldDeleteObject"))
                return;
            if (((ArtifactCollection)((Artifact)SelectedArtifact["Edition"])["Issues"]).IsLoaded)
                ((ArtifactCollection)((Artifact)SelectedArtifact["Edition"])["Issues"]).DeleteChild(SelectedArtifact);
            else
                SelectedArtifact.Delete();

            DataRow row = (DataRow)PLinq.FirstOrDefault(updateDT.Rows, new Predicate<object>(RowIssueIsSelectedTest));
            // Removing the row may move focus and fire gridView_FocusedRowChanged, which reassigns
            // artifact, so the deleted issue is captured beforehand.
            Artifact deletedArtifact = SelectedArtifact;
            updateDT.Rows.Remove(row);

            if (deletedArtifact is IssueArtifact)
            {
                SelectedIssues.Remove(deletedArtifact as IssueArtifact);
                RemoveIssue(pickedDT, deletedArtifact as IssueArtifact);
            }
            gridControl.RefreshDataSource();
            pickedGridControl.RefreshDataSource();

            UpdatePickButton();
            SearchArtifact.GetAllIssues.Result.Invalidate();
        }

        /// <summary>
        /// Yes/No question with localized text. Only Yes returns true.
        /// </summary>
        private bool AskUser(string text)
        {
            return XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(text, Program.GetBalanceCore().ActiveLanguage), StringLocalizer.Instance.GetString("Question", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Also wired to EditValueChanged of the title and short name boxes, and called with null
        /// arguments after a create. Create is enabled only when the required fields are filled and
        /// no issue in the chosen edition shares either name.
        /// </summary>
        private void editionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!AreRequiredFieldsPresent(false))
            {
                createButton.Enabled = false;
                return;
            }
            Artifact editionWrap = ((ArtifactViews.ArtifactWrap)editionComboBox.SelectedItem).Artif;
            ArtifactCollection children = (ArtifactCollection)editionWrap["Issues"];
            if (!children.IsLoaded)
                children.StartLoadingSync();
            Artifact existing = PLinq.FirstOrDefault(children.Artifacts, new Predicate<Artifact>(ExistsTest));
            createButton.Enabled = existing == null;
        }

        private bool RowIssueIsSelectedTest(object item)
        {
            return ((UpdateRow)item).Issue.Equals(SelectedArtifact);
        }

        /// <summary>
        /// Exact string match on either the title (NameRus) or the short name (NameUkr) counts as a
        /// clash.
        /// </summary>
        private bool ExistsTest(Artifact x)
        {
            return x["NameRus"].ToString() == titleEdit.Text || x["NameUkr"].ToString() == shortNameEdit.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. At the top a splitter holds the full issue grid on the left and, on
        /// the right, the pick and unpick buttons next to the picked grid. The editor panel sits
        /// beneath. Both grids are read-only, multi-select and sorted by date, and only the left
        /// grid shows the auto-filter row. Double clicks pick or unpick, and the edition, title and
        /// short name editors drive the Create enable check.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainerControl = new SplitContainerControl();
            gridControl = new GridControl();
            gridView = new GridView();
            dateColumn = new GridColumn();
            editionColumn = new GridColumn();
            issueColumn = new GridColumn();
            buttonsPanel = new PanelControl();
            pickButton = new SimpleButton();
            unpickButton = new SimpleButton();
            pickedGridControl = new GridControl();
            pickedGridView = new GridView();
            pickedEditionColumn = new GridColumn();
            pickedIssueColumn = new GridColumn();
            pickedDateColumn = new GridColumn();
            editorPanel = new PanelControl();
            isVisibleEdit = new CheckEdit();
            deleteButton = new SimpleButton();
            dateEdit = new DateEdit();
            dateLabel = new LabelControl();
            updateButton = new SimpleButton();
            createButton = new SimpleButton();
            isFerrochromEdit = new CheckEdit();
            shortNameEdit = new TextEdit();
            shortNameLabel = new LabelControl();
            titleEdit = new TextEdit();
            titleLabel = new LabelControl();
            editionLabel = new LabelControl();
            editionComboBox = new ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).BeginInit();
            splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)buttonsPanel).BeginInit();
            buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pickedGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pickedGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)editorPanel).BeginInit();
            editorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)isVisibleEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dateEdit.Properties.VistaTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dateEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)isFerrochromEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)shortNameEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)titleEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)editionComboBox.Properties).BeginInit();
            SuspendLayout();
            // 
            // splitContainerControl
            // 
            splitContainerControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainerControl.Location = new Point(0, 0);
            splitContainerControl.Name = "splitContainerControl";
            splitContainerControl.Panel1.Controls.Add(gridControl);
            splitContainerControl.Panel1.Text = "Panel1";
            splitContainerControl.Panel2.Controls.Add(buttonsPanel);
            splitContainerControl.Panel2.Controls.Add(pickedGridControl);
            splitContainerControl.Panel2.Text = "Panel2";
            splitContainerControl.Size = new Size(616, 359);
            splitContainerControl.SplitterPosition = 278;
            splitContainerControl.TabIndex = 8;
            splitContainerControl.Text = "splitContainerControl";
            // 
            // gridControl
            // 
            gridControl.Dock = DockStyle.Fill;
            gridControl.EmbeddedNavigator.Name = string.Empty;
            gridControl.Location = new Point(0, 0);
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.Size = new Size(274, 355);
            gridControl.TabIndex = 4;
            gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
            gridControl.MouseDoubleClick += new MouseEventHandler(gridControl_MouseDoubleClick);
            // 
            // gridView
            // 
            gridView.Columns.AddRange(new GridColumn[] { dateColumn, editionColumn, issueColumn });
            gridView.GridControl = gridControl;
            gridView.GroupFormat = "[#image]{1} {2}";
            gridView.Name = "gridView";
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsView.ShowAutoFilterRow = true;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowIndicator = false;
            gridView.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(dateColumn, DevExpress.Data.ColumnSortOrder.Ascending) });
            gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
            // 
            // dateColumn
            // 
            dateColumn.Caption = "Date";
            dateColumn.FieldName = "Date";
            dateColumn.Name = "dateColumn";
            dateColumn.SortMode = ColumnSortMode.Value;
            dateColumn.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            dateColumn.Visible = true;
            dateColumn.VisibleIndex = 0;
            dateColumn.Width = 69;
            // 
            // editionColumn
            // 
            editionColumn.Caption = "EditionName";
            editionColumn.FieldName = "EditionName";
            editionColumn.Name = "editionColumn";
            editionColumn.OptionsColumn.ShowInCustomizationForm = false;
            editionColumn.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            // 
            // issueColumn
            // 
            issueColumn.Caption = "Issue";
            issueColumn.FieldName = "IssueName";
            issueColumn.Name = "issueColumn";
            issueColumn.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            issueColumn.Visible = true;
            issueColumn.VisibleIndex = 1;
            issueColumn.Width = 201;
            // 
            // buttonsPanel
            // 
            buttonsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            buttonsPanel.Controls.Add(pickButton);
            buttonsPanel.Controls.Add(unpickButton);
            buttonsPanel.Location = new Point(2, 1);
            buttonsPanel.Name = "buttonsPanel";
            buttonsPanel.Size = new Size(36, 353);
            buttonsPanel.TabIndex = 7;
            // 
            // pickButton
            // 
            pickButton.Location = new Point(5, 165);
            pickButton.Name = "pickButton";
            pickButton.Size = new Size(26, 23);
            pickButton.TabIndex = 5;
            pickButton.Text = ">";
            pickButton.Click += new EventHandler(pickButton_Click);
            // 
            // unpickButton
            // 
            unpickButton.Location = new Point(5, 194);
            unpickButton.Name = "unpickButton";
            unpickButton.Size = new Size(26, 23);
            unpickButton.TabIndex = 6;
            unpickButton.Text = "<";
            unpickButton.Click += new EventHandler(unpickButton_Click);
            // 
            // pickedGridControl
            // 
            pickedGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pickedGridControl.EmbeddedNavigator.Name = string.Empty;
            pickedGridControl.Location = new Point(42, 0);
            pickedGridControl.MainView = pickedGridView;
            pickedGridControl.Name = "pickedGridControl";
            pickedGridControl.Size = new Size(288, 355);
            pickedGridControl.TabIndex = 3;
            pickedGridControl.ViewCollection.AddRange(new BaseView[] { pickedGridView });
            pickedGridControl.MouseDoubleClick += new MouseEventHandler(pickedGridControl_MouseDoubleClick);
            // 
            // pickedGridView
            // 
            pickedGridView.Columns.AddRange(new GridColumn[] { pickedEditionColumn, pickedIssueColumn, pickedDateColumn });
            pickedGridView.GridControl = pickedGridControl;
            pickedGridView.GroupFormat = "[#image]{1} {2}";
            pickedGridView.Name = "pickedGridView";
            pickedGridView.OptionsBehavior.Editable = false;
            pickedGridView.OptionsSelection.MultiSelect = true;
            pickedGridView.OptionsView.ShowGroupPanel = false;
            pickedGridView.OptionsView.ShowIndicator = false;
            pickedGridView.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(pickedDateColumn, DevExpress.Data.ColumnSortOrder.Ascending) });
            pickedGridView.KeyDown += new KeyEventHandler(gridView_KeyDown);
            // 
            // pickedEditionColumn
            // 
            pickedEditionColumn.Caption = "EditionName";
            pickedEditionColumn.FieldName = "EditionName";
            pickedEditionColumn.Name = "pickedEditionColumn";
            pickedEditionColumn.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // pickedIssueColumn
            // 
            pickedIssueColumn.Caption = "Issue";
            pickedIssueColumn.FieldName = "IssueName";
            pickedIssueColumn.Name = "pickedIssueColumn";
            pickedIssueColumn.Visible = true;
            pickedIssueColumn.VisibleIndex = 1;
            pickedIssueColumn.Width = 220;
            // 
            // pickedDateColumn
            // 
            pickedDateColumn.Caption = "Date";
            pickedDateColumn.FieldName = "Date";
            pickedDateColumn.Name = "pickedDateColumn";
            pickedDateColumn.SortMode = ColumnSortMode.Value;
            pickedDateColumn.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            pickedDateColumn.Visible = true;
            pickedDateColumn.VisibleIndex = 0;
            pickedDateColumn.Width = 64;
            // 
            // editorPanel
            // 
            editorPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            editorPanel.Controls.Add(isVisibleEdit);
            editorPanel.Controls.Add(deleteButton);
            editorPanel.Controls.Add(dateEdit);
            editorPanel.Controls.Add(dateLabel);
            editorPanel.Controls.Add(updateButton);
            editorPanel.Controls.Add(createButton);
            editorPanel.Controls.Add(isFerrochromEdit);
            editorPanel.Controls.Add(shortNameEdit);
            editorPanel.Controls.Add(shortNameLabel);
            editorPanel.Controls.Add(titleEdit);
            editorPanel.Controls.Add(titleLabel);
            editorPanel.Controls.Add(editionLabel);
            editorPanel.Controls.Add(editionComboBox);
            editorPanel.Location = new Point(0, 365);
            editorPanel.Name = "editorPanel";
            editorPanel.Size = new Size(616, 102);
            editorPanel.TabIndex = 9;
            // 
            // isVisibleEdit
            // 
            isVisibleEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            isVisibleEdit.Location = new Point(400, 69);
            isVisibleEdit.Name = "isVisibleEdit";
            isVisibleEdit.Properties.Caption = "Visible";
            isVisibleEdit.Size = new Size(122, 19);
            isVisibleEdit.TabIndex = 12;
            // 
            // deleteButton
            // 
            deleteButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            deleteButton.Enabled = false;
            deleteButton.Location = new Point(536, 74);
            deleteButton.Name = "deleteButton";
            deleteButton.Size = new Size(75, 23);
            deleteButton.TabIndex = 11;
            deleteButton.Text = "Delete";
            deleteButton.Click += new EventHandler(deleteButton_Click);
            // 
            // dateEdit
            // 
            dateEdit.EditValue = null;
            dateEdit.Location = new Point(5, 69);
            dateEdit.Name = "dateEdit";
            dateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            dateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            dateEdit.Size = new Size(150, 20);
            dateEdit.TabIndex = 10;
            // 
            // dateLabel
            // 
            dateLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dateLabel.Location = new Point(5, 50);
            dateLabel.Name = "dateLabel";
            dateLabel.Size = new Size(30, 13);
            dateLabel.TabIndex = 9;
            dateLabel.Text = "Date";
            // 
            // updateButton
            // 
            updateButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            updateButton.Enabled = false;
            updateButton.Location = new Point(536, 45);
            updateButton.Name = "updateButton";
            updateButton.Size = new Size(75, 23);
            updateButton.TabIndex = 8;
            updateButton.Text = "Update";
            updateButton.Click += new EventHandler(updateButton_Click);
            // 
            // createButton
            // 
            createButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            createButton.Location = new Point(536, 16);
            createButton.Name = "createButton";
            createButton.Size = new Size(75, 23);
            createButton.TabIndex = 7;
            createButton.Text = "Create";
            createButton.Click += new EventHandler(createButton_Click);
            // 
            // isFerrochromEdit
            // 
            isFerrochromEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            isFerrochromEdit.Location = new Point(400, 25);
            isFerrochromEdit.Name = "isFerrochromEdit";
            isFerrochromEdit.Properties.Caption = "Ferrochrome";
            isFerrochromEdit.Size = new Size(122, 19);
            isFerrochromEdit.TabIndex = 6;
            // 
            // shortNameEdit
            // 
            shortNameEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            shortNameEdit.Location = new Point(161, 69);
            shortNameEdit.Name = "shortNameEdit";
            shortNameEdit.Size = new Size(231, 20);
            shortNameEdit.TabIndex = 5;
            shortNameEdit.EditValueChanged += new EventHandler(editionComboBox_SelectedIndexChanged);
            // 
            // shortNameLabel
            // 
            shortNameLabel.Location = new Point(161, 50);
            shortNameLabel.Name = "shortNameLabel";
            shortNameLabel.Size = new Size(85, 13);
            shortNameLabel.TabIndex = 4;
            shortNameLabel.Text = "Short name";
            // 
            // titleEdit
            // 
            titleEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            titleEdit.Location = new Point(161, 24);
            titleEdit.Name = "titleEdit";
            titleEdit.Size = new Size(233, 20);
            titleEdit.TabIndex = 3;
            titleEdit.EditValueChanged += new EventHandler(editionComboBox_SelectedIndexChanged);
            // 
            // titleLabel
            // 
            titleLabel.Location = new Point(161, 5);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new Size(84, 13);
            titleLabel.TabIndex = 2;
            titleLabel.Text = "Title";
            // 
            // editionLabel
            // 
            editionLabel.Location = new Point(5, 5);
            editionLabel.Name = "editionLabel";
            editionLabel.Size = new Size(47, 13);
            editionLabel.TabIndex = 1;
            editionLabel.Text = "Edition";
            // 
            // editionComboBox
            // 
            editionComboBox.Location = new Point(5, 24);
            editionComboBox.Name = "editionComboBox";
            editionComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            editionComboBox.Size = new Size(150, 20);
            editionComboBox.TabIndex = 0;
            editionComboBox.EditValueChanged += new EventHandler(editionComboBox_SelectedIndexChanged);
            // 
            // PickIssueControl
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(editorPanel);
            Controls.Add(splitContainerControl);
            Name = "PickIssueControl";
            Size = new Size(616, 467);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)buttonsPanel).EndInit();
            buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pickedGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)pickedGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)editorPanel).EndInit();
            editorPanel.ResumeLayout(false);
            editorPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)isVisibleEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)dateEdit.Properties.VistaTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)dateEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)isFerrochromEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)shortNameEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)titleEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)editionComboBox.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}

/*
 * Search hands its parameters to a SrchResultsArtifactView built around this control, and the
 * public Set methods and ChangeDockCaptition fill the grid and the caption. Rows live in a
 * DataTable bound to the grid, with each artifact stored in a hidden column so a double click can
 * find it again. The artifacts and the count are also kept in fields, so OnCultureChanged can
 * redraw both in the new language.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Queries;
using ZalvaRa.UI.ArtifactViews;
using ZalvaRa.UI.Forms;

namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// Search results: a grid of the found documents (title, issue, date) in a dock panel whose
    /// caption shows the count. Double-clicking a row opens the document in the main window.
    /// </summary>
    public class SrchResultsControl : DevExpress.XtraEditors.XtraUserControl
    {
        readonly DockPanel dockPanel = new DockPanel { Dock = DockStyle.Fill, Name = "searchResultsPanel" };
        readonly GridControl grid = new GridControl { Dock = DockStyle.Fill, Name = "searchResultsGrid" };
        readonly DataTable table = new DataTable("SearchResults");
        /// <summary>
        /// Copy of the artifacts last shown; OnCultureChanged rebuilds the rows from it.
        /// </summary>
        List<Artifact> documents = new List<Artifact>();
        /// <summary>
        /// Last count passed to ChangeDockCaptition, kept for OnCultureChanged.
        /// </summary>
        int count;
        SrchResultsArtifactView view;

        public SrchResultsControl()
        {
            table.Columns.Add("Title", typeof(string));
            table.Columns.Add("Issue", typeof(string));
            table.Columns.Add("Date", typeof(string));
            // Holds the Artifact itself; the column is hidden below and read back on double click.
            table.Columns.Add("Artifact", typeof(object));
            ((GridView)grid.MainView).OptionsBehavior.Editable = false;
            grid.AllowUserToAddRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.DataSource = table;
            ((GridView)grid.MainView).Columns["Artifact"].Visible = false;
            grid.CellDoubleClick += grid_CellDoubleClick;
            dockPanel.Controls.Add(new ControlContainer());
            dockPanel.ControlContainer.Controls.Add(grid);
            Controls.Add(dockPanel);
            // The caption shows a count of 0 before the first search.
            ChangeDockCaptition(0);
            // Created last, with this control, once the grid is ready.
            view = new SrchResultsArtifactView(this);
        }

        /// <summary>Starts the search; its results fill the grid when they arrive.</summary>
        public void Search(SearchHelper.SearchParams searchParams)
        {
            view.Search(searchParams);
        }

        /// <summary>The rows shown, one per document, in result order.</summary>
        public DataTable Results { get { return table; } }

        public string DockCaption { get { return dockPanel.Text; } }

        /// <summary>
        /// Read on each use, so captions and names follow the active language.
        /// </summary>
        string Language { get { return Program.GetBalanceCore().ActiveLanguage; } }

        public void ChangeDockCaptition(int resultCount)
        {
            count = resultCount;
            // Example: 3 results give the localized caption followed by (3).
            dockPanel.Text = StringLocalizer.Instance.GetString("SrchResults_Caption", Language) + " (" + resultCount + ")";
        }

        public void SetContentForNullResults()
        {
            // Clears the rows only; the caption and its count stay as ChangeDockCaptition last set
            // them.
            documents = new List<Artifact>();
            table.Rows.Clear();
        }

        public void SetContentForDocuments(List<Artifact> results)
        {
            // Copying the list lets OnCultureChanged pass documents back in and keeps later
            // changes to the caller's list out of the grid.
            documents = new List<Artifact>(results);
            table.Rows.Clear();
            foreach (Artifact doc in documents)
            {
                Artifact issue = doc["issue"] as Artifact;
                // Without an issue artifact the Issue and Date cells are empty; the date is the
                // issue's dDate in short date form for the current culture.
                table.Rows.Add(doc.GetName(Language), issue != null ? issue.GetName(Language) : string.Empty,
                    issue != null && issue["dDate"] != null ? Convert.ToDateTime(issue["dDate"]).ToShortDateString() : string.Empty, doc);
            }
        }

        /// <summary>Shows the caption and the same documents again in the new language.</summary>
        public void OnCultureChanged()
        {
            ChangeDockCaptition(count);
            SetContentForDocuments(documents);
        }

        void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Negative or out-of-range indexes, such as a header cell, are ignored.
            if (e.RowIndex < 0 || e.RowIndex >= table.Rows.Count) return;
            // Only DocumentArtifact rows open; other artifacts give null here and are skipped.
            var doc = table.Rows[e.RowIndex]["Artifact"] as DocumentArtifact;
            if (doc != null)
                ((MainRibbonForm)Program.GetBalanceCore().MainWindow).CreateChildForm(doc);
        }
    }
}

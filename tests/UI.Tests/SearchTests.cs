/*
 * Seeds one edition with an issue, a rubric, a publisher, four types, three documents and one
 * topic link. It then starts the main window once, shared by both facts through the class fixture,
 * and uses the ribbon's search controls as a user would. Each search clears the last one, enters
 * one criterion, clicks Найти and polls the results grid's visible Title column until it lists
 * exactly the expected titles in order. The first fact ends by double-clicking a result and
 * waiting for its document tab. The second checks the empty-result box and caption. Dispose
 * deletes only the edition row after base.Dispose.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZalvaRa.Options;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;
using ZalvaRa.UI.Forms.SearchForms;

namespace UI.Tests
{
    /// <summary>
    /// The main window on an edition under 10 with one issue and three documents of two of the
    /// four types the search ribbon lists, one of them under a topic.
    /// </summary>
    public class SearchTestsHost : MainWindowHost
    {
        /// <summary>
        /// Written with REPLACE under a fixed key, so a row left by an earlier run is overwritten
        /// instead of clashing.
        /// </summary>
        public const int Edition = 9;
        /// <summary>
        /// Ids of seeded rows that the facts compare against; OrderType is the one type the gallery
        /// step leaves ticked.
        /// </summary>
        public readonly int Order, Letter, Report, OrderType;

        public SearchTestsHost()
        {
            // an explicit key: the table's counter may be past 10
            Scalar("REPLACE INTO Editions (EditionID, NameRus, NameUkr) VALUES (?v, 'Вестник', 'Вісник')", Edition);
            // All three documents share this issue and rubric, so only type, title, text, number,
            // date and topic tell them apart.
            int issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Edition, 2026, 3, new DateTime(2026, 4, 6), "№3", "№3");
            int rubric = Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 1, "Налоги", "Податки");
            int publisher = Insert("Publishers", "NameRus,NameUkr", "Минфин", "Мінфін");
            // Four types are seeded though documents use only two; the gallery step unticks every
            // type except this one.
            OrderType = Insert("Types", "NameRus,NameUkr", "Приказ", "Наказ");
            int letterType = Insert("Types", "NameRus,NameUkr", "Письмо", "Лист");
            Insert("Types", "NameRus,NameUkr", "Закон", "Закон");
            Insert("Types", "NameRus,NameUkr", "Решение", "Рішення");
            // Inserts a Files row with the text in both languages, then a Documents row pointing
            // at it with the title in both languages, and returns the new document id.
            Func<int, string, string, string, DateTime, int> document = (type, title, text, number, accepted) =>
                Insert("Documents", "IssueID,RubricID,TypeID,PublisherID,FileID,TitleRus,TitleUkr,IdentityNumber,dDateAccept",
                    issue, rubric, type, publisher, Insert("Files", "TextRus,TextUkr", text, text), title, title, number, accepted);
            // Each criterion matches one document: "Приказ" is only in Order's title,
            // "ежеквартально" only in Report's text, "77/3" only in Letter's number, and only
            // Letter's date lies in the range searched later.
            Order = document(OrderType, "Приказ о ставках", "Ставка налога двадцать процентов", "15-п", new DateTime(2026, 1, 5));
            Letter = document(letterType, "Письмо об акцизе", "Акциз на топливо", "77/3", new DateTime(2026, 2, 7));
            Report = document(letterType, "Письмо о декларации", "Декларация подаётся ежеквартально", "12", new DateTime(2026, 3, 1));
            int taxes = Insert("SuperTopics", "EditionID,NameRus,NameUkr", Edition, "Налоги", "Податки");
            // Only Report is linked to a topic, under this edition's supertopic "Налоги"; the
            // topic step ticks exactly that node.
            Insert("DocumentsTopics", "DocumentID,TopicID", Report, Insert("Topics", "SuperTopicID,NameRus,NameUkr", taxes, "Отчётность", "Звітність"));
            // Both options are set before Start so the window opens on Edition, in Russian.
            ZalvaRa.Options.Options.IsFirstRun = false;
            CommonOptions.ActiveEdition = Edition;
            Start("ru");
        }

        public override void Dispose()
        {
            base.Dispose();
            // Runs after base.Dispose; the issue, types, documents and topics inserted above are
            // not deleted here.
            Scalar("DELETE FROM Editions WHERE EditionID = ?v", Edition);
        }
    }

    public class SearchTests : IClassFixture<SearchTestsHost>
    {
        private readonly SearchTestsHost h;

        public SearchTests(SearchTestsHost host) { h = host; }

        /// <summary>
        /// Finds the grid by name among the private searchResultsControl's descendants
        /// (Controls.Find with true) and takes the first match.
        /// </summary>
        private DataGridView Grid { get { return h.Ui(() => (DataGridView)((Control)MainWindowHost.Field(h.Window, "searchResultsControl")).Controls.Find("searchResultsGrid", true)[0]); } }

        /// <summary>
        /// Whether the ribbon's Найти button is enabled; Finds asserts it before clicking.
        /// </summary>
        private bool Enabled { get { return h.Ui(() => h.Window.mainRibbon.Items["searchButton"].Enabled); } }

        /// <summary>
        /// Writes straight into a ribbon edit item's EditValue, where a user's entry would end up.
        /// </summary>
        private void Set(string item, object value) { h.Ui(() => ((DevExpress.XtraBars.BarEditItem)h.Window.mainRibbon.Items[item]).EditValue = value); }

        /// <summary>Clears the search, lets the criterion be set, clicks Найти and waits for those titles in the results' rows.</summary>
        private void Finds(Action criterion, params string[] titles)
        {
            // The window is shared by every search, so without clearing, a criterion from the
            // previous call would still narrow this one.
            h.Click("btnClearSearch");
            criterion();
            Assert.True(Enabled);
            h.Click("searchButton");
            DataGridView grid = Grid;
            Func<string> shown = () =>
            {
                // The column is looked up again on every poll; Single throws unless exactly one
                // visible column is bound to Title.
                DataGridViewColumn title = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.Visible && c.DataPropertyName == "Title");
                return string.Join(" | ", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[title.Index].Value));
            };
            // Comparing joined strings checks both the rows and their order; with no titles the
            // expected text is empty, so the wait ends on an empty grid.
            h.WaitUntil(() => shown() == string.Join(" | ", titles), string.Join(" | ", titles));
        }

        [Fact]
        public void TitleTextNumberTypeTopicAndDateSearchesShowTheirRowsAndADoubleClickOpensTheDocument()
        {
            // Finds clears first, so each line here tests one criterion on its own.
            Finds(() => Set("_docNameEdit", "Приказ"), "Приказ о ставках");
            Finds(() => Set("_docTextEdit", "ежеквартально"), "Письмо о декларации");
            Finds(() => Set("_searchIDEdit", "77/3"), "Письмо об акцизе");

            // the types gallery: clicks leave only the order type picked, which enables Найти
            Finds(() =>
            {
                // Nothing is set right after clearing, so Найти must stay disabled until a type is
                // unticked.
                Assert.False(Enabled);
                var gallery = (RibbonGalleryCheckListControl)MainWindowHost.Field(h.Window, "ribbonGalleryCheckListControl1");
                h.Ui(() =>
                {
                    // Gallery items and the bar item's picture boxes are paired by position:
                    // picture i shows type i.
                    var types = gallery.GetAllItems().Select(w => ((ArtifactGUIWrapper)w).Artifact.ID).ToList();
                    var pictures = ((ToolStripControlHost)MainWindowHost.Shown(h.Window.mainRibbon.Items["ribbonGalleryBarItem1"])).Control.Controls[0].Controls.OfType<PictureBox>().ToList();
                    for (int i = 0; i < types.Count; i++)
                        if (types[i] != h.OrderType) typeof(Control).GetMethod("OnClick", MainWindowHost.All).Invoke(pictures[i], new object[] { EventArgs.Empty });
                });
            }, "Приказ о ставках");

            // Параметры shows the topic selector: a ticked topic, then its own button
            Finds(() =>
            {
                h.Click("btnSearchOptions");
                var selector = (TopicSelector)MainWindowHost.Field(h.Window, "searchTopicsForm");
                TreeView topics = h.Ui(() => selector.Controls.OfType<TreeView>().First());
                // Waits until the selector's tree is in the window, visible, and lists just the
                // edition's one supertopic before expanding it.
                h.WaitUntil(() => h.Window.Contains(topics) && topics.Visible && topics.Nodes.Count == 1 && topics.Nodes[0].Text == "Налоги", "the edition's supertopic");
                h.Ui(() => topics.Nodes[0].Expand());
                h.WaitUntil(() => topics.Nodes[0].Nodes.Count == 1 && topics.Nodes[0].Nodes[0].Text == "Отчётность", "its topic");
                // The selector's first button applies the ticked topic as the criterion.
                h.Ui(() => { topics.Nodes[0].Nodes[0].Checked = true; selector.Controls.OfType<Button>().First().PerformClick(); });
            }, "Письмо о декларации");

            // Both ends of the range are set; only Letter's date falls between them.
            Finds(() => { Set("_searchPublishDateStartEdit", new DateTime(2026, 2, 1)); Set("_searchPublishDateEndEdit", new DateTime(2026, 2, 28)); }, "Письмо об акцизе");

            DataGridView grid = Grid;
            // Cell (0,0) is the only row the date search left, which is Letter.
            h.Ui(() => typeof(DataGridView).GetMethod("OnCellDoubleClick", MainWindowHost.All).Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) }));
            // Passes once any tab's child form holds a document whose ID is Letter's.
            h.WaitUntil(() => h.Window.GetTabbedMdiManager().Pages.Any(p => p.MdiChild is ChildForm && ((ChildForm)p.MdiChild).GetDocument() != null && ((ChildForm)p.MdiChild).GetDocument().ID == h.Letter), "the document's tab");
            // Nothing may have been recorded in Thrown across all the steps above.
            Assert.Empty(h.Thrown);
        }

        [Fact]
        public void ASearchWithNoMatchShowsTheNoResultsBox()
        {
            // Cleared so that a box opened by an earlier fact cannot satisfy the wait below.
            h.Opened.Clear();
            // With no titles, Finds waits for the grid to have no rows.
            Finds(() => Set("_docNameEdit", "Несуществующий"));
            h.WaitUntil(() => h.Opened.Any(b => b.Contains("No results were found")), "the no-results box");
            // The results caption ends with the row count in parentheses, zero here.
            Assert.EndsWith("(0)", h.Ui(() => ((SrchResultsControl)MainWindowHost.Field(h.Window, "searchResultsControl")).DockCaption));
        }
    }
}

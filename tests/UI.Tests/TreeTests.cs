using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.Options;
using ZalvaRa.SevenZipWrapper;
using ZalvaRa.UI.Forms;
using ZalvaRa.UI.Utils;

namespace UI.Tests
{
    /// <summary>
    /// The main window over two editions under 10 (ContentViewForm lists only those), started with
    /// the second active: the first with issues in two years, two documents and guide topics, the
    /// second with one issue, its document and a supertopic.
    /// </summary>
    public class TreeTestsHost : MainWindowHost
    {
        public const int Alpha = 7, Beta = 8;
        public readonly int Notice, Order;

        public TreeTestsHost()
        {
            // explicit keys: the table's counter may be past 10
            foreach (int e in new[] { Alpha, Beta })
                Scalar("REPLACE INTO Editions (EditionID, NameRus, NameUkr) VALUES (?v, CONCAT('Издание ', ?v), CONCAT('Видання ', ?v))", e);
            int march5 = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Alpha, 2026, 5, new DateTime(2026, 3, 2), "№5", "№5");
            int march6 = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Alpha, 2026, 6, new DateTime(2026, 3, 16), "№6", "№6");
            Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Alpha, 2025, 20, new DateTime(2025, 11, 10), "№20", "№20");
            int january = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Beta, 2024, 1, new DateTime(2024, 1, 15), "№1", "№1");
            int rubric = Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Alpha, 1, "Налоги", "Податки");
            int publisher = Insert("Publishers", "NameRus,NameUkr", "Минфин", "Мінфін");
            int type = Insert("Types", "NameRus,NameUkr", "Приказ", "Наказ");
            Func<int, string, int> document = (issue, title) => Insert("Documents", "IssueID,RubricID,TypeID,PublisherID,FileID,TitleRus,TitleUkr,dDateAccept",
                issue, rubric, type, publisher, Insert("Files", "FileRus,TextRus", SZipWrapper.CompressData(Encoding.UTF8.GetBytes("<html><body>" + title + "</body></html>")), title), title, title, new DateTime(2026, 1, 10));
            Order = document(march6, "Приказ о ставках");
            // as the document editor saves it: without a publisher
            Scalar("UPDATE Documents SET PublisherID = NULL WHERE DocumentID = ?v", Order);
            document(march5, "Письмо об акцизе");
            Notice = document(january, "Уведомление о сроках");
            int taxes = Insert("SuperTopics", "EditionID,NameRus,NameUkr", Alpha, "Налоги", "Податки");
            Insert("SuperTopics", "EditionID,NameRus,NameUkr", Alpha, "Бухучёт", "Бухоблік");
            Insert("SuperTopics", "EditionID,NameRus,NameUkr", Beta, "Право", "Право");
            Insert("DocumentsTopics", "DocumentID,TopicID", Order, Insert("Topics", "SuperTopicID,NameRus,NameUkr", taxes, "НДС", "ПДВ"));
            Insert("Topics", "SuperTopicID,NameRus,NameUkr", taxes, "Акциз", "Акциз");
            // a user who chose the second edition last time
            ZalvaRa.Options.Options.IsFirstRun = false;
            CommonOptions.ActiveEdition = Beta;
            Start("ru");
        }

        public override void Dispose()
        {
            base.Dispose();
            foreach (int e in new[] { Alpha, Beta })
                Scalar("DELETE FROM Editions WHERE EditionID = ?v", e);
        }
    }

    public class TreeTests : IClassFixture<TreeTestsHost>
    {
        private readonly TreeTestsHost h;

        public TreeTests(TreeTestsHost host) { h = host; }

        /// <summary>Picks the edition in the ribbon's edition box.</summary>
        private void Choose(int edition)
        {
            h.Ui(() => ((ToolStripControlHost)MainWindowHost.Shown(h.Window.mainRibbon.Items["_activeEditionCombo"])).Control
                .Controls.OfType<ComboBox>().First().SelectedItem = "Издание " + edition);
            h.Settle();
        }

        /// <summary>The nodes' texts, each followed by its loaded children in brackets.</summary>
        private static string Shape(TreeNodeCollection nodes)
        {
            return string.Join(" ", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 && n.Nodes[0].Tag != null ? "[" + Shape(n.Nodes) + "]" : "")));
        }

        private void Shows(TreeView tree, string shape) { h.WaitUntil(() => Shape(tree.Nodes) == shape, shape + " (shown: " + h.Ui(() => Shape(tree.Nodes)) + ")"); }

        /// <summary>The centre form's rows: document titles, or the names of years and months.</summary>
        private string Centre()
        {
            var rows = (DataTable)((DevExpress.XtraGrid.GridControl)MainWindowHost.Field(h.Window.GetContentViewForm(), "contentGrid")).DataSource;
            return rows == null ? "" : string.Join(" | ", rows.Rows.Cast<DataRow>().Select(r => r[rows.Columns.Contains("PublicationTitleRussian") ? "PublicationTitleRussian" : "NameRus"]).OrderBy(t => t));
        }

        private void Lists(string rows) { h.WaitUntil(() => Centre() == rows, rows + " (shown: " + h.Ui(Centre) + ")"); }

        private void Select(TreeView tree, Func<TreeNode> node) { h.Ui(() => tree.SelectedNode = node()); h.Settle(); }

        [Fact]
        public void ContentsAndGuideFollowTheActiveEditionInEveryOrderAndListDocumentsInTheCentre()
        {
            // started with the second edition active: its year, month and issue
            TreeView contents = h.DockTree("Содержание");
            Shows(contents, "2024[Январь[№1]]");

            // a switch with the tab open: the other edition's years, months and issues, newest first
            Choose(TreeTestsHost.Alpha);
            Shows(contents, "2026[Март[№6 №5]] 2025[Ноябрь[№20]]");
            Lists("2025 | 2026");
            // a double click on a year row lists its months, on a month row that month's documents
            h.OpenContentsRow((view, r) => "2026".Equals(view.GetDataRow(r)["NameRus"]), "the year 2026");
            Lists("Март");
            h.OpenContentsRow((view, r) => "Март".Equals(view.GetDataRow(r)["NameRus"]), "March");
            Lists("Письмо об акцизе | Приказ о ставках");
            Select(contents, () => contents.Nodes[0].Nodes[0]);
            Lists("Письмо об акцизе | Приказ о ставках");
            // a month's documents are dated by their issues
            Assert.Equal(new[] { new DateTime(2026, 3, 2), new DateTime(2026, 3, 16) }, h.Ui(() =>
                ((DataTable)((DevExpress.XtraGrid.GridControl)MainWindowHost.Field(h.Window.GetContentViewForm(), "contentGrid")).DataSource).Rows.Cast<DataRow>().Select(r => (DateTime)r["IssueDate"]).OrderBy(d => d).ToArray()));
            Select(contents, () => contents.Nodes[0].Nodes[0].Nodes[0]);
            Lists("Приказ о ставках");

            // the guide's tab first opened after a switch: supertopics, a supertopic's topics, a topic's documents
            TreeView guide = h.DockTree("Путеводитель");
            Shows(guide, "Бухучёт Налоги");
            h.Ui(() => guide.Nodes[1].Expand());
            Shows(guide, "Бухучёт Налоги[Акциз НДС]");
            Select(guide, () => guide.Nodes[1].Nodes[1]);
            Lists("Приказ о ставках");
            h.OpenFromContents(h.Order, "Приказ о ставках");
            h.Ui(h.DocumentTab().Close);

            // back and forth
            Choose(TreeTestsHost.Beta);
            Shows(guide, "Право");
            Shows(contents, "2024[Январь[№1]]");
            Choose(TreeTestsHost.Alpha);
            Shows(guide, "Бухучёт Налоги[Акциз НДС]");
            Shows(contents, "2026[Март[№6 №5]] 2025[Ноябрь[№20]]");
            Assert.Empty(h.Thrown);
        }

        private object Favorites(out TreeView tree)
        {
            object favorites = MainWindowHost.Field(h.Window, "favorites");
            TreeView t = tree = h.DockTree("Избранное");
            h.WaitUntil(() => t.Nodes.Count == 1 && t.Nodes[0].Tag is FolderArtifact, "the favourites' root folder");
            h.Ui(() => { t.Nodes[0].Expand(); t.SelectedNode = t.Nodes[0]; });
            h.Settle();
            return favorites;
        }

        private void Press(object favorites, string item) { h.Click((BarItem)MainWindowHost.Field(favorites, item)); }

        /// <summary>Ends a label edit of the node with that text, as the tree does when the user has typed it.</summary>
        private void Rename(TreeView tree, TreeNode node, string text)
        {
            h.Ui(() => typeof(TreeView).GetMethod("OnAfterLabelEdit", MainWindowHost.All).Invoke(tree, new object[] { new NodeLabelEditEventArgs(node, text) }));
            h.Settle();
        }

        /// <summary>Drags the node over the target, which selects it and loads its contents, and drops it there.</summary>
        private void Drop(TreeView tree, TreeNode node, TreeNode target)
        {
            foreach (string handler in new[] { "OnDragOver", "OnDragDrop" })
            {
                h.Ui(() =>
                {
                    System.Drawing.Point at = tree.PointToScreen(new System.Drawing.Point(target.Bounds.X + 2, target.Bounds.Y + target.Bounds.Height / 2));
                    typeof(Control).GetMethod(handler, MainWindowHost.All).Invoke(tree, new object[] { new DragEventArgs(new DataObject(node), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
                });
                h.Settle();
            }
        }

        private TreeNode Node<T>(TreeView tree, int id) where T : Artifact
        {
            h.Settle();
            return h.Ui(() => MainWindowHost.Descendants(tree.Nodes).SingleOrDefault(n => n.Tag is T && ((Artifact)n.Tag).ID == id));
        }

        [Fact]
        public void FavouritesAddRenameAndDeleteAFolder()
        {
            TreeView tree;
            object favorites = Favorites(out tree);
            Press(favorites, "biAddFolder");
            TreeNode folder = h.Ui(() => tree.Nodes[0].Nodes.Cast<TreeNode>().Last(n => n.Tag is FolderArtifact));
            int id = ((Artifact)folder.Tag).ID;
            h.Settle();
            Assert.Equal(1L, Convert.ToInt64(Row("SELECT ChildToFolder FROM Folders WHERE FolderID = ?v", id)));

            Rename(tree, Node<FolderArtifact>(tree, id), "Отчёты");
            Assert.Equal("Отчёты", Row("SELECT Name FROM Folders WHERE FolderID = ?v", id));

            // a second folder dragged into the first is stored under it
            h.Ui(() => tree.SelectedNode = tree.Nodes[0]);
            Press(favorites, "biAddFolder");
            int inner = h.Ui(() => ((Artifact)tree.Nodes[0].Nodes.Cast<TreeNode>().Last(n => n.Tag is FolderArtifact).Tag).ID);
            Drop(tree, Node<FolderArtifact>(tree, inner), Node<FolderArtifact>(tree, id));
            Assert.Equal((long)id, Convert.ToInt64(Row("SELECT ChildToFolder FROM Folders WHERE FolderID = ?v", inner)));

            h.Ui(() => tree.SelectedNode = Node<FolderArtifact>(tree, id));
            Press(favorites, "biDelete");
            Assert.Equal(0L, Row("SELECT COUNT(*) FROM Folders WHERE FolderID = ?v", id));
            Assert.Null(Node<FolderArtifact>(tree, id));
        }

        [Fact]
        public void FavouritesBookmarkTheCentreRowThenRenameAndDeleteIt()
        {
            // the edition the window started with, so the test of the start order may come after this one
            Choose(TreeTestsHost.Beta);
            TreeView contents = h.DockTree("Содержание");
            Shows(contents, "2024[Январь[№1]]");
            Select(contents, () => contents.Nodes[0].Nodes[0].Nodes[0]);
            Lists("Уведомление о сроках");
            h.Ui(() => ((DevExpress.XtraGrid.Views.Base.ColumnView)MainWindowHost.Field(h.Window.GetContentViewForm(), "contentAView")).FocusedRowHandle = 0);

            TreeView tree;
            object favorites = Favorites(out tree);
            Press(favorites, "biAdd");
            int id = h.Ui(() => ((Artifact)tree.SelectedNode.Tag).ID);
            Assert.Equal("Уведомление о сроках", h.Ui(() => tree.SelectedNode.Text));
            Assert.Equal(h.Notice, Convert.ToInt32(Row("SELECT DocumentID FROM Bookmarks WHERE BookmarkID = ?v", id)));
            Assert.Equal(1, Convert.ToInt32(Row("SELECT FolderID FROM Bookmarks WHERE BookmarkID = ?v", id)));

            Rename(tree, Node<BookmarkArtifact>(tree, id), "Ставки");
            Assert.Equal("Ставки", Row("SELECT Name FROM Bookmarks WHERE BookmarkID = ?v", id));

            // dragged into a new folder, the bookmark is stored in it
            h.Ui(() => tree.SelectedNode = tree.Nodes[0]);
            Press(favorites, "biAddFolder");
            int folder = h.Ui(() => ((Artifact)tree.Nodes[0].Nodes.Cast<TreeNode>().Last(n => n.Tag is FolderArtifact).Tag).ID);
            Drop(tree, Node<BookmarkArtifact>(tree, id), Node<FolderArtifact>(tree, folder));
            Assert.Equal(folder, Convert.ToInt32(Row("SELECT FolderID FROM Bookmarks WHERE BookmarkID = ?v", id)));

            h.Ui(() => tree.SelectedNode = Node<BookmarkArtifact>(tree, id));
            Press(favorites, "biDelete");
            Assert.Equal(0L, Row("SELECT COUNT(*) FROM Bookmarks WHERE BookmarkID = ?v", id));
            TreeNode folderNode = Node<FolderArtifact>(tree, folder);
            Assert.True(h.Ui(() => tree.SelectedNode == folderNode));
        }

        private object Row(string sql, object id) { h.Settle(); return TreeTestsHost.Scalar(sql, id); }

        [Fact]
        public void ContentHtmlGroupsEntriesUnderTheirSectionAndFlushesTheLast()
        {
            object generator = Activator.CreateInstance(MainWindowHost.UI.GetType("ZalvaRa.UI.Utils.ContentHtmlGenerator"));
            Action<string, string> call = (name, arg) => generator.GetType().GetMethod(name).Invoke(generator, new object[] { arg });
            call("AddContentTitle", "Выпуск №5");
            call("AddContentLevelOne", "Налоги");
            call("AddContentLevelTwo", "<b>3</b>НДС");
            call("AddContentLevelTwo", "<b>7</b>Прибыль");
            call("AddContentLevelOne", "Право");
            call("AddContentLevelTwo", "Договоры");
            generator.GetType().GetProperty("HtmlTemplate").SetValue(generator, "td{color:red}");
            string html = (string)generator.GetType().GetProperty("GetContentHtml").GetValue(generator);

            string[] order = { "Выпуск №5", "Налоги", "<b>3</b>НДС", "<b>7</b>Прибыль", "Право", "Договоры" };
            int[] at = order.Select(s => html.IndexOf(s, StringComparison.Ordinal)).ToArray();
            Assert.DoesNotContain(-1, at);
            Assert.Equal(at.OrderBy(i => i), at);
            Assert.Contains("td{color:red}", html);
            Assert.DoesNotContain("%LEVEL", html);
            Assert.DoesNotContain("%CONTENT%", html);
        }

        [Fact]
        public void OnlyEditionsTenToThirteenAreManual()
        {
            Assert.Equal(new[] { BalanceEditions.Polennaya_Informatsiya, BalanceEditions.Docs_for_Consult, BalanceEditions.Blanki, BalanceEditions.Normativnie_Dockumenty },
                Enum.GetValues(typeof(BalanceEditions)).Cast<BalanceEditions>().Where(EditionKeeper.IsManual).ToArray());
        }
    }
}

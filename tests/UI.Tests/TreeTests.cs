using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Domain.Tests;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.Options;
using ZalvaRa.UI.Forms;
using ZalvaRa.UI.Utils;

namespace UI.Tests
{
    /// <summary>
    /// The content, guide and favourites panels (Content, Guide, Favorites controls with their
    /// trees) on Program's BalanceCore, run in GUI mode on its own GUI thread, over rows in MariaDB.
    /// </summary>
    public class TreeTests : TestRows, IDisposable
    {
        private static readonly Assembly UI = typeof(Favorites).Assembly;
        private readonly BalanceCore core = (BalanceCore)UI.GetType("ZalvaRa.UI.Program").GetMethod("GetBalanceCore").Invoke(null, null);
        private readonly List<IArtifactView> views;
        private Host window;
        private bool rootFolderMade;

        private class Host : Form, IMainWindow
        {
            public void SetStatusString(string statusString) { }
            public void ResetState() { }
        }

        public TreeTests()
        {
            StartDatabase();
            // the core's notifications go to the last core made; tests elsewhere may have made others
            typeof(BalanceCore).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, core);
            views = (List<IArtifactView>)typeof(BalanceCore).GetField("ArtifactViewList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(core);
            views.Clear();
            var ready = new ManualResetEvent(false);
            var gui = new Thread(() =>
            {
                window = new Host { Width = 400, Height = 500 };
                window.Show();
                core.InitInstance(window, CoreExecutionMode.GUIMode);
                core.Start();
                core.ActiveLanguage = "ru";
                ready.Set();
                Application.Run();
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
            ready.WaitOne();
            SearchArtifact.GetAllEditions.GetChildren().Invalidate();
        }

        public void Dispose()
        {
            Settle();
            Gui(() => { views.Clear(); window.Close(); Application.ExitThread(); return 0; });
            DeleteInserted();
            if (rootFolderMade) Scalar("DELETE FROM Folders WHERE FolderID = ?v", 1);
        }

        private T Gui<T>(Func<T> f) { return (T)window.Invoke(f); }

        private void WaitUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!Gui(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Lets the core's queue and the GUI work it hands back run out, so the test thread's own
        /// queries do not share the gateway's one connection with a running command.
        /// </summary>
        private void Settle()
        {
            for (int i = 0; i < 2; i++)
            {
                core.WaitQueueToComplete();
                Gui(() => 0);
            }
        }

        private void AssertRow(string sql, object id, object expected)
        {
            Settle();
            Assert.Equal(expected, Scalar(sql, id));
        }

        /// <summary>Shows the panel in the host window (its Load makes the tree) and returns its TreeView.</summary>
        private TreeView Show(Control panel)
        {
            return Gui(() => { panel.Dock = DockStyle.Fill; window.Controls.Add(panel); return panel.Controls.OfType<TreeView>().First(); });
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name).Invoke(o, args);
        }

        /// <summary>An edition that sorts first by NameRus, so it is the one the panels open with.</summary>
        private int FirstEdition()
        {
            int edition = Insert("Editions", "NameRus,NameUkr", "!Тестовое издание", "!Тестове видання");
            CommonOptions.ActiveEdition = edition;
            return edition;
        }

        [Fact]
        public void ContentTreeFillsYearsMonthsAndIssuesOfTheEdition()
        {
            int edition = FirstEdition();
            int march1 = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 5, new DateTime(2026, 3, 2), "№5", "№5");
            int march2 = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 6, new DateTime(2026, 3, 16), "№6", "№6");
            int november = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2025, 20, new DateTime(2025, 11, 10), "№20", "№20");

            TreeView tree = Show(new Content());
            WaitUntil(() => tree.Nodes.Count == 2 && tree.Nodes[0].Name == "2026");

            Assert.Equal(new[] { "2026", "2025" }, Gui(() => tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
            TreeNode march = Gui(() => tree.Nodes[0].Nodes.Cast<TreeNode>().Single());
            Assert.Equal("3", march.Name);
            Assert.Equal(new[] { march1, march2 }, Gui(() => march.Nodes.Cast<TreeNode>().Select(n => ((Artifact)n.Tag).ID).OrderBy(i => i).ToArray()));
            // the month node carries the issue that opened it (the latest: issues come newest first) under "Month"
            Assert.Equal(march2, Gui(() => ((Dictionary<string, Artifact>)march.Tag)["Month"].ID));
            Assert.Equal(new[] { "11" }, Gui(() => tree.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Name).ToArray()));
            Assert.Equal(november, Gui(() => ((Artifact)tree.Nodes[1].Nodes[0].Nodes[0].Tag).ID));
        }

        [Fact]
        public void GuideTreeShowsSupertopicsAndLoadsTopicsOnExpand()
        {
            int edition = FirstEdition();
            int taxes = Insert("SuperTopics", "EditionID,NameRus,NameUkr", edition, "Налоги", "Податки");
            Insert("SuperTopics", "EditionID,NameRus,NameUkr", edition, "Бухучёт", "Бухоблік");
            int vat = Insert("Topics", "SuperTopicID,NameRus,NameUkr", taxes, "НДС", "ПДВ");
            int excise = Insert("Topics", "SuperTopicID,NameRus,NameUkr", taxes, "Акциз", "Акциз");

            TreeView tree = Show(new Guide());
            WaitUntil(() => tree.Nodes.Count == 2 && tree.Nodes[0].Tag is SuperTopicArtifact);
            Assert.Equal(new[] { "Бухучёт", "Налоги" }, Gui(() => tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));

            TreeNode taxesNode = Gui(() => tree.Nodes.Cast<TreeNode>().Single(n => ((Artifact)n.Tag).ID == taxes));
            Gui(() => { taxesNode.Expand(); return 0; });
            WaitUntil(() => taxesNode.Nodes.Count == 2 && taxesNode.Nodes[0].Tag is TopicArtifact);

            Assert.Equal(new[] { "Акциз", "НДС" }, Gui(() => taxesNode.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
            Assert.Equal(new[] { vat, excise }, Gui(() => taxesNode.Nodes.Cast<TreeNode>().Select(n => ((Artifact)n.Tag).ID).OrderBy(i => i).ToArray()));
            Assert.Equal("Налоги", Gui(() => taxesNode.Text));
        }

        /// <summary>Opens the favourites panel on the root folder (FolderID 1) and returns its tree wrapper.</summary>
        private object OpenFavorites(out TreeView tree)
        {
            if (Scalar("SELECT COUNT(*) FROM Folders WHERE FolderID = ?v", 1).Equals(0L))
            {
                Scalar("INSERT INTO Folders (FolderID, Name, MyLibrary) VALUES (?v, 'Моя библиотека', 1)", 1);
                rootFolderMade = true;
            }
            var panel = new Favorites();
            tree = Show(panel);
            TreeView t = tree;
            WaitUntil(() => t.Nodes.Count == 1 && t.Nodes[0].Tag is FolderArtifact);
            // the library is opened as a user would, so its nodes can be clicked
            Gui(() => { t.Nodes[0].Expand(); return 0; });
            Settle();
            return Gui(() => Field(panel, "treFavoritesView"));
        }

        [Fact]
        public void FavoritesAddsRenamesAndDeletesAFolder()
        {
            TreeView tree;
            object favorites = OpenFavorites(out tree);

            // a name over 99 characters is cut to 96 and "..."
            string longName = new string('п', 150);
            TreeNode folder = Gui(() => { Call(favorites, "AddNewFolder", longName); return tree.Nodes[0].Nodes.Cast<TreeNode>().Last(); });
            int id = ((Artifact)folder.Tag).ID;
            Inserted("Folders", id);
            Settle();
            Assert.Equal(new string('п', 96) + "...", Scalar("SELECT Name FROM Folders WHERE FolderID = ?v", id));
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT ChildToFolder FROM Folders WHERE FolderID = ?v", id)));

            // renamed the way the panel's label edit does it (the folder's load notice has rebuilt the root's nodes)
            folder = NodeOf<FolderArtifact>(tree, id);
            Gui(() => { folder.Text = "Отчёты"; Call(favorites, "ChangeArtifactName", folder); return 0; });
            AssertRow("SELECT Name FROM Folders WHERE FolderID = ?v", id, "Отчёты");
            Assert.Equal("Отчёты", NodeOf<FolderArtifact>(tree, id).Text);

            folder = NodeOf<FolderArtifact>(tree, id);
            Gui(() => { tree.SelectedNode = folder; Call(favorites, "DeleteSelectedNode"); return 0; });
            AssertRow("SELECT COUNT(*) FROM Folders WHERE FolderID = ?v", id, 0L);
            Assert.Empty(Gui(() => All(tree.Nodes).Where(n => n.Tag is FolderArtifact && ((Artifact)n.Tag).ID == id).ToList()));
        }

        [Fact]
        public void FavoritesAddsRenamesAndDeletesABookmark()
        {
            int issue = Insert("Issues", "EditionID,Year,Number,dDate", FirstEdition(), 2026, 1, new DateTime(2026, 1, 5));
            int type = Insert("Types", "NameRus,NameUkr", "Приказ", "Наказ");
            int doc = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, Insert("Files", "TextRus", ""), "Приказ о ставках", "Наказ про ставки");
            TreeView tree;
            object favorites = OpenFavorites(out tree);
            Settle();
            Artifact document = ArtifactCreator.Create(typeof(DocumentArtifact), doc);

            TreeNode bookmark = Gui(() => { tree.SelectedNode = tree.Nodes[0]; Call(favorites, "AddBookmark", document); return tree.SelectedNode; });
            int id = ((Artifact)bookmark.Tag).ID;
            Inserted("Bookmarks", id);
            Settle();
            Assert.Equal("Приказ о ставках", Gui(() => bookmark.Text));
            Assert.Equal(doc, Convert.ToInt32(Scalar("SELECT DocumentID FROM Bookmarks WHERE BookmarkID = ?v", id)));
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT FolderID FROM Bookmarks WHERE BookmarkID = ?v", id)));
            Assert.Equal("Приказ о ставках", Scalar("SELECT Name FROM Bookmarks WHERE BookmarkID = ?v", id));

            bookmark = NodeOf<BookmarkArtifact>(tree, id);
            Gui(() => { bookmark.Text = "Ставки"; Call(favorites, "ChangeArtifactName", bookmark); return 0; });
            AssertRow("SELECT Name FROM Bookmarks WHERE BookmarkID = ?v", id, "Ставки");

            bookmark = NodeOf<BookmarkArtifact>(tree, id);
            Gui(() => { tree.SelectedNode = bookmark; Call(favorites, "DeleteSelectedNode"); return 0; });
            AssertRow("SELECT COUNT(*) FROM Bookmarks WHERE BookmarkID = ?v", id, 0L);
            Assert.True(Gui(() => tree.SelectedNode == tree.Nodes[0]));
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        /// <summary>The tree's current node for this artifact, once the notices in flight have arrived.</summary>
        private TreeNode NodeOf<T>(TreeView tree, int id) where T : Artifact
        {
            Settle();
            return Gui(() => All(tree.Nodes).Single(n => n.Tag is T && ((Artifact)n.Tag).ID == id));
        }

        /// <summary>Rows the program made, deleted with the test's own.</summary>
        private void Inserted(string table, int id)
        {
            ((List<KeyValuePair<string, int>>)typeof(TestRows).GetField("inserted", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this)).Insert(0, new KeyValuePair<string, int>(table, id));
        }

        [Fact]
        public void ContentHtmlGroupsEntriesUnderTheirSectionAndFlushesTheLast()
        {
            object generator = Activator.CreateInstance(UI.GetType("ZalvaRa.UI.Utils.ContentHtmlGenerator"));
            Call(generator, "AddContentTitle", "Выпуск №5");
            Call(generator, "AddContentLevelOne", "Налоги");
            Call(generator, "AddContentLevelTwo", "<b>3</b>НДС");
            Call(generator, "AddContentLevelTwo", "<b>7</b>Прибыль");
            Call(generator, "AddContentLevelOne", "Право");
            Call(generator, "AddContentLevelTwo", "Договоры");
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

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Domain.Tests;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.Options;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The document editor and its controls (document selector, HTML editor, attachments, link
    /// button) on Program's core, started on a GUI thread of their own, with MariaDB rows.
    /// </summary>
    public class EditorTests : TestRows, IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly BalanceCore Core = (BalanceCore)typeof(DocumentEditor).Assembly.GetType("ZalvaRa.UI.Program").GetMethod("GetBalanceCore").Invoke(null, null);
        private readonly List<KeyValuePair<string, int>> cleanup = new List<KeyValuePair<string, int>>();
        private readonly int activeEdition = CommonOptions.ActiveEdition;
        private Window window;

        private class Window : Form, IMainWindow
        {
            public void SetStatusString(string statusString) { }
            public void ResetState() { }
        }

        public EditorTests()
        {
            StartDatabase();
            var ready = new ManualResetEvent(false);
            var gui = new Thread(() =>
            {
                window = new Window();
                IntPtr h = window.Handle;
                // a test before may have disposed Program's core (the "up" start does)
                typeof(BalanceCore).GetProperty("Instance", Any).SetValue(null, Core, null);
                Core.InitInstance(window, CoreExecutionMode.GUIMode);
                Core.Start();
                ready.Set();
                Application.Run();
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
            ready.WaitOne();
        }

        public void Dispose()
        {
            window.Invoke(new Action(Application.ExitThread));
            CommonOptions.ActiveEdition = activeEdition;
            foreach (var row in cleanup) Scalar(row.Key, row.Value);
            DeleteInserted();
        }

        private void OnGui(Action a) { window.Invoke(a); }

        private static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

        private static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }

        private static Form Host(Control c)
        {
            var f = new Form { Width = 900, Height = 600 };
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.Show();
            return f;
        }

        private static void Click(Control c, string name) { ((SimpleButton)c.Controls.Find(name, true).Single()).PerformClick(); }

        /// <summary>An edition whose ID is none of the special ones (manual 7-13, 15).</summary>
        private int NewEdition()
        {
            int id;
            do id = Insert("Editions", "NameRus,NameUkr", "Издание", "Видання"); while (id > 6 && id < 16);
            return id;
        }

        [Fact]
        public void DocumentSelectorMovesDocumentsAcross()
        {
            int edition = NewEdition();
            int issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 3, new DateTime(2026, 3, 5), "Выпуск 3", "Випуск 3");
            int type = Insert("Types", "NameRus,NameUkr", "Статья", "Стаття");
            int file = Insert("Files", "TextRus", "");
            int a = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, file, "Документ А", "Документ А");
            int b = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, file, "Документ Б", "Документ Б");
            OnGui(() =>
            {
                SearchArtifact.GetAllEditions.Result.Invalidate();
                var selector = new DocumentSelectorControl();
                using (Host(selector))
                {
                    selector.Init();
                    var left = (TreeView)selector.Controls.Find("treeView1", true).Single();
                    var right = (TreeView)selector.Controls.Find("treeView2", true).Single();
                    // the whole edition: its year, month and issue are loaded on the way
                    left.SelectedNode = left.Nodes.Cast<TreeNode>().Single(n => ((Artifact)n.Tag).ID == edition);
                    Click(selector, "simpleButton1");
                    Assert.Equal(new[] { a, b }, selector.SelectedDocuments.Select(d => d.ID).OrderBy(i => i));

                    // right tree: edition > issue > documents; one document goes back
                    TreeNode issueNode = right.Nodes.Cast<TreeNode>().Single(n => ((Artifact)n.Tag).ID == edition).Nodes.Cast<TreeNode>().Single();
                    Assert.Equal(issue, ((Artifact)issueNode.Tag).ID);
                    right.SelectedNode = issueNode.Nodes.Cast<TreeNode>().Single(n => ((Artifact)n.Tag).ID == a);
                    Click(selector, "simpleButton2");
                    Assert.Equal(new[] { b }, selector.SelectedDocuments.Select(d => d.ID));
                    Assert.Single(issueNode.Nodes);
                }
            });
        }

        [Fact]
        public void DocumentEditorCreatesAndSavesADocument()
        {
            int edition = NewEdition();
            int issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 4, new DateTime(2026, 4, 1), "Выпуск 4", "Випуск 4");
            int rubric = Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", edition, 1, "Фрагмент газеты", "Фрагмент газети");
            int superTopic = Insert("SuperTopics", "EditionID,NameRus,NameUkr", edition, "Раздел", "Розділ");
            int topic = Insert("Topics", "SuperTopicID,NameRus,NameUkr", superTopic, "Налоги", "Податки");
            int type = Insert("Types", "NameRus,NameUkr", "Письмо", "Лист");
            // a new document starts with type 9 (DocumentEditor.CreateNew)
            if (Convert.ToInt64(Scalar("SELECT COUNT(*) FROM Types WHERE TypeID = ?v", 9)) == 0)
            {
                Scalar("INSERT INTO Types (TypeID, NameRus, NameUkr) VALUES (?v, 'Статья', 'Стаття')", 9);
                cleanup.Add(new KeyValuePair<string, int>("DELETE FROM Types WHERE TypeID = ?v", 9));
            }
            CommonOptions.ActiveEdition = edition;
            int doc = 0, fileId = 0;
            OnGui(() =>
            {
                foreach (SearchArtifact all in new[] { SearchArtifact.GetAllTypes, SearchArtifact.GetAllTopics })
                {
                    all.Result.Invalidate();
                    all.Result.StartLoadingSync();
                }
                using (var editor = new DocumentEditor(null))
                {
                    doc = editor.DocumentArtifact.ID;
                    fileId = Convert.ToInt32(editor.DocumentArtifact["FileID"]);
                    cleanup.Add(new KeyValuePair<string, int>("DELETE FROM DocumentsTopics WHERE DocumentID = ?v", doc));
                    cleanup.Add(new KeyValuePair<string, int>("DELETE FROM Documents WHERE DocumentID = ?v", doc));
                    cleanup.Add(new KeyValuePair<string, int>("DELETE FROM Files WHERE FileID = ?v", fileId));
                    IntPtr h = editor.Handle;
                    // what DocumentEditor_Load does apart from the main window's menus
                    editor.GetType().GetField("infoPanelView", Any).SetValue(editor, Activator.CreateInstance(
                        typeof(DocumentEditor).Assembly.GetType("ZalvaRa.UI.ArtifactViews.InfoPanelArtifactView"), Field(editor, "infoPanel")));
                    var ru = (HTMLEditorControl)Field(editor, "htmlDescriptionRUS");
                    var uk = (HTMLEditorControl)Field(editor, "htmlDescriptionUKR");
                    ru.SetCurrentFile(Path.Combine(ru.HtmlFolder, "ru.htm"));
                    uk.SetCurrentFile(Path.Combine(uk.HtmlFolder, "uk.htm"));
                    ru.SetBodyHtml("<html><body><p>Налоговая декларация</p></body></html>");
                    uk.SetBodyHtml("<html><body><p>Податкова декларація</p></body></html>");

                    // the grid rows the user fills: titles typed, type and topics from their pickers
                    var entries = (Array)Field(editor, "entries");
                    PropertyInfo value = entries.GetValue(0).GetType().GetProperty("FieldValue");
                    value.SetValue(entries.GetValue(4), "Декларация", null);
                    value.SetValue(entries.GetValue(5), "Декларація", null);
                    ((PickTypeControl)Field(editor, "pickType")).ChosenTypeArtifactList = new List<TypeArtifact> { (TypeArtifact)SearchArtifact.GetAllTypes.Result.Artifacts.Single(t => t.ID == type) };
                    Call(editor, "repositoryItemType_QueryResultValue", null, new QueryResultValueEventArgs(null));
                    ((PickTopicControl)Field(editor, "pickTopic")).InitialSelectedList = new List<TopicArtifact> { (TopicArtifact)SearchArtifact.GetAllTopics.Result.Artifacts.Single(t => t.ID == topic) };
                    Call(editor, "repositoryItemTopics_QueryResultValue", null, new QueryResultValueEventArgs(null));

                    Call(editor, "DoSave");
                    Application.DoEvents();
                }
            });

            Assert.Equal("Декларация", Scalar("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc));
            Assert.Equal("Декларація", Scalar("SELECT TitleUkr FROM Documents WHERE DocumentID = ?v", doc));
            Assert.Equal(new object[] { issue, rubric, type, fileId }, new[] { "IssueID", "RubricID", "TypeID", "FileID" }.Select(c => (object)Convert.ToInt32(Scalar("SELECT " + c + " FROM Documents WHERE DocumentID = ?v", doc))));
            Assert.Equal(topic, Convert.ToInt32(Scalar("SELECT TopicID FROM DocumentsTopics WHERE DocumentID = ?v", doc)));
            Assert.Contains("Налоговая", (string)Scalar("SELECT TextRus FROM Files WHERE FileID = ?v", fileId));
            Assert.Contains("Податкова", (string)Scalar("SELECT TextUkr FROM Files WHERE FileID = ?v", fileId));
        }

        [Fact]
        public void HtmlEditorHandsBackItsPageAndTakesItsImages()
        {
            string folder = Path.Combine(Path.GetTempPath(), "html" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "seal.png"), new byte[] { 1, 2, 3 });
            string page = "<html><head><title>T</title></head><body><p>Акт &amp; приказ</p><img src=\"" + new Uri(Path.Combine(folder, "seal.png")).AbsoluteUri
                + "\"><img src=\"gone.png\"><a href=\"balance://document/5\">ссылка</a></body></html>";
            File.WriteAllText(Path.Combine(folder, "doc.htm"), page);
            try
            {
                OnGui(() =>
                {
                    var editor = new HTMLEditorControl();
                    using (Host(editor))
                    {
                        editor.SetCurrentFile(Path.Combine(folder, "doc.htm"));
                        Assert.Equal(page, editor.GetBodyHtml());
                        Assert.Equal("Акт & приказссылка", editor.GetBodyText());

                        // the existing image is copied into the editor's folder and its src made bare
                        List<string> images = editor.GetImages();
                        Assert.Equal(new[] { Path.Combine(editor.HtmlFolder, "seal.png") }, images);
                        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(images[0]));
                        Assert.Contains("<img src=\"seal.png\"><img src=\"gone.png\">", editor.GetBodyHtml());
                    }
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void InsertedLinksAreTheReferencesOfTheText()
        {
            // the editor inserts a document's BUri, with #TARGETn for a position in it
            var parse = typeof(DocumentEditor).GetMethod("GetReferencesFromHTML", Any);
            var found = (List<int>)parse.Invoke(null, new object[] {
                "<a href=\"balance://document/12#TARGET40\">a</a> <A HREF = \"balance://document/7\">b</A> <a href=\"http://x/3\">c</a> <a href=\"balance://document/12\">d</a>" });
            Assert.Equal(new[] { 12, 7 }, found);
        }

        [Fact]
        public void ExcludingTheLastChosenFileKeepsASelection()
        {
            OnGui(() =>
            {
                var picker = new PickAttachementControl { Files = new List<string> { "/tmp/a.pdf", "/tmp/b.pdf" } };
                using (Host(picker))
                {
                    picker.Initialize();
                    var list = (ListBox)picker.Controls.Find("listAttachments", true).Single();
                    list.SelectedIndex = 1;
                    Click(picker, "buttonExcludeAttachment");
                    Assert.Equal(new[] { "/tmp/a.pdf" }, picker.Files);
                    Assert.Equal(0, list.SelectedIndex);
                }
            });
        }

        [Fact]
        public void LinkButtonHintFollowsTheCulture()
        {
            OnGui(() =>
            {
                var link = new HyperLinkControl();
                var labels = link.Controls.Find("lb1", true).Concat(link.Controls.Find("lb2", true)).ToList();
                ((ILocalizableControl)link).OnCultureChanged("en");
                Assert.Equal(new[] { "Drag and drop", "any document" }, labels.Select(l => l.Text));
                ((ILocalizableControl)link).OnCultureChanged("ru");
                Assert.Equal(new[] { "Перетащите сюда", "любой документ" }, labels.Select(l => l.Text));
            });
        }
    }
}

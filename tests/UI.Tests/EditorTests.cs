using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using DevExpress.XtraEditors;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window over an edition new documents go to and another whose issue holds two
    /// documents to pick and link to.
    /// </summary>
    public class EditorHost : MainWindowHost
    {
        public readonly int Edition, Other, A, B, Shared;
        /// <summary>A manual edition: its issue has no date, its document stands under two topics.</summary>
        public const int Manual = 13;
        public readonly List<KeyValuePair<string, object>> Cleanup = new List<KeyValuePair<string, object>>();

        public EditorHost()
        {
            // editions up to 15 are kept out of the selector or handled apart
            while ((Edition = Insert("Editions", "NameRus,NameUkr", "Вестник", "Вісник")) <= 15)
                Scalar("DELETE FROM Editions WHERE EditionID = ?v", Edition);
            Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Edition, 2026, 4, new DateTime(2026, 4, 1), "№ 4", "№ 4");
            Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 1, "Фрагмент газеты", "Фрагмент газети");
            Other = Insert("Editions", "NameRus,NameUkr", "Кодекс", "Кодекс");
            int issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Other, 2026, 3, new DateTime(2026, 3, 5), "Выпуск 3", "Випуск 3");
            // a new document starts with type 9 (DocumentEditor.CreateNew)
            if (Scalar("SELECT TypeID FROM Types WHERE TypeID = ?v", 9) == null)
            {
                Scalar("INSERT INTO Types (TypeID, NameRus, NameUkr) VALUES (?v, 'Статья', 'Стаття')", 9);
                Cleanup.Add(new KeyValuePair<string, object>("DELETE FROM Types WHERE TypeID = ?v", 9));
            }
            A = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, 9, Insert("Files", "TextRus", ""), "Документ А", "Документ А");
            B = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, 9, Insert("Files", "TextRus", ""), "Документ Б", "Документ Б");
            Scalar("REPLACE INTO Editions (EditionID, NameRus, NameUkr) VALUES (?v, 'Сборник', 'Збірник')", Manual);
            Shared = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", Insert("Issues", "EditionID,NameRus,NameUkr", Manual, "Сборник", "Збірник"), 9, Insert("Files", "TextRus", ""), "Документ В", "Документ В");
            int section = Insert("SuperTopics", "EditionID,NameRus,NameUkr", Manual, "Раздел", "Розділ");
            foreach (string topic in new[] { "Тема 1", "Тема 2" })
                Insert("DocumentsTopics", "DocumentID,TopicID", Shared, Insert("Topics", "SuperTopicID,NameRus,NameUkr", section, topic, topic));
            Start("ru");
            Ui(() => Window.setActiveEdition(Window.GetEditionKeepers().FindIndex(k => k.Edition.ID == Edition)));
        }

        public override void Dispose()
        {
            if (Window != null && !Window.IsDisposed)
            {
                Settle();
                Ui(() => { foreach (var sql in Cleanup) Scalar(sql.Key, sql.Value); });
            }
            base.Dispose();
            Scalar("DELETE FROM Editions WHERE EditionID = ?v", Manual);
        }
    }

    /// <summary>
    /// The document editor a user starts from the ribbon (Добавить документ) and the controls it
    /// hosts: its HTML editors, the popups of its field grid (attachments, the document's objects)
    /// and the link panel of its ribbon group.
    /// </summary>
    public class EditorTests : IClassFixture<EditorHost>
    {
        private readonly EditorHost h;

        public EditorTests(EditorHost host) { h = host; }

        private static object Field(object o, string name) { return MainWindowHost.Field(o, name); }

        /// <summary>Starts a new document from the ribbon; its rows are deleted with the fixture.</summary>
        private DocumentEditor OpenEditor()
        {
            h.Click("btnAddDocument");
            DocumentEditor editor = h.Tabs().OfType<DocumentEditor>().Last();
            int doc = h.Ui(() => editor.DocumentArtifact.ID), file = h.Ui(() => Convert.ToInt32(editor.DocumentArtifact["FileID"]));
            foreach (var sql in new[] { "DELETE FROM Images WHERE FileID = ?v", "DELETE FROM Files WHERE FileID = ?v" })
                h.Cleanup.Add(new KeyValuePair<string, object>(sql, file));
            foreach (var sql in new[] { "DELETE FROM DocumentLinks WHERE DocIDSource = ?v", "DELETE FROM Documents WHERE DocumentID = ?v" })
                h.Cleanup.Add(new KeyValuePair<string, object>(sql, doc));
            return editor;
        }

        private void Close(DocumentEditor editor) { h.Ui(() => editor.Close()); h.Settle(); }

        /// <summary>Opens the popup of the editor's field row as a click on its value cell does.</summary>
        private void Popup(DocumentEditor editor, int row)
        {
            h.Ui(() =>
            {
                var grid = (DataGridView)editor.Controls.Find("gcMain", true).Single();
                grid.CurrentCell = grid.Rows[row].Cells[1];
                grid.BeginEdit(true);
            });
            h.Settle();
        }

        /// <summary>Closes the drop-down the control is shown in, as a click outside it does.</summary>
        private void ClosePopup(Control content)
        {
            h.Ui(() =>
            {
                Control c = content;
                while (!(c is ToolStripDropDown)) c = c.Parent;
                ((ToolStripDropDown)c).Close();
            });
            h.Settle();
        }

        /// <summary>Presses a shown, enabled button of the control.</summary>
        private void Press(Control root, string name)
        {
            h.Ui(() =>
            {
                var button = (SimpleButton)root.Controls.Find(name, true).Single();
                Assert.True(button.Enabled && button.Visible, name + " can't be pressed");
                button.PerformClick();
            });
        }

        /// <summary>Runs the press, answering the file dialog it opens as a user does: the path typed, Open pressed.</summary>
        private void Choose(string path, Action press)
        {
            Form dialog = null;
            h.OnDialog = d => dialog = d;
            try
            {
                Task pressed = Task.Run(press);
                h.WaitUntil(() => dialog != null, "the file dialog");
                MainWindowHost.StopThumbnails(dialog);
                h.Ui(() =>
                {
                    dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                pressed.Wait();
            }
            finally { h.OnDialog = null; }
            Assert.Empty(h.Thrown);
        }

        private static List<string> Fields(DocumentEditor editor)
        {
            return ((DataGridView)editor.Controls.Find("gcMain", true).Single()).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToList();
        }

        /// <summary>
        /// An imported page is saved with its file images, their src made bare, and the documents
        /// its balance links point to, once each, without the #TARGET position.
        /// </summary>
        [Fact]
        public void ImportedPageIsSavedWithItsImagesAndTheDocumentsItLinksTo()
        {
            string folder = Path.Combine(Path.GetTempPath(), "html" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "seal.png"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(folder, "stamp.png"), new byte[] { 4, 5 });
            File.WriteAllText(Path.Combine(folder, "doc.htm"), "<html><body><p>Акт &amp; приказ</p><img src=\"" + new Uri(Path.Combine(folder, "seal.png")).AbsoluteUri
                + "\"><img src=\"gone.png\"><img src=\"stamp.png\"><a href=\"balance://document/" + h.A + "#TARGET40\">а</a> <A HREF = \"balance://document/" + h.B
                + "\">б</A> <a href=\"http://x/3\">в</a> <a href=\"balance://document/" + h.A + "\">г</a></body></html>");
            DocumentEditor editor = OpenEditor();
            int doc = h.Ui(() => editor.DocumentArtifact.ID), file = h.Ui(() => Convert.ToInt32(editor.DocumentArtifact["FileID"]));
            Choose(Path.Combine(folder, "doc.htm"), () => h.Click("btnImport"));
            var entries = (Array)Field(editor, "entries");
            var value = entries.GetValue(0).GetType().GetProperty("FieldValue");
            h.Ui(() =>
            {
                value.SetValue(entries.GetValue(4), "Импорт", null);
                value.SetValue(entries.GetValue(5), "Імпорт", null);
            });
            // the empty date of a new document opens its calendar on this month; the next month's
            // arrow is clicked, then a day there (the 20th, never shown as a trailing day)
            Popup(editor, 6);
            DateTime day = h.Ui(() =>
            {
                MonthCalendar calendar = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", MainWindowHost.All).GetValue(null))
                    .Select(w => w.Target).OfType<ToolStripDropDown>().Where(d => d.Visible).SelectMany(MainWindowHost.Descendants).OfType<MonthCalendar>().Single();
                DateTime twentieth = new DateTime(calendar.SelectionStart.Year, calendar.SelectionStart.Month, 20).AddMonths(1);
                Func<Func<MonthCalendar.HitTestInfo, bool>, System.Drawing.Point> at = hit => Enumerable.Range(0, calendar.Width * calendar.Height)
                    .Select(i => new System.Drawing.Point(i % calendar.Width, i / calendar.Width)).First(p => hit(calendar.HitTest(p)));
                MainWindowHost.Press(calendar, at(i => i.HitArea == MonthCalendar.HitArea.NextMonthButton));
                MainWindowHost.Press(calendar, at(i => i.HitArea == MonthCalendar.HitArea.Date && i.Time == twentieth));
                return twentieth;
            });
            h.Click("btnEditorSave");
            h.WaitUntil(() => "Импорт".Equals(h.Stored("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc)), "the saved document");
            h.Settle();
            string page = File.ReadAllText(h.Ui(() => ((HTMLEditorControl)Field(editor, "htmlDescriptionRUS")).GetEditingFile()));
            Assert.Contains("<img src=\"seal.png\"><img src=\"gone.png\"><img src=\"stamp.png\">", page);
            Assert.Equal("seal.png,stamp.png", h.Stored("SELECT CAST(GROUP_CONCAT(Name ORDER BY Name) AS CHAR) FROM Images WHERE FileID = ?v", file));
            Assert.Equal(new byte[] { 4, 5 }, h.Stored("SELECT Image FROM Images WHERE Name = 'stamp.png' AND FileID = ?v", file));
            Assert.Equal(day, h.Stored("SELECT dDateAccept FROM Documents WHERE DocumentID = ?v", doc));
            Assert.Contains("приказ", (string)h.Stored("SELECT TextRus FROM Files WHERE FileID = ?v", file));
            Assert.Equal(h.A + "," + h.B, h.Stored("SELECT CAST(GROUP_CONCAT(DocIDTarget ORDER BY DocIDTarget) AS CHAR) FROM DocumentLinks WHERE DocIDSource = ?v", doc));
            Close(editor);
            Directory.Delete(folder, true);
            Assert.Empty(h.Thrown);
        }

        /// <summary>"Удалить" with two editors open deletes the active one's document and closes it; the other stays open.</summary>
        [Fact]
        public void DeleteWithTwoEditorsOpenClosesOnlyTheActiveOne()
        {
            DocumentEditor first = OpenEditor(), second = OpenEditor();
            // the contents' tab chosen, then the first editor's: its handler runs before the second one's
            foreach (Form tab in new Form[] { h.Window.GetContentViewForm(), first })
                h.Ui(() => h.Window.GetTabbedMdiManager().SelectedPage = h.Window.GetTabbedMdiManager().Pages.Single(p => p.MdiChild == tab));
            h.AnswerYes(() => h.Click("btnEditorDelete"));
            Assert.Equal(new Form[] { second }, h.Tabs().OfType<DocumentEditor>());
            Close(second);
            Assert.Empty(h.Thrown);
        }

        /// <summary>Excluding the last of the chosen files leaves the one before it selected.</summary>
        [Fact]
        public void ExcludingTheLastChosenFileKeepsASelection()
        {
            string[] files = { Path.GetTempFileName(), Path.GetTempFileName() };
            DocumentEditor editor = OpenEditor();
            var picker = (PickAttachementControl)Field(editor, "pickAttachement");
            Popup(editor, 9);
            foreach (string f in files)
                Choose(f, () => Press(picker, "buttonSelectAttachment"));
            var list = (ListBox)picker.Controls.Find("listAttachments", true).Single();
            h.Ui(() => list.SelectedIndex = 1);
            Press(picker, "buttonExcludeAttachment");
            h.Ui(() =>
            {
                Assert.Equal(new[] { files[0] }, picker.Files);
                Assert.Equal(0, list.SelectedIndex);
            });
            ClosePopup(picker);
            Close(editor);
            foreach (string f in files) File.Delete(f);
        }

        /// <summary>Opens the editor's "Объекты документа" (its field row 11) and gives the selector and its two trees.</summary>
        private DocumentSelectorControl OpenSelector(DocumentEditor editor, out TreeView left, out TreeView right)
        {
            var selector = (DocumentSelectorControl)Field(editor, "displayerDepDocs");
            left = (TreeView)selector.Controls.Find("treeView1", true).Single();
            right = (TreeView)selector.Controls.Find("treeView2", true).Single();
            Popup(editor, 11);
            return selector;
        }

        /// <summary>
        /// The editor's "Объекты документа" take one document: a whole edition gives its first, which
        /// goes back with «, and the chosen one's titles fill the editor's.
        /// </summary>
        [Fact]
        public void DocumentObjectIsPickedOneAtATimeAndGivesItsTitles()
        {
            DocumentEditor editor = OpenEditor();
            TreeView left, right;
            DocumentSelectorControl selector = OpenSelector(editor, out left, out right);
            h.Ui(() => left.SelectedNode = left.Nodes.Cast<TreeNode>().Single(n => ((Artifact)n.Tag).ID == h.Other));
            Press(selector, "simpleButton1");
            Artifact picked = h.Ui(() => selector.SelectedDocuments.Single());
            Assert.Contains(picked.ID, new[] { h.A, h.B });
            Assert.False(h.Ui(() => selector.Controls.Find("simpleButton1", true).Single().Enabled));

            // right tree: edition > issue > document; the document goes back
            h.Ui(() => right.SelectedNode = right.Nodes.Cast<TreeNode>().Single().Nodes.Cast<TreeNode>().Single().Nodes.Cast<TreeNode>().Single());
            Press(selector, "simpleButton2");
            Assert.Empty(h.Ui(() => selector.SelectedDocuments));

            Press(selector, "simpleButton1");
            ClosePopup(selector);
            Assert.Contains("Заголовок=" + picked.GetName("ru"), h.Ui(() => Fields(editor)));
            Close(editor);
        }

        /// <summary>
        /// A document of a manual edition (its issue has no date) is picked from its section and
        /// stands under each of its topics; sending one back takes all of them.
        /// </summary>
        [Fact]
        public void ManualEditionsDocumentStandsUnderEachTopicAndGoesBackFromAll()
        {
            DocumentEditor editor = OpenEditor();
            TreeView left, right;
            DocumentSelectorControl selector = OpenSelector(editor, out left, out right);
            h.Ui(() =>
            {
                TreeNode edition = left.Nodes.Cast<TreeNode>().Single(n => ((Artifact)n.Tag).ID == EditorHost.Manual);
                edition.Expand();
                left.SelectedNode = edition.Nodes[0];
            });
            Press(selector, "simpleButton1");
            Func<TreeNode, bool> shared = n => n.Tag is DocumentArtifact && ((Artifact)n.Tag).ID == h.Shared;
            Func<int> copies = () => h.Ui(() => MainWindowHost.Descendants(right.Nodes).Count(shared));
            Assert.Equal(2, copies());

            h.Ui(() => right.SelectedNode = MainWindowHost.Descendants(right.Nodes).First(shared));
            Press(selector, "simpleButton2");
            Assert.Empty(h.Ui(() => selector.SelectedDocuments));
            Assert.Equal(0, copies());
            ClosePopup(selector);
            Close(editor);
        }

        /// <summary>The link panel the editor's Ссылка shows gives its hint in the language switched to.</summary>
        [Fact]
        public void LinkPanelHintFollowsTheCulture()
        {
            DocumentEditor editor = OpenEditor();
            h.Click("btnInsertHyperLink");
            var link = (HyperLinkControl)Field(h.Window, "hyperLinkControl");
            Func<string[]> hint = () => h.Ui(() => new[] { "lb1", "lb2" }.Select(n => link.Controls.Find(n, true).Single().Text).ToArray());
            Assert.True(h.Ui(() => link.Visible));
            Assert.Equal(new[] { "Перетащите сюда", "любой документ" }, hint());
            try
            {
                h.Click("btnEnglish");
                Assert.Equal(new[] { "Drag and drop", "any document" }, hint());
            }
            finally { h.Click("btnBalance"); }
            Assert.Equal(new[] { "Перетащите сюда", "любой документ" }, hint());
            Close(editor);
        }
    }
}

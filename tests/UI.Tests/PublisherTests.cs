/*
 * Drives the main window's publishing features against an edition, issue, rubric, topic,
 * link-target document and group that PublisherTestsHost seeds under a per-run tag. The facts
 * cover the group lists in the group editor and the subscriber dialogs, a document created,
 * filled, saved, edited and deleted from the ribbon, and the update sender in demo mode. Dialogs
 * are intercepted through h.OnDialog, which each fact resets in a finally block. SQL that a fact
 * adds to Cleanup runs on dispose, after the core's queue has drained and before the inserted rows
 * are deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>The main window over an edition with an issue, a rubric, a topic, a document to link to and a group.</summary>
    public class PublisherTestsHost : MainWindowHost
    {
        /// <summary>
        /// A per-run suffix for the edition, group and subscriber names, so LIKE and equality
        /// checks match only this run's rows.
        /// </summary>
        public readonly string Tag = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly int Edition, Topic, Target;
        public readonly List<string> Cleanup = new List<string>();

        public PublisherTestsHost()
        {
            // editions 5, 6, 13 and 14 are kept out of the selector, 11 and 12 are edited apart
            var apart = new[] { 5, 6, 11, 12, 13, 14 };
            // Inserts an edition and deletes it again while its key is one of the kept-apart ones.
            // For example, if the keys come out as 5 and then 6, both rows are deleted and a third
            // insert is made.
            for (Edition = Insert("Editions", "NameRus,NameUkr", Tag, Tag); apart.Contains(Edition); Edition = Insert("Editions", "NameRus,NameUkr", Tag, Tag))
                Scalar("DELETE FROM Editions WHERE EditionID = ?v", Edition);
            int issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Edition, 2026, 4, new DateTime(2026, 4, 1), "№ 4", "№ 4");
            Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 1, "Фрагмент газеты", "Фрагмент газети");
            // The inner Insert makes the supertopic, and its key becomes the topic's SuperTopicID;
            // the topic's key is kept to check DocumentsTopics.
            Topic = Insert("Topics", "SuperTopicID,NameRus,NameUkr,DisplayOrder", Insert("SuperTopics", "EditionID,NameRus,NameUkr,DisplayOrder", Edition, "Раздел", "Розділ", 1), "Налоги", "Податки", 1);
            // a new document starts with type 9 (DocumentEditor.CreateNew)
            if (Scalar("SELECT TypeID FROM Types WHERE TypeID = ?v", 9) == null)
            {
                Scalar("INSERT INTO Types (TypeID, NameRus, NameUkr) VALUES (?v, 'Статья', 'Стаття')", 9);
                Cleanup.Add("DELETE FROM Types WHERE TypeID = 9");
            }
            // The link target: a type 9 document in the seeded issue over a new file with empty
            // text, whose key the saved text's link must point to.
            Target = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, 9, Insert("Files", "TextRus", ""), "Цель", "Ціль");
            Insert("Groups", "Name", Tag + " группа");
            // two subscribers of the predefined group: the group dialogs are enabled for more than one
            foreach (string n in new[] { "1", "2" })
                Scalar("INSERT INTO SubscribersGroups (GroupID, SubscriberID) VALUES (1, ?v)", Insert("Subscribers", "FIO,Company,EMail", Tag + n, "", n + "@example.test"));
            Start("ru");
        }

        public override void Dispose()
        {
            // on the GUI thread once the core's queue has run out, so what the program queued is written
            if (Window != null && !Window.IsDisposed)
                Ui(() =>
                {
                    // Cleanup runs in the order it was filled, so a document's attachment files
                    // are deleted through Attachments before those rows go, and its file through
                    // Documents before the document goes.
                    Core.WaitQueueToComplete();
                    foreach (string sql in Cleanup) Scalar(sql, null);
                    Scalar("DELETE FROM SubscribersGroups WHERE SubscriberID IN (SELECT SubscriberID FROM Subscribers WHERE FIO LIKE ?v)", Tag + "%");
                    DeleteInserted();
                });
            base.Dispose();
        }
    }

    public class PublisherTests : IClassFixture<PublisherTestsHost>
    {
        private readonly PublisherTestsHost h;
        public PublisherTests(PublisherTestsHost host) { h = host; }

        private static object Field(object o, string name) { return MainWindowHost.Field(o, name); }

        /// <summary>Clicks a ribbon item off the GUI thread: fails instead of hanging when a modal window stays open.</summary>
        private void ClickAndWait(string item)
        {
            // Runs the click on a pool thread and waits at most 60 seconds, listing the boxes
            // opened so far if the wait runs out.
            Assert.True(Task.Run(() => h.Click(item)).Wait(60000), item + " did not return; boxes: " + string.Join(" | ", h.Opened));
        }

        [Fact]
        public void GroupsShowWithTheirNamesInTheEditorAndBothGroupDialogs()
        {
            // the group editor keeps the predefined groups 1-3 out of its list
            h.Click("btnGroupEditor");
            var editor = h.Tabs().OfType<GroupEditorForm>().Single();
            // Rebuilt on each call from the editor's table, so the wait sees rows that load later.
            Func<IEnumerable<SubscribersDS.GroupsRow>> rows = () => ((SubscribersDS.GroupsDataTable)Field(editor, "groupsTable")).Rows.Cast<SubscribersDS.GroupsRow>();
            h.WaitUntil(() => rows().Any(r => r.NameRus == h.Tag + " группа"), "the group in the editor");
            // Every listed group's ID must be above 3.
            Assert.DoesNotContain(h.Ui(() => rows().Select(r => ((GroupArtifact)r.groupArtifact).ID).ToList()), id => id <= 3);

            h.Click("btnSubscribers");
            var subscribers = h.Tabs().OfType<SubscribersManagementForm>().Single();
            h.WaitUntil(() => subscribers.GetGroups().Any(g => g.GetName("ru") == h.Tag + " группа"), "the groups of the subscribers form");
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)MainWindowHost.Find<DevExpress.XtraGrid.GridControl>(subscribers, "gSubscribers").MainView;
            // Exactly the two tagged subscribers must be in the grid before both are selected.
            h.WaitUntil(() => Enumerable.Range(0, view.DataRowCount).Count(i => view.GetDataRow(i)["FIO"].ToString().StartsWith(h.Tag)) == 2, "the subscribers in the grid");
            h.Ui(() => MainWindowHost.Select(subscribers, "gSubscribers", "FIO", h.Tag + "1", h.Tag + "2"));
            var shown = new List<List<string>>();
            h.OnDialog = f =>
            {
                // The adding dialog's list is its CheckedListBox; a dialog without one is read
                // from the control named subscriberCodeTextBox, taken as a ListBox.
                var list = (ListBox)(f.Controls.OfType<CheckedListBox>().FirstOrDefault() ?? f.Controls.Find("subscriberCodeTextBox", true)[0]);
                shown.Add(list.Items.Cast<object>().Select(i => i.ToString()).ToList());
                f.Close();
            };
            try
            {
                h.Click("btnAddSubscribersToGroups");
                h.Click("btnRemoveSubscribersFromGroups");
            }
            finally { h.OnDialog = null; }
            Assert.Equal(2, shown.Count);
            // every group by its name; the removal dialog leaves out group 1, which every subscriber falls back to
            Assert.Subset(new HashSet<string>(shown[0]), new HashSet<string> { "Все подписчики", "Группа 2", h.Tag + " группа" });
            Assert.Subset(new HashSet<string>(shown[1]), new HashSet<string> { "Группа 2", h.Tag + " группа" });
            Assert.DoesNotContain("Все подписчики", shown[1]);
            // No group is listed under an empty name in either dialog.
            Assert.DoesNotContain("", shown[0].Concat(shown[1]));
            Assert.Empty(h.Thrown);
        }

        [Fact]
        public void NewDocumentIsStartedFilledSavedAndEditedFromTheRibbon()
        {
            string attachment = Path.Combine(Path.GetTempPath(), h.Tag + ".pdf");
            File.WriteAllText(attachment, "%PDF");
            // Makes the seeded edition the active one before the new document is created.
            h.Ui(() => h.Window.setActiveEdition(h.Window.GetEditionKeepers().FindIndex(k => k.Edition.ID == h.Edition)));
            h.Click("btnAddDocument");
            DocumentEditor editor = h.Tabs().OfType<DocumentEditor>().Single();
            int doc = h.Ui(() => editor.DocumentArtifact.ID);
            // The values are written into the statements now, since Dispose runs them with no
            // parameter.
            h.Cleanup.AddRange(new[] { "DELETE FROM Files WHERE FileID IN (SELECT FileID FROM Attachments WHERE DocumentID = {0})",
                "DELETE FROM Attachments WHERE DocumentID = {0}", "DELETE FROM DocumentsTopics WHERE DocumentID = {0}", "DELETE FROM DocumentLinks WHERE DocIDSource = {0}",
                "DELETE FROM Files WHERE FileID = (SELECT FileID FROM Documents WHERE DocumentID = {0})", "DELETE FROM Documents WHERE DocumentID = {0}" }.Select(sql => string.Format(sql, doc)));
            // the editor's page is shown with its buttons
            Assert.Equal("axf", h.Ui(() => h.Window.mainRibbon.SelectedPage.Name));

            // filled as its field grid and pickers fill it: titles, a topic, an attachment, a text with a link
            var entries = (Array)Field(editor, "entries");
            // FieldValue is read from the first entry's type and then set on entries 4 and 5, the
            // Russian and Ukrainian titles.
            var value = entries.GetValue(0).GetType().GetProperty("FieldValue");
            h.Ui(() =>
            {
                value.SetValue(entries.GetValue(4), "Декларация", null);
                value.SetValue(entries.GetValue(5), "Декларація", null);
                MainWindowHost.Core.WaitQueueToComplete(); // the topic picker reads the database on this thread
                var topics = (PickTopicControl)Field(editor, "pickTopic");
                // Both handlers are called through reflection in the order the grid would call
                // them. Popup fills the topic lists, the seeded topic is marked selected, and
                // QueryResultValue writes the pick into the document.
                editor.GetType().GetMethod("repositoryItemTopics_Popup", MainWindowHost.All).Invoke(editor, new object[] { null, EventArgs.Empty });
                topics.InitialSelectedList = topics.InitialList.Where(t => t.ID == h.Topic).ToList();
                editor.GetType().GetMethod("repositoryItemTopics_QueryResultValue", MainWindowHost.All).Invoke(editor, new object[] { null, new QueryResultValueEventArgs(null) });
                ((PickAttachementControl)Field(editor, "pickAttachement")).Files = new List<string> { attachment };
                ((HTMLEditorControl)Field(editor, "htmlDescriptionRUS")).SetBodyHtml("<html><body><p>Налоговая <a href=\"balance://document/" + h.Target + "\">декларация</a></p></body></html>");
                ((HTMLEditorControl)Field(editor, "htmlDescriptionUKR")).SetBodyHtml("<html><body><p>Податкова декларація</p></body></html>");
            });
            h.Click("btnEditorSave");
            // The save is checked by waiting for the stored title, after which the topic,
            // attachment name, link and text are asserted.
            h.WaitUntil(() => "Декларация".Equals(h.Stored("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc)), "the saved document");
            Assert.Equal(h.Topic, Convert.ToInt32(h.Stored("SELECT TopicID FROM DocumentsTopics WHERE DocumentID = ?v", doc)));
            Assert.Equal(h.Tag + ".pdf", h.Stored("SELECT NameRus FROM Attachments WHERE DocumentID = ?v", doc));
            Assert.Equal(h.Target, Convert.ToInt32(h.Stored("SELECT DocIDTarget FROM DocumentLinks WHERE DocIDSource = ?v", doc)));
            Assert.Contains("Налоговая", (string)h.Stored("SELECT TextRus FROM Files WHERE FileID = (SELECT FileID FROM Documents WHERE DocumentID = ?v)", doc));

            // the editor's buttons act only while its tab is the active one
            h.Ui(() => value.SetValue(entries.GetValue(4), "Изменённая декларация", null));
            // With the first MDI page active, the save button leaves the stored title unchanged.
            h.Ui(() => h.Window.GetTabbedMdiManager().SelectedPage = h.Window.GetTabbedMdiManager().Pages[0]);
            h.Click("btnEditorSave");
            Assert.Equal("Декларация", h.Stored("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc));
            // Back on the editor's page, the same button stores the edited title.
            h.Ui(() => h.Window.GetTabbedMdiManager().SelectedPage = h.Window.GetTabbedMdiManager().Pages.Single(p => p.MdiChild == editor));
            h.Click("btnEditorSave");
            h.WaitUntil(() => "Изменённая декларация".Equals(h.Stored("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc)), "the edited title");

            // deleted once the question is answered: its text is emptied and the tab closes
            h.AnswerYes(() => h.Click("btnEditorDelete"));
            Assert.DoesNotContain(editor, h.Tabs());
            Assert.DoesNotContain("Налоговая", (string)h.Stored("SELECT TextRus FROM Files WHERE FileID = (SELECT FileID FROM Documents WHERE DocumentID = ?v)", doc));
            File.Delete(attachment);
            Assert.Empty(h.Thrown);
        }

        [Fact]
        public void UpdateToDatabaseInDemoModeEndsWithTheKeyRefusalWithoutAKeyDevice()
        {
            h.Click("btnUpdateSender");
            UpdateSender sender = h.Tabs().OfType<UpdateSender>().Single();
            // Demo mode leaves a single entry in _update, whose fio is "Демо".
            h.Click("cbDemo");
            Assert.Equal(new[] { "Демо" }, h.Ui(() => ((Dictionary<Artifact, List<Artifact>>)Field(sender, "_update")).Keys.Select(a => a["fio"].ToString()).ToList()));
            // the progress window closes by itself once its work has ended in the refusal
            bool progress = false;
            // Cleared so only the boxes from this click are searched for the refusal.
            h.Opened.Clear();
            h.OnDialog = f =>
            {
                // The progress window is only noted and left open, so its work can run to the
                // refusal and close the window; every other box is recorded and closed.
                if (f is AsyncExecutionForm) { progress = true; return; }
                h.Opened.Add(MainWindowHost.Describe(f));
                f.Close();
            };
            try { ClickAndWait("bUpdateToDb"); }
            finally { h.OnDialog = null; }
            Assert.True(progress);
            Assert.Contains(h.Opened, b => b.Contains("Ошибка ключа."));
            // No progress window is still open afterwards.
            Assert.Empty(h.Ui(() => Application.OpenForms.OfType<AsyncExecutionForm>().ToList()));
            // nothing was written: the demo subscriber stays queued
            Assert.Single(h.Ui(() => ((Dictionary<Artifact, List<Artifact>>)Field(sender, "_update")).Keys.ToList()));
            Assert.Empty(h.Thrown);
        }
    }
}

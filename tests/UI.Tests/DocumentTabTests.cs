/*
 * Drives the main window as a user would, over one fixture document. DocumentTabHost inserts an
 * edition with an id above 15, an issue, a rubric, a type, a publisher and a topic. It adds a
 * compressed body shared by three documents, an outbound link, an older-version link and an
 * attachment, then starts the window in Russian. Its Dispose settles the UI and removes the links
 * and comments made during the tests. All DocumentTabTests share that window: Open builds the
 * document's tab only when none is open, and later tests reuse it. PageCall and the print test
 * check that commands get as far as the browser call that fails.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTabbedMdi;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.SevenZipWrapper;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window over an edition whose issue holds a document (its body packed as the program
    /// packs it) with a topic, an outbound link and an attachment.
    /// </summary>
    public class DocumentTabHost : MainWindowHost
    {
        /// <summary>
        /// Ids of the rows the tests open and check; Edition is always above 15.
        /// </summary>
        public readonly int Edition, Issue, Document;

        /// <summary>
        /// Any edition inserted with an id at or below 15 is deleted and another is inserted, so
        /// the loop ends on the first id above 15.
        /// </summary>
        public DocumentTabHost()
        {
            // editions up to 15 are kept out of the selector or handled apart
            while ((Edition = Insert("Editions", "NameRus,NameUkr", "Вестник налогов", "Вісник податків")) <= 15)
                Scalar("DELETE FROM Editions WHERE EditionID = ?v", Edition);
            Issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr,Type,Visible", Edition, 2026, 1, new DateTime(2026, 1, 10), "Выпуск 1", "Випуск 1", 1, 1);
            int rubric = Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 1, "Налоги", "Податки");
            int type = Insert("Types", "NameRus,NameUkr", "Приказ", "Наказ");
            int publisher = Insert("Publishers", "NameRus,NameUkr", "Минфин", "Мінфін");
            int topic = Insert("Topics", "SuperTopicID,NameRus,NameUkr", Insert("SuperTopics", "EditionID,NameRus,NameUkr", Edition, "Налогообложение", "Оподаткування"), "НДС", "ПДВ");
            // The body is packed with SZipWrapper.CompressData, and the same bytes serve both
            // language columns of the file that every document below uses.
            byte[] body = SZipWrapper.CompressData(Encoding.UTF8.GetBytes("<html><body><p>Ставка НДС</p></body></html>"));
            int file = Insert("Files", "FileRus,FileUkr,TextRus", body, body, "Ставка НДС");
            Document = Insert("Documents", "IssueID,RubricID,TypeID,PublisherID,FileID,TitleRus,TitleUkr,IdentityNumber,dDateAccept", Issue, rubric, type, publisher, file, "Приказ о ставках", "Наказ про ставки", "15-п", new DateTime(2026, 1, 5));
            // linked becomes the target of the document's OUTBOUND link, the one entry of the info
            // panel's outbound list.
            int linked = Insert("Documents", "IssueID,RubricID,TypeID,PublisherID,FileID,TitleRus,TitleUkr,dDateAccept", Issue, rubric, type, publisher, file, "Письмо об акцизе", "Лист про акциз", new DateTime(2026, 1, 7));
            Insert("DocumentsTopics", "DocumentID,TopicID", Document, topic);
            Scalar("INSERT INTO DocumentLinks (DocIDSource, DocIDTarget, Relation) VALUES (?v, " + linked + ", 'OUTBOUND')", Document);
            // older is accepted on an earlier date and is linked as OLD_VERSION, so the version
            // list shows it after the document.
            int older = Insert("Documents", "IssueID,RubricID,TypeID,FileID,TitleRus,TitleUkr,dDateAccept", Issue, rubric, type, file, "Приказ о ставках", "Наказ про ставки", new DateTime(2025, 12, 20));
            Scalar("INSERT INTO DocumentLinks (DocIDSource, DocIDTarget, Relation) VALUES (?v, " + older + ", 'OLD_VERSION')", Document);
            Insert("Attachments", "DocumentID,FileID,NameRus,NameUkr", Document, file, "Приложение 1", "Додаток 1");
            // The window starts in Russian, which the Russian captions and names asserted below
            // rely on.
            Start("ru");
        }

        public override void Dispose()
        {
            // UI cleanup runs only while the window still exists; base.Dispose runs in any case.
            if (Window != null && !Window.IsDisposed)
            {
                Settle();
                Ui(() =>
                {
                    // The links were inserted with Scalar and the comment through the tab's
                    // SaveComment, so they are removed here by query.
                    Scalar("DELETE FROM DocumentLinks WHERE DocIDSource = ?v", Document);
                    Scalar("DELETE FROM Comments WHERE DocumentID = ?v", Document);
                });
            }
            base.Dispose();
        }
    }

    /// <summary>
    /// The document tab opened from the contents as a user does: its info panel, the text tools of
    /// its ribbon page, comments, printing, and the history button.
    /// </summary>
    public class DocumentTabTests : IClassFixture<DocumentTabHost>
    {
        private readonly DocumentTabHost h;

        public DocumentTabTests(DocumentTabHost host) { h = host; }

        private XtraTabbedMdiManager Tabs { get { return h.Window.GetTabbedMdiManager(); } }

        /// <summary>
        /// Opens the document (or brings its tab back) as the user does: picks the edition, shows
        /// the issue's contents as its tree node does, and double-clicks the document's row.
        /// </summary>
        private ChildForm Open()
        {
            // When a ChildForm tab is already open, the one left by an earlier test is reused.
            if (!h.Tabs().OfType<ChildForm>().Any())
            {
                // Setting the combo's EditValue to the edition's name makes it the active edition.
                h.Ui(() => ((BarEditItem)MainWindowHost.Field(h.Window, "_activeEditionCombo")).EditValue =
                    h.Window.GetEditionKeepers().Single(k => k.Edition.ID == h.Edition).EditionName);
                h.Settle();
                h.Ui(() =>
                {
                    // The issue's children are loaded synchronously before it becomes the active
                    // artifact, so its contents have rows to show.
                    Artifact issue = ArtifactCreator.Create(typeof(IssueArtifact), h.Issue);
                    issue.InitConnections();
                    issue.GetChildren().StartLoadingSync();
                    MainWindowHost.Core.ActiveArtifact_Set(issue, null);
                });
                h.Settle();
                h.OpenFromContents(h.Document, "Приказ о ставках");
            }
            return h.DocumentTab();
        }

        [Fact]
        public void InfoPanelOpensByMouseAndListsTheDocument()
        {
            ChildForm child = Open();
            InfoPanelControl panel = h.Ui(() => child.Controls.OfType<InfoPanelControl>().Single());
            // the button is what the mouse meets at its centre, down through the tab
            Action openPopup = () => h.Ui(() => MainWindowHost.Press(panel.popupContainer.Controls.OfType<Button>().Single()));
            openPopup();
            // The popup opens asynchronously, so the test waits until it is visible.
            h.WaitUntil(() => panel.Popup.Visible, "the info popup");
            h.Ui(() =>
            {
                Assert.Equal("Приказ", panel.tTypes.Text);
                Assert.Equal("15-п", panel.tNumber.Text);
                Assert.Equal("НДС", panel.tTopic.Text);
                // One outbound link, to the linked document.
                Assert.Equal(1, panel.cbOutbound.Properties.Items.Count);
                // its older version, the newest first, by the date each was accepted
                Assert.Equal(new[] { "<Дата поступления: " + new DateTime(2026, 1, 5).ToShortDateString(), "Дата поступления: " + new DateTime(2025, 12, 20).ToShortDateString() },
                    panel.cbVersion.Properties.Items.Cast<object>().Select(i => i.ToString()));
                // The single attachment is listed by its Russian name.
                Assert.Equal(new[] { "Приложение 1" }, panel.lbAttachments.Items.Cast<object>().Select(i => panel.lbAttachments.GetItemText(i)));
                // the attachment buttons act on a selected attachment only
                Assert.False(panel.bOpenAttachment.Enabled || panel.bSaveAttachment.Enabled || panel.bPrint.Enabled);
                // A click five pixels inside the first item selects it, which must enable opening
                // and saving.
                MainWindowHost.Press(panel.lbAttachments, panel.lbAttachments.GetItemRectangle(0).Location + new Size(5, 5));
                Assert.True(panel.bOpenAttachment.Enabled && panel.bSaveAttachment.Enabled);
                // to the linked document and back by its inbound link: the refilled list has no selection
                panel.cbOutbound.SelectedIndex = 0;
            });
            // Choosing the outbound link loads the linked document into the same tab, and its one
            // inbound link points back to the document.
            h.WaitUntil(() => child.GetDocument().ID != h.Document && panel.cbInbound.Properties.Items.Count == 1, "the linked document");
            h.Settle();
            openPopup();
            h.Ui(() => panel.cbInbound.SelectedIndex = 0);
            // Following the inbound link returns to the document and refills its attachment list.
            h.WaitUntil(() => child.GetDocument().ID == h.Document && panel.lbAttachments.Items.Count == 1, "the document again");
            h.Settle();
            openPopup();
            h.WaitUntil(() => panel.Popup.Visible, "the info popup");
            h.Ui(() =>
            {
                // The refilled list starts with no selection, so the attachment buttons are off
                // again.
                Assert.Equal(-1, panel.lbAttachments.SelectedIndex);
                Assert.False(panel.bOpenAttachment.Enabled || panel.bSaveAttachment.Enabled || panel.bPrint.Enabled);
                panel.popupContainer.ClosePopup();
            });

            // the popup's texts follow the language
            h.Click("btnEnglish");
            // With English chosen, the group and button captions are English; btnBalance brings
            // the Russian captions back.
            h.Ui(() => Assert.Equal(new[] { "Document information", "Links", "Attachments", "Save" }, new Control[] { panel.groupInfo, panel.groupLinks, panel.groupAttachments, panel.bSaveAttachment }.Select(c => c.Text)));
            h.Click("btnBalance");
            h.Ui(() => Assert.Equal("Приложения", panel.groupAttachments.Text));
        }

        /// <summary>The ribbon page a bar item's button stands on.</summary>
        private TabPage PageOf(string item)
        {
            // The item's shown button is walked up through its parents to the nearest TabPage, and
            // the cast gives null when there is none.
            Control c = MainWindowHost.Shown(h.Window.mainRibbon.Items[item]).Owner;
            while (c != null && !(c is TabPage)) c = c.Parent;
            return (TabPage)c;
        }

        /// <summary>The ChildForm method a click stopped in, asking for the page Mono's browser lacks.</summary>
        private static string PageCall(Action click)
        {
            // The click's failure arrives wrapped once, so InnerException is the
            // NullReferenceException itself, and the top frame of its trace names the ChildForm
            // method that was running.
            Exception e = Assert.ThrowsAny<Exception>(click).InnerException;
            Assert.IsType<NullReferenceException>(e);
            MethodBase thrower = new StackTrace(e).GetFrame(0).GetMethod();
            Assert.Equal(typeof(ChildForm), thrower.DeclaringType);
            return thrower.Name;
        }

        [Fact]
        public void TextToolsShowWithTheDocumentTabAndRunUpToThePage()
        {
            ChildForm child = Open();
            var page = (TabPage)MainWindowHost.Field(h.Window, "docMenuItem");
            h.Ui(() =>
            {
                foreach (string item in new[] { "btnBold", "btnRedFontColorCommand", "_btnMarker", "btnMarkerEditor", "btnMarkerExecute", "btnMarkerSelect", "btnNewComment", "btnNewSimpleComment" })
                    Assert.Same(page, PageOf(item));
                // the page is a ribbon tab while the document's tab is active, and only then
                Assert.NotNull(page.Parent);
                // Selecting the first MDI page takes the page off the ribbon, and reselecting the
                // child's page puts it back.
                Tabs.SelectedPage = Tabs.Pages[0];
                Assert.Null(page.Parent);
                Tabs.SelectedPage = Tabs.Pages.Single(p => p.MdiChild == child);
                Assert.NotNull(page.Parent);
            });
            // The comment commands are clicked only after fa_Buri, the logged-in user, is set.
            h.WaitUntil(() => h.Window.fa_Buri != null, "the logged-in user");
            // Both comment buttons are expected to reach AddComment, and the marker button
            // TextMarker, before the page is needed.
            Assert.Equal("AddComment", PageCall(() => h.Click("btnNewSimpleComment")));
            Assert.Equal("AddComment", PageCall(() => h.Click("btnNewComment")));
            Assert.Equal("TextMarker", PageCall(() => h.Click("_btnMarker")));

            string chosen = null;
            // btnMarkerSelect raises OnMarker with its own item name, and the handler is removed
            // in finally so it can't affect later clicks.
            MainRibbonForm.EditorMarkerDeelg onMarker = m => chosen = m;
            h.Window.OnMarker += onMarker;
            try { h.Click("btnMarkerSelect"); }
            finally { h.Window.OnMarker -= onMarker; }
            Assert.Equal("btnMarkerSelect", chosen);
        }

        [Fact]
        public void CommentIsStoredAndReadBackWithItsTextAndUser()
        {
            ChildForm child = Open();
            h.WaitUntil(() => h.Window.fa_Buri != null, "the logged-in user");
            // SaveComment stores the comment, then paints it on the page, which Mono's browser lacks
            Exception painted = Assert.ThrowsAny<Exception>(() => h.Ui(() =>
                typeof(ChildForm).GetMethod("SaveComment", MainWindowHost.All).Invoke(child, new object[] { 4, 12, "Проверить ставку", 1 })));
            Assert.IsType<NullReferenceException>(painted.InnerException.InnerException);
            h.Settle();
            h.Ui(() =>
            {
                // The stored comment must carry its text in f_doc_fram_sas_meta_lock and
                // api_user's id as its user.
                int user = Convert.ToInt32(Domain.Tests.TestRows.Scalar("SELECT UserID FROM Users WHERE Login = ?v", "api_user"));
                Assert.Equal("Проверить ставку", Domain.Tests.TestRows.Scalar("SELECT f_doc_fram_sas_meta_lock FROM Comments WHERE DocumentID = ?v", h.Document));
                Assert.Equal(user, Convert.ToInt32(Domain.Tests.TestRows.Scalar("SELECT UserID FROM Comments WHERE DocumentID = ?v", h.Document)));

                // read back as the tab reloads its comments
                Artifact document = child.GetDocument();
                // Connections are reloaded first, and LoadComments then fills _commentInProcess,
                // which must hold just the one saved comment.
                document.ReloadConnections();
                typeof(ChildForm).GetMethod("LoadComments", MainWindowHost.All, null, new[] { typeof(Artifact) }, null).Invoke(child, new object[] { document });
                Artifact comment = ((IList)MainWindowHost.Field(child, "_commentInProcess")).Cast<ChildForm.Comment>().Single().getComment();
                Assert.Equal("Проверить ставку", comment["f_doc_fram_sas_meta_lock"]);
                // The 4 passed to SaveComment comes back as f_start.
                Assert.Equal(4, Convert.ToInt32(comment["f_start"]));
                Assert.Equal("api_user", ((Artifact)comment["user"])["Login"]);
            });
        }

        [Fact]
        public void PrintPreviewAndPageSetupGetToTheBrowsersDialogs()
        {
            Open();
            // Each job names a bar item, the ChildForm method it should reach, and the WebBrowser
            // dialog method expected on top of the trace.
            foreach (string[] job in new[] { new[] { "atx", "Print", "ShowPrintDialog" }, new[] { "aty", "PrintPreview", "ShowPrintPreviewDialog" }, new[] { "atz", "PageSetup", "ShowPageSetupDialog" } })
            {
                // The exception arrives wrapped once, as in PageCall.
                Exception e = Assert.ThrowsAny<Exception>(() => h.Click(job[0])).InnerException;
                Assert.IsType<NotImplementedException>(e);
                StackFrame[] frames = new StackTrace(e).GetFrames();
                Assert.Equal(typeof(WebBrowser), frames[0].GetMethod().DeclaringType);
                Assert.Equal(job[2], frames[0].GetMethod().Name);
                // Frames with no method are skipped before the ChildForm method is looked for.
                Assert.Contains(frames, f => f.GetMethod() != null && f.GetMethod().DeclaringType == typeof(ChildForm) && f.GetMethod().Name == job[1]);
            }
        }

        /// <summary>"Другие документы" opens the document in the editor, whose grid lists its fields.</summary>
        [Fact]
        public void OtherDocumentsOpensTheEditorListingTheDocumentsFields()
        {
            Open();
            h.Click("btnOtherDocs");
            // Single also asserts that exactly one DocumentEditor tab is open.
            var editor = (DocumentEditor)h.Tabs().Single(f => f is DocumentEditor);
            // Each grid row becomes name=value from its first two cells.
            var fields = h.Ui(() => ((DataGridView)editor.Controls.Find("gcMain", true)[0]).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToList());
            // Twelve rows are expected, one of them the Russian title.
            Assert.Equal(12, fields.Count);
            Assert.Contains("Заголовок=Приказ о ставках", fields);
            // Closing the editor leaves only the document tab for the other tests.
            h.Ui(() => editor.Close());
        }

        [Fact]
        public void HistoryButtonShowsTheHistoryPanel()
        {
            // The panel is closed first, so after the click it must be visible again and be its
            // parent panel's active child.
            var panel = (DockPanel)MainWindowHost.Field(h.Window, "HistoryDoc");
            h.Ui(() => panel.Close());
            h.Click("btnHistoryShowAll");
            h.Ui(() =>
            {
                Assert.Equal(DockVisibility.Visible, panel.Visibility);
                Assert.Same(panel, panel.ParentPanel.ActiveChild);
            });
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.Options;
using ZalvaRa.SevenZipWrapper;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window started on edition 12 (whose documents print their scans through
    /// ImagePrintingForm): an issue holding a document with a Russian and an English scan, and
    /// issues around March and April with documents under a topic for the period report.
    /// </summary>
    public class DocumentFormsHost : MainWindowHost
    {
        public const int Edition = 12;
        public readonly int Issue, Scan;

        public DocumentFormsHost()
        {
            // an explicit key: the table's counter may be past 12
            Scalar("REPLACE INTO Editions (EditionID, NameRus, NameUkr) VALUES (?v, 'Тестовое издание', 'Тестове видання')", Edition);
            int rubric = Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 1, "Налоги", "Податки");
            int publisher = Insert("Publishers", "NameRus,NameUkr", "Минфин", "Мінфін");
            int type = Insert("Types", "NameRus,NameUkr", "Письмо", "Лист");
            int topic = Insert("Topics", "SuperTopicID,NameRus,NameUkr", Insert("SuperTopics", "EditionID,NameRus,NameUkr", Edition, "Налогообложение", "Оподаткування"), "НДС", "ПДВ");
            Func<DateTime, int, int> issue = (date, number) => Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Edition, date.Year, number, date, "№ " + number, "№ " + number);
            Func<int, string, int> document = (inIssue, title) => Insert("Documents", "IssueID,RubricID,TypeID,PublisherID,FileID,TitleRus,TitleUkr,dDateAccept",
                inIssue, rubric, type, publisher, Insert("Files", "TextRus", title), title, title, new DateTime(2026, 3, 2));
            Issue = issue(new DateTime(2026, 3, 10), 7);
            foreach (var d in new[] { document(Issue, "О ставке НДС"), document(issue(new DateTime(2026, 5, 10), 8), "Документ за май"),
                document(issue(new DateTime(2026, 3, 31, 23, 0, 0), 6), "Накануне"), document(issue(new DateTime(2026, 4, 1), 9), "Первый день"),
                document(issue(new DateTime(2026, 4, 30, 18, 0, 0), 10), "Последний день") })
                Insert("DocumentsTopics", "DocumentID,TopicID", d, topic);
            byte[] body = SZipWrapper.CompressData(Encoding.UTF8.GetBytes("<html><body><p>Бланк</p></body></html>"));
            int file = Insert("Files", "FileRus,FileUkr,TextRus", body, body, "скан");
            Insert("Images", "FileID,Culture,Name,Image", file, "ru", "scan-ru.png", Png(Color.Red));
            Insert("Images", "FileID,Culture,Name,Image", file, "en", "scan-en.png", Png(Color.Blue));
            Scan = Insert("Documents", "IssueID,RubricID,TypeID,PublisherID,FileID,TitleRus,TitleUkr", Issue, rubric, type, publisher, file, "Бланк со сканом", "Бланк зі сканом");
            // a user who chose the edition last time
            ZalvaRa.Options.Options.IsFirstRun = false;
            CommonOptions.ActiveEdition = Edition;
            Start("ru");
        }

        private static byte[] Png(Color color)
        {
            using (var bitmap = new Bitmap(40, 30))
            using (var stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            Scalar("DELETE FROM Editions WHERE EditionID = ?v", Edition);
        }
    }

    /// <summary>
    /// The forms a document opens from the main window: the period report of the ribbon, the scans'
    /// printing of a document tab and its margins dialog, the tab's context menu; and the comment
    /// windows, which the window can't reach here (see CommentEditor... and CommentPopup...).
    /// The modal forms they open are left to the tests, which drive them as the user does.
    /// </summary>
    public class DocumentFormsTests : IClassFixture<DocumentFormsHost>, IDisposable
    {
        private readonly DocumentFormsHost h;

        public DocumentFormsTests(DocumentFormsHost host)
        {
            h = host;
            // the forms the tests drive (and Mono's print and file dialogs) are left open, others noted and closed
            h.OnDialog = f =>
            {
                if (new[] { typeof(CreateReportForm), typeof(AsyncExecutionForm), typeof(ImagePrintingForm), typeof(ImagePrintingBorderSetupForm), typeof(CommentWindowEdit) }.Contains(f.GetType())
                    || f.GetType().Name == "DialogForm") return;
                h.Opened.Add(MainWindowHost.Describe(f));
                f.Close();
            };
        }

        public void Dispose() { h.OnDialog = null; }

        /// <summary>Waits for a shown form (of the program or of Mono's dialogs) and returns it.</summary>
        private Form Shown(Func<Form, bool> which, string what)
        {
            Form found = null;
            h.WaitUntil(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !f.IsDisposed && which(f))) != null, what);
            return found;
        }

        /// <summary>Does it on the GUI thread after this call, so that a modal form it opens does not hold the test.</summary>
        private void Later(Action action) { h.Ui(() => h.Window.BeginInvoke(action)); }

        /// <summary>Clicks the ribbon item off the GUI thread: the modal forms it opens stay to the test.</summary>
        private Task ClickAsync(string item) { return Task.Run(() => h.Click(item)); }

        /// <summary>
        /// Opens the scanned document (or brings its tab back) as the user does: picks its issue in
        /// the "Содержание" tree and double-clicks the document's row in the contents.
        /// </summary>
        private ChildForm Open()
        {
            if (!h.Tabs().OfType<ChildForm>().Any())
            {
                TreeView tree = h.DockTree("Содержание");
                Func<TreeNode> issue = () => MainWindowHost.Descendants(tree.Nodes).FirstOrDefault(n => n.Tag is IssueArtifact && ((Artifact)n.Tag).ID == h.Issue);
                h.WaitUntil(() => issue() != null, "the issue in the contents tree");
                h.Ui(() => tree.SelectedNode = issue());
                h.OpenFromContents(h.Scan, "Бланк со сканом");
            }
            return h.DocumentTab();
        }

        /// <summary>Runs the ribbon's report for the period as the user does and returns the text of the .docx it writes.</summary>
        private string Report(DateTime from, DateTime to)
        {
            DateTime started = DateTime.Now.AddSeconds(-1);
            int boxes = h.Opened.Count;
            Task click = ClickAsync("btnReports");
            Form form = Shown(f => f is CreateReportForm, "the report form");
            h.Ui(() =>
            {
                Assert.Equal("Тестовое издание", MainWindowHost.Find<LabelControl>(form, "lblEditionName").Text);
                MainWindowHost.Find<DateEdit>(form, "dtFromDate").DateTime = from;
                MainWindowHost.Find<DateEdit>(form, "dtToDate").DateTime = to;
            });
            Later(() => MainWindowHost.Find<SimpleButton>(form, "btnOK").PerformClick());
            Assert.True(click.Wait(60000), "the report did not end");
            Assert.Single(h.Opened.Skip(boxes));
            Assert.Empty(h.Ui(() => Application.OpenForms.OfType<CreateReportForm>().ToList()));
            string docx = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "Word"), "*.docx").Where(f => File.GetLastWriteTime(f) >= started)
                .OrderBy(f => File.GetLastWriteTime(f)).Last();
            using (WordprocessingDocument word = WordprocessingDocument.Open(docx, false))
                return word.MainDocumentPart.Document.Body.InnerText;
        }

        [Fact]
        public void ReportWritesTheTopicsTypesAndDocumentsOfThePeriod()
        {
            string text = Report(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31));

            Assert.Contains("Тестовое издание", text);
            Assert.Contains("Налогообложение", text);
            Assert.Contains("НДС", text);
            Assert.Contains("Письмо", text);
            Assert.Contains("О ставке НДС", text);
            Assert.Contains("№ 7", text);
            Assert.DoesNotContain("Документ за май", text);
        }

        [Fact]
        public void ReportPeriodIncludesItsFirstAndLastDay()
        {
            // issues dated at the start day's midnight and on the end day belong to the period
            string text = Report(new DateTime(2026, 4, 1, 15, 0, 0), new DateTime(2026, 4, 30));

            Assert.Contains("Первый день", text);
            Assert.Contains("Последний день", text);
            Assert.DoesNotContain("Накануне", text);
        }

        /// <summary>
        /// Clicks "Печать" of the scanned document's tab: its ImagePrintingForm opens and asks for
        /// a printer. Returns the click, the form and the print dialog (Mono's).
        /// </summary>
        private Task Print(out Form printing, out Form dialog)
        {
            Open();
            Task click = ClickAsync("atx");
            printing = Shown(f => f is ImagePrintingForm, "the image printing form");
            dialog = Shown(f => f.GetType().Name == "DialogForm", "the print dialog");
            return click;
        }

        [Fact]
        public void PrintingAScannedDocumentPrintsTheScansOfTheActiveLanguageToAFile()
        {
            // needs a CUPS printer (any): Mono prints to a file itself but refuses without one
            string output = Path.Combine(Path.GetTempPath(), "scans" + Guid.NewGuid().ToString("N") + ".ps");
            Form printing, dialog;
            Task click = Print(out printing, out dialog);
            // "Print to file", then the file's name in the dialog that asks for it
            h.Ui(() => MainWindowHost.Descendants(dialog).OfType<CheckBox>().Single(c => c.Text == "Print to fil&e").Checked = true);
            Later(() => MainWindowHost.Descendants(dialog).OfType<Button>().Single(b => b.Text == "OK").PerformClick());
            Form save = Shown(f => f.GetType().Name == "DialogForm" && MainWindowHost.Field(f, "owner") is SaveFileDialog, "the file name dialog");
            h.Ui(() => ((ComboBox)MainWindowHost.Field(MainWindowHost.Field(save, "owner"), "fileNameComboBox")).Text = output);
            MainWindowHost.StopThumbnails(save);
            Later(() => ((Button)MainWindowHost.Field(MainWindowHost.Field(save, "owner"), "openSaveButton")).PerformClick());
            h.WaitUntil(() => File.Exists(output) && File.ReadAllText(output).Contains("%%EOF"), "the printed file");

            // one page: the Russian scan, not the English one
            Assert.Equal("Елемент 1 из 1", h.Ui(() => MainWindowHost.Find<LabelControl>(printing, "_imageCounterLabelControl").Text));
            h.Ui(() => printing.Close());
            Assert.True(click.Wait(60000), "printing did not end");
            string ps = File.ReadAllText(output);
            Assert.StartsWith("%!PS", ps);
            Assert.Equal(1, ps.Split('\n').Count(l => l.StartsWith("%%Page:")));
            File.Delete(output);
            Assert.Empty(h.Thrown);
        }

        [Fact]
        public void MarginsDialogShowsEachMarginOnItsOwnSide()
        {
            Form printing, dialog;
            Task click = Print(out printing, out dialog);
            h.Ui(() => dialog.Close());
            Later(() => MainWindowHost.Find<SimpleButton>(printing, "_setupMarginsSimpleButton").PerformClick());
            Form margins = Shown(f => f is ImagePrintingBorderSetupForm, "the margins dialog");
            decimal[] shown = h.Ui(() => new[] { "spnLeft", "spnTop", "spnRight", "spnBottom" }.Select(n => MainWindowHost.Find<SpinEdit>(margins, n).Value).ToArray());
            h.Ui(() => MainWindowHost.Find<SpinEdit>(margins, "spnLeft").Value = 1);
            Later(() => MainWindowHost.Find<SimpleButton>(margins, "btnOk").PerformClick());
            h.WaitUntil(() => !margins.Visible, "the margins dialog to close");
            // left 2, top 4, right 3, bottom 5 cm as the form starts; the new left comes back to the left
            Assert.Equal(new decimal[] { 2, 4, 3, 5 }, shown);
            Assert.Equal(1f, h.Ui(() => MainWindowHost.Field(printing, "_marginLeft")));
            Assert.Equal(4f, h.Ui(() => MainWindowHost.Field(printing, "_marginTop")));
            h.Ui(() => printing.Close());
            Assert.True(click.Wait(60000), "printing did not end");
        }

        [Fact]
        public void DocumentTabLabelsEachMenuItemByItsActionAndLeavesTheWindowsListWhenClosed()
        {
            ChildForm child = Open();
            var children = (IDictionary)MainWindowHost.Field(h.Window, "m_ChildForms");
            Assert.True(h.Ui(() => children.Values.Cast<object>().Contains(child)));
            string[] labels = h.Ui(() =>
            {
                ContextMenuStrip menu = MainWindowHost.Find<WebBrowser>(child).ContextMenuStrip;
                menu.Show(child, Point.Empty);
                string[] texts = menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                menu.Close();
                return texts;
            });
            // print, open the link here (NavigateLink false), open it in a new tab (true)
            Assert.Equal(new[] { "LabelPrint", "LabelOpenFrame", "LabelOpenInNewTab" }
                .Select(k => StringLocalizer.Instance.GetString(k, "ru")).ToArray(), labels);
            Assert.Equal(3, labels.Where(l => l.Length > 0).Distinct().Count());

            h.Ui(() => child.Close());
            h.Settle();
            Assert.False(h.Ui(() => children.Values.Cast<object>().Contains(child)));
        }

        // The comment windows are opened only through the page, which Mono's WebBrowser does not
        // give (README, "What Mono's WebBrowser stops"): "Комментарий" (ChildForm.AddComment) stops
        // asking the page for its selection before its CommentWindowEdit opens (DocumentTabTests),
        // and the popup (CommentWindowShow), whose click opens the editor (ChildForm.EditComment),
        // is shown only by the page's mouse-over handler. So these two tests open them themselves.

        [Fact]
        public void CommentEditorReturnsTheSavedTextAndKeepsItOnCancel()
        {
            foreach (string button in new[] { "Сохранить", "Отмена" })
            {
                CommentWindowEdit edit = h.Ui(() => new CommentWindowEdit());
                h.Ui(() => edit.SetCommentForEditting("старый комментарий"));
                Later(() => edit.ShowDialog());
                Shown(f => f == edit, "the comment editor");
                string shownText = h.Ui(() =>
                {
                    MemoEdit memo = MainWindowHost.Find<MemoEdit>(edit);
                    string text = memo.Text;
                    memo.Text = "новый комментарий";
                    MainWindowHost.Find<ToolStrip>(edit).Items.Cast<ToolStripItem>().First(i => i.Text == button).PerformClick();
                    return text;
                });
                h.WaitUntil(() => !edit.Visible, "the editor to close");
                Assert.Equal("старый комментарий", shownText);
                Assert.Equal(button == "Сохранить" ? DialogResult.OK : DialogResult.Cancel, h.Ui(() => edit.DialogResult));
                Assert.Equal(button == "Сохранить" ? "новый комментарий" : "старый комментарий", h.Ui(() => edit.GetCommentForEditting()));
                h.Ui(() => edit.Dispose());
            }
        }

        [Fact]
        public void CommentPopupShowsTheCommentAndHidesAfterLeaving()
        {
            ChildForm child = Open();
            CommentWindowShow show = h.Ui(() => new CommentWindowShow());
            h.Ui(() =>
            {
                show.Form = child;
                show.SetCommentForShowing("Обратите внимание на сроки");
                show.CommentIndex = 3;
                show.Show();
                Assert.Equal("Обратите внимание на сроки", MainWindowHost.Find<MemoEdit>(show).Text);
                show.PrepareToHide();
            });
            h.WaitUntil(() => !show.Visible, "the popup to hide");
            Assert.Equal(-1, h.Ui(() => show.CommentIndex));
            h.Ui(() => show.Dispose());
        }
    }
}

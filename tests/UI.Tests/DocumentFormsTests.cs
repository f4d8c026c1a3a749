using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using Domain.Tests;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The document forms on Program's core: contents grid, period report, image printing, comment
    /// windows. The core runs with a plain main window on its own GUI thread; each test body runs there.
    /// </summary>
    public class DocumentFormsTests : TestRows, IDisposable
    {
        private static readonly BalanceCore Core = (BalanceCore)typeof(ContentViewForm).Assembly
            .GetType("ZalvaRa.UI.Program").GetMethod("GetBalanceCore").Invoke(null, null);

        private class Window : Form, IMainWindow
        {
            public void SetStatusString(string statusString) { }
            public void ResetState() { }
        }

        public DocumentFormsTests()
        {
            StartDatabase();
            lock (Core)
                if (Core.MainWindow == null)
                {
                    var ready = new ManualResetEvent(false);
                    var gui = new Thread(() =>
                    {
                        var window = new Window();
                        IntPtr h = window.Handle;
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
        }

        public void Dispose()
        {
            DeleteInserted();
        }

        /// <summary>Runs the body on the core's GUI thread and rethrows what it threw.</summary>
        private static void Ui(Action body)
        {
            Exception error = null;
            ((Control)Core.MainWindow).Invoke(new Action(() => { try { body(); } catch (Exception e) { error = e; } }));
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>Pumps messages until the condition holds (at most 20 s).</summary>
        private static bool PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>A timer on the GUI thread that hands every newly opened form of type T to the action.</summary>
        private static System.Windows.Forms.Timer OnForm<T>(Action<Form> action) where T : class
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if ((typeof(T) == typeof(MessageBox) ? f.GetType().Name == "MessageBoxForm" : f is T) && f.Visible && !f.Disposing)
                        action(f);
            };
            timer.Start();
            return timer;
        }

        private static T Find<T>(Control root, string name = null) where T : Control
        {
            return (name == null ? All(root) : root.Controls.Find(name, true)).OfType<T>().First();
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private int edition, issue, rubric, publisher, type;

        /// <summary>An edition with one issue of the given date, a rubric, a publisher and a type.</summary>
        private void Edition(DateTime issueDate)
        {
            edition = Insert("Editions", "NameRus,NameUkr", "Тестовое издание", "Тестове видання");
            issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, issueDate.Year, 7, issueDate, "№ 7", "№ 7");
            rubric = Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", edition, 1, "Налоги", "Податки");
            publisher = Insert("Publishers", "NameRus,NameUkr", "Минфин", "Мінфін");
            type = Insert("Types", "NameRus,NameUkr", "Письмо", "Лист");
        }

        private int Document(int inIssue, string title)
        {
            int file = Insert("Files", "TextRus", title);
            return Insert("Documents", "IssueID,RubricID,TypeID,PublisherID,FileID,TitleRus,TitleUkr,IdentityNumber,dDateAccept",
                inIssue, rubric, type, publisher, file, title, title + " (укр)", "12-" + file, new DateTime(2026, 3, 2));
        }

        [Fact]
        public void ContentGridListsTheDocumentsOfTheActiveIssue()
        {
            Edition(new DateTime(2026, 3, 1));
            Document(issue, "О ставках налога");
            Document(issue, "О сроках отчётности");

            Ui(() =>
            {
                var form = new ContentViewForm();
                form.Show();
                try
                {
                    Artifact active = ArtifactCreator.Create(typeof(IssueArtifact), issue);
                    active.InitConnections();
                    active.GetChildren().StartLoadingSync();
                    Core.ActiveArtifact_Set(active, null);

                    var view = (GridView)Find<GridControl>(form).MainView;
                    Assert.Equal(2, view.DataRowCount);
                    var titles = Enumerable.Range(0, 2).Select(i => (string)view.GetRowCellValue(i, "PublicationTitleRussian")).ToList();
                    Assert.Contains("О ставках налога", titles);
                    Assert.Contains("О сроках отчётности", titles);
                    Assert.Equal("Налоги", view.GetRowCellValue(0, "ItemColumn"));
                    Assert.Equal("Минфин", view.GetRowCellValue(0, "PublicationTitleUkrainian"));
                    Assert.IsType<DocumentArtifact>(view.GetRowCellValue(0, "Artifact"));
                    // a document row opens as a document (TypeID 0)
                    Assert.Equal(0, view.GetRowCellValue(0, "TypeID"));
                }
                finally
                {
                    form.Close();
                }
            });
        }

        /// <summary>Runs the period report as the user does and returns the text of the .docx it writes.</summary>
        private string Report(DateTime from, DateTime to)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Word");
            DateTime started = DateTime.Now.AddSeconds(-1);
            int boxes = 0;
            Ui(() =>
            {
                var form = new CreateReportForm(edition);
                form.Show();
                using (OnForm<MessageBox>(f => { boxes++; f.Close(); }))
                {
                    Find<DateEdit>(form, "dtFromDate").DateTime = from;
                    Find<DateEdit>(form, "dtToDate").DateTime = to;
                    Find<SimpleButton>(form, "btnOK").PerformClick();
                }
                form.Close();
            });
            Assert.Equal(1, boxes);
            string docx = Directory.GetFiles(folder, "*.docx").Where(f => File.GetLastWriteTime(f) >= started)
                .OrderBy(f => File.GetLastWriteTime(f)).Last();
            using (WordprocessingDocument word = WordprocessingDocument.Open(docx, false))
                return word.MainDocumentPart.Document.Body.InnerText;
        }

        private void TopicWith(params int[] documents)
        {
            int superTopic = Insert("SuperTopics", "EditionID,NameRus,NameUkr", edition, "Налогообложение", "Оподаткування");
            int topic = Insert("Topics", "SuperTopicID,NameRus,NameUkr", superTopic, "НДС", "ПДВ");
            foreach (int document in documents)
                Insert("DocumentsTopics", "DocumentID,TopicID", document, topic);
        }

        [Fact]
        public void ReportWritesTheTopicsTypesAndDocumentsOfThePeriod()
        {
            Edition(new DateTime(2026, 3, 10));
            int later = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 8, new DateTime(2026, 5, 10), "№ 8", "№ 8");
            TopicWith(Document(issue, "О ставке НДС"), Document(later, "Документ за май"));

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
            Edition(new DateTime(2026, 4, 1));
            int lastDay = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 8, new DateTime(2026, 4, 30, 18, 0, 0), "№ 8", "№ 8");
            int dayBefore = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 6, new DateTime(2026, 3, 31, 23, 0, 0), "№ 6", "№ 6");
            TopicWith(Document(issue, "Первый день"), Document(lastDay, "Последний день"), Document(dayBefore, "Накануне"));

            string text = Report(new DateTime(2026, 4, 1, 15, 0, 0), new DateTime(2026, 4, 30));

            Assert.Contains("Первый день", text);
            Assert.Contains("Последний день", text);
            Assert.DoesNotContain("Накануне", text);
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

        /// <summary>A document whose file has a Russian and an English scan.</summary>
        private DocumentArtifact ScannedDocument()
        {
            Edition(new DateTime(2026, 3, 1));
            int file = Insert("Files", "TextRus", "скан");
            Insert("Images", "FileID,Culture,Name,Image", file, "ru", "scan-ru.png", Png(Color.Red));
            Insert("Images", "FileID,Culture,Name,Image", file, "en", "scan-en.png", Png(Color.Blue));
            int document = Insert("Documents", "IssueID,RubricID,TypeID,FileID,TitleRus", issue, rubric, type, file, "Скан");
            var scanned = (DocumentArtifact)ArtifactCreator.Create(typeof(DocumentArtifact), document);
            scanned.InitConnections();
            return scanned;
        }

        [Fact]
        public void ImagePrintingPrintsTheScansOfTheActiveLanguageToAFile()
        {
            // needs a CUPS printer (any): Mono prints to a file itself but refuses without one
            DocumentArtifact document = ScannedDocument();
            string output = Path.Combine(Path.GetTempPath(), "scans" + Guid.NewGuid().ToString("N") + ".ps");
            Ui(() =>
            {
                var form = new ImagePrintingForm(document, false);
                var print = (PrintDocument)Field(form, "_printDocument");
                print.PrinterSettings.PrintToFile = true;
                print.PrinterSettings.PrintFileName = output;
                // as if the user had confirmed the print dialog before
                form.GetType().GetField("_isPrinted", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                int pages = 0;
                print.PrintPage += delegate { pages++; };
                form.Show();
                try
                {
                    Assert.True(PumpUntil(() => File.Exists(output) && new FileInfo(output).Length > 0));
                    Assert.Equal(1, pages);
                    Assert.Equal("Елемент 1 из 1", Find<LabelControl>(form, "_imageCounterLabelControl").Text);
                }
                finally
                {
                    form.Close();
                }
            });
            Assert.StartsWith("%!PS", File.ReadAllText(output));
            File.Delete(output);
        }

        [Fact]
        public void MarginsDialogShowsEachMarginOnItsOwnSide()
        {
            DocumentArtifact document = ScannedDocument();
            Ui(() =>
            {
                var form = new ImagePrintingForm(document, false);
                var print = (PrintDocument)Field(form, "_printDocument");
                print.PrinterSettings.PrintToFile = true;
                print.PrinterSettings.PrintFileName = Path.Combine(Path.GetTempPath(), "margins.ps");
                form.GetType().GetField("_isPrinted", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                form.Show();
                decimal[] shown = null;
                try
                {
                    using (OnForm<ImagePrintingBorderSetupForm>(f =>
                    {
                        shown = new[] { "spnLeft", "spnTop", "spnRight", "spnBottom" }.Select(n => Find<SpinEdit>(f, n).Value).ToArray();
                        Find<SpinEdit>(f, "spnLeft").Value = 1;
                        Find<SimpleButton>(f, "btnOk").PerformClick();
                    }))
                        Find<SimpleButton>(form, "_setupMarginsSimpleButton").PerformClick();
                    // left 2, top 4, right 3, bottom 5 cm as the form starts
                    Assert.Equal(new decimal[] { 2, 4, 3, 5 }, shown);
                    Assert.Equal(1f, Field(form, "_marginLeft"));
                    Assert.Equal(4f, Field(form, "_marginTop"));
                }
                finally
                {
                    form.Close();
                    File.Delete(Path.Combine(Path.GetTempPath(), "margins.ps"));
                }
            });
        }

        [Fact]
        public void CommentEditorReturnsTheSavedTextAndKeepsItOnCancel()
        {
            Ui(() =>
            {
                using (var edit = new CommentWindowEdit())
                {
                    edit.SetCommentForEditting("старый комментарий");
                    string shownText = null;
                    using (OnForm<CommentWindowEdit>(f =>
                    {
                        MemoEdit memo = Find<MemoEdit>(f);
                        shownText = memo.Text;
                        memo.Text = "новый комментарий";
                        Find<ToolStrip>(f).Items.Cast<ToolStripItem>().First(i => i.Text == "Сохранить").PerformClick();
                    }))
                        Assert.Equal(DialogResult.OK, edit.ShowDialog());
                    Assert.Equal("старый комментарий", shownText);
                    Assert.Equal("новый комментарий", edit.GetCommentForEditting());
                }
                using (var edit = new CommentWindowEdit())
                {
                    edit.SetCommentForEditting("как было");
                    using (OnForm<CommentWindowEdit>(f =>
                    {
                        Find<MemoEdit>(f).Text = "черновик";
                        Find<ToolStrip>(f).Items.Cast<ToolStripItem>().First(i => i.Text == "Отмена").PerformClick();
                    }))
                        Assert.Equal(DialogResult.Cancel, edit.ShowDialog());
                    Assert.Equal("как было", edit.GetCommentForEditting());
                }
            });
        }

        [Fact]
        public void CommentPopupShowsTheCommentAndHidesAfterLeaving()
        {
            Ui(() =>
            {
                using (var child = new ChildForm(1))
                using (var show = new CommentWindowShow())
                {
                    show.Form = child;
                    show.SetCommentForShowing("Обратите внимание на сроки");
                    show.CommentIndex = 3;
                    show.Show();
                    Assert.Equal("Обратите внимание на сроки", Find<MemoEdit>(show).Text);

                    show.PrepareToHide();
                    Assert.True(PumpUntil(() => !show.Visible));
                    Assert.Equal(-1, show.CommentIndex);
                }
            });
        }

        [Fact]
        public void ChildFormOpensWithItsInfoPanelAndLabelsEachMenuItemByItsAction()
        {
            StringLocalizer.Instance.ParseLocalizationFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization", "Localization.txt"));
            Ui(() =>
            {
                // a link to a document that does not exist: the frame shows nothing (no main ribbon window here)
                var child = new ChildForm(1, DocumentArtifact.CreateBUri(0));
                int closed = 0;
                child.MdiChildClosed += id => closed = id;
                child.Show();
                Assert.True(Find<InfoPanelControl>(child).Visible);
                Assert.True(child.IsNormativeListVisible());

                ContextMenuStrip menu = Find<WebBrowser>(child).ContextMenuStrip;
                menu.Show(child, Point.Empty);
                string[] labels = menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                menu.Close();
                // print, open the link here (NavigateLink false), open it in a new tab (true)
                Assert.Equal(new[] { "LabelPrint", "LabelOpenFrame", "LabelOpenInNewTab" }
                    .Select(k => StringLocalizer.Instance.GetString(k, Core.ActiveLanguage)).ToArray(), labels);
                Assert.Equal(3, labels.Where(l => l.Length > 0).Distinct().Count());

                child.Close();
                Assert.Equal(1, closed);
            });
        }
    }
}

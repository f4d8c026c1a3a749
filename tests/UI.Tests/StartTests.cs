/*
 * Calls the program's entry point by reflection with command-line arguments, against a test
 * database started in the constructor, then checks the database, the log or the error window.
 * RunMain keeps a WinForms timer running while Main runs; each tick reads and closes any ErrorForm
 * Main opened, so a shown error window does not stop the test and its text becomes the result. One
 * BalanceCore is fetched statically and shared by every test. Dispose restores the thread
 * cultures, puts that core back as BalanceCore.Instance, and deletes the temp folder and inserted
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Domain.Tests;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The program's start as the command line drives it: Program.Main with "up"/"dt", and the
    /// error window Main falls back to.
    /// </summary>
    public class StartTests : TestRows, IDisposable
    {
        /// <summary>
        /// A new GUID-named folder for each test instance, deleted with everything in it by
        /// Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "start" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured at construction and restored to both culture properties in Dispose.
        /// </summary>
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Program is looked up by its full name in the assembly that holds ErrorForm.
        /// </summary>
        private static readonly Type Program = typeof(ErrorForm).Assembly.GetType("ZalvaRa.UI.Program");
        /// <summary>
        /// Called once in the static initializer; the same core is initialised by the update test
        /// and restored after every test.
        /// </summary>
        private static readonly BalanceCore Core = (BalanceCore)Program.GetMethod("GetBalanceCore").Invoke(null, null);

        public StartTests()
        {
            StartDatabase();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            // "up" disposes Program's core, which clears BalanceCore.Instance: the other tests use it again
            typeof(BalanceCore).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Core, null);
            Directory.Delete(folder, true);
            DeleteInserted();
        }

        /// <summary>
        /// Runs Program.Main; an error window it opens is closed and its text returned (null if
        /// none showed).
        /// </summary>
        private static string RunMain(params string[] args)
        {
            string shown = null;
            // A WinForms timer raises Tick through the message loop of the thread that created it,
            // so it fires while Main's windows pump messages on this thread.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // ToList copies the open forms first, because closing one changes
                // Application.OpenForms during the loop.
                foreach (ErrorForm f in Application.OpenForms.OfType<ErrorForm>().ToList())
                {
                    // All of the window's text boxes joined by newlines; if several error windows
                    // appear, only the last one's text is kept.
                    shown = string.Join("\n", f.Controls.OfType<TextBox>().Select(t => t.Text));
                    f.Close();
                }
            };
            timer.Start();
            try
            {
                // The argument array is wrapped in an object array so Invoke passes it as Main's
                // single string[] parameter rather than spreading it.
                Program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            }
            finally
            {
                // The timer is disposed even when Main throws, which Invoke surfaces as a
                // TargetInvocationException.
                timer.Dispose();
            }
            return shown;
        }

        [Fact]
        public void UpInstallsTheUpdatePackageIntoTheDatabase()
        {
            // The shared core is put into Update mode before any rows are inserted or the package
            // is built.
            Core.InitInstance(null, CoreExecutionMode.Update);
            int edition = Insert("Editions", "NameRus,NameUkr", "Издание", "Видання");
            int issue = Insert("Issues", "EditionID,Year,Number,dDate", edition, 2026, 4, new DateTime(2026, 4, 1));
            int file = Insert("Files", "FileRus,TextRus", new byte[] { 1, 2, 3 }, "слово");
            int doc = Insert("Documents", "IssueID,FileID,TitleRus", issue, file, "Документ из пакета");
            int subscriber = Insert("Subscribers", "FIO,Company", "Подписчик", "");
            // The file name carries the subscriber and document ids; UpdateInfo reads the update
            // number back from it.
            string name = "BalanceDBUpdate_" + subscriber + "_N" + doc + ".7z";
            UpdateFormatter formatter = null;
            // Packs the one document into the folder; the first path returned is the package
            // passed to Main.
            string package = UpdateFormatter.CreatePackedUpdate(Path.Combine(folder, name),
                new List<Artifact> { ArtifactCreator.Create(typeof(DocumentArtifact), doc) }, new UpdateInfo(name).UpdateNumber, null, 0, false, ref formatter)[0];
            // The document and its file are deleted after packing, so the check below only passes
            // if "up" restores them from the package.
            Scalar("DELETE FROM Documents WHERE DocumentID = ?v", doc);
            Scalar("DELETE FROM Files WHERE FileID = ?v", file);

            // Null means Main showed no error window.
            Assert.Null(RunMain("up", package));

            Assert.Equal("Документ из пакета", Scalar("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc));
            // Exactly one history row, keyed by the package name without extension, upper-cased.
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM UpdateHistory WHERE FileName = ?v", Path.GetFileNameWithoutExtension(name).ToUpper())));
        }

        [Fact]
        public void DtIsRefusedWithoutAKeyDevice()
        {
            string update = Path.Combine(folder, "secure.bin");
            File.WriteAllBytes(update, new byte[] { 1, 2, 3 });

            // A refused key write still shows no error window; the log is checked instead.
            Assert.Null(RunMain("dt", update));

            // logged as refused before anything is read from the file or written to a key
            Assert.Contains("Could not create key", File.ReadAllText(Logger.LogFile));
            Assert.DoesNotContain("Could not write update to key", File.ReadAllText(Logger.LogFile));
        }

        [Fact]
        public void SplashTakesTheDatabaseProgressCommandsAsTheySendThem()
        {
            var splash = new ZalvaRa.UI.SplashScreen.SplashScreen();
            // Unhooked from the static event so any real startup progress cannot reach this splash
            // while the test feeds it by hand.
            DatabaseStartupProgress.OnStartupProgress -= splash.SplashProgressSetInfo;
            FieldInfo steps = splash.GetType().GetField("progressSteps", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo current = splash.GetType().GetField("currentStep", BindingFlags.Instance | BindingFlags.NonPublic);

            // the order and spelling of DatabaseStartupProgress's define/insert/tick
            splash.SplashProgressSetInfo("Define", null, 0, null, false);
            splash.SplashProgressSetInfo("Define_Name", "DatabaseStep1", 300, "Проверка", true);
            splash.SplashProgressSetInfo("Define_Name", "DatabaseStep2", 100, "Очистка", true);
            splash.SplashProgressSetInfo("Insert", null, 0, null, false);
            // After Insert, both defined steps are held.
            Assert.Equal(2, ((System.Collections.ICollection)steps.GetValue(splash)).Count);

            splash.SplashProgressSetInfo("Tick", null, 0, null, false);
            // One Tick takes one step off, leaving one, and sets the current step.
            Assert.Single((System.Collections.IEnumerable)steps.GetValue(splash));
            Assert.NotNull(current.GetValue(splash));
        }

        [Fact]
        public void ErrorFormShowsTheText()
        {
            using (var form = new ErrorForm("System.Exception: база недоступна\n   at Main"))
            {
                form.Show();
                // Processes pending messages so the shown form is laid out before its text box is
                // read.
                Application.DoEvents();
                Assert.Equal("System.Exception: база недоступна\n   at Main", form.Controls.OfType<TextBox>().Single().Text);
                Assert.True(form.Controls.OfType<TextBox>().Single().ReadOnly);
            }
        }
    }
}

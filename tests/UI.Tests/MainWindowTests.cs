using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Xunit;
using Domain.Tests;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window as the start builds it (Program's core and splash, the localization file
    /// parsed), run on its own GUI thread; the test answers the message boxes and closes the
    /// dialogs the window opens, noting what they were.
    /// </summary>
    public class MainWindowTests : TestRows, IDisposable
    {
        private static readonly Assembly ui = typeof(MainRibbonForm).Assembly;
        private static readonly Type program = ui.GetType("ZalvaRa.UI.Program");
        private static readonly BalanceCore Core = (BalanceCore)program.GetMethod("GetBalanceCore").Invoke(null, null);
        private static readonly BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private MainRibbonForm window;
        private Thread gui;
        private readonly IMainWindow previousMain = Core.MainWindow;
        private readonly object previousThread = Core.GetType().GetField("GUIThread", all).GetValue(Core);
        /// <summary>Message box texts and the types of the dialogs closed, in order.</summary>
        private readonly List<string> opened = new List<string>();
        private readonly List<Exception> thrown = new List<Exception>();
        private readonly int edition;

        public MainWindowTests()
        {
            StartDatabase();
            edition = Insert("Editions", "NameRus,NameUkr", "Главное издание", "Головне видання");
            // the search ribbon lists the first four document types
            for (int i = 1; i <= 4; i++)
                Insert("Types", "NameRus,NameUkr", "Тип " + i, "Тип " + i);
        }

        public void Dispose()
        {
            if (window != null && !window.IsDisposed)
            {
                window.BeginInvoke(new Action(window.Close));
                gui.Join(30000);
            }
            Core.MainWindow = previousMain;
            Core.GetType().GetField("GUIThread", all).SetValue(Core, previousThread);
            DeleteInserted();
        }

        /// <summary>Runs the body on the window's GUI thread and rethrows what it threw.</summary>
        private void Ui(Action body)
        {
            Exception error = null;
            window.Invoke(new Action(() => { try { body(); } catch (Exception e) { error = e; } }));
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>Lets the GUI thread run what it queued (BeginInvoke, timers) for a while.</summary>
        private void Settle()
        {
            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(100);
                Ui(() => { });
            }
        }

        private static void Set(Type t, string name, object value) { t.GetField(name, all).SetValue(null, value); }

        /// <summary>
        /// Starts the window as SplashScreen.Show does (Application.Run of a new MainRibbonForm,
        /// with Program's splash object set) and waits until it has been shown. The database check
        /// finds the results its first-connection test leaves when it passes.
        /// </summary>
        private void Start(string language)
        {
            StringLocalizer.Instance.ParseLocalizationFile(Path.Combine(Path.GetDirectoryName(ui.Location), "Localization", "Localization.txt"));
            Type supporter = typeof(DatabaseSupporter);
            foreach (string flag in new[] { "firstConnectionTested", "versionInformationDataExist", "dataTablesTestResult", "storedProceduresTestResult", "dataStructureIsOptimized" })
                Set(supporter, flag, true);
            Set(supporter, "clientCompatibilityLevel", 2);
            Set(supporter, "firstConnectionDatabaseErrorCode", 0);
            ZalvaRa.Options.CommonOptions.CurrentLanguage = language;
            Core.GetType().GetField("_activeLanguage", all).SetValue(Core, language);
            var shown = new ManualResetEvent(false);
            Exception error = null;
            gui = new Thread(() =>
            {
                try
                {
                    Type splash = ui.GetType("ZalvaRa.UI.SplashScreen.SplashScreen");
                    program.GetProperty("CurrentSplashScreen", all).SetValue(null, Activator.CreateInstance(splash));
                    var answer = new System.Windows.Forms.Timer { Interval = 100 };
                    answer.Tick += delegate
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                            if (f.Modal && f.Visible)
                            {
                                opened.Add(f.GetType().Name == "MessageBoxForm"
                                    ? string.Join(" ", f.GetType().GetFields(all).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f)))
                                    : f.GetType().Name);
                                f.Close();
                            }
                    };
                    answer.Start();
                    Application.ThreadException += (s, e) => { thrown.Add(e.Exception); shown.Set(); };
                    window = new MainRibbonForm();
                    window.Shown += delegate { window.BeginInvoke(new Action(() => shown.Set())); };
                    Application.Run(window);
                }
                catch (Exception e) { error = e; shown.Set(); }
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
            Assert.True(shown.WaitOne(60000), "the main window was not shown; boxes: " + string.Join(" | ", opened));
            if (error != null) throw new Exception(error.Message, error);
            Assert.Empty(thrown);
            Settle();
            Assert.Empty(thrown);
        }

        /// <summary>Clicks the ribbon item's button as the user does.</summary>
        private void Click(string item)
        {
            Ui(() =>
            {
                BarItem bar = window.mainRibbon.Items[item];
                var link = ((IEnumerable)typeof(BarItem).GetField("Links", all).GetValue(bar)).Cast<BarItemLink>().First();
                ((ToolStripItem)typeof(BarItemLink).GetProperty("ToolStripItem", all).GetValue(link)).PerformClick();
            });
            Settle();
        }

        private List<Type> Tabs()
        {
            List<Type> tabs = null;
            Ui(() => tabs = window.GetTabbedMdiManager().Pages.Select(p => p.MdiChild.GetType()).ToList());
            return tabs;
        }

        /// <summary>
        /// One start per test run: the program builds one main window per process, and the
        /// start leaves process-wide state (the core's views, the loaded editions) behind.
        /// </summary>
        [Fact]
        public void MainWindowStartsAndItsRibbonOpensFormsAndSwitchesLanguage()
        {
            Start("ru");

            // the key check found no key device: the critical-error box was shown, and the start went on
            Assert.Contains(opened, b => b.Contains("критическая системная ошибка"));
            Ui(() =>
            {
                Assert.True(window.Visible);
                // editions 5, 6, 13 and 14 are kept out of the selector
                if (new[] { 5, 6, 13, 14 }.Contains(edition))
                    Assert.DoesNotContain(window.GetEditionKeepers(), k => k.EAR.ID == edition);
                else
                    Assert.Contains(window.GetEditionKeepers(), k => k.EAR.ID == edition);
                Assert.Equal(typeof(ContentViewForm), window.GetTabbedMdiManager().Pages[0].MdiChild.GetType());
                Assert.Same(window, Core.MainWindow);
            });

            // ribbon buttons open their tabs and dialogs
            Click("btnSubscribers");
            Click("btnGroupEditor");
            Click("btnUpdateSender");
            Assert.Contains(typeof(SubscribersManagementForm), Tabs());
            Assert.Contains(typeof(GroupEditorForm), Tabs());
            Assert.Contains(typeof(UpdateSender), Tabs());
            // a second click brings the open tab back instead of opening another
            Click("btnSubscribers");
            Assert.Single(Tabs(), t => t == typeof(SubscribersManagementForm));
            opened.Clear();
            Click("btnActiveDownload");
            Assert.Equal(new[] { "UpdateDownloaderInfo" }, opened);

            // each language button switches the ribbon to its own language, and only from the other one
            Func<string> home = () => { string t = null; Ui(() => t = window.mainRibbon.Pages[0].Text); return t; };
            Assert.Equal("Главная", home());
            Click("btnBalance");
            Assert.Equal("ru", Core.ActiveLanguage);
            Click("btnEnglish");
            Assert.Equal("en", Core.ActiveLanguage);
            Assert.Equal("Home", home());
            Ui(() => Assert.Equal("Search", window.mainRibbon.Pages[1].Text));

            // the trial-ended message: the second language's text for "en", Russian for "ru"
            opened.Clear();
            Ui(() => window.TrialSubscriptionEndedShowDialog());
            Assert.Contains(opened, b => b.Contains("Пробний період"));
            Click("btnBalance");
            Assert.Equal("ru", Core.ActiveLanguage);
            Assert.Equal("Главная", home());
            opened.Clear();
            Ui(() => window.TrialSubscriptionEndedShowDialog());
            Assert.Contains(opened, b => b.Contains("Пробный период"));
            Assert.Empty(thrown);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Xunit;
using Domain.Tests;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>The main window over an edition and the four document types the search ribbon lists.</summary>
    public class MainWindowTestsHost : MainWindowHost
    {
        public readonly int Edition;

        public MainWindowTestsHost()
        {
            Edition = Insert("Editions", "NameRus,NameUkr", "Главное издание", "Головне видання");
            Start("ru");
        }
    }

    public class MainWindowTests : IClassFixture<MainWindowTestsHost>
    {
        private readonly MainWindowTestsHost h;
        private readonly MainRibbonForm window;
        private readonly List<string> opened;
        private readonly int edition;

        public MainWindowTests(MainWindowTestsHost host)
        {
            h = host;
            window = h.Window;
            opened = h.Opened;
            edition = h.Edition;
        }

        private void Ui(Action body) { h.Ui(body); }
        private void Click(string item) { h.Click(item); }
        private List<Type> Tabs() { return h.Tabs().Select(f => f.GetType()).ToList(); }

        /// <summary>
        /// One start per test run: the program builds one main window per process, and the
        /// start leaves process-wide state (the core's views, the loaded editions) behind.
        /// </summary>
        [Fact]
        public void MainWindowStartsAndItsRibbonOpensFormsAndSwitchesLanguage()
        {
            // the key check found no key device: the critical-error box was shown, and the start went on
            Assert.Contains(opened, b => b.Contains("критическая системная ошибка"));
            Ui(() =>
            {
                Assert.True(window.Visible);
                // editions 5, 6, 13 and 14 are kept out of the selector
                if (new[] { 5, 6, 13, 14 }.Contains(edition))
                    Assert.DoesNotContain(window.GetEditionKeepers(), k => k.Edition.ID == edition);
                else
                    Assert.Contains(window.GetEditionKeepers(), k => k.Edition.ID == edition);
                Assert.Equal(typeof(ContentViewForm), window.GetTabbedMdiManager().Pages[0].MdiChild.GetType());
                Assert.Same(window, MainWindowHost.Core.MainWindow);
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
            Assert.Equal("ru", MainWindowHost.Core.ActiveLanguage);
            Click("btnEnglish");
            Assert.Equal("en", MainWindowHost.Core.ActiveLanguage);
            Assert.Equal("Home", home());
            Ui(() => Assert.Equal("Search", window.mainRibbon.Pages[1].Text));

            // the trial-ended message: the second language's text for "en", Russian for "ru"
            opened.Clear();
            Ui(() => window.TrialSubscriptionEndedShowDialog());
            Assert.Contains(opened, b => b.Contains("Пробний період"));
            Click("btnBalance");
            Assert.Equal("ru", MainWindowHost.Core.ActiveLanguage);
            Assert.Equal("Главная", home());
            opened.Clear();
            Ui(() => window.TrialSubscriptionEndedShowDialog());
            Assert.Contains(opened, b => b.Contains("Пробный период"));
            Assert.Empty(h.Thrown);
        }

        /// <summary>
        /// In a window 1280 wide each page's groups scroll, so that the last item of every page, the
        /// search types gallery, "Поиск документов" and the language buttons come into the window.
        /// </summary>
        [Fact]
        public void RibbonPagesScrollEveryItemIntoTheWindow()
        {
            Func<BarItem, ToolStripItem> button = item => ((IEnumerable)typeof(BarItem).GetField("Links", MainWindowHost.All).GetValue(item)).Cast<BarItemLink>()
                .Select(l => (ToolStripItem)typeof(BarItemLink).GetProperty("ToolStripItem", MainWindowHost.All).GetValue(l)).First(b => b.Owner.Parent is RibbonPageGroup);
            var items = new List<BarItem>();
            Ui(() =>
            {
                window.Bounds = new Rectangle(0, 0, 1280, 1000);
                items.AddRange(new[] { "btnDocSearch", "ribbonGalleryBarItem1", "btnBalance", "btnEnglish" }.Select(name => window.mainRibbon.Items[name]));
                foreach (RibbonPage page in window.mainRibbon.Pages)
                    items.Add(page.Groups.Where(g => g.Visible).SelectMany(g => g.ItemLinks.Cast<BarItemLink>()).Last(l => button(l.Item).Available).Item);
            });
            foreach (BarItem item in items)
            {
                Ui(() => window.mainRibbon.SelectedPage = (RibbonPage)button(item).Owner.Parent.Parent.Parent);
                h.Settle();
                Ui(() =>
                {
                    // the user scrolls the page until the item shows
                    ToolStripItem b = button(item);
                    var page = (ScrollableControl)b.Owner.Parent.Parent;
                    page.AutoScrollPosition = new Point(page.PointToClient(b.Owner.PointToScreen(b.Bounds.Location)).X - page.AutoScrollPosition.X, 0);
                    Rectangle shown = page.RectangleToScreen(page.ClientRectangle), at = b.Owner.RectangleToScreen(b.Bounds);
                    Assert.True(shown.Contains(at), item.Name + " at " + at + " is out of the page at " + shown);
                });
            }
        }

        /// <summary>The proxy settings are applied with a port number only; without one none is saved.</summary>
        [Fact]
        public void ProxySettingsAreAppliedOnlyWithAPortNumber()
        {
            string before = ZalvaRa.Options.CommonOptions.ProxyServer;
            Click("settingsEnabledCheckBoxEdit");
            try
            {
                foreach (string port in new[] { "", "3128" })
                {
                    Ui(() =>
                    {
                        ((BarEditItem)window.mainRibbon.Items["settingsServerEdit"]).EditValue = "proxy" + port + ".local";
                        ((BarEditItem)window.mainRibbon.Items["settingsPortEdit"]).EditValue = port;
                    });
                    Click("submitButton");
                    Assert.Equal(port == "" ? before : "proxy3128.local", ZalvaRa.Options.CommonOptions.ProxyServer);
                }
                Assert.Equal(3128, ZalvaRa.Options.CommonOptions.ProxyPort);
                Assert.Empty(h.Thrown);
            }
            finally
            {
                Click("cancelButton");
                Click("settingsEnabledCheckBoxEdit");
            }
        }

        /// <summary>"Текст письма" takes typed lines, and typing over the whole text after Enter.</summary>
        [Fact]
        public void LetterTextTakesTypedLines()
        {
            string text = null;
            h.Click<EMailTextEditor>("bEMailContent", dlg =>
            {
                var body = dlg.Controls.OfType<MemoEdit>().Single();
                MainWindowHost.Type(body, "ab\ncd\n");
                body.SelectAll();
                MainWindowHost.Type(body, "x\ny");
                text = body.Text;
            });
            Assert.Equal("x\ny", text.Replace("\r", ""));
            Assert.Empty(h.Thrown);
        }
    }
}

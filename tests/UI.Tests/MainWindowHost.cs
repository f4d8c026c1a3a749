using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using Domain.Tests;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window as the start builds it (Program's core and splash, the localization file
    /// parsed), run on its own GUI thread behind the key box and the database structure check. One
    /// window per test process (the core's views and edition lists are process-wide): a test class
    /// takes it as its class fixture, a subclass inserting its rows before Start. Modal boxes and
    /// dialogs are noted in Opened and closed, unless OnDialog handles them.
    /// </summary>
    public class MainWindowHost : TestRows, IDisposable
    {
        public static readonly Assembly UI = typeof(MainRibbonForm).Assembly;
        public static readonly Type Program = UI.GetType("ZalvaRa.UI.Program");
        public static readonly BalanceCore Core = (BalanceCore)Program.GetMethod("GetBalanceCore").Invoke(null, null);
        public const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public MainRibbonForm Window;
        private Thread gui;
        /// <summary>Message box texts and the types of the dialogs closed, in order.</summary>
        public readonly List<string> Opened = new List<string>();
        public readonly List<Exception> Thrown = new List<Exception>();
        /// <summary>When set, a shown modal form is handed to it instead of being noted and closed.</summary>
        public Action<Form> OnDialog;

        public MainWindowHost() { StartDatabase(); }

        /// <summary>Runs the body with each question it asks answered Yes.</summary>
        public void AnswerYes(Action body)
        {
            OnDialog = f => f.DialogResult = DialogResult.Yes;
            try { body(); }
            finally { OnDialog = null; }
        }

        /// <summary>
        /// Deletes the rows on the GUI thread once the core's queue has run out (the gateway has one
        /// connection), then closes the window.
        /// </summary>
        public virtual void Dispose()
        {
            if (Window == null || Window.IsDisposed)
            {
                DeleteInserted();
                return;
            }
            Settle();
            Ui(DeleteInserted);
            Window.BeginInvoke(new Action(Window.Close));
            gui.Join(30000);
        }

        /// <summary>The text of a message box, or the type name of another form.</summary>
        public static string Describe(Form f)
        {
            return f.GetType().Name == "MessageBoxForm"
                ? string.Join(" ", f.GetType().GetFields(All).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f)))
                : f.GetType().Name;
        }

        /// <summary>
        /// Starts the window as SplashScreen.Show does (Application.Run of a new MainRibbonForm,
        /// with Program's splash object set) and waits until it has been shown. The database check
        /// finds the results its first-connection test leaves when it passes.
        /// </summary>
        public void Start(string language)
        {
            // the search ribbon shows the first four document types (LoadLocalizedRibbon), so there must be four
            for (int i = Convert.ToInt32(Execute("SELECT COUNT(*) FROM Types")); i < 4; i++)
                Insert("Types", "NameRus,NameUkr", "Тип " + (i + 1), "Тип " + (i + 1));
            StringLocalizer.Instance.ParseLocalizationFile(Path.Combine(Path.GetDirectoryName(UI.Location), "Localization", "Localization.txt"));
            Type supporter = typeof(DatabaseSupporter);
            foreach (string flag in new[] { "firstConnectionTested", "versionInformationDataExist", "dataTablesTestResult", "storedProceduresTestResult", "dataStructureIsOptimized" })
                supporter.GetField(flag, All).SetValue(null, true);
            supporter.GetField("clientCompatibilityLevel", All).SetValue(null, 2);
            supporter.GetField("firstConnectionDatabaseErrorCode", All).SetValue(null, 0);
            ZalvaRa.Options.CommonOptions.CurrentLanguage = language;
            Core.GetType().GetField("_activeLanguage", All).SetValue(Core, language);
            var shown = new ManualResetEvent(false);
            Exception error = null;
            gui = new Thread(() =>
            {
                try
                {
                    // SplashScreen.Show takes the one-copy mutex (Runner) that closing the window lets go
                    UI.GetType("ZalvaRa.UI.Utils.Runner").GetMethod("IsAlreadyRun").Invoke(null, null);
                    Type splash = UI.GetType("ZalvaRa.UI.SplashScreen.SplashScreen");
                    Program.GetProperty("CurrentSplashScreen", All).SetValue(null, Activator.CreateInstance(splash));
                    var answer = new System.Windows.Forms.Timer { Interval = 100 };
                    answer.Tick += delegate
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                            if (f.Modal && f.Visible)
                            {
                                if (OnDialog != null) { OnDialog(f); continue; }
                                Opened.Add(Describe(f));
                                f.Close();
                            }
                    };
                    answer.Start();
                    Application.ThreadException += (s, e) => { Thrown.Add(e.Exception); shown.Set(); };
                    Window = new MainRibbonForm();
                    Window.Shown += delegate { Window.BeginInvoke(new Action(() => shown.Set())); };
                    Application.Run(Window);
                }
                catch (Exception e) { error = e; shown.Set(); }
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
            Assert.True(shown.WaitOne(60000), "the main window was not shown; boxes: " + string.Join(" | ", Opened));
            if (error != null) throw new Exception(error.Message, error);
            Assert.Empty(Thrown);
            Settle();
            Assert.Empty(Thrown);
        }

        /// <summary>Runs the body on the window's GUI thread and rethrows what it threw.</summary>
        public void Ui(Action body) { Ui(() => { body(); return 0; }); }

        public T Ui<T>(Func<T> body)
        {
            Exception error = null;
            T result = default(T);
            Window.Invoke(new Action(() => { try { result = body(); } catch (Exception e) { error = e; } }));
            if (error != null)
                throw new Exception(error.Message, error);
            return result;
        }

        /// <summary>Lets the core's queue and what the GUI thread queued (BeginInvoke, timers) run out.</summary>
        public void Settle()
        {
            for (int i = 0; i < 10; i++)
            {
                Core.WaitQueueToComplete();
                Thread.Sleep(100);
                Ui(() => { });
            }
        }

        /// <summary>Waits, letting the GUI thread run, until the condition holds on it.</summary>
        public void WaitUntil(Func<bool> condition, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!Ui(condition))
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what + "; boxes: " + string.Join(" | ", Opened) + "; thrown: " + string.Join(" | ", Thrown));
                Thread.Sleep(100);
            }
        }

        /// <summary>Clicks the ribbon item's button as the user does.</summary>
        public void Click(string item) { Click(Ui(() => Window.mainRibbon.Items[item])); }

        /// <summary>Clicks the bar item's button as the user does.</summary>
        public void Click(BarItem bar)
        {
            Ui(() =>
            {
                ToolStripItem button = Shown(bar);
                Assert.True(button.Enabled && button.Available, bar.Name + " can't be clicked: it is disabled or hidden");
                button.PerformClick();
            });
            Settle();
        }

        /// <summary>The bar item's (first) button or editor as the window shows it.</summary>
        public static ToolStripItem Shown(BarItem bar)
        {
            var link = ((IEnumerable)typeof(BarItem).GetField("Links", All).GetValue(bar)).Cast<BarItemLink>().First();
            return (ToolStripItem)typeof(BarItemLink).GetProperty("ToolStripItem", All).GetValue(link);
        }

        /// <summary>
        /// Clicks the ribbon item; the modal dialog of type T that it opens is handed to the action
        /// once (and closed after it, if the action left it open); what the action threw is thrown.
        /// </summary>
        public void Click<T>(string item, Action<T> onDialog) where T : Form
        {
            bool done = false;
            Exception error = null;
            OnDialog = f =>
            {
                if (!(f is T) || done) { Opened.Add(Describe(f)); f.Close(); return; }
                done = true;
                try { onDialog((T)f); }
                catch (Exception e) { error = e; }
                if (f.Visible) f.Close();
            };
            try { Click(item); }
            finally { OnDialog = null; }
            if (error != null) throw new Exception(error.Message, error);
            Assert.True(done, item + " showed no " + typeof(T).Name + "; boxes: " + string.Join(" | ", Opened));
        }

        /// <summary>Clicks the left dock's tab of that caption and returns the tree it shows.</summary>
        public TreeView DockTree(string caption)
        {
            TreeView tree = Ui(() =>
            {
                var tabs = ((Control)Field(Window, "dockLeft")).Controls.OfType<TabControl>().First();
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == caption);
                return Descendants(tabs.SelectedTab).OfType<TreeView>().First();
            });
            Settle();
            return tree;
        }

        public static IEnumerable<Control> Descendants(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        public static IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Descendants(n.Nodes)));
        }

        /// <summary>Double-clicks the row of the contents that passes the test, once it is listed.</summary>
        public void OpenContentsRow(Func<GridView, int, bool> test, string what)
        {
            var grid = Ui(() => (GridControl)Field(Window.GetContentViewForm(), "contentGrid"));
            var view = (GridView)grid.MainView;
            Func<IEnumerable<int>> rows = () => Enumerable.Range(0, view.DataRowCount).Where(r => test(view, r));
            WaitUntil(() => rows().Any(), what);
            Ui(() =>
            {
                System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(grid.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index, rows().Single(), false);
                typeof(Control).GetMethod("OnMouseDoubleClick", All).Invoke(grid,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 2, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0) });
            });
            Settle();
        }

        /// <summary>Double-clicks the document's row in the contents, once it is listed, and waits for its tab.</summary>
        public void OpenFromContents(int document, string title)
        {
            OpenContentsRow((view, r) => ((Artifact)view.GetRowCellValue(r, "Artifact")).ID == document, "the document in the contents");
            WaitUntil(() => Tabs().Any(f => f is ChildForm && f.Text == title), "the document's tab");
            Settle();
        }

        /// <summary>Selects the document's tab and returns its form.</summary>
        public ChildForm DocumentTab()
        {
            return Ui(() =>
            {
                var tabs = Window.GetTabbedMdiManager();
                tabs.SelectedPage = tabs.Pages.Single(p => p.MdiChild is ChildForm);
                return (ChildForm)tabs.SelectedPage.MdiChild;
            });
        }

        /// <summary>The forms of the window's tabs, in order.</summary>
        public List<Form> Tabs() { return Ui(() => Window.GetTabbedMdiManager().Pages.Select(p => p.MdiChild).ToList()); }

        /// <summary>Types the text into the control as the keyboard does ("\n" is Enter), on the GUI thread.</summary>
        public static void Type(Control c, string text)
        {
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", All);
            foreach (char ch in text)
                foreach (int message in ch == '\n' ? new[] { 0x100, 0x102, 0x101 } : new[] { 0x102 })
                    wndProc.Invoke(c, new object[] { Message.Create(c.Handle, message, (IntPtr)(ch == '\n' ? '\r' : ch), IntPtr.Zero) });
        }

        /// <summary>
        /// Clicks the control as the mouse does, at that point of it (its centre by default), once it
        /// is shown, enabled and what the mouse meets there in its window; on the GUI thread.
        /// </summary>
        public static void Press(Control c, System.Drawing.Point? at = null)
        {
            System.Drawing.Point p = at ?? new System.Drawing.Point(c.Width / 2, c.Height / 2), screen = c.PointToScreen(p);
            Assert.True(c.Visible && c.Enabled, c.Name + " can't be clicked: it is disabled or hidden");
            Control hit = c.TopLevelControl;
            Assert.True(hit.ClientRectangle.Contains(hit.PointToClient(screen)), c.Name + " is not shown there: the point is outside its window");
            for (Control next; (next = hit.GetChildAtPoint(hit.PointToClient(screen), GetChildAtPointSkip.Invisible)) != null; )
                hit = next;
            Assert.True(hit == c, c.Name + " is not what the mouse meets there, " + hit.Name + " is");
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", All);
            foreach (int message in new[] { 0x201, 0x202 })
                wndProc.Invoke(c, new object[] { Message.Create(c.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), (IntPtr)((p.Y << 16) | p.X)) });
        }

        /// <summary>Database work on the GUI thread once the core's queue is idle there, so what the program queued is written.</summary>
        public T Db<T>(Func<T> f)
        {
            return Ui(() =>
            {
                Assert.True(System.Threading.Tasks.Task.Run(() => Core.WaitQueueToComplete()).Wait(20000), "command queue busy");
                return f();
            });
        }

        /// <summary>The statement's first value (?v the value), read as Db reads.</summary>
        public object Stored(string sql, object v) { return Db(() => Scalar(sql, v)); }

        /// <summary>Clicks the grid's cell (the add-row line when row is the last one) and types the text into it.</summary>
        public static void TypeIn(GridControl g, int row, string field, string text)
        {
            g.CurrentCell = g.Rows[row].Cells[g.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == field).Index];
            g.BeginEdit(true);
            Type(g.EditingControl, text);
        }

        /// <summary>The named control under the root, or without a name its first control of that type.</summary>
        public static T Find<T>(Control root, string name = null) where T : Control
        {
            return name == null ? Descendants(root).OfType<T>().First() : (T)root.Controls.Find(name, true)[0];
        }

        /// <summary>The first of the view's rows whose field holds the value.</summary>
        public static int RowOf(GridView v, string field, object value)
        {
            return Enumerable.Range(0, v.DataRowCount).First(i => Equals(v.GetDataRow(i)[field], value));
        }

        /// <summary>Selects the named grid's rows whose field holds the values, the first one focused.</summary>
        public static void Select(Control root, string grid, string field, params object[] values)
        {
            GridControl g = Find<GridControl>(root, grid);
            var v = (GridView)g.MainView;
            v.FocusedRowHandle = RowOf(v, field, values[0]);
            g.ClearSelection();
            foreach (object value in values)
                g.Rows[RowOf(v, field, value)].Selected = true;
        }

        /// <summary>
        /// Stops the thumbnails Mono's file dialog makes of its folder's images; called off the GUI
        /// thread before the dialog is closed. The thumbnail thread holds a lock while it invokes the
        /// GUI thread, and closing stops it on the GUI thread under that lock: a deadlock when the
        /// dialog opens in a folder with images (Mono remembers the last one in ~/.mono/mwf_config).
        /// </summary>
        public static void StopThumbnails(Form fileDialog)
        {
            object view = Field(Field(fileDialog, "owner"), "mwfFileView");
            view.GetType().GetMethod("StopThumbnailCreation", All).Invoke(view, null);
        }

        public static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }
    }
}

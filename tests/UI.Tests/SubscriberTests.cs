using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Domain.Tests;
using Xunit;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.UI;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// Subscribers, groups and subscriptions as the publisher edits them: the forms run on the GUI
    /// thread of Program's core against the MariaDB of .ci/mariadb.sh; the rows of a test carry its
    /// tag. The subscribers form works as an MDI child of MainRibbonForm (it casts ParentForm), so
    /// it gets a MainRibbonForm built as a bare form with the buttons the form switches.
    /// </summary>
    public class SubscriberTests : TestRows, IDisposable
    {
        private readonly string tag = "s" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly List<int> reservedGroups = new List<int>();
        private readonly List<Form> opened = new List<Form>();
        private readonly int edition;

        public SubscriberTests()
        {
            StartDatabase();
            Gui();
            // groups 1-3 are the built-in ones both forms expect
            foreach (int g in new[] { 1, 2, 3 })
                if (Convert.ToInt32(Sql("SELECT COUNT(*) FROM `Groups` WHERE GroupID = ?v", g)) == 0)
                {
                    Exec("INSERT INTO `Groups` (GroupID, Name) VALUES (?p0, ?p1)", g, "reserved " + g);
                    reservedGroups.Add(g);
                }
            // the subscriptions grid lists editions 1-6, and editions 7-13 are manual ones
            edition = Enumerable.Range(1, 6).First(id => Convert.ToInt32(Sql("SELECT COUNT(*) FROM Editions WHERE EditionID = ?v", id)) == 0);
            Exec("INSERT INTO Editions (EditionID, NameRus, NameUkr) VALUES (?p0, ?p1, ?p1)", edition, tag);
        }

        /// <summary>The cached lists of all subscribers, groups and editions are read again (after this test's rows).</summary>
        private static void Fresh()
        {
            Db(() => { SearchArtifact.GetAllSubscribers.Result.Invalidate(); SearchArtifact.GetAllGroups.Result.Invalidate(); SearchArtifact.GetAllEditions.Result.Invalidate(); return 0; });
        }

        public void Dispose()
        {
            try { Ui(() => { foreach (Form f in opened.AsEnumerable().Reverse()) f.Close(); }); }
            catch (Exception) { }
            string like = tag + "%";
            Exec("DELETE FROM Subscriptions WHERE SubscriberID IN (SELECT SubscriberID FROM Subscribers WHERE FIO LIKE ?p0)", like);
            Exec("DELETE FROM SubscribersGroups WHERE SubscriberID IN (SELECT SubscriberID FROM Subscribers WHERE FIO LIKE ?p0)", like);
            Exec("DELETE FROM SubscribersGroups WHERE GroupID IN (SELECT GroupID FROM `Groups` WHERE Name LIKE ?p0)", like);
            Exec("DELETE FROM Subscribers WHERE FIO LIKE ?p0", like);
            Exec("DELETE FROM `Groups` WHERE Name LIKE ?p0", like);
            Db(() => { DeleteInserted(); return 0; });
            Exec("DELETE FROM Editions WHERE EditionID = ?p0", edition);
            foreach (int g in reservedGroups)
                Exec("DELETE FROM `Groups` WHERE GroupID = ?p0", g);
        }

        #region host

        private class HostWindow : Form, IMainWindow
        {
            public void SetStatusString(string statusString) { }
            public void ResetState() { }
        }

        private static readonly object gate = new object();

        private static BalanceCore Core
        {
            get { return (BalanceCore)typeof(SubscribersDS).Assembly.GetType("ZalvaRa.UI.Program").GetMethod("GetBalanceCore").Invoke(null, null); }
        }

        private static HostWindow window;

        /// <summary>
        /// The window of Program's core: the core runs on this class's GUI thread, started once; it
        /// is set up again there when another test class has given the core its own window.
        /// </summary>
        private static Control Gui()
        {
            lock (gate)
            {
                BalanceCore core = Core;
                if (window == null)
                {
                    var ready = new ManualResetEvent(false);
                    var gui = new Thread(() =>
                    {
                        window = new HostWindow();
                        window.CreateControl();
                        IntPtr h = window.Handle;
                        ready.Set();
                        Application.Run();
                    });
                    gui.SetApartmentState(ApartmentState.STA);
                    gui.IsBackground = true;
                    gui.Start();
                    ready.WaitOne();
                }
                if (core.MainWindow != window)
                    window.Invoke(new Action(() => { core.InitInstance(window, CoreExecutionMode.GUIMode); core.Start(); }));
                return window;
            }
        }

        private static T Ui<T>(Func<T> f)
        {
            IAsyncResult r = Gui().BeginInvoke(f);
            Assert.True(r.AsyncWaitHandle.WaitOne(60000), "GUI thread blocked");
            return (T)Gui().EndInvoke(r);
        }
        private static void Ui(Action a) { Ui(() => { a(); return 0; }); }

        private static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Runs database work of the test on the GUI thread once the core's queue is idle: the
        /// gateway has one connection, shared with the core's command thread.
        /// </summary>
        private static T Db<T>(Func<T> f)
        {
            return Ui(() =>
            {
                var idle = System.Threading.Tasks.Task.Run(() => Core.WaitQueueToComplete());
                Assert.True(idle.Wait(20000), "command queue busy");
                var t = System.Threading.Tasks.Task.Run(f);
                Assert.True(t.Wait(20000), "query blocked");
                return t.Result;
            });
        }
        private static object Sql(string sql, object v) { return Db(() => Scalar(sql, v)); }
        private static int Count(string sql, object v) { return Convert.ToInt32(Sql(sql, v)); }

        private static void Exec(string sql, params object[] values)
        {
            var ps = new List<SQLParam>();
            for (int i = 0; i < values.Length; i++)
                ps.Add(new SQLParam("p" + i, values[i]));
            Db(() => { using (new Connection()) CommonGateway.ExecuteQuery(sql, ps).Dispose(); return 0; });
        }

        private int Row(string table, string columns, params object[] values) { return Db(() => Insert(table, columns, values)); }

        private int Subscriber(string name, params int[] groups)
        {
            int id = Row("Subscribers", "FIO,Company,EMail,Tel,NetLic,IsEnabled,LastKeyUpdate", tag + name, "C", name + "@x", "1", 0, 1, DateTime.Today);
            foreach (int g in groups)
                Exec("INSERT INTO SubscribersGroups (SubscriberID, GroupID) VALUES (?p0, ?p1)", id, g);
            return id;
        }

        private static T Find<T>(Control root, string name) where T : Control { return (T)root.Controls.Find(name, true)[0]; }
        private static GridView View(Control root, string grid) { return (GridView)Find<GridControl>(root, grid).MainView; }

        private static int RowOf(GridView v, string field, object value)
        {
            return Enumerable.Range(0, v.DataRowCount).First(i => Equals(v.GetDataRow(i)[field], value));
        }

        /// <summary>
        /// A row added as the grid's new-row line adds it (Mono's DataGridView cannot be driven
        /// through that line, so it is off meanwhile): the bound view gets a new row, the form's
        /// InitNewRow handler (if any) fills it, the cells are set and the row is committed.
        /// </summary>
        private static void AddRow(Form form, string grid, string initNewRow, params object[] fieldsAndValues)
        {
            GridView v = View(form, grid);
            v.GridControl.AllowUserToAddRows = false;
            ((DataView)v.DataSource).AddNew();
            int row = v.DataRowCount - 1;
            v.FocusedRowHandle = row;
            if (initNewRow != null)
                form.GetType().GetMethod(initNewRow, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { v, new InitNewRowEventArgs(row) });
            Edit(v, row, fieldsAndValues);
            v.GridControl.AllowUserToAddRows = true;
        }

        private static void Edit(GridView v, int row, params object[] fieldsAndValues)
        {
            v.FocusedRowHandle = row;
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                v.SetRowCellValue(row, v.Columns[(string)fieldsAndValues[i]], fieldsAndValues[i + 1]);
            v.UpdateCurrentRow();
        }

        /// <summary>The subscribers form as MainRibbonForm opens it, once it shows this test's subscribers.</summary>
        private SubscribersManagementForm OpenSubscribers()
        {
            Fresh();
            SubscribersManagementForm form = Ui(() =>
            {
                var shell = (MainRibbonForm)FormatterServices.GetUninitializedObject(typeof(MainRibbonForm));
                typeof(DevExpress.XtraBars.Ribbon.RibbonForm).GetConstructor(Type.EmptyTypes).Invoke(shell, null);
                foreach (string b in new[] { "btnConfigureKey", "btnEnableSubscribers", "btnDisableSubscribers", "btnAddSubscribersToGroups", "btnRemoveSubscribersFromGroups" })
                    typeof(MainRibbonForm).GetField(b, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(shell, new DevExpress.XtraBars.BarButtonItem());
                shell.IsMdiContainer = true;
                shell.Show();
                opened.Add(shell);
                var f = new SubscribersManagementForm { MdiParent = shell };
                f.Show();
                opened.Add(f);
                return f;
            });
            Until(() => Ui(() => Enumerable.Range(0, View(form, "gSubscribers").DataRowCount).Select(View(form, "gSubscribers").GetDataRow).Any(r => r != null && r["FIO"].ToString().StartsWith(tag))));
            return form;
        }

        private static void Select(SubscribersManagementForm form, params string[] fios)
        {
            GridView v = View(form, "gSubscribers");
            GridControl g = Find<GridControl>(form, "gSubscribers");
            v.FocusedRowHandle = RowOf(v, "FIO", fios[0]);
            g.ClearSelection();
            foreach (string fio in fios)
                g.Rows[RowOf(v, "FIO", fio)].Selected = true;
        }

        /// <summary>Shows a dialog modally; the test goes on while it is open.</summary>
        private static Func<DialogResult> ShowDialog(Form dlg)
        {
            DialogResult result = DialogResult.None;
            Gui().BeginInvoke(new Action(() => result = dlg.ShowDialog()));
            Until(() => Ui(() => dlg.Visible));
            return () => { Until(() => Ui(() => !dlg.Visible)); return result; };
        }

        private void Call(SubscribersManagementForm form, string method, List<GroupArtifact> groups)
        {
            Ui(() => typeof(SubscribersManagementForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { groups }));
        }

        #endregion

        [Fact]
        public void SubscribersFormAddsAndEditsASubscriberAndItsSubscription()
        {
            int old = Subscriber("old", 1);
            SubscribersManagementForm form = OpenSubscribers();

            // a new subscriber typed into the grid's last row joins the predefined group
            Ui(() => AddRow(form, "gSubscribers", "OnSubscribersInitNewRow", "FIO", tag + "new", "email", "new@x", "telephone", "2"));
            Until(() => Count("SELECT COUNT(*) FROM Subscribers WHERE FIO = ?v", tag + "new") == 1);
            object added = Sql("SELECT SubscriberID FROM Subscribers WHERE FIO = ?v", tag + "new");
            Until(() => Count("SELECT COUNT(*) FROM SubscribersGroups WHERE GroupID = 1 AND SubscriberID = ?v", added) == 1);
            Assert.Equal("new@x", Sql("SELECT EMail FROM Subscribers WHERE SubscriberID = ?v", added));

            // an edited cell is saved
            Ui(() => Edit(View(form, "gSubscribers"), RowOf(View(form, "gSubscribers"), "FIO", tag + "old"), "company", "C2"));
            Until(() => "C2".Equals(Sql("SELECT Company FROM Subscribers WHERE SubscriberID = ?v", old)));

            // a subscription set for the selected subscriber runs to the end of its last day
            Ui(() =>
            {
                Select(form, tag + "old");
                GridView sv = View(form, "gSubscribtions");
                Edit(sv, RowOf(sv, "editionID", edition), "begin", new DateTime(2026, 1, 1), "end", new DateTime(2026, 12, 31));
            });
            Until(() => Count("SELECT COUNT(*) FROM Subscriptions WHERE SubscriberID = ?v", old) == 1);
            Assert.Equal(edition, Convert.ToInt32(Sql("SELECT EditionID FROM Subscriptions WHERE SubscriberID = ?v", old)));
            Assert.Equal(new DateTime(2026, 1, 1), Sql("SELECT Subscribes FROM Subscriptions WHERE SubscriberID = ?v", old));
            Assert.Equal(new DateTime(2026, 12, 31, 23, 59, 59), Sql("SELECT Subscribtos FROM Subscriptions WHERE SubscriberID = ?v", old));
        }

        [Fact]
        public void GroupEditorCreatesAGroupAndSelectedSubscribersJoinIt()
        {
            int sub = Subscriber("a", 1);
            Fresh();
            var editor = Ui(() => { var f = new GroupEditorForm(); f.Show(); opened.Add(f); return f; });
            Until(() => Ui(() => SearchArtifact.GetAllGroups.Result.IsLoaded));
            Ui(() => AddRow(editor, "akb", null, "NameRus", tag + "grp"));
            Until(() => Count("SELECT COUNT(*) FROM `Groups` WHERE Name = ?v", tag + "grp") == 1);
            int gid = Convert.ToInt32(Sql("SELECT GroupID FROM `Groups` WHERE Name = ?v", tag + "grp"));

            // the main window's "add to groups": the chosen groups are given to the form
            SubscribersManagementForm form = OpenSubscribers();
            Until(() => Ui(() => form.GetGroups().All(g => g.Subscribers.IsLoaded) && form.GetGroups().Any(g => g.ID == gid)));
            var dlg = Ui(() => new AddSubscribersToGroupsForm { AllSubscribers = form.GetGroups(), SelectedGroups = new List<GroupArtifact>() });
            Func<DialogResult> closed = ShowDialog(dlg);
            Ui(() =>
            {
                var list = (CheckedListBox)dlg.Controls.Cast<Control>().First(c => c is CheckedListBox);
                list.SetItemChecked(form.GetGroups().FindIndex(g => g.ID == gid), true);
                dlg.AcceptButton.PerformClick();
            });
            Assert.Equal(DialogResult.OK, closed());
            Ui(() => Select(form, tag + "a"));
            Call(form, "AddSelectedSubscribersToGroups", Ui(() => dlg.SelectedGroups));

            // joining a real group takes the subscriber out of the predefined one
            Until(() => Count("SELECT COUNT(*) FROM SubscribersGroups WHERE GroupID = 1 AND SubscriberID = ?v", sub) == 0
                && Count("SELECT COUNT(*) FROM SubscribersGroups WHERE SubscriberID = ?v", sub) == 1);
            Assert.Equal(gid, Convert.ToInt32(Sql("SELECT GroupID FROM SubscribersGroups WHERE SubscriberID = ?v", sub)));
        }

        [Fact]
        public void RemovingTheLastGroupPutsTheSubscriberBackIntoThePredefinedGroup()
        {
            int gid = Row("Groups", "Name", tag + "g");
            int sub = Subscriber("a", gid);
            SubscribersManagementForm form = OpenSubscribers();
            Until(() => Ui(() => form.GetGroups().All(g => g.Subscribers.IsLoaded) && form.GetGroups().Any(g => g.ID == gid)));

            var dlg = Ui(() => { var d = new RemoveSubscribersFromGroupsForm(); d.SetGroups(form.GetGroups()); d.SetSelectedGroups(new List<GroupArtifact>()); return d; });
            Func<DialogResult> closed = ShowDialog(dlg);
            Ui(() =>
            {
                var available = Find<ListBox>(dlg, "subscriberCodeTextBox");
                available.SelectedIndex = available.Items.Cast<ZalvaRa.UI.Utils.GroupArtifactWrapper>().ToList().FindIndex(w => w.GetGroup().ID == gid);
                Find<Button>(dlg, "addSubscriberButton1").PerformClick();
                Find<Button>(dlg, "acceptButton").PerformClick();
            });
            Assert.Equal(DialogResult.OK, closed());
            Ui(() => Select(form, tag + "a"));
            Call(form, "RemoveSelectedSuscribersFromGroups", Ui(() => dlg.GetSelectedGroups()));

            Until(() => Count("SELECT COUNT(*) FROM SubscribersGroups WHERE SubscriberID = ?v", sub) == 1);
            Assert.Equal(1, Convert.ToInt32(Sql("SELECT GroupID FROM SubscribersGroups WHERE SubscriberID = ?v", sub)));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM Subscribers WHERE SubscriberID = ?v", sub));
        }

        [Fact]
        public void SubscriptionEndSetForSubscribersWithDifferentStartsKeepsEachStart()
        {
            int a = Subscriber("a", 1), b = Subscriber("b", 1);
            Row("Subscriptions", "SubscriberID,EditionID,Subscribes,Subscribtos,LastUpdate", a, edition, new DateTime(2026, 1, 1), new DateTime(2026, 6, 30), DateTime.Today);
            Row("Subscriptions", "SubscriberID,EditionID,Subscribes,Subscribtos,LastUpdate", b, edition, new DateTime(2026, 2, 1), new DateTime(2026, 6, 30), DateTime.Today);
            SubscribersManagementForm form = OpenSubscribers();

            Ui(() =>
            {
                Select(form, tag + "a", tag + "b");
                GridView sv = View(form, "gSubscribtions");
                int row = RowOf(sv, "editionID", edition);
                // the starts differ: shown empty (state 2); the shared end is shown
                Assert.Equal(2, sv.GetDataRow(row)["beginState"]);
                Assert.Equal(DBNull.Value, sv.GetDataRow(row)["begin"]);
                Assert.Equal(new DateTime(2026, 6, 30), sv.GetDataRow(row)["end"]);
                Edit(sv, row, "end", new DateTime(2026, 12, 31));
            });
            Until(() => Count("SELECT COUNT(*) FROM Subscriptions WHERE Subscribtos = '2026-12-31' AND SubscriberID = ?v", b) == 1);
            Assert.Equal(new DateTime(2026, 12, 31), Sql("SELECT Subscribtos FROM Subscriptions WHERE SubscriberID = ?v", a));
            Assert.Equal(new DateTime(2026, 1, 1), Sql("SELECT Subscribes FROM Subscriptions WHERE SubscriberID = ?v", a));
            Assert.Equal(new DateTime(2026, 2, 1), Sql("SELECT Subscribes FROM Subscriptions WHERE SubscriberID = ?v", b));
        }

        [Fact]
        public void NewSubscriberWithoutNameIsRejected()
        {
            Subscriber("old", 1);
            SubscribersManagementForm form = OpenSubscribers();
            GridControl grid = Find<GridControl>(form, "gSubscribers");
            string error = Ui(() =>
            {
                AddRow(form, "gSubscribers", "OnSubscribersInitNewRow", "email", tag + "@x", "telephone", "2");
                return grid.CurrentRow.ErrorText;
            });
            Assert.NotEqual("", error);
            Thread.Sleep(500);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM Subscribers WHERE EMail = ?v", tag + "@x"));
        }

        [Fact]
        public void PickSubscriberFormMovesASubscriberToTheChosenAndReturnsThem()
        {
            Subscriber("a", 1);
            Subscriber("b", 1);
            Fresh();
            List<SubscriberArtifact> all = Ui(() =>
            {
                SearchArtifact.GetAllSubscribers.Result.StartLoadingSync();
                return SearchArtifact.GetAllSubscribers.Result.Artifacts.Cast<SubscriberArtifact>().Where(s => s.GetName("ru").StartsWith(tag)).OrderBy(s => s.GetName("ru")).ToList();
            });
            var dlg = Ui(() => new PickSubscriberForm { SelectedSubscribers = new List<SubscriberArtifact> { all[0] }, SelectableSubscribers = all });
            Func<DialogResult> closed = ShowDialog(dlg);
            Ui(() =>
            {
                // the chosen one is not offered again
                GridView left = View(dlg, "gridControlUnselectedSubscribers");
                Assert.Equal(new object[] { tag + "b" }, Enumerable.Range(0, left.DataRowCount).Select(i => left.GetDataRow(i)["FIO"]).Where(f => f.ToString().StartsWith(tag)).ToArray());
                GridControl g = Find<GridControl>(dlg, "gridControlUnselectedSubscribers");
                g.ClearSelection();
                g.Rows[RowOf(left, "FIO", tag + "b")].Selected = true;
                Find<Button>(dlg, "simpleButton4").PerformClick();
                Assert.DoesNotContain(Enumerable.Range(0, left.DataRowCount), i => left.GetDataRow(i)["FIO"].ToString().StartsWith(tag));
                Assert.Equal(2, View(dlg, "gridControlSelectedSubscribers").DataRowCount);
                Find<Button>(dlg, "simpleButton2").PerformClick();
            });
            Assert.Equal(DialogResult.OK, closed());
            Assert.Equal(all.Select(s => s.ID), Ui(() => dlg.SelectedSubscribers.Select(s => s.ID).OrderBy(i => i).ToList()));
        }

        [Fact]
        public void PickIssueFormReturnsThePresetAndThePickedDocuments()
        {
            int issue = Row("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 1, new DateTime(2026, 3, 1), "1", "1");
            int type = Row("Types", "NameRus,NameUkr", "T", "T");
            int file = Row("Files", "TextRus", tag);
            int d1 = Row("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, file, tag + "1", tag + "1");
            int d2 = Row("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, file, tag + "2", tag + "2");
            Fresh();
            var dlg = Ui(() =>
            {
                Artifact preset = ArtifactCreator.Create(typeof(DocumentArtifact), d1);
                preset.InitConnections();
                var d = new PickIssueForm();
                d.setDocumentsAndSelections(new List<Artifact> { preset });
                return d;
            });
            Func<DialogResult> closed = ShowDialog(dlg);
            Ui(() =>
            {
                // the whole edition is picked: its documents join the preset one
                var tree = Find<TreeView>(dlg, "treeView1");
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => ((Artifact)n.Tag).ID == edition);
                Find<Button>(Find<Control>(dlg, "documentSelectorControl1"), "simpleButton1").PerformClick();
                ((Button)dlg.AcceptButton).PerformClick();
            });
            Assert.Equal(DialogResult.OK, closed());
            Assert.Equal(new[] { d1, d2 }, Ui(() => dlg.getSelectedDocuments().Select(a => a.ID).Distinct().OrderBy(i => i).ToArray()));
        }
    }
}

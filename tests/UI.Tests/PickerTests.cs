using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Domain.Tests;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.UI.Controls;

namespace UI.Tests
{
    /// <summary>
    /// Program's BalanceCore started as the main form starts it (a main window on its own GUI
    /// thread, GUIMode) against the MariaDB of .ci/mariadb.sh; controls are built and driven on
    /// that thread.
    /// </summary>
    public class PickerHost : TestRows
    {
        public readonly BalanceCore Core;
        public Control Window;

        class MainWindow : Form, IMainWindow
        {
            public void SetStatusString(string statusString) { }
            public void ResetState() { }
        }

        public PickerHost()
        {
            StartDatabase();
            Core = (BalanceCore)typeof(PickIssueControl).Assembly.GetType("ZalvaRa.UI.Program").GetMethod("GetBalanceCore").Invoke(null, null);
            // another class may have made a BalanceCore since, which took over the static Instance
            typeof(BalanceCore).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Core, null);
            var alive = Core.MainWindow as Control;
            if (alive != null && alive.IsHandleCreated && !alive.IsDisposed) { Window = alive; return; }
            var ready = new ManualResetEvent(false);
            var gui = new Thread(() =>
            {
                var w = new MainWindow();
                w.CreateControl();
                IntPtr h = w.Handle;
                Core.InitInstance(w, CoreExecutionMode.GUIMode);
                Core.Start();
                Window = w;
                ready.Set();
                Application.Run();
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
            ready.WaitOne();
        }

        public void Ui(Action a) { Window.Invoke(a); }
    }

    public class PickerTests : IClassFixture<PickerHost>, IDisposable
    {
        private readonly PickerHost h;
        private readonly string tag = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly int edition;
        private readonly List<Form> forms = new List<Form>();

        public PickerTests(PickerHost host)
        {
            h = host;
            edition = h.Insert("Editions", "NameRus,NameUkr", "Ed " + tag, "Ed " + tag);
            SearchArtifact.GetAllEditions.Result.Invalidate();
        }

        public void Dispose()
        {
            h.Ui(() => forms.ForEach(f => f.Dispose()));
            h.DeleteInserted();
        }

        private static T F<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Call(object o, string name)
        {
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, EventArgs.Empty });
        }

        private T Shown<T>(T c) where T : Control
        {
            var f = new Form { Width = 700, Height = 520 };
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.Show();
            forms.Add(f);
            return c;
        }

        /// <summary>Children of an artifact of the test edition, loaded as the pickers load them.</summary>
        private List<T> Children<T>(Type owner, int id, string link) where T : Artifact
        {
            Artifact a = ArtifactCreator.Create(owner, id);
            a.InitConnections();
            var c = (ArtifactCollection)a[link];
            c.Invalidate();
            c.StartLoadingSync();
            return c.Artifacts.Cast<T>().ToList();
        }

        /// <summary>Selects and focuses the grid row of the bound list's item at that index.</summary>
        private static void Focus(GridView v, int index)
        {
            int row = v.GetRowHandle(index);
            v.ClearSelection();
            v.FocusedRowHandle = row;
            v.SelectRow(row);
        }

        /// <summary>Answers Yes to the next message box the GUI thread shows.</summary>
        private static void AnswerYes()
        {
            var t = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Modal) { t.Stop(); f.DialogResult = DialogResult.Yes; }
            };
            t.Start();
        }

        private string Search(SearchControl s, string culture)
        {
            string sent = null;
            s.SrchStringGenerated += q => sent = q;
            if (culture == null) Call(s, "btnOk_Click");
            else ((ILocalizableControl)s).OnCultureChanged(culture);
            return sent;
        }

        private SearchControl SearchWithThreeCriteria()
        {
            var s = Shown(new SearchControl());
            F<TextEdit>(s, "teCriterion1").Text = "налог";
            F<TextEdit>(s, "teCriterion2").Text = "ставка";
            F<TextEdit>(s, "teCriterion3").Text = "акциз";
            F<ComboBoxEdit>(s, "cbOperator1").SelectedIndex = 0;
            F<ComboBoxEdit>(s, "cbOperator2").SelectedIndex = 1;
            return s;
        }

        [Fact]
        public void SearchStringJoinsCriteriaWithAndOr()
        {
            h.Ui(() => Assert.Equal("налог И ставка ИЛИ акциз", Search(SearchWithThreeCriteria(), null)));
        }

        [Fact]
        public void SearchOperatorsStayAndOrInTheSecondLanguage()
        {
            h.Ui(() =>
            {
                var s = SearchWithThreeCriteria();
                Assert.Equal("налог И ставка ИЛИ акциз", Search(s, "en"));
                Assert.Equal("АБО", F<ComboBoxEdit>(s, "cbOperator2").Text);
                Assert.Equal("налог И ставка ИЛИ акциз", Search(s, "ru"));
            });
        }

        private int Issue(string name, int type)
        {
            return h.Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr,Type,Visible",
                edition, 2026, 1, new DateTime(2026, 3, 1), name, name + " ua", type, 1);
        }

        private PickIssueControl IssuePicker(int maxCount)
        {
            var p = Shown(new PickIssueControl());
            p.Issues = Children<IssueArtifact>(typeof(EditionArtifact), edition, "issues");
            p.SelectedIssues = new List<IssueArtifact>();
            p.MaxCount = maxCount;
            p.Initialize();
            return p;
        }

        [Fact]
        public void IssuePickerListsAndPicks()
        {
            Issue("A " + tag, 2);
            int b = Issue("B " + tag, 2);
            h.Ui(() =>
            {
                var p = IssuePicker(int.MaxValue);
                var grid = F<GridView>(p, "gridView");
                Assert.Equal(2, grid.DataRowCount);
                Focus(grid, p.Issues.FindIndex(i => i.ID == b));
                Call(p, "pickButton_Click");
                Assert.Equal(b, p.SelectedIssues.Single().ID);
                var picked = F<GridView>(p, "pickedGridView");
                Assert.Equal("B " + tag, picked.GetRowCellValue(0, "IssueName"));
                Assert.Equal("Ed " + tag, picked.GetRowCellValue(0, "EditionName"));
            });
        }

        [Fact]
        public void IssuePickedOverMaxCountReplacesTheOlderPick()
        {
            Issue("A " + tag, 2);
            Issue("B " + tag, 2);
            h.Ui(() =>
            {
                var p = IssuePicker(1);
                var grid = F<GridView>(p, "gridView");
                Focus(grid, 0);
                Call(p, "pickButton_Click");
                Focus(grid, 1);
                Call(p, "pickButton_Click");
                Assert.Equal(p.Issues[1], p.SelectedIssues.Single());
                Assert.Equal(1, F<GridView>(p, "pickedGridView").DataRowCount);
            });
        }

        [Fact]
        public void IssueTypeFlagIsSavedAsOneAndReadBackChecked()
        {
            int a = Issue("A " + tag, 2);
            h.Ui(() =>
            {
                var p = IssuePicker(1);
                var check = F<CheckEdit>(p, "isFerrochromEdit");
                Focus(F<GridView>(p, "gridView"), 0);
                Assert.False(check.Checked);
                check.Checked = true;
                AnswerYes();
                Call(p, "updateButton_Click");
                h.Core.WaitQueueToComplete();
            });
            Assert.Equal(1, Convert.ToInt32(TestRows.Scalar("SELECT Type FROM Issues WHERE IssueID = ?v", a)));
            h.Ui(() =>
            {
                var p = IssuePicker(1);
                Focus(F<GridView>(p, "gridView"), 0);
                Assert.True(F<CheckEdit>(p, "isFerrochromEdit").Checked);
            });
        }

        [Fact]
        public void RubricPickerListsAndPicks()
        {
            h.Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", edition, 7, "Налоги " + tag, "Податки " + tag);
            h.Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", edition, 8, "Право " + tag, "Право ua " + tag);
            h.Ui(() =>
            {
                var p = Shown(new PickRubricControl());
                p.MasterList = Children<RubricArtifact>(typeof(EditionArtifact), edition, "rubrics");
                p.SlaveList = new List<RubricArtifact>();
                p.Initialize();
                var grid = F<GridView>(p, "grdAvailable");
                Assert.Equal(2, grid.DataRowCount);
                int i = p.MasterList.FindIndex(r => r.GetName("ru") == "Налоги " + tag);
                Focus(grid, i);
                Assert.Equal(7, grid.GetRowCellValue(grid.GetRowHandle(i), "RubricCount"));
                Call(p, "OnTransfer");
                Assert.Equal(p.MasterList[i], p.SlaveList.Single());
                Assert.Equal(1, F<GridView>(p, "grdAvailSelected").DataRowCount);
            });
        }

        [Fact]
        public void TopicPickerListsAndPicks()
        {
            int st = h.Insert("SuperTopics", "EditionID,NameRus,NameUkr,DisplayOrder", edition, "Отрасль " + tag, "Галузь " + tag, 4);
            h.Insert("Topics", "SuperTopicID,NameRus,NameUkr,DisplayOrder", st, "Металл " + tag, "Метал " + tag, 1);
            h.Insert("Topics", "SuperTopicID,NameRus,NameUkr,DisplayOrder", st, "Уголь " + tag, "Вугілля " + tag, 2);
            h.Ui(() =>
            {
                var p = Shown(new PickTopicControl());
                p.InitialList = Children<TopicArtifact>(typeof(SuperTopicArtifact), st, "topics");
                p.InitialSelectedList = new List<TopicArtifact>();
                Artifact ed = ArtifactCreator.Create(typeof(EditionArtifact), edition);
                ed.InitConnections();
                p.Initialize(ed);
                var grid = F<GridView>(p, "gvTopics");
                Assert.Equal(2, grid.DataRowCount);
                Assert.Equal("4 - " + ((Artifact)p.InitialList[0]["supertopic"]).GetName(h.Core.ActiveLanguage), grid.GetRowCellValue(0, "ModifiedBy"));
                Focus(grid, 1);
                Call(p, "btnAdd_Click");
                Assert.Equal(p.InitialList[1], p.InitialSelectedList.Single());
                Assert.Equal(p.InitialList[1].GetName(h.Core.ActiveLanguage), F<GridView>(p, "gvSelectedTopics").GetRowCellValue(0, "Description"));
            });
        }

        [Fact]
        public void TypePickerListsAndPicks()
        {
            int t1 = h.Insert("Types", "NameRus,NameUkr", "Закон " + tag, "Закон " + tag);
            int t2 = h.Insert("Types", "NameRus,NameUkr", "Приказ " + tag, "Наказ " + tag);
            h.Ui(() =>
            {
                var p = Shown(new PickTypeControl());
                p.PickedTypeArtifactList = new[] { t1, t2 }.Select(id => (TypeArtifact)ArtifactCreator.Create(typeof(TypeArtifact), id)).ToList();
                p.ChosenTypeArtifactList = new List<TypeArtifact>();
                p.Initialize();
                var grid = F<GridView>(p, "gridViewTypeList");
                Assert.Equal(2, grid.DataRowCount);
                Focus(grid, 1);
                Call(p, "simpleButtonAdd_Click");
                Assert.Equal(t2, p.ChosenTypeArtifactList.Single().ID);
                Assert.Equal(p.PickedTypeArtifactList[1].GetName(h.Core.ActiveLanguage), F<GridView>(p, "gridViewSelectedTypeList").GetRowCellValue(0, "Name"));
            });
        }
    }
}

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window over a database with the favourites' root (without it the favourites tree
    /// reloads without end) and the predefined subscriber group 1, which a new subscriber joins.
    /// </summary>
    public class KeyConfigHost : MainWindowHost
    {
        public readonly string Fio = "Абонент ключа " + Guid.NewGuid().ToString("N").Substring(0, 6);

        public KeyConfigHost()
        {
            Start("ru");
        }

        public override void Dispose()
        {
            Settle();
            Ui(() =>
            {
                Scalar("DELETE FROM SubscribersGroups WHERE SubscriberID IN (SELECT SubscriberID FROM Subscribers WHERE FIO = ?v)", Fio);
                Scalar("DELETE FROM Subscribers WHERE FIO = ?v", Fio);
            });
            base.Dispose();
        }
    }

    public class KeyConfigTests : IClassFixture<KeyConfigHost>
    {
        private readonly KeyConfigHost h;

        public KeyConfigTests(KeyConfigHost host) { h = host; }

        /// <summary>
        /// A subscriber typed into the subscribers form's new row, selected there: "Ключ" opens the
        /// key form with its name, and with no key device OK is refused while the form still looks
        /// for the master key.
        /// </summary>
        [Fact]
        public void KeyFormOpensForASubscriberMadeInTheProgramAndRefusesWithoutADevice()
        {
            string idFile = Path.Combine(FileUtility.GetCommonData(), "id.master");
            bool hadIdFile = File.Exists(idFile);
            h.Click("btnSubscribers");
            var form = (SubscribersManagementForm)h.Tabs().Single(f => f is SubscribersManagementForm);
            GridView v = h.Ui(() => (GridView)((GridControl)form.Controls.Find("gSubscribers", true)[0]).MainView);
            h.WaitUntil(() => v.DataSource is DataView && form.GetGroups().Any(g => g.ID == 1), "the subscribers form loaded");
            h.Ui(() =>
            {
                // the fields the form requires, typed into the grid's add-row line; the row is saved once left
                GridControl grid = v.GridControl;
                int line = grid.Rows.Count - 1;
                MainWindowHost.TypeIn(grid, line, "email", "key@example.test");
                MainWindowHost.TypeIn(grid, line, "FIO", h.Fio);
                MainWindowHost.TypeIn(grid, line, "telephone", "1");
                grid.CurrentCell = grid.Rows[line == 0 ? 1 : 0].Cells[grid.CurrentCell.ColumnIndex];
            });
            Func<int> made = () => Enumerable.Range(0, v.DataRowCount).Where(i => h.Fio.Equals(v.GetDataRow(i)["FIO"])).DefaultIfEmpty(-1).First();
            h.WaitUntil(() => made() >= 0, "the new subscriber in the grid");
            h.Ui(() => v.FocusedRowHandle = made());

            string shownName = null;
            bool pressed = false;
            DateTime until = DateTime.Now.AddSeconds(30);
            h.OnDialog = f =>
            {
                var key = f as KeyConfigForm;
                if (key == null)
                {
                    h.Opened.Add(MainWindowHost.Describe(f));
                    f.Close();
                    return;
                }
                shownName = ((TextEdit)MainWindowHost.Field(key, "licName")).Text;
                // OK once the form has looked for the master key (once a second) and found none
                if (!pressed && ((BarStaticItem)MainWindowHost.Field(key, "barStaticItem1")).Caption == "Поиск мастер-ключа...")
                {
                    pressed = true;
                    key.BeginInvoke(new Action(((SimpleButton)MainWindowHost.Field(key, "ok")).PerformClick));
                }
                else if (h.Opened.Count > 0 || DateTime.Now > until)
                    key.Close();
            };
            h.Opened.Clear();
            try { h.Click("btnConfigureKey"); }
            finally { if (!hadIdFile) File.Delete(idFile); }

            Assert.Equal(h.Fio, shownName);
            Assert.Contains("Неверно заполнены поля.", Assert.Single(h.Opened));
        }
    }
}

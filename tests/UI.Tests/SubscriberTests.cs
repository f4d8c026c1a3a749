/*
 * Tests the subscribers form, the group editor, the add-to-groups and remove-from-groups dialogs
 * and the update sender's pick dialog by typing into their grids and pressing their buttons, then
 * polls the database for what was saved. Every subscriber and group a test makes has its name
 * prefixed with the fixture's random Tag. SubscriberTestsHost.Dispose can then delete exactly
 * those rows with LIKE, link tables first, and then the edition it borrowed. Subscriber inserts
 * rows straight into the database, so OpenSubscribers invalidates the cached lists and reopens the
 * form before the grid is used. Saves happen after the UI action, so checks wait with Until
 * instead of reading once. Group 1 is the predefined group the tests expect subscribers to fall
 * back to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Domain.Tests;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window with document types and an edition of the subscriptions grid (it lists editions 1-6).
    /// A test's rows carry the tag and are deleted at the end.
    /// </summary>
    public class SubscriberTestsHost : MainWindowHost
    {
        /// <summary>
        /// "s" plus eight hex digits of a new GUID, nine characters in all, distinct for each
        /// fixture.
        /// </summary>
        public readonly string Tag = "s" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly int Edition;

        public SubscriberTestsHost()
        {
            // The lowest id from 1 to 6 not yet present; First throws if all six are taken.
            Edition = Enumerable.Range(1, 6).First(id => Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Editions WHERE EditionID = ?v", id)) == 0);
            Scalar("INSERT INTO Editions (EditionID, NameRus, NameUkr) VALUES (?v, 'Издание', 'Видання')", Edition);
            Start("ru");
        }

        public override void Dispose()
        {
            // Settle runs before the tagged rows are deleted and before base.Dispose.
            Settle();
            Ui(() =>
            {
                string like = Tag + "%";
                // Order matters: subscriptions and memberships of tagged subscribers, then
                // memberships in tagged groups, then the subscribers and groups that those rows
                // point to.
                foreach (string sql in new[] {
                    "DELETE FROM Subscriptions WHERE SubscriberID IN (SELECT SubscriberID FROM Subscribers WHERE FIO LIKE ?v)",
                    "DELETE FROM SubscribersGroups WHERE SubscriberID IN (SELECT SubscriberID FROM Subscribers WHERE FIO LIKE ?v)",
                    "DELETE FROM SubscribersGroups WHERE GroupID IN (SELECT GroupID FROM `Groups` WHERE Name LIKE ?v)",
                    "DELETE FROM Subscribers WHERE FIO LIKE ?v", "DELETE FROM `Groups` WHERE Name LIKE ?v" })
                    Scalar(sql, like);
                // Then the borrowed edition, once no subscription refers to it.
                Scalar("DELETE FROM Editions WHERE EditionID = ?v", Edition);
            });
            base.Dispose();
        }
    }

    /// <summary>
    /// Subscribers, groups and subscriptions as the publisher edits them: the subscribers form and
    /// the group editor opened from the main window's ribbon, their grids typed into as a user
    /// types, against the MariaDB of .ci/mariadb.sh.
    /// </summary>
    public class SubscriberTests : IClassFixture<SubscriberTestsHost>
    {
        private readonly SubscriberTestsHost h;
        private readonly string tag;

        public SubscriberTests(SubscriberTestsHost host)
        {
            h = host;
            tag = host.Tag;
        }

        /// <summary>
        /// For COUNT(*) queries; whatever Stored returns is converted to an int.
        /// </summary>
        private int Count(string sql, object v) { return Convert.ToInt32(h.Stored(sql, v)); }

        /// <summary>
        /// Every database wait shares one failure message.
        /// </summary>
        private void Until(Func<bool> done) { h.WaitUntil(done, "the rows written"); }

        private void Exec(string sql, params object[] values)
        {
            h.Db(() => TestRows.Execute(sql, values));
        }

        private int Subscriber(string name, params int[] groups)
        {
            // The tag prefix on FIO is what cleanup and the grid lookups match; the other columns
            // get fixed values.
            int id = h.Db(() => h.Insert("Subscribers", "FIO,Company,EMail,Tel,NetLic,IsEnabled,LastKeyUpdate", tag + name, "C", name + "@x", "1", 0, 1, DateTime.Today));
            foreach (int g in groups)
                Exec("INSERT INTO SubscribersGroups (SubscriberID, GroupID) VALUES (?p0, ?p1)", id, g);
            return id;
        }

        /// <summary>
        /// The grid's MainView, which RowOf and GetDataRow read.
        /// </summary>
        private static GridView View(Control root, string grid) { return (GridView)MainWindowHost.Find<GridControl>(root, grid).MainView; }

        /// <summary>Types the texts into the subscription row's cells, then clicks the selected subscriber's row as a user does.</summary>
        private static void Edit(SubscribersManagementForm form, int row, params string[] fieldsAndTexts)
        {
            // Arguments come in pairs: a column name, then its text, so ("begin", x, "end", y)
            // types two cells of the same row.
            for (int i = 0; i < fieldsAndTexts.Length; i += 2)
                MainWindowHost.TypeIn(MainWindowHost.Find<GridControl>(form, "gSubscribtions"), row, fieldsAndTexts[i], fieldsAndTexts[i + 1]);
            GridControl subscribers = MainWindowHost.Find<GridControl>(form, "gSubscribers");
            // Pressing the centre of the subscribers grid's current cell moves focus out of the
            // subscription row, which the tests then wait to see saved.
            System.Drawing.Rectangle cell = subscribers.GetCellDisplayRectangle(subscribers.CurrentCell.ColumnIndex, subscribers.CurrentCell.RowIndex, false);
            MainWindowHost.Press(subscribers, cell.Location + new System.Drawing.Size(cell.Width / 2, cell.Height / 2));
        }

        /// <summary>
        /// "Подписчики" on the ribbon (its tab closed first, and the cached lists read again), once
        /// its grid shows the tagged subscribers named.
        /// </summary>
        private SubscribersManagementForm OpenSubscribers(params string[] names)
        {
            // An open subscribers tab is closed first so Single below finds only the new form.
            foreach (Form open in h.Tabs().Where(f => f is SubscribersManagementForm))
                h.Ui(open.Close);
            // Invalidated so the new form reads subscribers, groups and editions again and shows
            // rows inserted directly since it last opened; the lambda returns 0 only because a
            // value is expected.
            h.Db(() => { SearchArtifact.GetAllSubscribers.Result.Invalidate(); SearchArtifact.GetAllGroups.Result.Invalidate(); SearchArtifact.GetAllEditions.Result.Invalidate(); return 0; });
            h.Click("btnSubscribers");
            var form = (SubscribersManagementForm)h.Tabs().Single(f => f is SubscribersManagementForm);
            // Ready once every named tagged subscriber is among the view's data rows and every
            // group's subscriber list is loaded.
            h.WaitUntil(() => names.All(n => Enumerable.Range(0, View(form, "gSubscribers").DataRowCount).Any(i => tag + n == View(form, "gSubscribers").GetDataRow(i)["FIO"].ToString()))
                && form.GetGroups().All(g => g.Subscribers.IsLoaded), "the subscribers " + string.Join(", ", names));
            // Settle before returning, so the tests start from a form that has finished loading.
            h.Settle();
            return form;
        }

        private static void Select(SubscribersManagementForm form, params string[] fios) { MainWindowHost.Select(form, "gSubscribers", "FIO", fios); }

        [Fact]
        public void SubscribersFormAddsAndEditsASubscriberAndItsSubscription()
        {
            // Starts in the predefined group 1.
            int old = Subscriber("old", 1);
            SubscribersManagementForm form = OpenSubscribers("old");
            GridControl grid = MainWindowHost.Find<GridControl>(form, "gSubscribers");

            // a subscriber typed into the add-row line is saved, in the predefined group, once the row is left
            h.Ui(() =>
            {
                // The grid's last row is its add-row line.
                int line = grid.Rows.Count - 1;
                MainWindowHost.TypeIn(grid, line, "email", "new@x");
                MainWindowHost.TypeIn(grid, line, "FIO", tag + "new");
                MainWindowHost.TypeIn(grid, line, "telephone", "2");
                // Moving the current cell to row 0 leaves the new row, which is what saves it.
                grid.CurrentCell = grid.Rows[0].Cells[grid.CurrentCell.ColumnIndex];
            });
            Until(() => Count("SELECT COUNT(*) FROM Subscribers WHERE FIO = ?v", tag + "new") == 1);
            object added = h.Stored("SELECT SubscriberID FROM Subscribers WHERE FIO = ?v", tag + "new");
            // Waits for the new subscriber's membership in group 1, added on saving.
            Until(() => Count("SELECT COUNT(*) FROM SubscribersGroups WHERE GroupID = 1 AND SubscriberID = ?v", added) == 1);
            Assert.Equal("new@x", h.Stored("SELECT EMail FROM Subscribers WHERE SubscriberID = ?v", added));

            // an edited cell is saved once the row is left
            h.Ui(() =>
            {
                GridView v = View(form, "gSubscribers");
                // Rows are found by FIO value, not by position.
                MainWindowHost.TypeIn(grid, MainWindowHost.RowOf(v, "FIO", tag + "old"), "company", "C2");
                // Moving to the new subscriber's row leaves the edited one.
                grid.CurrentCell = grid.Rows[MainWindowHost.RowOf(v, "FIO", tag + "new")].Cells[grid.CurrentCell.ColumnIndex];
            });
            Until(() => "C2".Equals(h.Stored("SELECT Company FROM Subscribers WHERE SubscriberID = ?v", old)));
            Assert.Equal(tag + "new", h.Stored("SELECT FIO FROM Subscribers WHERE SubscriberID = ?v", added));

            // a subscription set for the selected subscriber runs to the end of its last day
            h.Ui(() =>
            {
                Select(form, tag + "old");
                GridView sv = View(form, "gSubscribtions");
                // Types a begin and end into this edition's subscription row, then clicks the
                // subscriber row to leave it.
                Edit(form, MainWindowHost.RowOf(sv, "editionID", h.Edition), "begin", "2026-01-01", "end", "2026-12-31");
            });
            Until(() => Count("SELECT COUNT(*) FROM Subscriptions WHERE SubscriberID = ?v", old) == 1);
            Assert.Equal(h.Edition, Convert.ToInt32(h.Stored("SELECT EditionID FROM Subscriptions WHERE SubscriberID = ?v", old)));
            Assert.Equal(new DateTime(2026, 1, 1), h.Stored("SELECT Subscribes FROM Subscriptions WHERE SubscriberID = ?v", old));
            // The end day entered is stored with the time 23:59:59.
            Assert.Equal(new DateTime(2026, 12, 31, 23, 59, 59), h.Stored("SELECT Subscribtos FROM Subscriptions WHERE SubscriberID = ?v", old));
            // and read back when the form is opened again
            form = OpenSubscribers("old");
            h.Ui(() =>
            {
                Select(form, tag + "old");
                GridView sv = View(form, "gSubscribtions");
                Assert.Equal(new DateTime(2026, 1, 1), sv.GetDataRow(MainWindowHost.RowOf(sv, "editionID", h.Edition))["begin"]);
            });
            Assert.Empty(h.Thrown);
        }

        [Fact]
        public void NewSubscriberWithoutNameIsRejected()
        {
            // A tagged subscriber, so OpenSubscribers has a row to wait for.
            Subscriber("rej", 1);
            SubscribersManagementForm form = OpenSubscribers("rej");
            GridControl grid = MainWindowHost.Find<GridControl>(form, "gSubscribers");
            int line = h.Ui(() =>
            {
                // Email and telephone are typed but FIO is left empty before leaving the line.
                int l = grid.Rows.Count - 1;
                MainWindowHost.TypeIn(grid, l, "email", tag + "@x");
                MainWindowHost.TypeIn(grid, l, "telephone", "2");
                grid.CurrentCell = grid.Rows[0].Cells[grid.CurrentCell.ColumnIndex];
                return l;
            });
            // After the row shows its error, Settle lets any pending save finish before the table
            // is checked.
            h.WaitUntil(() => grid.Rows[line].ErrorText != "", "the row's error");
            h.Settle();
            // Looked up by the tagged email, since the row has no name.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM Subscribers WHERE EMail = ?v", tag + "@x"));
        }

        [Fact]
        public void GroupEditorCreatesAGroupAndSelectedSubscribersJoinIt()
        {
            int[] subs = { Subscriber("a", 1), Subscriber("b", 1) };
            h.Click("btnGroupEditor");
            var editor = (GroupEditorForm)h.Tabs().Single(f => f is GroupEditorForm);
            // The group editor's grid is named akb.
            GridControl groups = MainWindowHost.Find<GridControl>(editor, "akb");
            // Waits for the group list before typing into the add-row line.
            h.WaitUntil(() => SearchArtifact.GetAllGroups.Result.IsLoaded, "the groups");
            h.Settle();
            // typed into the add-row line, the group is saved once the row is left (down to the line again)
            h.Ui(() =>
            {
                MainWindowHost.TypeIn(groups, groups.Rows.Count - 1, "NameRus", tag + "grp");
                // Moving to the last row, which is the add-row line again, leaves the row just
                // typed.
                groups.CurrentCell = groups.Rows[groups.Rows.Count - 1].Cells[groups.CurrentCell.ColumnIndex];
            });
            Until(() => Count("SELECT COUNT(*) FROM `Groups` WHERE Name = ?v", tag + "grp") == 1);
            int gid = Convert.ToInt32(h.Stored("SELECT GroupID FROM `Groups` WHERE Name = ?v", tag + "grp"));

            // "Добавить в группы" (enabled for more than one subscriber): the subscribers selected in the subscribers form join the group ticked
            SubscribersManagementForm form = OpenSubscribers("a", "b");
            // AddToGroup picks the group by its position in form.GetGroups(), so it must already
            // be listed.
            h.WaitUntil(() => form.GetGroups().Any(g => g.ID == gid), "the new group in the subscribers form");
            h.Ui(() => Select(form, tag + "a", tag + "b"));
            AddToGroup(form, gid);

            // joining a real group takes the subscribers out of the predefined one
            foreach (int sub in subs)
            {
                // Each subscriber ends with one membership only, which must be the new group.
                Until(() => Count("SELECT COUNT(*) FROM SubscribersGroups WHERE GroupID = 1 AND SubscriberID = ?v", sub) == 0
                    && Count("SELECT COUNT(*) FROM SubscribersGroups WHERE SubscriberID = ?v", sub) == 1);
                Assert.Equal(gid, Convert.ToInt32(h.Stored("SELECT GroupID FROM SubscribersGroups WHERE SubscriberID = ?v", sub)));
            }

            // the predefined group ticked for subscribers who are only in it: they stay there
            int[] kept = { Subscriber("c", 1), Subscriber("d", 1) };
            form = OpenSubscribers("c", "d");
            h.Ui(() => Select(form, tag + "c", tag + "d"));
            AddToGroup(form, 1);
            // Settle instead of Until, because nothing is expected to change.
            h.Settle();
            foreach (int sub in kept)
                Assert.Equal(1, Convert.ToInt32(h.Stored("SELECT GroupID FROM SubscribersGroups WHERE SubscriberID = ?v", sub)));
            Assert.Empty(h.Thrown);
        }

        /// <summary>"Добавить в группы" for the selected subscribers, with the group ticked.</summary>
        private void AddToGroup(SubscribersManagementForm form, int group)
        {
            h.Click<AddSubscribersToGroupsForm>("btnAddSubscribersToGroups", dlg =>
            {
                // The dialog's first CheckedListBox holds the groups.
                var list = (CheckedListBox)dlg.Controls.Cast<Control>().First(c => c is CheckedListBox);
                // The item ticked is the group's index in form.GetGroups().
                list.SetItemChecked(form.GetGroups().FindIndex(g => g.ID == group), true);
                ((Button)dlg.AcceptButton).PerformClick();
            });
        }

        [Fact]
        public void RemovingTheLastGroupPutsTheSubscriberBackIntoThePredefinedGroup()
        {
            // The group is inserted directly and is each subscriber's only group.
            int gid = h.Db(() => h.Insert("Groups", "Name", tag + "g"));
            int[] subs = { Subscriber("r", gid), Subscriber("s", gid) };
            SubscribersManagementForm form = OpenSubscribers("r", "s");
            h.WaitUntil(() => form.GetGroups().Any(g => g.ID == gid), "the group in the subscribers form");
            h.Ui(() => Select(form, tag + "r", tag + "s"));
            h.Click<RemoveSubscribersFromGroupsForm>("btnRemoveSubscribersFromGroups", dlg =>
            {
                // The list named subscriberCodeTextBox holds GroupArtifactWrapper items; the one
                // wrapping gid is selected.
                var available = MainWindowHost.Find<ListBox>(dlg, "subscriberCodeTextBox");
                available.SelectedIndex = available.Items.Cast<ZalvaRa.UI.Utils.GroupArtifactWrapper>().ToList().FindIndex(w => w.GetGroup().ID == gid);
                // addSubscriberButton1 takes the selected group, then acceptButton confirms the
                // dialog.
                MainWindowHost.Find<Button>(dlg, "addSubscriberButton1").PerformClick();
                MainWindowHost.Find<Button>(dlg, "acceptButton").PerformClick();
            });

            foreach (int sub in subs)
            {
                // Each ends with exactly one membership, in group 1, and the subscriber row is
                // still there.
                Until(() => Count("SELECT COUNT(*) FROM SubscribersGroups WHERE GroupID = 1 AND SubscriberID = ?v", sub) == 1);
                Assert.Equal(1, Count("SELECT COUNT(*) FROM SubscribersGroups WHERE SubscriberID = ?v", sub));
                Assert.Equal(1, Count("SELECT COUNT(*) FROM Subscribers WHERE SubscriberID = ?v", sub));
            }
        }

        [Fact]
        public void SubscriptionEndSetForSubscribersWithDifferentStartsKeepsEachStart()
        {
            int a = Subscriber("s1", 1), b = Subscriber("s2", 1);
            // Both subscriptions are for the same edition and end on the same day, but start a
            // month apart.
            h.Db(() => h.Insert("Subscriptions", "SubscriberID,EditionID,Subscribes,Subscribtos,LastUpdate", a, h.Edition, new DateTime(2026, 1, 1), new DateTime(2026, 6, 30), DateTime.Today));
            h.Db(() => h.Insert("Subscriptions", "SubscriberID,EditionID,Subscribes,Subscribtos,LastUpdate", b, h.Edition, new DateTime(2026, 2, 1), new DateTime(2026, 6, 30), DateTime.Today));
            SubscribersManagementForm form = OpenSubscribers("s1", "s2");

            h.Ui(() =>
            {
                Select(form, tag + "s1", tag + "s2");
                GridView sv = View(form, "gSubscribtions");
                int row = MainWindowHost.RowOf(sv, "editionID", h.Edition);
                // the starts differ: shown empty (state 2); the shared end is shown
                Assert.Equal(2, sv.GetDataRow(row)["beginState"]);
                Assert.Equal(DBNull.Value, sv.GetDataRow(row)["begin"]);
                Assert.Equal(new DateTime(2026, 6, 30), sv.GetDataRow(row)["end"]);
                // Only end is typed, for both selected subscribers at once.
                Edit(form, row, "end", "2026-12-31");
            });
            // Waits on b, then checks a; here the stored end is the day with no time part.
            Until(() => Count("SELECT COUNT(*) FROM Subscriptions WHERE Subscribtos = '2026-12-31' AND SubscriberID = ?v", b) == 1);
            Assert.Equal(new DateTime(2026, 12, 31), h.Stored("SELECT Subscribtos FROM Subscriptions WHERE SubscriberID = ?v", a));
            // Each subscriber keeps its own start.
            Assert.Equal(new DateTime(2026, 1, 1), h.Stored("SELECT Subscribes FROM Subscriptions WHERE SubscriberID = ?v", a));
            Assert.Equal(new DateTime(2026, 2, 1), h.Stored("SELECT Subscribes FROM Subscriptions WHERE SubscriberID = ?v", b));
        }

        /// <summary>The update sender's "Добавить подписчика": the dialog offers the subscribers not chosen yet and returns them with the one moved.</summary>
        [Fact]
        public void PickSubscriberFormMovesASubscriberToTheChosenAndReturnsThem()
        {
            Subscriber("pa", 1);
            Subscriber("pb", 1);
            // Invalidated so the update sender's dialog lists the two subscribers just inserted.
            h.Db(() => { SearchArtifact.GetAllSubscribers.Result.Invalidate(); return 0; });
            h.Click("btnUpdateSender");
            List<string> chosen = null;
            // The dialog is opened once per name; on the second pass pa has already been chosen.
            foreach (string name in new[] { "pa", "pb" })
                h.Click<PickSubscriberForm>("bAddSubscriber", dlg =>
                {
                    GridView left = View(dlg, "gridControlUnselectedSubscribers");
                    // The left grid is filtered to the two tagged names, so other subscribers in
                    // the database do not affect the check.
                    Func<object[]> offered = () => Enumerable.Range(0, left.DataRowCount).Select(i => left.GetDataRow(i)["FIO"]).Where(f => f.Equals(tag + "pa") || f.Equals(tag + "pb")).ToArray();
                    // the one chosen before is not offered again
                    Assert.Equal(name == "pa" ? new object[] { tag + "pa", tag + "pb" } : new object[] { tag + "pb" }, offered());
                    GridControl g = MainWindowHost.Find<GridControl>(dlg, "gridControlUnselectedSubscribers");
                    // Only the named row is selected before simpleButton4 moves it to the chosen
                    // side.
                    g.ClearSelection();
                    g.Rows[MainWindowHost.RowOf(left, "FIO", tag + name)].Selected = true;
                    MainWindowHost.Find<Button>(dlg, "simpleButton4").PerformClick();
                    // The moved subscriber is no longer offered.
                    Assert.DoesNotContain(tag + name, offered());
                    // simpleButton2 closes the dialog; SelectedSubscribers, narrowed to the tagged
                    // two and sorted, gives every subscriber chosen so far.
                    MainWindowHost.Find<Button>(dlg, "simpleButton2").PerformClick();
                    chosen = dlg.SelectedSubscribers.Select(x => x.GetName("ru")).Where(n => n == tag + "pa" || n == tag + "pb").OrderBy(n => n).ToList();
                });
            // After the second pass both subscribers are chosen.
            Assert.Equal(new[] { tag + "pa", tag + "pb" }, chosen);
        }
    }
}

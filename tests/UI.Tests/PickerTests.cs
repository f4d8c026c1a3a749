/*
 * Drives the main window's document search panel and a new document's pickers for issues, rubrics,
 * types and topics against rows the fixture seeds for edition 4. PickerTestsHost inserts every row
 * with a per-run tag in its names and removes what it added on dispose. Each test opens an editor,
 * drops a field's picker from the field grid, picks rows in the picker's grids and closes the
 * drop-down. It then reads back either the field's value or the stored row. All control access
 * goes through h.Ui, and the helpers are meant to be called in the order Editor, Drop, Pick,
 * Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.Options;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window on an edition with two issues, two rubrics and a supertopic's two topics, and a
    /// second edition; the four types the search ribbon lists and type 9, which a new document starts with.
    /// </summary>
    public class PickerTestsHost : MainWindowHost
    {
        /// <summary>
        /// The letter "p" and eight hex digits of a fresh Guid are appended to every seeded name,
        /// so the rows and assertions of one run cannot match rows from anything else in the
        /// database.
        /// </summary>
        public readonly string Tag = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Fixed keys, unlike the auto keys Insert returns; the rubric test moves a rubric between
        /// these two editions by name.
        /// </summary>
        public const int Edition = 4, OtherEdition = 3;
        public readonly int IssueA;
        /// <summary>The files of the new documents: closing the unsaved editor deletes the document, not its file.</summary>
        public readonly List<int> Files = new List<int>();
        private readonly bool type9;

        public PickerTestsHost()
        {
            // an explicit key: the edition switcher has pictures for a few editions, and editions 5-15 are special
            Scalar("REPLACE INTO Editions (EditionID, NameRus, NameUkr) VALUES (?v, 'Вестник', 'Вісник')", Edition);
            Scalar("REPLACE INTO Editions (EditionID, NameRus, NameUkr) VALUES (?v, 'Бюджет', 'Бюджет')", OtherEdition);
            // Issue A is number 1 dated 1 March and issue B number 2 dated 8 March, so B is the
            // later one. Type 2 is the value the flag test expects to read as unchecked.
            IssueA = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr,Type,Visible", Edition, 2026, 1, new DateTime(2026, 3, 1), "A " + Tag, "A ua " + Tag, 2, 1);
            Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr,Type,Visible", Edition, 2026, 2, new DateTime(2026, 3, 8), "B " + Tag, "B ua " + Tag, 2, 1);
            Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 7, "Налоги " + Tag, "Податки " + Tag);
            Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 8, "Право " + Tag, "Право ua " + Tag);
            // DisplayOrder 4 is what the topic picker prefixes to the supertopic's name, as "4 -
            // Отрасль " plus the tag.
            int st = Insert("SuperTopics", "EditionID,NameRus,NameUkr,DisplayOrder", Edition, "Отрасль " + Tag, "Галузь " + Tag, 4);
            Insert("Topics", "SuperTopicID,NameRus,NameUkr,DisplayOrder", st, "Металл " + Tag, "Метал " + Tag, 1);
            Insert("Topics", "SuperTopicID,NameRus,NameUkr,DisplayOrder", st, "Уголь " + Tag, "Вугілля " + Tag, 2);
            foreach (string t in new[] { "Закон", "Приказ", "Письмо", "Решение" })
                Insert("Types", "NameRus,NameUkr", t + " " + Tag, t + " ua " + Tag);
            // == binds tighter than =, so type9 is true only when no type 9 existed and this
            // constructor inserts it; Dispose deletes type 9 only in that case.
            if (type9 = Scalar("SELECT TypeID FROM Types WHERE TypeID = ?v", 9) == null)
                Scalar("INSERT INTO Types (TypeID, NameRus, NameUkr) VALUES (?v, 'Статья', 'Стаття')", 9);
            // Both options are set before Start, so the window comes up with edition 4 already
            // active.
            ZalvaRa.Options.Options.IsFirstRun = false;
            CommonOptions.ActiveEdition = Edition;
            Start("ru");
        }

        /// <summary>
        /// Files collects one FileID per editor opened by any fact, and each is deleted here by key
        /// after the window is gone.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Files.ForEach(f => Scalar("DELETE FROM Files WHERE FileID = ?v", f));
            if (type9) Scalar("DELETE FROM Types WHERE TypeID = ?v", 9);
            Scalar("DELETE FROM Editions WHERE EditionID = ?v", Edition);
            Scalar("DELETE FROM Editions WHERE EditionID = ?v", OtherEdition);
        }
    }

    /// <summary>
    /// As a class fixture, one host and one window serve all the facts in this class. Anything a
    /// fact changes, such as an issue's type or a rubric's edition, is seen by the facts that
    /// follow.
    /// </summary>
    public class PickerTests : IClassFixture<PickerTestsHost>
    {
        private readonly PickerTestsHost h;

        public PickerTests(PickerTestsHost host) { h = host; }

        /// <summary>The right dock's "Поиск" tab, which holds the document search panel.</summary>
        private SearchControl SearchPanel()
        {
            // Single throws unless exactly one SearchControl sits under the selected tab, and
            // First throws if the dock has no "Поиск" page.
            return h.Ui(() =>
            {
                var tabs = ((Control)MainWindowHost.Field(h.Window, "dockRight")).Controls.OfType<TabControl>().First();
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == "Поиск");
                return tabs.SelectedTab.Controls.Find("SearchControl", true).OfType<SearchControl>().Single();
            });
        }

        /// <summary>
        /// Reads the ribbon's document text box, where the search panel writes its query;
        /// Convert.ToString turns a null EditValue into an empty string.
        /// </summary>
        private string SearchText() { return h.Ui(() => Convert.ToString(((DevExpress.XtraBars.BarEditItem)h.Window.mainRibbon.Items["_docTextEdit"]).EditValue)); }

        [Fact]
        public void SearchPanelJoinsCriteriaWithAndOrAlsoInTheSecondLanguage()
        {
            SearchControl s = SearchPanel();
            // Finds the first control with that name at any depth; it throws when there is none.
            Func<string, Control> c = name => s.Controls.Find(name, true)[0];
            h.Ui(() =>
            {
                MainWindowHost.Type(c("teCriterion1"), "налог\n");
                MainWindowHost.Type(c("teCriterion2"), "ставка\n");
                MainWindowHost.Type(c("teCriterion3"), "акциз");
                ((ComboBoxEdit)c("cbOperator1")).SelectedIndex = 0;
                ((ComboBoxEdit)c("cbOperator2")).SelectedIndex = 1;
                // The third criterion box must be showing by this point, after the first two boxes
                // each received text ending in a newline.
                Assert.True(c("teCriterion3").Visible);
                // Operator index 0 joins with И and index 1 with ИЛИ, giving "налог И ставка ИЛИ
                // акциз".
                MainWindowHost.Press(c("btnOk"));
            });
            // Settles outside Ui so the query reaches the ribbon box before it is read.
            h.Settle();
            Assert.Equal("налог И ставка ИЛИ акциз", SearchText());
            // Switching language relabels the operator list (ИЛИ becomes АБО) but leaves the query
            // already in the ribbon as it was, and switching back restores ИЛИ.
            h.Click("btnEnglish");
            Assert.Equal("АБО", h.Ui(() => c("cbOperator2").Text));
            Assert.Equal("налог И ставка ИЛИ акциз", SearchText());
            h.Click("btnBalance");
            Assert.Equal("ИЛИ", h.Ui(() => c("cbOperator2").Text));
            Assert.Equal("налог И ставка ИЛИ акциз", SearchText());
        }

        /// <summary>A new document's editor (Добавить документ) and its field grid.</summary>
        private DataGridView Editor()
        {
            // Uses Last, so a DocumentEditor tab left open by an earlier fact is not the one
            // returned.
            h.Click("btnAddDocument");
            DocumentEditor editor = h.Tabs().OfType<DocumentEditor>().Last();
            // The new document's file is recorded before anything can fail, so Dispose deletes it
            // even when the fact does not finish.
            h.Files.Add(h.Ui(() => Convert.ToInt32(editor.DocumentArtifact["FileID"])));
            return h.Ui(() => (DataGridView)editor.Controls.Find("gcMain", true)[0]);
        }

        private static DataGridViewCell Field(DataGridView fields, string caption)
        {
            // Matches the single row whose FieldCaption cell equals the caption; caption.Equals
            // tolerates a null cell value, and Single throws when the caption is missing or
            // repeated.
            DataGridViewRow row = fields.Rows.Cast<DataGridViewRow>().Single(r => caption.Equals(r.Cells.Cast<DataGridViewCell>().First(x => x.OwningColumn.DataPropertyName == "FieldCaption").Value));
            return row.Cells.Cast<DataGridViewCell>().First(x => x.OwningColumn.DataPropertyName == "FieldValue");
        }

        /// <summary>Clicks the field's value, which drops its picker down.</summary>
        private Control Drop(DataGridView fields, string caption, string name)
        {
            Control picker = h.Ui(() =>
            {
                // Making the field's value cell current and beginning its edit is what drops the
                // picker; the picker is then fetched from the editor form by its field name.
                fields.CurrentCell = Field(fields, caption);
                fields.BeginEdit(true);
                return (Control)MainWindowHost.Field(fields.FindForm(), name);
            });
            // Waits outside Ui until the picker is visible; the caption names it in the timeout
            // message.
            h.WaitUntil(() => picker.Visible, caption + "'s picker");
            return picker;
        }

        /// <summary>Closes the picker's drop-down as a click outside does and returns the names the field holds.</summary>
        private string Close(DataGridView fields, Control picker, string caption)
        {
            h.Ui(() =>
            {
                // Walks up the parents to the drop-down that hosts the picker and closes it, which
                // commits the pick to the field.
                Control c = picker;
                while (!(c is ToolStripDropDown)) c = c.Parent;
                ((ToolStripDropDown)c).Close();
            });
            h.Settle();
            return h.Ui(() =>
            {
                // A value with an Artifacts property is shown as its Russian names joined by ", ";
                // any other value is shown by ToString.
                object v = Field(fields, caption).Value;
                var list = v.GetType().GetProperty("Artifacts");
                return list == null ? v.ToString() : string.Join(", ", ((IEnumerable)list.GetValue(v)).Cast<Artifact>().Select(a => a.GetName("ru")));
            });
        }

        /// <summary>Clicks the row whose cell shows that value, then the picker's button.</summary>
        private void Pick(Control picker, string view, string field, object value, string button)
        {
            h.Ui(() =>
            {
                var v = (GridView)MainWindowHost.Field(picker, view);
                // Single requires exactly one data row whose cell equals the value, and Equals
                // compares the boxed cell with the value, so the types must match, e.g. the int 7
                // against RubricCount.
                int row = Enumerable.Range(0, v.DataRowCount).Single(i => value.Equals(v.GetRowCellValue(i, field)));
                // Clearing the selection first leaves the one row as the only one selected. A null
                // button only selects it, for a following Confirm or mode switch.
                v.ClearSelection();
                v.FocusedRowHandle = row;
                v.SelectRow(row);
                if (button != null) MainWindowHost.Press(picker.Controls.Find(button, true)[0]);
            });
        }

        private int Rows(Control picker, string view) { return h.Ui(() => ((GridView)MainWindowHost.Field(picker, view)).DataRowCount); }

        /// <summary>
        /// Reads row 0 only, which is enough for the one-row checks below.
        /// </summary>
        private object Cell(Control picker, string view, string field) { return h.Ui(() => ((GridView)MainWindowHost.Field(picker, view)).GetRowCellValue(0, field)); }

        [Fact]
        public void EditorPickersListTheEditionsIssuesRubricsTopicsAndTypesAndPickOne()
        {
            DataGridView fields = Editor();

            // the new document's issue is the latest; a second pick replaces it (one at most)
            var issues = Drop(fields, "Выпуск", "pickIssue");
            // The issues of edition 4 only, A and B; the picked grid starts with B because it has
            // the later date.
            Assert.Equal(2, Rows(issues, "gridView"));
            Assert.Equal("B " + h.Tag, Cell(issues, "pickedGridView", "IssueName"));
            Pick(issues, "gridView", "IssueName", "A " + h.Tag, "pickButton");
            Assert.Equal(1, Rows(issues, "pickedGridView"));
            Assert.Equal("A " + h.Tag, Cell(issues, "pickedGridView", "IssueName"));
            Assert.Equal("Вестник", Cell(issues, "pickedGridView", "EditionName"));
            Assert.Equal("A " + h.Tag, Close(fields, issues, "Выпуск"));

            var rubrics = Drop(fields, "Рубрика", "pickRubric");
            Assert.Equal(2, Rows(rubrics, "grdAvailable"));
            // RubricCount 7 is the rubric "Налоги", which moves to the selected grid on
            // bttForward.
            Pick(rubrics, "grdAvailable", "RubricCount", 7, "bttForward");
            Assert.Equal(1, Rows(rubrics, "grdAvailSelected"));
            Assert.Equal("Налоги " + h.Tag, Close(fields, rubrics, "Рубрика"));

            var types = Drop(fields, "Тип", "pickType");
            Pick(types, "gridViewTypeList", "Name", "Приказ " + h.Tag, "simpleButtonAdd");
            Assert.Equal("Приказ " + h.Tag, Cell(types, "gridViewSelectedTypeList", "Name"));
            Assert.Equal("Приказ " + h.Tag, Close(fields, types, "Тип"));

            var topics = Drop(fields, "Темы", "pickTopic");
            Assert.Equal(2, Rows(topics, "gvTopics"));
            // The topic row's ModifiedBy column holds the supertopic's DisplayOrder and name, here
            // 4 and "Отрасль" with the tag.
            Assert.Equal("4 - Отрасль " + h.Tag, Cell(topics, "gvTopics", "ModifiedBy"));
            Pick(topics, "gvTopics", "Description", "Уголь " + h.Tag, "btnAdd");
            Assert.Equal("Уголь " + h.Tag, Cell(topics, "gvSelectedTopics", "Description"));
            Assert.Equal("Уголь " + h.Tag, Close(fields, topics, "Темы"));
            // Closes the unsaved editor; Thrown stays empty only if no exception was recorded
            // while it was open.
            h.Ui(() => fields.FindForm().Close());
            Assert.Empty(h.Thrown);
        }

        /// <summary>Presses the picker's button and answers its question Yes.</summary>
        private void Confirm(Control picker, string button)
        {
            // The press runs inside AnswerYes so the question it raises is answered Yes; Settle
            // lets the change reach the grids before the asserts.
            h.AnswerYes(() => h.Ui(() => MainWindowHost.Press(picker.Controls.Find(button, true)[0])));
            h.Settle();
        }

        /// <summary>Types over what the box holds, as a user who selects its text first.</summary>
        private static void Retype(Control picker, string box, string text)
        {
            Control c = picker.Controls.Find(box, true)[0];
            c.Text = "";
            MainWindowHost.Type(c, text);
        }

        private static void Choose(Control picker, string combo, string item)
        {
            var c = (ComboBoxEdit)picker.Controls.Find(combo, true)[0];
            // Single throws unless exactly one item's text equals the name.
            c.SelectedItem = c.Properties.Items.Cast<object>().Single(i => i.ToString() == item);
        }

        [Fact]
        public void EditorPickersMoveAndDeleteRubricsAndDeleteASupertopicWithItsTopics()
        {
            DataGridView fields = Editor();
            var rubrics = Drop(fields, "Рубрика", "pickRubric");

            // a rubric inserted after the picked one and deleted: the pick stays
            Pick(rubrics, "grdAvailable", "RubricCount", 8, "bttForward");
            h.Ui(() =>
            {
                Retype(rubrics, "ctrNameRU", "Акцизы " + h.Tag);
                Retype(rubrics, "ctrNameEN", "Акцизи " + h.Tag);
                ((SpinEdit)rubrics.Controls.Find("ctrRubric", true)[0]).Value = 9;
                MainWindowHost.Press(rubrics.Controls.Find("bttInsert", true)[0]);
            });
            Pick(rubrics, "grdAvailable", "RubricCount", 9, null);
            Confirm(rubrics, "bttDelete");
            Assert.Null(h.Stored("SELECT RubricID FROM Rubrics WHERE NameRus = ?v", "Акцизы " + h.Tag));
            // Back to the two seeded rubrics, with "Право" still the only pick.
            Assert.Equal(2, Rows(rubrics, "grdAvailable"));
            Assert.Equal(1, Rows(rubrics, "grdAvailSelected"));
            Assert.Equal("Право " + h.Tag, Cell(rubrics, "grdAvailSelected", "CaptionId"));

            // a rubric moved to the other edition is stored there, and back again
            Pick(rubrics, "grdAvailable", "RubricCount", 7, null);
            // Moves "Налоги" to edition 3 and then back to edition 4, checking the stored
            // EditionID after each move. Ending on edition 4 leaves the rubric where later facts
            // expect it.
            foreach (var edition in new[] { Tuple.Create("Бюджет", PickerTestsHost.OtherEdition), Tuple.Create("Вестник", PickerTestsHost.Edition) })
            {
                h.Ui(() => Choose(rubrics, "ctrEdition", edition.Item1));
                Confirm(rubrics, "bttModify");
                Assert.Equal(edition.Item2, Convert.ToInt32(h.Stored("SELECT EditionID FROM Rubrics WHERE NameRus = ?v", "Налоги " + h.Tag)));
            }
            Assert.Equal("Право " + h.Tag, Close(fields, rubrics, "Рубрика"));

            // a supertopic made in Supertopic mode, a topic under it in Topic mode; the supertopic deleted takes its topic
            var topics = Drop(fields, "Темы", "pickTopic");
            // Picks the radio button with that text inside the rbSupertopic group, which switches
            // the picker's mode.
            Func<string, Control> mode = text => ((Control)MainWindowHost.Field(topics, "rbSupertopic")).Controls.Cast<Control>().Single(b => b.Text == text);
            // In Supertopic mode cbxTopic lists editions, so the section is made in "Вестник". In
            // Topic mode it lists supertopics, so "Сталь" goes under the new section.
            foreach (var made in new[] { new[] { "Supertopic", "Вестник", "Раздел " + h.Tag }, new[] { "Topic", "Раздел " + h.Tag, "Сталь " + h.Tag } })
                h.Ui(() =>
                {
                    MainWindowHost.Press(mode(made[0]));
                    Choose(topics, "cbxTopic", made[1]);
                    Retype(topics, "tbTitle", made[2]);
                    Retype(topics, "tbDescription", made[2] + " ua");
                    MainWindowHost.Press(topics.Controls.Find("btnCreateTopic", true)[0]);
                });
            // Металл, Уголь and the new Сталь.
            Assert.Equal(3, Rows(topics, "gvTopics"));
            Pick(topics, "gvTopics", "Description", "Сталь " + h.Tag, null);
            // With Сталь selected, Supertopic mode makes the delete apply to its supertopic, and
            // both stored rows are gone afterwards.
            h.Ui(() => MainWindowHost.Press(mode("Supertopic")));
            Confirm(topics, "btnDeleteTopic");
            Assert.Null(h.Stored("SELECT SuperTopicID FROM SuperTopics WHERE NameRus = ?v", "Раздел " + h.Tag));
            Assert.Null(h.Stored("SELECT TopicID FROM Topics WHERE NameRus = ?v", "Сталь " + h.Tag));
            Assert.Equal(2, Rows(topics, "gvTopics"));
            Close(fields, topics, "Темы");
            h.Ui(() => fields.FindForm().Close());
            Assert.Empty(h.Thrown);
        }

        [Fact]
        public void IssueTypeFlagIsSavedAsOneAndReadBackChecked()
        {
            DataGridView fields = Editor();
            var issues = Drop(fields, "Выпуск", "pickIssue");
            // The check box is taken from the picker's field by the name it has.
            var flag = (CheckEdit)MainWindowHost.Field(issues, "isFerrochromEdit");
            Pick(issues, "gridView", "IssueName", "A " + h.Tag, null);
            // Issue A was stored with Type 2, which shows unchecked.
            Assert.False(h.Ui(() => flag.Checked));
            h.Ui(() => MainWindowHost.Press(flag));
            Confirm(issues, "updateButton");
            // The stored Type of issue A is read back as 1.
            Assert.Equal(1, h.Ui(() => Convert.ToInt32(PickerTestsHost.Scalar("SELECT Type FROM Issues WHERE IssueID = ?v", h.IssueA))));

            Close(fields, issues, "Выпуск");
            // The returned picker is the same pickIssue control as before, so issues and flag stay
            // valid after the field is dropped again.
            Drop(fields, "Выпуск", "pickIssue");
            Pick(issues, "gridView", "IssueName", "A " + h.Tag, null);
            // Read after reopening, the stored 1 shows as checked.
            Assert.True(h.Ui(() => flag.Checked));
            Close(fields, issues, "Выпуск");
            h.Ui(() => fields.FindForm().Close());
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>The main window over an edition with an issue, a rubric, a topic, a document to link to and a group.</summary>
    public class PublisherTestsHost : MainWindowHost
    {
        public readonly string Tag = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly int Edition, Topic, Target;
        public readonly List<string> Cleanup = new List<string>();

        public PublisherTestsHost()
        {
            // editions 5-16 are kept out of the selector or handled apart
            do Edition = Insert("Editions", "NameRus,NameUkr", Tag, Tag); while (Edition >= 5 && Edition <= 16);
            int issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Edition, 2026, 4, new DateTime(2026, 4, 1), "№ 4", "№ 4");
            Insert("Rubrics", "EditionID,Number,NameRus,NameUkr", Edition, 1, "Фрагмент газеты", "Фрагмент газети");
            Topic = Insert("Topics", "SuperTopicID,NameRus,NameUkr", Insert("SuperTopics", "EditionID,NameRus,NameUkr", Edition, "Раздел", "Розділ"), "Налоги", "Податки");
            // the search ribbon lists four types; a new document starts with type 9 (DocumentEditor.CreateNew)
            for (int i = 1; i <= 4; i++)
                Insert("Types", "NameRus,NameUkr", "Тип " + i, "Тип " + i);
            if (Scalar("SELECT TypeID FROM Types WHERE TypeID = ?v", 9) == null)
            {
                Scalar("INSERT INTO Types (TypeID, NameRus, NameUkr) VALUES (?v, 'Статья', 'Стаття')", 9);
                Cleanup.Add("DELETE FROM Types WHERE TypeID = 9");
            }
            Target = Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, 9, Insert("Files", "TextRus", ""), "Цель", "Ціль");
            Insert("Groups", "Name", Tag + " группа");
            Start("ru");
        }

        public override void Dispose()
        {
            if (Window != null && !Window.IsDisposed)
            {
                Settle();
                Ui(() => { foreach (string sql in Cleanup) Scalar(sql, null); });
            }
            base.Dispose();
        }
    }

    public class PublisherTests : IClassFixture<PublisherTestsHost>
    {
        private readonly PublisherTestsHost h;

        public PublisherTests(PublisherTestsHost host) { h = host; }

        private static object Field(object o, string name) { return MainWindowHost.Field(o, name); }

        /// <summary>Clicks a ribbon item off the GUI thread: fails instead of hanging when a modal window stays open.</summary>
        private void ClickAndWait(string item)
        {
            Assert.True(Task.Run(() => h.Click(item)).Wait(60000), item + " did not return; boxes: " + string.Join(" | ", h.Opened));
        }

        [Fact]
        public void GroupsShowWithTheirNamesInTheEditorAndBothGroupDialogs()
        {
            // the group editor keeps the predefined groups 1-3 out of its list
            h.Click("btnGroupEditor");
            var editor = h.Tabs().OfType<GroupEditorForm>().Single();
            Func<IEnumerable<SubscribersDS.GroupsRow>> rows = () => ((SubscribersDS.GroupsDataTable)Field(editor, "groupsTable")).Rows.Cast<SubscribersDS.GroupsRow>();
            h.WaitUntil(() => rows().Any(r => r.NameRus == h.Tag + " группа"), "the group in the editor");
            Assert.DoesNotContain(h.Ui(() => rows().Select(r => ((GroupArtifact)r.groupArtifact).ID).ToList()), id => id <= 3);

            h.Click("btnSubscribers");
            var subscribers = h.Tabs().OfType<SubscribersManagementForm>().Single();
            h.WaitUntil(() => subscribers.GetGroups().Any(g => g.GetName("ru") == h.Tag + " группа"), "the groups of the subscribers form");
            var shown = new List<List<string>>();
            h.OnDialog = f =>
            {
                var list = (ListBox)(f.Controls.OfType<CheckedListBox>().FirstOrDefault() ?? f.Controls.Find("subscriberCodeTextBox", true)[0]);
                shown.Add(list.Items.Cast<object>().Select(i => i.ToString()).ToList());
                f.Close();
            };
            try
            {
                h.Click("btnAddSubscribersToGroups");
                h.Click("btnRemoveSubscribersFromGroups");
            }
            finally { h.OnDialog = null; }
            Assert.Equal(2, shown.Count);
            // every group by its name; the removal dialog leaves out group 1, which every subscriber falls back to
            Assert.Subset(new HashSet<string>(shown[0]), new HashSet<string> { "Все подписчики", "Группа 2", h.Tag + " группа" });
            Assert.Subset(new HashSet<string>(shown[1]), new HashSet<string> { "Группа 2", h.Tag + " группа" });
            Assert.DoesNotContain("Все подписчики", shown[1]);
            Assert.DoesNotContain("", shown[0].Concat(shown[1]));
            Assert.Empty(h.Thrown);
        }
    }
}

/*
 * Seeds an edition named by a random tag, with an issue of two documents and a subscriber in group
 * 1 who has two sent updates. It then drives the update sender tab and its dialogs from the main
 * window's ribbon. Dialogs shown during a click go through the host's OnDialog hook, which fills
 * them in or closes them. Every test that changes a settings file, the schedule or a saved option
 * restores it in a finally block, because the window and these files are shared by all tests in
 * the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.UpdateService;
using ZalvaRa.Options;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.UI.Activation;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// The main window over an edition with an issue of two documents and a subscriber of the
    /// predefined group 1 with two sent updates (#3 on 10 February 15:30, #4 on 11 February).
    /// </summary>
    public class UpdateSenderHost : MainWindowHost
    {
        /// <summary>
        /// The tag is eight hex characters and names the edition, the documents and the subscriber,
        /// so the grids and dialogs can find the host's rows among others; it also names the
        /// temporary folder.
        /// </summary>
        public readonly string Tag = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly int Edition, Subscriber, Update3;
        public readonly int[] Documents;

        public UpdateSenderHost()
        {
            int type = Insert("Types", "NameRus,NameUkr", "Тип", "Тип");
            Edition = Insert("Editions", "NameRus,NameUkr", Tag, Tag);
            int issue = Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", Edition, 2026, 5, new DateTime(2026, 5, 1), "Выпуск 5", "Випуск 5");
            // Both documents share this one file; its bytes are only filler.
            int file = Insert("Files", "FileRus,TextRus", new byte[] { 4, 5, 6 }, "текст");
            // The document IDs come out ascending, in insertion order, and the demo test compares
            // them with the sorted IDs picked in the dialog.
            Documents = new[] { 1, 2 }.Select(i => Insert("Documents", "IssueID,FileID,TypeID,TitleRus,TitleUkr", issue, file, type, Tag + i, Tag + i)).ToArray();
            Subscriber = Insert("Subscribers", "FIO,Company,EMail", Tag, "", "u@example.test");
            Scalar("INSERT INTO SubscribersGroups (GroupID, SubscriberID) VALUES (1, ?v)", Subscriber);
            // Update #3, sent on 10 February at 15:30, falls inside the resend test's period; #4
            // on 11 February falls outside it. Update3 keeps the row ID.
            Update3 = Insert("Updates", "SubscriberID,UpdateNumber,UpdateDate", Subscriber, 3, new DateTime(2026, 2, 10, 15, 30, 0));
            Insert("Updates", "SubscriberID,UpdateNumber,UpdateDate", Subscriber, 4, new DateTime(2026, 2, 11, 9, 0, 0));
            Start("ru");
        }

        /// <summary>
        /// The group link is deleted on the UI thread only while the window is still open, after
        /// pending work has settled, and before the base class disposes the window.
        /// </summary>
        public override void Dispose()
        {
            if (Window != null && !Window.IsDisposed)
            {
                Settle();
                Ui(() => Scalar("DELETE FROM SubscribersGroups WHERE SubscriberID = ?v", Subscriber));
            }
            base.Dispose();
        }
    }

    /// <summary>The update sender ("Рассылка обновлений") and the mailing and activation dialogs, opened from the main window's ribbon.</summary>
    public class UpdateSenderTests : IClassFixture<UpdateSenderHost>
    {
        private readonly UpdateSenderHost h;

        public UpdateSenderTests(UpdateSenderHost host) { h = host; }

        /// <summary>
        /// This reads a private field of a form by reflection and casts it to the expected type.
        /// </summary>
        private static T Field<T>(object o, string name) { return (T)MainWindowHost.Field(o, name); }

        /// <summary>The update sender's tab, opened afresh from the ribbon.</summary>
        private UpdateSender Open()
        {
            // closed even while a subscriber's updates still load (it asks then)
            h.AnswerYes(() => h.Tabs().Where(f => f is UpdateSender).ToList().ForEach(open => h.Ui(open.Close)));
            // Single asserts that exactly one sender tab is open after the click.
            h.Click("btnUpdateSender");
            return h.Tabs().OfType<UpdateSender>().Single();
        }

        /// <summary>The sender with the host's subscriber picked ("Добавить подписчиков") and selected.</summary>
        private UpdateSender OpenWithTheSubscriber()
        {
            UpdateSender sender = Open();
            // In the picking dialog this selects the host's row by FIO and then presses
            // simpleButton4 and simpleButton2 in that order. After that the subscriber can be
            // found in subscriberView by SubscriberID.
            h.Click<PickSubscriberForm>("bAddSubscriber", dlg =>
            {
                MainWindowHost.Select(dlg, "gridControlUnselectedSubscribers", "FIO", h.Tag);
                MainWindowHost.Find<Button>(dlg, "simpleButton4").PerformClick();
                MainWindowHost.Find<Button>(dlg, "simpleButton2").PerformClick();
            });
            h.Ui(() => MainWindowHost.Select(sender, "subscriberView", "SubscriberID", h.Subscriber));
            return sender;
        }

        /// <summary>The mailing service's schedule file, absent during the body, restored after.</summary>
        private static void WithoutSchedule(Action<string> body)
        {
            // The schedule file "EvderenLog" lives in the same directory as the mailing settings
            // file.
            string schedule = Path.Combine(Path.GetDirectoryName(FileUtility.BalanceMailingServiceSettingsFile), "EvderenLog");
            // The old content, or null when the file was missing, is kept, so the body always
            // starts without a schedule and the finally block puts back the earlier state.
            string kept = File.Exists(schedule) ? File.ReadAllText(schedule) : null;
            File.Delete(schedule);
            try { body(schedule); }
            finally
            {
                if (kept != null) File.WriteAllText(schedule, kept);
                else File.Delete(schedule);
            }
        }

        /// <summary>"Демо", an edition's documents added, "На диск": the unkeyed package is written to the folder chosen.</summary>
        [Fact]
        public void DemoUpdateIsWrittenToTheChosenFolder()
        {
            // A temporary folder is named by the tag; the saved UpdateSaveFolder is kept so it can
            // be restored in finally.
            string folder = Path.Combine(Path.GetTempPath(), h.Tag), kept = CommonOptions.UpdateSaveFolder;
            Directory.CreateDirectory(folder);
            UpdateSender sender = Open();
            // "cbDemo" adds the "Демо" row that is selected next.
            h.Click("cbDemo");
            h.Ui(() => MainWindowHost.Select(sender, "subscriberView", "SubscriberName", "Демо"));
            int[] picked = null;
            h.Click<PickIssueForm>("bAddDocument", dlg =>
            {
                var tree = MainWindowHost.Find<TreeView>(dlg, "treeView1");
                // The edition node is found by its artifact ID, which is the host's EditionID.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => ((Artifact)n.Tag).ID == h.Edition);
                MainWindowHost.Find<Button>(MainWindowHost.Find<Control>(dlg, "documentSelectorControl1"), "simpleButton1").PerformClick();
                ((Button)dlg.AcceptButton).PerformClick();
                // The selected documents may repeat, so IDs are made distinct and sorted before
                // they are compared.
                picked = dlg.getSelectedDocuments().Select(a => a.ID).Distinct().OrderBy(i => i).ToArray();
            });
            // picking the edition picks its documents
            Assert.Equal(h.Documents, picked);
            // the folder dialog opens on the folder last chosen; the progress window runs to its end
            CommonOptions.UpdateSaveFolder = folder;
            // The progress form is left to run. Forms whose type is nested in CommonDialog are
            // accepted with OK, and every other form is recorded and closed.
            h.OnDialog = f =>
            {
                if (f is AsyncExecutionForm) return;
                if (f.GetType().DeclaringType == typeof(CommonDialog)) { f.DialogResult = DialogResult.OK; return; }
                h.Opened.Add(MainWindowHost.Describe(f));
                f.Close();
            };
            try
            {
                h.Click("bToDisk");
                string package = Path.Combine(folder, "Отобранные документы.7z");
                // Waiting until the progress form is gone means the archive has been fully written
                // before its bytes are read.
                h.WaitUntil(() => File.Exists(package) && !Application.OpenForms.OfType<AsyncExecutionForm>().Any(), "the package written");
                // These are the first four bytes of the 7z archive signature.
                Assert.Equal(new byte[] { (byte)'7', (byte)'z', 0xBC, 0xAF }, File.ReadAllBytes(package).Take(4));
                // written, the demo subscriber leaves the form
                h.WaitUntil(() => ((GridView)MainWindowHost.Find<GridControl>(sender, "subscriberView").MainView).DataRowCount == 0, "the demo subscriber removed");
            }
            finally
            {
                h.OnDialog = null;
                CommonOptions.UpdateSaveFolder = kept;
                // The folder is deleted with its contents, including the package.
                Directory.Delete(folder, true);
            }
            Assert.Empty(h.Thrown);
        }

        /// <summary>The subscriber's updates are offered by number and "Всё"; the choice sets the update to send.</summary>
        [Fact]
        public void ChoosingAllUpdatesAfterANumberedOneSelectsTheWholeSet()
        {
            UpdateSender sender = OpenWithTheSubscriber();
            var box = Field<ComboBoxEdit>(sender, "subscriberSelectionBox");
            // There are three items: one for each sent update and "Всё".
            h.WaitUntil(() => box.Properties.Items.Count == 3, "the subscriber's updates offered");
            h.Ui(() =>
            {
                Assert.Equal(new object[] { "#3", "#4", "Всё" }, box.Properties.Items.Cast<object>());
                // "_updateNumbers" maps the subscriber's artifact to the update chosen. With one
                // subscriber, index 0 gives 3 and index 2, "Всё", gives -1.
                var numbers = Field<Dictionary<Artifact, int>>(sender, "_updateNumbers");
                box.SelectedIndex = 0;
                Assert.Equal(3, numbers.Single().Value);
                box.SelectedIndex = 2;
                Assert.Equal(-1, numbers.Single().Value);
            });
        }

        /// <summary>"Отправить" with no key device: refused before anything is packed or mailed; the subscriber stays queued.</summary>
        [Fact]
        public void SendingIsRefusedWithoutAKeyDevice()
        {
            UpdateSender sender = OpenWithTheSubscriber();
            // The list is cleared so that only dialogs caused by this click are counted.
            h.Opened.Clear();
            h.Click("bSendUpdate");
            // no progress window, no message: the key check ends it silently
            Assert.Empty(h.Opened);
            // The subscriber row is still there after the refusal.
            Assert.Equal(1, h.Ui(() => ((GridView)MainWindowHost.Find<GridControl>(sender, "subscriberView").MainView).DataRowCount));
        }

        /// <summary>"Настройки SMTP": the stored password is shown; the one typed is kept, and written to the settings file encrypted.</summary>
        [Fact]
        public void SmtpSettingsShowAndStoreThePasswordEncrypted()
        {
            // The real settings file is used, so its text is kept and written back in finally, or
            // the file is deleted when it did not exist before.
            string file = FileUtility.BalanceMailingServiceSettingsFile;
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                // The password is set on the loaded settings before the dialog opens; the value
                // read from the dialog shows that the dialog displays it.
                MailerSettings settings = h.Ui(() => SMTPSettings.LoadMailerSettings());
                settings.Password = "старый";
                string shown = null;
                h.Click<SMTPSettings>("bSMTPSettings", dlg =>
                {
                    shown = Field<TextEdit>(dlg, "_password").Text;
                    Field<TextEdit>(dlg, "_port").Text = "2525";
                    Field<TextEdit>(dlg, "_password").Text = "новый";
                    ((Button)dlg.AcceptButton).PerformClick();
                });
                Assert.Equal("старый", shown);
                Assert.Equal(2525, MailerSettings.Instance.SMTPPort);
                Assert.Equal("новый", MailerSettings.Instance.Password);
                // The file must not hold the new password as plain text, while the port read back
                // through LoadFromXML must still be 2525.
                Assert.DoesNotContain("новый", File.ReadAllText(file));
                Assert.Equal(2525, MailerSettings.LoadFromXML(file).SMTPPort);
            }
            finally
            {
                if (kept != null) File.WriteAllText(file, kept);
                else File.Delete(file);
            }
        }

        /// <summary>
        /// "Повторная рассылка": the subscriber picked and the days chosen, the updates sent in
        /// them are queued in the mailing service's schedule (whole days unless the exact period is checked).
        /// </summary>
        [Fact]
        public void ResendQueuesTheUpdatesSentInTheChosenDays()
        {
            // The settings are filled on the UI thread so the resend has a server, a port, a
            // sender address, a subject, a body and a password.
            h.Ui(() =>
            {
                MailerSettings settings = SMTPSettings.LoadMailerSettings();
                settings.SMTP = "127.0.0.1";
                settings.SMTPPort = 25;
                settings.EMail = "sender@example.test";
                settings.Subject = settings.Body = "s";
                settings.Password = "p";
            });
            Open();
            WithoutSchedule(schedule =>
            {
                // The stage counts progress: 0 waits for the resend form, 1 means Pick was
                // pressed, 2 means the subscriber was picked, and 3 means OK was pressed.
                int stage = 0;
                bool refusedBackwards = false, tickingEnables = false;
                h.OnDialog = f =>
                {
                    var resend = f as ResendUpdateForm;
                    if (f is PickSubscriberForm && stage == 1)
                    {
                        MainWindowHost.Select(f, "gridControlUnselectedSubscribers", "FIO", h.Tag);
                        MainWindowHost.Find<Button>(f, "simpleButton4").PerformClick();
                        MainWindowHost.Find<Button>(f, "simpleButton2").PerformClick();
                        stage = 2;
                    }
                    else if (resend != null && stage == 0)
                    {
                        stage = 1;
                        // The click on "_simpleButtonPick" is posted, so it runs from the resend
                        // form's message loop after this handler returns.
                        resend.BeginInvoke(new Action(Field<SimpleButton>(resend, "_simpleButtonPick").PerformClick));
                    }
                    else if (resend != null && stage == 2)
                    {
                        stage = 3;
                        // the user ticks both dates' check boxes: OK comes with the second
                        bool before = Field<SimpleButton>(resend, "_simpleButtonOk").Enabled;
                        foreach (DateEdit date in new[] { Field<DateEdit>(resend, "_dateEditFrom"), Field<DateEdit>(resend, "_dateEditTo") })
                            MainWindowHost.Press(date, new System.Drawing.Point(8, date.Height / 2));
                        tickingEnables = !before && Field<SimpleButton>(resend, "_simpleButtonOk").Enabled;
                        // From is 10 February 18:00 and To is 9 February, so OK must go disabled.
                        // Then To becomes 10 February 20:00. Whole days are used, so #3 at 15:30
                        // on the 10th is queued and #4 on the 11th is not.
                        Field<DateEdit>(resend, "_dateEditFrom").EditValue = new DateTime(2026, 2, 10, 18, 0, 0);
                        Field<DateEdit>(resend, "_dateEditTo").EditValue = new DateTime(2026, 2, 9);
                        refusedBackwards = !Field<SimpleButton>(resend, "_simpleButtonOk").Enabled;
                        Field<DateEdit>(resend, "_dateEditTo").EditValue = new DateTime(2026, 2, 10, 20, 0, 0);
                        Field<SimpleButton>(resend, "_simpleButtonOk").PerformClick();
                    }
                    else if (resend == null)
                    {
                        // Any other form, for example a message box, is recorded and closed.
                        h.Opened.Add(MainWindowHost.Describe(f));
                        f.Close();
                    }
                };
                try { h.Click("bResendUpdates"); }
                finally { h.OnDialog = null; }

                // Reaching stage 3 shows that every dialog step ran.
                Assert.Equal(3, stage);
                Assert.True(refusedBackwards, "OK stays disabled while the period ends before it starts");
                Assert.True(tickingEnables, "ticking the dates enables OK");
                // Reading the schedule file must give exactly one resend item.
                ReSendUpdateItem item = UpdateSchedule.LoadSchedule(schedule).ReSendItems.Single();
                Assert.Equal(h.Subscriber, item.SubscriberID);
                // UpdateNumbers holds the row ID kept as Update3.
                Assert.Equal(new[] { h.Update3 }, item.UpdateNumbers);
            });
        }

        /// <summary>
        /// "Активировать": the multiplatform subscription asks for the subscriber's id and then the
        /// code; an incomplete code activates nothing and the subscription dialog comes back on the
        /// type chosen.
        /// </summary>
        [Fact]
        public void IncompleteActivationCodeActivatesNothingAndReturnsToTheSubscriptionChoice()
        {
            var seen = new List<string>();
            var handled = new HashSet<Form>();
            h.OnDialog = f =>
            {
                // A form already handled is skipped if the hook is called for it again.
                if (!handled.Add(f)) return;
                seen.Add(f.GetType().Name);
                // The first FirstTimeActivationForm ticks "checkEditMultiplatform" and activates.
                // Any later one records the box's state and cancels.
                if (f is FirstTimeActivationForm && seen.Count == 1)
                {
                    Field<CheckEdit>(f, "checkEditMultiplatform").Checked = true;
                    Field<SimpleButton>(f, "simpleButtonActivate").PerformClick();
                }
                else if (f is FirstTimeActivationForm)
                {
                    seen.Add(Field<CheckEdit>(f, "checkEditMultiplatform").Checked.ToString());
                    Field<SimpleButton>(f, "simpleButtonCancel").PerformClick();
                }
                else if (f is SubscriberIdEnterForm)
                {
                    // The subscriber id typed is 17, which ends up in the code form's title and
                    // must not end up in SecurityKey.
                    Field<TextEdit>(f, "textEditEnterId").Text = "17";
                    Field<SimpleButton>(f, "buttonOk").PerformClick();
                }
                else if (f is ActivationCodeEnterForm)
                {
                    // Only the title text from the first '(' on is recorded, so the expected text
                    // is "(ещё 17)".
                    seen.Add(f.Text.Substring(f.Text.IndexOf('(')));
                    // All four parts are filled with "12345", which does not make a complete code.
                    for (int i = 1; i <= 4; i++) Field<TextEdit>(f, "textEditActivationCodePart" + i).Text = "12345";
                    Field<SimpleButton>(f, "simpleButtonActivate").PerformClick();
                }
                else f.Close();
            };
            try { h.Click("btnActivateSubscriber"); }
            finally { h.OnDialog = null; }
            // The order shows the id form, then the code form, and then the subscription dialog
            // shown again with the multiplatform box still ticked.
            Assert.Equal(new[] { "FirstTimeActivationForm", "SubscriberIdEnterForm", "ActivationCodeEnterForm", "(ещё 17)", "FirstTimeActivationForm", "True" }, seen);
            // The failed activation must leave SecurityKey.SubscriberId at a value other than 17.
            Assert.NotEqual(17, SecurityKey.SubscriberId);
        }
    }
}

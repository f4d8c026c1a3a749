using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Domain.Tests;
using Xunit;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.DomainLogic.UpdateService;
using ZalvaRa.Options;
using ZalvaRa.UI.Activation;
using ZalvaRa.UI.Forms;

namespace UI.Tests
{
    /// <summary>
    /// Program's BalanceCore running as the main form runs it (a window on its own GUI thread,
    /// GUIMode; reused when already started), MariaDB of .ci/mariadb.sh, and mail settings in memory
    /// (MailerSettings.Instance) so no settings file of the machine is touched.
    /// </summary>
    public class SenderHost : TestRows
    {
        public readonly BalanceCore Core;
        public Control Window;

        class MainWindow : Form, IMainWindow
        {
            public void SetStatusString(string statusString) { }
            public void ResetState() { }
        }

        public SenderHost()
        {
            StartDatabase();
            if (MailerSettings.Instance == null) new MailerSettings();
            Core = (BalanceCore)typeof(UpdateSender).Assembly.GetType("ZalvaRa.UI.Program").GetMethod("GetBalanceCore").Invoke(null, null);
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

    public class UpdateSenderTests : IClassFixture<SenderHost>, IDisposable
    {
        private readonly SenderHost h;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sender" + Guid.NewGuid().ToString("N"));
        private readonly List<Form> forms = new List<Form>();
        private MainRibbonForm ribbon;
        private bool groupMade;
        private Process smtp;
        private readonly StringBuilder smtpOut = new StringBuilder();

        public UpdateSenderTests(SenderHost host)
        {
            h = host;
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            h.Ui(() => forms.ForEach(f => { f.Close(); f.Dispose(); }));
            if (ribbon != null) GC.SuppressFinalize(ribbon);
            if (smtp != null) { smtp.Kill(); smtp.WaitForExit(); smtp.Dispose(); }
            if (groupMade) TestRows.Scalar("DELETE FROM `Groups` WHERE GroupID = ?v", 1);
            h.DeleteInserted();
            Directory.Delete(folder, true);
        }

        private static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .Single(x => x.Name == name && x.GetParameters().Length == args.Length
                    && x.GetParameters().Select(p => p.ParameterType).Zip(args, (t, a) => a == null || t.IsInstanceOfType(a) || t.IsByRef).All(b => b));
            return m.Invoke(o, args);
        }

        private static T F<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// The sender as the main window opens it: its ribbon buttons are the main form's fields,
        /// so it is given a main form holding just those items (the real one needs a key device).
        /// </summary>
        private UpdateSender OpenSender()
        {
            ribbon = (MainRibbonForm)FormatterServices.GetUninitializedObject(typeof(MainRibbonForm));
            foreach (FieldInfo f in typeof(MainRibbonForm).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(BarButtonItem) || f.FieldType == typeof(BarCheckItem))
                    f.SetValue(ribbon, Activator.CreateInstance(f.FieldType));
            UpdateSender sender = null;
            h.Ui(() =>
            {
                IMainWindow main = h.Core.MainWindow;
                h.Core.MainWindow = ribbon;
                try { sender = new UpdateSender(); }
                finally { h.Core.MainWindow = main; }
                forms.Add(sender);
                sender.Show();
            });
            return sender;
        }

        private GroupArtifact GroupOne()
        {
            if (TestRows.Scalar("SELECT GroupID FROM `Groups` WHERE GroupID = ?v", 1) == null)
            {
                TestRows.Scalar("INSERT INTO `Groups` (GroupID, Name) VALUES (?v, 'Группа')", 1);
                groupMade = true;
            }
            SearchArtifact.GetAllGroups.Result.Invalidate();
            return (GroupArtifact)ArtifactCreator.Create(typeof(GroupArtifact), 1);
        }

        private int Document(string title)
        {
            int edition = h.Insert("Editions", "NameRus,NameUkr", "Издание", "Видання");
            int issue = h.Insert("Issues", "EditionID,Year,Number,dDate,NameRus,NameUkr", edition, 2026, 5, new DateTime(2026, 5, 1), "Выпуск 5", "Випуск 5");
            int type = h.Insert("Types", "NameRus,NameUkr", "Закон", "Закон");
            int file = h.Insert("Files", "FileRus,TextRus", new byte[] { 4, 5, 6 }, "текст");
            return h.Insert("Documents", "IssueID,FileID,TypeID,TitleRus,TitleUkr", issue, file, type, title, title);
        }

        private int StartSmtp()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            smtp = new Process { StartInfo = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + port) { UseShellExecute = false, RedirectStandardOutput = true } };
            smtp.OutputDataReceived += (s, e) => { lock (smtpOut) smtpOut.AppendLine(e.Data); };
            smtp.Start();
            smtp.BeginOutputReadLine();
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return port; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("aiosmtpd did not start");
        }

        private string Mail()
        {
            for (int i = 0; i < 100 && !smtpOut.ToString().Contains("END MESSAGE"); i++) Thread.Sleep(100);
            lock (smtpOut) return smtpOut.ToString();
        }

        [Fact]
        public void DemoUpdateIsWrittenToTheChosenFolder()
        {
            GroupOne();
            int doc = Document("Документ для демо");
            Artifact document = ArtifactCreator.Create(typeof(DocumentArtifact), doc);
            document.InitConnections();
            UpdateSender sender = OpenSender();
            object result = null;
            h.Ui(() =>
            {
                ribbon.cbDemo.Checked = true;
                Artifact demo = F<Dictionary<Artifact, List<Artifact>>>(sender, "_update").Keys.Single();
                Assert.Equal("Демо", demo["fio"]);
                Call(sender, "SelectCurrentArtifact", demo);
                Call(sender, "UpdateUpdateTable", new List<Artifact> { document });
                Assert.Equal(new[] { doc }, F<System.Data.DataTable>(sender, "_updateTable").Rows.Cast<System.Data.DataRow>().Select(r => (int)r["DocumentID"]));
                var args = new object[] { folder, new BackgroundWorker { WorkerReportsProgress = true }, null };
                sender.GetType().GetMethod("OnDiskDemo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sender, args);
                result = args[2];
            });

            Assert.Single((List<Artifact>)result);
            byte[] package = File.ReadAllBytes(Path.Combine(folder, "Отобранные документы.7z"));
            Assert.Equal(new byte[] { (byte)'7', (byte)'z', 0xBC, 0xAF }, package.Take(4));
        }

        [Fact]
        public void SubscribersPackageIsMailedThroughTheSmtpServer()
        {
            int port = StartSmtp();
            int subscriber = h.Insert("Subscribers", "FIO,Company,EMail", "Абонент Почтовый", "", "abonent@example.test");
            int doc = Document("Документ для почты");
            var settings = new MailerSettings { SMTP = "127.0.0.1", SMTPPort = port, EMail = "sender@example.test", Subject = "Balance update", Body = "%FIO%: архив %PRG%" };
            settings.Password = "пароль";
            string name = "BalanceDBUpdate_" + subscriber + "_N1.7z";
            UpdateFormatter formatter = null;
            string[] files = UpdateFormatter.CreatePackedUpdate(Path.Combine(folder, name),
                new List<Artifact> { ArtifactCreator.Create(typeof(DocumentArtifact), doc) }, 1, null, 0, false, ref formatter);
            UpdateSender sender = OpenSender();
            object sent = null;
            h.Ui(() => sent = Call(sender, "SendMail", ArtifactCreator.Create(typeof(SubscriberArtifact), subscriber), files, 1));

            Assert.True((bool)sent);
            string mail = Mail();
            Assert.Contains("abonent@example.test", mail.Split('\n').Single(l => l.StartsWith("To:")));
            Assert.Contains("Subject: Balance update", mail);
            Assert.Contains("filename=" + name, mail);
            string body = mail.Split('\n').Select(l => l.Trim()).SkipWhile(l => !l.StartsWith("content-type: text/plain")).Skip(3).First();
            Assert.Equal("Абонент Почтовый: архив 1/1", Encoding.UTF8.GetString(Convert.FromBase64String(body)));
        }

        [Fact]
        public void SendingIsRefusedWithoutAKeyDevice()
        {
            int port = StartSmtp();
            new MailerSettings { SMTP = "127.0.0.1", SMTPPort = port, EMail = "sender@example.test", Subject = "s", Body = "b" }.Password = "p";
            int subscriber = h.Insert("Subscribers", "FIO,Company,EMail", "Абонент без ключа", "", "nokey@example.test");
            GroupArtifact group = GroupOne();
            UpdateSender sender = OpenSender();
            h.Ui(() =>
            {
                Artifact art = ArtifactCreator.Create(typeof(SubscriberArtifact), subscriber);
                art.InitConnections();
                Call(sender, "AddSubscriber", art, group, false, false);
                Call(sender, "bSendUpdate_ItemClick", null, null);
                // refused before anything is packed or sent: the subscriber stays queued in the form
                Assert.Contains(art, F<Dictionary<Artifact, List<Artifact>>>(sender, "_update").Keys);
            });
            Thread.Sleep(1000);
            Assert.DoesNotContain("MESSAGE FOLLOWS", smtpOut.ToString());
            Assert.False(Directory.EnumerateFiles(folder).Any());
        }

        [Fact]
        public void ChoosingAllUpdatesAfterANumberedOneSelectsTheWholeSet()
        {
            int subscriber = h.Insert("Subscribers", "FIO,Company,EMail", "Абонент с обновлениями", "", "u@example.test");
            h.Insert("Updates", "SubscriberID,UpdateNumber,UpdateDate", subscriber, 3, new DateTime(2026, 3, 1));
            GroupArtifact group = GroupOne();
            UpdateSender sender = OpenSender();
            h.Ui(() =>
            {
                Artifact art = ArtifactCreator.Create(typeof(SubscriberArtifact), subscriber);
                art.InitConnections();
                ((ArtifactCollection)art["updates"]).StartLoadingSync();
                Call(sender, "AddSubscriber", art, group, false, false);
                Call(sender, "SelectCurrentArtifact", art);
                ComboBoxEdit box = F<ComboBoxEdit>(sender, "subscriberSelectionBox");
                Assert.Equal(new object[] { "#3", h.Core.ActiveLanguage == "ru" ? "Всё" : "All" }, box.Properties.Items.Cast<object>());
                box.SelectedIndex = 0;
                Assert.Equal(3, F<Dictionary<Artifact, int>>(sender, "_updateNumbers")[art]);
                box.SelectedIndex = 1;
                Assert.Equal(-1, F<Dictionary<Artifact, int>>(sender, "_updateNumbers")[art]);
            });
        }

        [Fact]
        public void SmtpSettingsShowAndStoreThePasswordEncrypted()
        {
            var settings = new MailerSettings { SMTP = "smtp.example.test", SMTPPort = 25, EMail = "sender@example.test" };
            settings.Password = "старый";
            h.Ui(() =>
            {
                var form = new SMTPSettings(false);
                forms.Add(form);
                form.Show();
                Assert.Equal("старый", F<TextEdit>(form, "_password").Text);
                F<TextEdit>(form, "_port").Text = "2525";
                F<TextEdit>(form, "_password").Text = "новый";
                F<SimpleButton>(form, "_ok").PerformClick();
            });

            Assert.Same(settings, MailerSettings.Instance);
            Assert.Equal(2525, settings.SMTPPort);
            Assert.Equal("новый", settings.Password);
            Assert.NotEqual(Encoding.Unicode.GetBytes("новый"), settings.EncodedPassword);
        }

        [Fact]
        public void KeyConfigurationFindsNoMasterKeyWithoutADevice()
        {
            int subscriber = h.Insert("Subscribers", "FIO,Company,EMail,Requisites,NetLic", "Абонент ключа", "", "k@example.test", "реквизиты", 1);
            string idFile = Path.Combine(ZalvaRa.DomainLogic.FileUtility.FileUtility.GetCommonData(), "id.master");
            bool had = File.Exists(idFile);
            string before = had ? File.ReadAllText(idFile) : "-1";
            try
            {
                h.Ui(() =>
                {
                    var form = new KeyConfigForm((SubscriberArtifact)ArtifactCreator.Create(typeof(SubscriberArtifact), subscriber));
                    forms.Add(form);
                    form.Show();
                    Assert.Equal("Абонент ключа", F<TextEdit>(form, "licName").Text);
                    Assert.False(F<CheckEdit>(form, "enableLic").Checked);
                    F<SimpleButton>(form, "search").PerformClick();
                    Assert.Equal(int.Parse(before), F<int>(form, "m_idMaster"));
                });
                Assert.Equal(before, File.ReadAllText(idFile));
            }
            finally
            {
                if (!had) File.Delete(idFile);
            }
        }

        [Fact]
        public void ActivationCodeFormRefusesAnEmptyCodeAndReadsPartsInFieldOrder()
        {
            h.Ui(() =>
            {
                var form = new ActivationCodeEnterForm(2);
                forms.Add(form);
                form.Show();
                Assert.EndsWith("(ещё 2)", form.Text);
                F<SimpleButton>(form, "simpleButtonActivate").PerformClick();
                Assert.False(form.ActivationCodeEntered());
                Assert.Equal(-1, form.GetActivationCodePart(0));

                form = new ActivationCodeEnterForm(1);
                forms.Add(form);
                form.Show();
                for (int i = 1; i <= 5; i++) F<TextEdit>(form, "textEditActivationCodePart" + i).Text = (11111 * i).ToString();
                F<SimpleButton>(form, "simpleButtonActivate").PerformClick();
                Assert.True(form.ActivationCodeEntered());
                Assert.Equal(new[] { 11111, 55555, 44444, 33333, 22222 }, Enumerable.Range(0, 5).Select(form.GetActivationCodePart));

                // the subscription form opens on the variant it is given and hands back its code
                var first = new FirstTimeActivationForm(3);
                forms.Add(first);
                first.Show();
                Application.DoEvents();
                Assert.True(F<CheckEdit>(first, "checkEditGardevikHome").Checked);
                Assert.Equal("Баланс-агро", F<CheckEdit>(first, "checkEditGardevikHome").Text);
                F<SimpleButton>(first, "simpleButtonActivate").PerformClick();
                Assert.Equal(3, first.GetOfferedCode());
            });
        }

        [Fact]
        public void SubscriberIdFormTakesAnIdAndRejectsALeadingZero()
        {
            h.Ui(() =>
            {
                var form = new SubscriberIdEnterForm(17);
                forms.Add(form);
                form.Show();
                TextEdit edit = F<TextEdit>(form, "textEditEnterId");
                var check = new CancelEventArgs();
                Call(form, "textEdit_Validating", edit, check);
                Assert.False(check.Cancel);
                F<SimpleButton>(form, "buttonOk").PerformClick();
                Assert.True(form.Successful());
                Assert.Equal(17, form.ResultId());

                edit.Text = "0123";
                check = new CancelEventArgs();
                Call(form, "textEdit_Validating", edit, check);
                Assert.True(check.Cancel);
            });
        }

        [Fact]
        public void ResendQueuesTheUpdatesSentInTheChosenDays()
        {
            new MailerSettings { SMTP = "127.0.0.1", SMTPPort = 25, EMail = "sender@example.test", Subject = "s", Body = "b" }.Password = "p";
            int subscriber = h.Insert("Subscribers", "FIO,Company,EMail", "Абонент повтор", "", "r@example.test");
            int inside = h.Insert("Updates", "SubscriberID,UpdateNumber,UpdateDate", subscriber, 1, new DateTime(2026, 2, 10, 15, 30, 0));
            h.Insert("Updates", "SubscriberID,UpdateNumber,UpdateDate", subscriber, 2, new DateTime(2026, 2, 11, 9, 0, 0));
            UpdateSender sender = OpenSender();
            WithoutSchedule(schedule =>
            {
                h.Ui(() =>
                {
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += delegate
                    {
                        ResendUpdateForm form = Application.OpenForms.OfType<ResendUpdateForm>().FirstOrDefault();
                        if (form == null) return;
                        timer.Stop();
                        Artifact art = ArtifactCreator.Create(typeof(SubscriberArtifact), subscriber);
                        art.InitConnections();
                        F<List<SubscriberArtifact>>(form, "_subscribersSelected").Add((SubscriberArtifact)art);
                        F<DateEdit>(form, "_dateEditFrom").EditValue = new DateTime(2026, 2, 10, 18, 0, 0);
                        F<DateEdit>(form, "_dateEditTo").EditValue = new DateTime(2026, 2, 9);
                        Assert.False(F<SimpleButton>(form, "_simpleButtonOk").Enabled);
                        F<DateEdit>(form, "_dateEditTo").EditValue = new DateTime(2026, 2, 10, 20, 0, 0);
                        Assert.True(F<SimpleButton>(form, "_simpleButtonOk").Enabled);
                        F<SimpleButton>(form, "_simpleButtonOk").PerformClick();
                    };
                    timer.Start();
                    Call(sender, "bResendUpdates_ItemClick", null, null);
                    timer.Dispose();
                });

                // whole days unless the exact-period box is checked: 15:30 on the 10th is in, the 11th is not
                ReSendUpdateItem item = UpdateSchedule.LoadSchedule(schedule).ReSendItems.Single();
                Assert.Equal(subscriber, item.SubscriberID);
                Assert.Equal(new[] { inside }, item.UpdateNumbers);
            });
        }

        [Fact]
        public void OnlineUpdateSettingsAreKeptInTheSchedule()
        {
            WithoutSchedule(schedule =>
            {
                h.Ui(() =>
                {
                    var form = new ZalvaRa.UI.Mailing.OnlineUpdateSettings();
                    forms.Add(form);
                    form.Show();
                    F<CheckEdit>(form, "chk_OnlineUpdate").Checked = true;
                    F<ButtonEdit>(form, "txt_SourcePath").Text = "/srv/balupd";
                    F<TextEdit>(form, "txt_Username").Text = "publisher";
                    F<TextEdit>(form, "txt_Password").Text = "секрет";
                    F<SimpleButton>(form, "btn_OK").PerformClick();
                });
                UpdateSchedule saved = UpdateSchedule.LoadSchedule(schedule);
                Assert.True(saved.OnlineUpdateServerEnabled);
                Assert.Equal("/srv/balupd/", saved.OnlineUpdateServerRoot);
                Assert.Equal("publisher", saved.OnlineUpdateServerLogin);
                Assert.Equal("секрет", saved.OnlineUpdateServerPassword);
                Assert.DoesNotContain("секрет", File.ReadAllText(schedule));
                h.Ui(() =>
                {
                    var again = new ZalvaRa.UI.Mailing.OnlineUpdateSettings();
                    forms.Add(again);
                    again.Show();
                    Assert.Equal("/srv/balupd/", F<ButtonEdit>(again, "txt_SourcePath").Text);
                    Assert.Equal("секрет", F<TextEdit>(again, "txt_Password").Text);
                });
            });
        }

        /// <summary>The mailing service's schedule file, absent during the body, restored after.</summary>
        private static void WithoutSchedule(Action<string> body)
        {
            string schedule = Path.Combine(Path.GetDirectoryName(ZalvaRa.DomainLogic.FileUtility.FileUtility.BalanceMailingServiceSettingsFile), "EvderenLog");
            string kept = File.Exists(schedule) ? File.ReadAllText(schedule) : null;
            File.Delete(schedule);
            try { body(schedule); }
            finally
            {
                if (kept != null) File.WriteAllText(schedule, kept);
                else File.Delete(schedule);
            }
        }
    }
}

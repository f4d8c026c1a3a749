using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DevExpress.XtraBars;
using Xunit;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.DomainLogic.UpdateXml;
using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.Options;
using ZalvaRa.PelrinorKeys;

namespace UI.Tests
{
    /// <summary>
    /// The main window with the update server stand-in on a free port of this machine as its first
    /// mirror (the user's option, put back after). The settings row that keeps the licence state is
    /// put back as it was, so the trial the test registers stays in this run.
    /// </summary>
    public class OnlineUpdateHost : MainWindowHost
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly UpdateServer.Server server;
        private readonly string savedUri = CommonOptions.OnlineUpdateDbUri;
        private readonly List<SQLParam> savedSettings = new List<SQLParam>();

        public OnlineUpdateHost()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            CommonOptions.OnlineUpdateDbUri = prefix + "db/";
            server = new UpdateServer.Server(Root, prefix);
            server.Start();
            using (new Connection())
            using (var r = CommonGateway.ExecuteQuery("SELECT Value, Control, Data FROM Settings WHERE SettingID = 1", new List<SQLParam>()))
            {
                r.Read();
                for (int i = 0; i < 3; i++)
                    savedSettings.Add(new SQLParam("p" + i, r.GetValue(i)));
            }
            Start("ru");
        }

        public override void Dispose()
        {
            try { base.Dispose(); }
            finally
            {
                server.Dispose();
                using (new Connection())
                    CommonGateway.ExecuteQuery("UPDATE Settings SET Value = ?p0, Control = ?p1, Data = ?p2 WHERE SettingID = 1", savedSettings).Dispose();
                CommonOptions.OnlineUpdateDbUri = savedUri;
                if (Directory.Exists(Root)) Directory.Delete(Root, true);
            }
        }
    }

    public class OnlineUpdateTests : IClassFixture<OnlineUpdateHost>
    {
        private readonly OnlineUpdateHost h;

        public OnlineUpdateTests(OnlineUpdateHost host) { h = host; }

        /// <summary>
        /// A trial subscriber (type 1, registered with the id the server gave it) checks for
        /// updates: the index and the issue package published for it are downloaded and the
        /// package is installed, and the update buttons the check locked are unlocked again.
        /// </summary>
        [Fact]
        public void CheckForUpdatesInstallsTheTrialSubscribersPackage()
        {
            DateTime date = new DateTime(2026, 4, 1);
            string name = null;
            int doc = 0, subscriber = 0;
            h.Settle();
            h.Ui(() =>
            {
                subscriber = h.Insert("Subscribers", "FIO,Company", "Пробный абонент", "TRIAL_SUBSCRIPTION_BALANCE");
                int issue = h.Insert("Issues", "EditionID,Year,Number,dDate", h.Insert("Editions", "NameRus,NameUkr", "Баланс", "Баланс"), 2026, 4, date);
                doc = h.Insert("Documents", "IssueID,FileID,TitleRus,TitleUkr", issue, h.Insert("Files", "FileRus,TextRus", new byte[] { 1, 2, 3 }, "текст"), "Документ обновления", "Документ оновлення");
                SecurityKey.SetSubscriberActivationData(1);
                Assert.True(SecurityKey.RegisterTrialSubscriptionData(subscriber));

                // published as OnlineUpdatePublisher lays it out (its own names are hidden strings)
                int number = SecurityKey.LastInstalledUpdate + 1;
                name = "BalanceDBUpdate_" + subscriber + "_" + date.ToString("yyyyMMdd") + "BA_N" + number + ".7z";
                string folder;
                using (MasterKey key = new MasterKey(true))
                    folder = Path.Combine(h.Root, "db", key.GetUserHash(subscriber, 1));
                UpdateFormatter formatter = null;
                string package = UpdateFormatter.CreatePackedUpdate(Path.Combine(folder, name),
                    new List<Artifact> { ArtifactCreator.Create(typeof(DocumentArtifact), doc) }, number, null, 0, false, ref formatter)[0];
                File.WriteAllText(Path.Combine(folder, "info.xml"), "<Updates/>");
                UpdateItem.AddUpdate(Path.Combine(folder, "info.xml"), new UpdateItem(number, name, DateTime.Now, (int)new FileInfo(package).Length, CRCCheckUtils.GetHashFromFile(package)));
                OnlineUpdateHost.Scalar("DELETE FROM Documents WHERE DocumentID = ?v", doc);
            });

            h.Click("btnCheckUpdates");
            h.WaitUntil(() => h.Opened.Any(b => b.Contains("Обновление успешно загружено и установлено")) && !h.Window.UpdateProcessSupervisorIsRunning(), "the update installed");
            h.Settle();
            File.Delete(Path.Combine(FileUtility.BalanceUpdatesDirectory, name.ToUpper()));
            h.Ui(() =>
            {
                Assert.True(((BarButtonItem)MainWindowHost.Field(h.Window, "avd")).Enabled);
                Assert.Equal("Документ обновления", OnlineUpdateHost.Scalar("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc));
                Assert.Equal(subscriber, Convert.ToInt32(OnlineUpdateHost.Scalar("SELECT SubscriberID FROM UpdateHistory WHERE FileName = ?v", Path.GetFileNameWithoutExtension(name).ToUpper())));
            });
        }
    }
}

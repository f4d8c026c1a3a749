using System;
using System.IO;
using System.Net;
using System.Threading;
using Domain.Tests;
using Xunit;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.DomainLogic.UpdateXml;
using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.OnlineUpdater;
using ZalvaRa.Options;
using ZalvaRa.PelrinorKeys;

namespace Updater.Tests
{
    /// <summary>
    /// OnlineUpdater against the update server stand-in, for trial subscriber 7 of type 1 (a trial
    /// needs no key device), with the core and update history up as the main window has them.
    /// </summary>
    public class OnlineUpdaterTests : IClassFixture<CoreHost>, IDisposable
    {
        private const string Package = "BalanceDBUpdate_7_20261201BA_N1.7z";
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public OnlineUpdaterTests(CoreHost host)
        {
            UpdateHistory.Init();
            SecurityKey.SetSubscriberActivationData(1);
            SecurityKey.RegisterTrialSubscriptionData(7);
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        /// <summary>
        /// Runs one check with mode 1 (index and packages) against a server on the folder, or
        /// against a closed port; returns the updater when its worker is done.
        /// </summary>
        private OnlineUpdater Check(bool serve)
        {
            string prefix = SelfUpdaterTests.FreePrefix();
            string saved = CommonOptions.OnlineUpdateDbUri;
            CommonOptions.OnlineUpdateDbUri = prefix + "db/";
            UpdateServer.Server server = new UpdateServer.Server(root, prefix);
            try
            {
                if (serve)
                    server.Start();
                OnlineUpdater updater = new OnlineUpdater(Path.Combine(root, "downloads"));
                updater.InitUpdater(delegate { });
                updater.CheckForUpdates();
                while (updater.UpdateInProgress())
                    Thread.Sleep(100);
                return updater;
            }
            finally
            {
                CommonOptions.OnlineUpdateDbUri = saved;
                if (serve)
                    server.Dispose();
            }
        }

        /// <summary>
        /// The package and index are laid out as OnlineUpdatePublisher lays them out (it cannot run
        /// itself: its folder, key and index names are hidden strings).
        /// </summary>
        [Fact]
        public void PublishedUpdateIsDownloadedAndChecked()
        {
            string folder;
            using (MasterKey key = new MasterKey(true))
                folder = Path.Combine(root, "db", key.GetUserHash(7, 1));
            Directory.CreateDirectory(folder);
            string package = Path.Combine(folder, Package);
            File.WriteAllBytes(package, new byte[] { 1, 2, 3, 4, 5 });
            File.WriteAllText(Path.Combine(folder, "info.xml"), "<Updates/>");
            UpdateItem.AddUpdate(Path.Combine(folder, "info.xml"), new UpdateItem(1, Package, DateTime.Now, 5, CRCCheckUtils.GetHashFromFile(package)));

            OnlineUpdater updater = Check(true);

            UpdaterStateFinished state = Assert.IsType<UpdaterStateFinished>(updater.State);
            Assert.Equal(1, state.ReadyFiles);
            Assert.Equal(0, updater.GetLastHttpErrorCode());
            Assert.True(CRCCheckUtils.CheckDownloadIntegrity(Path.Combine(root, "downloads", Package.ToUpper()),
                CRCCheckUtils.GetHashFromFile(package)));
        }

        /// <summary>
        /// The error marker HttpDownloader looks for is a hidden string, so a refusal is not told
        /// apart from other failures (-1) and the fixed mirrors are tried after it, as after a
        /// closed port; the code left is the last mirror's (updates.example, mapped to this machine,
        /// where port 80 is closed: 1).
        /// </summary>
        [Fact]
        public void RefusedSubscriberEndsInError()
        {
            OnlineUpdater updater = Check(true);
            Assert.IsType<WebException>(Assert.IsType<UpdaterStateError>(updater.State).UpdaterException);
            Assert.Equal(1, updater.GetLastHttpErrorCode());
        }

        [Fact]
        public void UnreachableServerEndsInError()
        {
            OnlineUpdater updater = Check(false);
            Assert.IsType<UpdaterStateError>(updater.State);
            Assert.Equal(1, updater.GetLastHttpErrorCode());
        }

        [Fact]
        public void AdditionFileNameShowsItsNumber()
        {
            Assert.Equal("1234", new UpdaterStateDownloadingUpdate(DateTime.Now, 0, "Addition_001234.bin", 1, 0, 1).CurrentUpdateName);
        }
    }
}

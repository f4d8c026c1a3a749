/*
 * Tests the self-updater against a local HTTP update server. FreePrefix finds a free loopback
 * port, the server publishes a temp folder whose binary subfolder holds a random 200000-byte
 * program, and the updater checks for it, downloads it in the background and installs it. The
 * steps must run in that order, and the test waits on OnDownloadCompleted before checking the
 * result. A second test aims the updater at a port nobody listens on and expects UpdaterException.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DotUpdater;
using Microsoft.ApplicationBlocks.Updater;
using Xunit;

namespace Updater.Tests
{
    public class SelfUpdaterTests
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, and the listener is stopped so the update
        /// server can bind to that same port.
        /// </summary>
        internal static string FreePrefix()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        [Fact]
        public void FindsNewerVersionDownloadsAndInstallsIt()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "binary"));
            byte[] program = new byte[200000];
            // A fixed seed gives the same program bytes on every run.
            new Random(1).NextBytes(program);
            File.WriteAllBytes(Path.Combine(root, "binary", "ZalvaRa.exe"), program);
            // Install writes here, and the finally block deletes it.
            string installed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalvaRa.exe");
            string prefix = FreePrefix();
            try
            {
                using (UpdateServer.Server server = new UpdateServer.Server(root, prefix))
                {
                    server.Start();
                    DotUpdater.Updater updater = new DotUpdater.Updater(new Logger(), prefix + "binary/ZalvaRa.exe");
                    // Downloads go under root, so they are deleted together with it.
                    updater.AppDataPath = Path.Combine(root, "update");
                    UpdaterTask task = updater.CheckForUpdates();
                    // The first check finds the newer version but has not downloaded it yet.
                    Assert.False(task.Downloaded);

                    ManualResetEvent done = new ManualResetEvent(false);
                    long transferred = 0;
                    updater.OnDownloadProgress += delegate (object s, DownloadTaskProgressEventArgs e) { transferred = e.BytesTransferred; };
                    updater.OnDownloadCompleted += delegate { done.Set(); };
                    updater.BeginDownload(task);
                    // Waits at most 30 seconds.
                    Assert.True(done.WaitOne(30000));
                    // The last progress event must report the full program size.
                    Assert.Equal(program.Length, transferred);
                    Assert.True(updater.CheckForUpdates().Downloaded);

                    updater.Install(task);
                    Assert.Equal(program, File.ReadAllBytes(installed));
                    // After install the local copy matches the server's, so no update is found.
                    Assert.Null(updater.CheckForUpdates());
                }
            }
            finally
            {
                File.Delete(installed);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void UnreachableServerFailsTheCheck()
        {
            // FreePrefix released the port, so nothing answers there.
            DotUpdater.Updater updater = new DotUpdater.Updater(new Logger(), FreePrefix() + "binary/ZalvaRa.exe");
            Assert.Throws<UpdaterException>(() => updater.CheckForUpdates());
        }
    }
}

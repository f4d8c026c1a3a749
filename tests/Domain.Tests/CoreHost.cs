using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.Interfaces;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Domain.Tests
{
    /// <summary>
    /// The core as the UI runs it: a main window on its own GUI thread, GUIMode, a registered view
    /// that records notifications; MariaDB from .ci/mariadb.sh on 127.0.0.1.
    /// </summary>
    public class CoreHost : IDisposable
    {
        public static readonly string Root = FindRoot();
        public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("ZALVARA_DB_PORT") ?? "26661");
        public BalanceCore Core;
        public Recorder View = new Recorder();
        private MainWindow window;

        public class MainWindow : Form, IMainWindow
        {
            public void SetStatusString(string statusString) { }
            public void ResetState() { }
        }

        public class Recorder : IArtifactView
        {
            private readonly List<KeyValuePair<Artifact, ArtifactUpdateKind>> seen = new List<KeyValuePair<Artifact, ArtifactUpdateKind>>();
            public string Name { get { return "recorder"; } }
            public void Initialize() { }
            public void Shutdown() { }
            public void OnActiveArtifactChanged(Artifact newActive, Artifact oldActive, IArtifactView initiator) { }
            public void OnCurentCultureChanged(string newCulture, string oldCulture) { }

            public void OnArtifactUpdated(Artifact art, ArtifactUpdateKind kind)
            {
                lock (seen) { seen.Add(new KeyValuePair<Artifact, ArtifactUpdateKind>(art, kind)); Monitor.PulseAll(seen); }
            }

            /// <summary>Waits for (and consumes) a notification of this kind about this artifact.</summary>
            public bool WaitFor(Artifact art, ArtifactUpdateKind kind)
            {
                DateTime end = DateTime.Now.AddSeconds(30);
                lock (seen)
                    while (true)
                    {
                        int i = seen.FindIndex(p => p.Key == art && p.Value == kind);
                        if (i >= 0) { seen.RemoveAt(i); return true; }
                        if (DateTime.Now > end || !Monitor.Wait(seen, end - DateTime.Now)) return false;
                    }
            }
        }

        public CoreHost()
        {
            Process.Start(new ProcessStartInfo("bash", Path.Combine(Root, ".ci", "mariadb.sh")) { UseShellExecute = false }).WaitForExit();
            Gateway.ConfigureConnectionString("127.0.0.1", Port);
            var ready = new ManualResetEvent(false);
            var gui = new Thread(() =>
            {
                window = new MainWindow();
                window.CreateControl();
                IntPtr h = window.Handle;
                Core = new BalanceCore();
                Core.InitInstance(window, CoreExecutionMode.GUIMode);
                Core.RegisterView(View);
                Core.Start();
                ready.Set();
                Application.Run();
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
            ready.WaitOne();
        }

        private readonly List<KeyValuePair<string, int>> inserted = new List<KeyValuePair<string, int>>();

        /// <summary>Inserts a row through the program's gateway and returns its new ID.</summary>
        public int Insert(string table, string columns, params object[] values)
        {
            var ps = new List<SQLParam>();
            for (int i = 0; i < values.Length; i++)
                ps.Add(new SQLParam("p" + i, values[i]));
            string names = string.Join(",", ps.ConvertAll(p => "?" + p.Name));
            using (new Connection())
            {
                CommonGateway.ExecuteQuery("INSERT INTO " + table + " (" + columns + ") VALUES (" + names + ")", ps).Dispose();
                int id = CommonGateway.GetLastInsertedID(table);
                inserted.Add(new KeyValuePair<string, int>(table, id));
                return id;
            }
        }

        /// <summary>Deletes the rows Insert made (table Xs, key XID) and the images of their files.</summary>
        public void DeleteInserted()
        {
            using (new Connection())
                foreach (var row in inserted)
                {
                    var id = new List<SQLParam> { new SQLParam("id", row.Value) };
                    string key = row.Key.Substring(0, row.Key.Length - 1) + "ID";
                    if (row.Key == "Files")
                        CommonGateway.ExecuteQuery("DELETE FROM Images WHERE FileID = ?id", id).Dispose();
                    CommonGateway.ExecuteQuery("DELETE FROM " + row.Key + " WHERE " + key + " = ?id", id).Dispose();
                }
            inserted.Clear();
        }

        public object Scalar(string sql, int id)
        {
            using (new Connection())
            using (var r = CommonGateway.ExecuteQuery(sql, new List<SQLParam> { new SQLParam("id", id) }))
                return r.Read() ? r.GetValue(0) : null;
        }

        public void Dispose()
        {
            window.Invoke(new Action(() => { Core.Dispose(); Application.ExitThread(); }));
        }

        private static string FindRoot()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "ZalvaRa.slnx")))
                d = Path.GetDirectoryName(d);
            return d;
        }
    }
}

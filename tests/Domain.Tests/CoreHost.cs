/*
 * Starts one core shared by the domain tests. The constructor brings up the database through the
 * inherited StartDatabase. It then starts a background STA thread that builds a hidden main
 * window, creates and starts BalanceCore in GUI mode with a Recorder registered as its view, and
 * pumps messages until Dispose tells that thread to quit. Tests read notifications through
 * Recorder.WaitFor, which blocks on the same list lock that OnArtifactUpdated pulses. The assembly
 * attribute turns off test parallelism, so tests that share this host and the database run one at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;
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
    public class CoreHost : TestRows, IDisposable
    {
        /// <summary>
        /// Assigned on the GUI thread during startup and usable once the constructor returns.
        /// </summary>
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
                // Pulsing under the lock wakes any WaitFor blocked in Monitor.Wait, so it rescans
                // the list at once instead of sleeping out its timeout.
                lock (seen) { seen.Add(new KeyValuePair<Artifact, ArtifactUpdateKind>(art, kind)); Monitor.PulseAll(seen); }
            }

            /// <summary>Waits for (and consumes) a notification of this kind about this artifact.</summary>
            public bool WaitFor(Artifact art, ArtifactUpdateKind kind)
            {
                // The deadline is fixed once, so wake-ups for other notifications don't stretch
                // the total wait past 30 seconds.
                DateTime end = DateTime.Now.AddSeconds(30);
                lock (seen)
                    while (true)
                    {
                        // Only the earliest matching entry is removed, so two identical
                        // notifications satisfy two separate waits, and unmatched ones stay for
                        // later waits.
                        int i = seen.FindIndex(p => p.Key == art && p.Value == kind);
                        if (i >= 0) { seen.RemoveAt(i); return true; }
                        // Monitor.Wait releases the lock while it sleeps and returns false on
                        // timeout; either that or a passed deadline ends the wait with false.
                        if (DateTime.Now > end || !Monitor.Wait(seen, end - DateTime.Now)) return false;
                    }
            }
        }

        public CoreHost()
        {
            StartDatabase();
            // ready is set whether startup succeeds or throws, so a failure never costs the full
            // minute; error carries the exception back to this thread.
            var ready = new ManualResetEvent(false);
            Exception error = null;
            var gui = new Thread(() =>
            {
                try
                {
                    window = new MainWindow();
                    window.CreateControl();
                    // Reading Handle forces the native window handle to exist on the GUI thread,
                    // which the later window.Invoke from another thread depends on.
                    IntPtr h = window.Handle;
                    Core = new BalanceCore();
                    Core.InitInstance(window, CoreExecutionMode.GUIMode);
                    Core.RegisterView(View);
                    Core.Start();
                }
                catch (Exception e) { error = e; }
                ready.Set();
                // Application.Run with no form pumps this thread's messages until
                // Application.ExitThread, and it runs only after a clean start.
                if (error == null) Application.Run();
            });
            // Windows Forms needs an STA thread; IsBackground lets the test process exit even if
            // Dispose is never reached.
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
            Assert.True(ready.WaitOne(60000), "the core was not started");
            // The startup failure is rethrown on the test thread with the original as its inner
            // exception.
            if (error != null) throw new Exception(error.Message, error);
        }

        public void Dispose()
        {
            // Both steps run on the GUI thread through the window, and ExitThread ends the
            // Application.Run loop the constructor started.
            window.Invoke(new Action(() => { Core.Dispose(); Application.ExitThread(); }));
        }

    }
}

/*
 * Coordinates the artifact cache, the command queue and the subscribed views, and relays change
 * notifications to those views on the GUI thread. The constructor hooks the gateway's
 * connect-error and database log callbacks and publishes the object through the static Instance.
 * InitInstance must then run on the GUI thread to record that thread and create the cache, the
 * queue and the command table. After views are registered, Start initializes them. Commands are
 * looked up by name and are either only queued (PushCommand) or queued and waited on
 * (ExecuteCommand). Dispose shuts the views down, stops the queue and clears Instance and the
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.Interfaces;
using System.Threading;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.CoreObjects.Commands;
using ZalvaRa.DomainLogic.Search;
using ZalvaRa.Options;
using System.Security;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DatabaseLayer;

namespace ZalvaRa.DomainLogic.CoreObjects
{
    public class BalanceCore : IDisposable
    {
#region delegates and events
        public delegate bool ConnectError();
        /// <summary>
        /// Multicast handler list; the add and remove accessors are Synchronized, so concurrent
        /// subscriptions do not lose handlers.
        /// </summary>
        private ConnectError connectErrorHandler;
        public event ConnectError OnConnectError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { connectErrorHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.connectErrorHandler -= value; }
        }

        /// <summary>
        /// Runs when the gateway reports a connection failure: pending commands are cancelled
        /// first, then the handlers decide; with several handlers the call returns only the last
        /// one's result, and with none the answer is false.
        /// </summary>
        private bool ConnectionError()
        {
            commandQueue.CancelQueue();
            if (connectErrorHandler != null)
                return connectErrorHandler();
            return false;
        }

        public delegate void ConnectionError_Deleg();
        
        #endregion

        //View Subscribers
        List<IArtifactView> ArtifactViewList = new List<IArtifactView>();

        //Artifact cache
        private Cache _artifactCache;

        //Active Artifact
        private Artifact _activeArtifact;

        //Active language
        private string _activeLanguage = CommonOptions.CurrentLanguage;

        /// <summary>
        /// While true, every Notify method returns without reaching the views.
        /// </summary>
        private bool SupressNotifications = false;

        //Constructor
        public BalanceCore()
        {
            // Подписываемся на коллбэки
            Gateway.OnConnectError += new Gateway.ConnectError(this.ConnectionError);
            DatabaseLogger.OnLogInfo += new DatabaseLogger.LogInfo(Logger.Info);
            // IsRunning is static, so constructing a new core turns it off for every instance
            // until Start is called.
            IsRunning = false;
            Instance = this;
        }

        /// <summary>
        /// Commands reach the core through this property without holding a reference; Dispose sets
        /// it back to null.
        /// </summary>
        internal static BalanceCore Instance { get; set; } // Каждый следующий создаваемый объект будет помещен сюда

        /// <summary>
        /// Thread that called InitInstance; DispatchToGUIThread compares the current thread against
        /// it to decide whether a notification must be marshalled.
        /// </summary>
        private Thread GUIThread;

        public static bool IsRunning { get; set; }

        
        public void InitInstance(IMainWindow mainWnd, CoreExecutionMode mode)
        {
            MainWindow = mainWnd;
            // Captures the calling thread as the one views are notified on, which is why
            // InitInstance belongs on the GUI thread.
            GUIThread = Thread.CurrentThread;
            ArtifactCache = new Cache();
            // MULTITHREADED selects CommandQueueMT; any other mode gets CommandQueueST, which runs
            // each command directly on the calling thread.
            if (mode == CoreExecutionMode.MULTITHREADED)
            {
                this.commandQueue = new CommandQueueMT();
            }
            else
            {
                this.commandQueue = new CommandQueueST();
            }

            InitCommands();
        }

        private void InitCommands()
        {
            // The table is created here, so RegisterCommand and every name-based push or execute
            // need InitInstance to have run first.
            RegisteredCommands = new Dictionary<string, Command>();
            RegisteredCommands.Add(DummyCommand.name, new DummyCommand());
            RegisteredCommands.Add(DummyUpdateCommand.name, new DummyUpdateCommand());
            RegisteredCommands.Add(GetConnectedCommand.name, new GetConnectedCommand());
            RegisteredCommands.Add(SearchCommand.name, new SearchCommand());
            RegisteredCommands.Add(LoadFileCommand.name, new LoadFileCommand());
            RegisteredCommands.Add(SaveFileCommand.name, new SaveFileCommand());
            RegisteredCommands.Add(SaveArtifactCommand.name, new SaveArtifactCommand());
            RegisteredCommands.Add(CreateStubCommand.name, new CreateStubCommand());
            RegisteredCommands.Add(GenerateUpdateCommand.name, new GenerateUpdateCommand());
            RegisteredCommands.Add(CreateArtifactCommand.name, new CreateArtifactCommand());
            RegisteredCommands.Add(DeleteArtifactCommand.name, new DeleteArtifactCommand());
            RegisteredCommands.Add(CreateFileCommand.name, new CreateFileCommand());
            RegisteredCommands.Add(TestConnectionCommand.name, new TestConnectionCommand());

        }

        public void Start()
        {
            // Views registered before Start are initialized here; RegisterView initializes views
            // added later by itself.
            IsRunning = true;
            foreach(var v in ArtifactViewList)
                v.Initialize();
        }

        #region IDisposable Members

        public void Dispose()
        {
            foreach (IArtifactView view in ArtifactViewList)
            {
                view.Shutdown();
            }
            // IsRunning is cleared before the queue is disposed, so notifications raised while it
            // stops are dropped by the IsRunning check instead of reaching views that were just
            // shut down.
            IsRunning = false; 
            this.commandQueue.Dispose();
            BalanceCore.Instance = null;
            
            // Cache shutdown invalidates the loaded search collections and releases every cached
            // artifact before the reference is dropped.
            if (ArtifactCache != null)
            {
                ArtifactCache.Shutdown();
                ArtifactCache = null;
            }
        }

        #endregion

        #region Command Queue

        private ICommandQueue commandQueue
        {
            get;
            set;
        }

        private Dictionary<string, Command> RegisteredCommands
        {
            get;
            set;
        }

        public void RegisterCommand(Command cmd)
        {
            // Names are the dictionary keys, so a second command with an existing name is rejected
            // with ArgumentException instead of replacing the first.
            if (RegisteredCommands.ContainsKey(cmd.Name))
            {
                throw new ArgumentException("Duplicating command \"" + cmd.Name + "\"");
            }

            RegisteredCommands.Add(cmd.Name, cmd);
        }

        public void PushCommand(Command cmd, CommandArgs Args)
        {
            // Queues without waiting; with CommandQueueST the command still runs at once on this
            // thread.
            commandQueue.EnqueueItem(new ExecutionItem()
                {
                    Cmd = cmd,
                    Args = Args
                });
        }

        public void PushCommand(string commandName, CommandArgs Args)
        {
            Command cmd = null;
            if (!RegisteredCommands.TryGetValue(commandName, out cmd))
            {
                throw new ArgumentException("Command with name \"" + commandName + "\" was not found");
            }

            commandQueue.EnqueueItem(new ExecutionItem()
                {
                    Cmd = cmd,
                    Args = Args
                });

        }

        public void PushCommand(string commandName, string args)
        {
            Command cmd = null;
            if (!RegisteredCommands.TryGetValue(commandName, out cmd))
            {
                throw new ArgumentException("Command with name \"" + commandName + "\" was not found");
            }

            CommandArgs commandArgs = null;
            // The command parses its own text arguments; CreateArtifactCommand and
            // CreateFileCommand always return false, so this overload throws for them.
            if (!cmd.ParseCommandArgs(args, out commandArgs))
            {
                throw new ArgumentException("Failed to parse command args for command \"" + cmd.Name + "\"");
            }

            commandQueue.EnqueueItem(new ExecutionItem()
                {
                    Cmd = cmd,
                    Args = commandArgs
                });
        }

        public void CancelExecutionQueue()
        {
            // ConnectionError also cancels the queue before the connect-error handlers run.
            commandQueue.CancelQueue();
        }

        public void WaitQueueToComplete()
        {
            // Enqueues a no-op DummyCommand and waits for it with timeout -1, returning once the
            // queue has processed that item.
            ExecuteCommand(DummyCommand.name, new CommandArgs(), -1);
        }

        public bool ExecuteCommand(Command cmd, CommandArgs Args, int timeout)
        {
            // Returns the queue's wait result; CommandQueueST ignores the timeout and always
            // returns true.
            return commandQueue.EnqueueItemAndWait(new ExecutionItem()
                {
                    Cmd = cmd,
                    Args = Args
                }, timeout);
        }

        public bool ExecuteCommand(string commandName, CommandArgs Args, int timeout)
        {
            Command cmd = null;
            if (!RegisteredCommands.TryGetValue(commandName, out cmd))
            {
                throw new ArgumentException("Command with name \"" + commandName + "\" was not found");
            }

            return commandQueue.EnqueueItemAndWait(new ExecutionItem()
                {
                    Cmd = cmd,
                    Args = Args
                }, timeout);
        }

        public bool ExecuteCommand(string commandName, string args, int timeout)
        {
            Command cmd = null;
            if (!RegisteredCommands.TryGetValue(commandName, out cmd))
            {
                throw new ArgumentException("Command with name \"" + commandName + "\" was not found");
            }

            CommandArgs commandArgs = null;
            if (!cmd.ParseCommandArgs(args, out commandArgs))
            {
                throw new ArgumentException("Failed to parse command args for command \"" + cmd.Name + "\"" );
            }

            return commandQueue.EnqueueItemAndWait(new ExecutionItem()
                {
                    Cmd = cmd,
                    Args = commandArgs
                }, timeout);
        }


        /// <summary>
        /// Logs the exception, then shows a message box on whichever thread called this method.
        /// </summary>
        internal void OnCommandThreadException(Exception ex)
        {
            Logger.Error(ex, "Command Thread exception");
            System.Windows.Forms.MessageBox.Show("Command Thread unhandled exception, see logs");
        }

        #endregion

        internal Cache ArtifactCache
        {
            get
            {
                return _artifactCache;
            }

            private set
            {
                _artifactCache = value;
            }
        }

     
        public IMainWindow MainWindow { get; set; }

        public Artifact ActiveArtifact
        {
            get { return _activeArtifact; }
        }

        public void ActiveArtifact_Set(Artifact art, IArtifactView initiator)
        {
            Artifact oldActive = _activeArtifact;
            this._activeArtifact = art;
            // The field is set before notifying, so views reading ActiveArtifact during the
            // callback see the new value; the notification itself is dropped when the core is not
            // running.
            NotifyArtifactChanged(this._activeArtifact, oldActive, initiator);
        }



        private bool DispatchToGUIThread(Delegate method, object[] param)
        {
            // Marshals only when the caller is off the GUI thread and a main window exists;
            // BeginInvoke queues the call asynchronously, so the caller continues before views are
            // notified. MainWindow must be a Control for the cast, and false means the caller
            // should notify directly.
            if (!Thread.CurrentThread.Equals(this.GUIThread))
            {
                if (this.MainWindow != null)
                {
                    ((Control)MainWindow).BeginInvoke(method, param);
                    return true;
                }
            }
            return false;
        }


        public delegate void NotifyCurentCultureChanged_Delegate(string  newCulture, string oldCulture);
        internal void NotifyCurentCultureChanged(string newCulture, string oldCulture)
        {
            if (!IsRunning || SupressNotifications)
                return;

            // On a worker thread the method re-enters itself on the GUI thread with the same
            // arguments and returns; that second call passes DispatchToGUIThread and reaches the
            // views.
            if (DispatchToGUIThread(new NotifyCurentCultureChanged_Delegate(NotifyCurentCultureChanged), new object[] {newCulture, oldCulture }))
                return;

            foreach (IArtifactView view in ArtifactViewList)
            {
                view.OnCurentCultureChanged(newCulture, oldCulture);
            }
        }


        public delegate void NotifyArtifactChanged_Delegate(Artifact newActive, Artifact oldActive, IArtifactView initiator);
        internal void NotifyArtifactChanged(Artifact newActive, Artifact oldActive, IArtifactView initiator)
        {
            if (!IsRunning || SupressNotifications)
                return;

            // Off the GUI thread with no MainWindow, DispatchToGUIThread returns false and the
            // views are notified on the calling thread.
            if (DispatchToGUIThread(new NotifyArtifactChanged_Delegate(NotifyArtifactChanged), new object[] { newActive, oldActive, initiator }))
                return;

            foreach (IArtifactView view in ArtifactViewList)
            {
                view.OnActiveArtifactChanged(newActive, oldActive, initiator);
            }
        }

        private delegate void NotifyArtifactUpdated_Delegate(Artifact art, ArtifactUpdateKind kind);
        internal void NotifyArtifactUpdated(Artifact art, ArtifactUpdateKind kind)
        {
            if (!IsRunning || SupressNotifications)
                return;

            if (DispatchToGUIThread(new NotifyArtifactUpdated_Delegate(NotifyArtifactUpdated), new object[] { art, kind }))
                return;

            // Unlike the other two notifications, this one is delivered only on the GUI thread, so
            // an off-thread call with no MainWindow is dropped.
            if (Thread.CurrentThread.Equals(this.GUIThread))
            {
                foreach (IArtifactView view in ArtifactViewList)
                {
                    view.OnArtifactUpdated(art, kind);
                }
            }
        }

        public void RegisterView(IArtifactView v)
        {
            // A view may be registered once; a second registration throws ArgumentException.
            if (ArtifactViewList.Contains(v))
                throw new ArgumentException("Double subscription to Core event");

            ArtifactViewList.Add(v);
            if(IsRunning)
                v.Initialize();
        }

        public void UnregisterView(IArtifactView v)
        {
            // Remove does nothing for a view that was never registered, but Shutdown is still
            // called on it while the core is running.
            ArtifactViewList.Remove(v);
            if(IsRunning)
                v.Shutdown();
        }

        public string ActiveLanguage
        {
            get
            {
                return _activeLanguage;
            }
            set
            {
                string oldCulture = this._activeLanguage;

                // The shared option and the field are written before notifying, so the new
                // language is kept even when the notification is dropped because the core is not
                // running.
                CommonOptions.CurrentLanguage = value;
                this._activeLanguage = value;

                NotifyCurentCultureChanged(this._activeLanguage, oldCulture);
            }
        }

        public void PingConnection()
        {
            // Runs TestConnectionCommand and waits with no time limit.
            ExecuteCommand(TestConnectionCommand.name, new CommandArgs(), -1);
        }


        public void UpdateCache()
        {
            // Needs the cache created by InitInstance; Dispose sets it to null.
            ArtifactCache.UpdateCachedArtifacts();
        }
    }
}

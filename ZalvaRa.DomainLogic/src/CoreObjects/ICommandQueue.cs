/*
 * Runs commands one at a time, in queue order, on a dedicated background thread. Callers add items
 * under a lock on the list and signal WakeUp. The thread drains the list and sets
 * ExecutionCompleeted once it is empty, which EnqueueItemAndWait blocks on. CancelQueue and
 * ShutdownThread set flags that stop normal execution. CancelCommands then cancels each remaining
 * item, or still executes it when it is high priority or its Cancel returns false. A shutdown that
 * does not finish in time aborts the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;


namespace ZalvaRa.DomainLogic.CoreObjects
{
    class ExecutionItem
    {
        public Command Cmd;
        public CommandArgs Args;
    }

    class CommandQueueMT : ICommandQueue, IDisposable
    {
        public CommandQueueMT()
        {
            ZalvaRa.DomainLogic.Logging.Logger.Info("[Startup]Initializing multi-threaded command queue");
            CreateCommandThread();
        }


        #region private members

        private AutoResetEvent       WakeUp;
        private AutoResetEvent       Shutdown;
        /// <summary>
        /// Manual-reset and created signaled, so it stays set while the queue is idle and a first
        /// wait returns at once; each enqueue or cancel request resets it.
        /// </summary>
        private EventWaitHandle      ExecutionCompleeted;
        private bool                    CancelationRequested;
        private bool                    ShutdownRequested;
        private Thread                  commandThread;
        private List<ExecutionItem>  queue = new List<ExecutionItem>();

        #endregion

        private void CreateCommandThread()
        {
            CancelationRequested = false;
            ShutdownRequested = false;

            WakeUp = new AutoResetEvent(false);
            Shutdown = new AutoResetEvent(false);
            ExecutionCompleeted = new EventWaitHandle(true, EventResetMode.ManualReset);

            this.CommandThread = new Thread(new ThreadStart(this.CommandThreadFunc));
            this.CommandThread.Name = "Command thread";
            this.CommandThread.Priority = ThreadPriority.Normal;
            this.CommandThread.Start();
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            if (CommandThread.IsAlive)
            {
                ShutdownThread(6000);
            }
        }

        #endregion

        #region queue thread related functions

        private void InitCommandThread()
        {
        }

        private void CommandThreadFunc()
        {
            InitCommandThread();
            try
            {
                while (true)
                {
                    // WakeUp is auto-reset, so several Set calls before the thread wakes collapse
                    // into one wake-up; the inner loop then drains everything queued meanwhile.
                    WakeUp.WaitOne();

                    while (ExecuteNextCommand()) ;

                    // This handles items left behind when a flag stopped the inner loop. After a
                    // cancel the thread goes back to waiting; after a shutdown it leaves the loop
                    // and signals Shutdown.
                    if (ShutdownRequested || CancelationRequested)
                    {
                        CancelCommands();
                        if (ShutdownRequested) break;
                    }

                    lock (queue)
                    {
                        if (queue.Count == 0)
                            ExecutionCompleeted.Set();
                    }
                }
            }
            catch (Exception e)
            {
                if (e is ThreadAbortException)
                {
                    ZalvaRa.DomainLogic.Logging.Logger.Error("Executing command thread abortion");
                    throw;
                }
                // Any other exception also ends the loop. It is handed to BalanceCore when one
                // exists, after which Shutdown is still signaled, and is rethrown otherwise.
                ZalvaRa.DomainLogic.Logging.Logger.Info(e);
                if (BalanceCore.Instance != null)
                {
                    BalanceCore.Instance.OnCommandThreadException(e);
                }
                else
                {
                    throw;
                }
            }

            Shutdown.Set();
        }

        private bool ExecuteNextCommand()
        {
            ExecutionItem item = null;
            lock (queue)
            {
                if (queue.Count == 0)
                    return false;
                // The item is only peeked, not removed, so it still counts as queued while it
                // runs, and the lock is not held during execution.
                item = queue[0];
            }

            if (ShutdownRequested || CancelationRequested)
                return false;

            item.Cmd.Execute(item.Args);

            lock (queue)
            {
                queue.Remove(item);
            }

            return true;
        }

        private void CancelCommands()
        {
            ExecutionItem item;
            lock (queue)
            {
                while (queue.Count != 0)
                {
                    item = queue[0];
                    // High-priority items are executed without calling Cancel, and other items run
                    // when Cancel returns false. This all happens under the queue lock, so
                    // enqueuing threads block until cancellation finishes.
                    if (item.Args.HighPriority || !item.Cmd.Cancel(item.Args))
                    {
                        item.Cmd.Execute(item.Args);
                    }

                    queue.Remove(item);
                }
            }

            CancelationRequested = false;
        }

        #endregion

        #region ICommandQueue Members --cross-thread interface implementation

        public void CancelQueue()
        {
            CancelationRequested = true;
            ExecutionCompleeted.Reset();
            WakeUp.Set();
        }

        public bool ShutdownThread(int waitTime)
        {
            ShutdownRequested = true;
            ExecutionCompleeted.Reset();
            WakeUp.Set();

            if (!Shutdown.WaitOne(waitTime, false))
            {
                // Returns false after aborting; the abort arrives as a ThreadAbortException, which
                // the commands and the loop rethrow.
                CommandThread.Abort();
                return false;
            }
            return true;
        }

        public void EnqueueItem(ExecutionItem item)
        {
            item.Args.HighPriority = false;
            lock (queue)
            {
                queue.Add(item);
            }
            ExecutionCompleeted.Reset();
            WakeUp.Set();
        }

        public bool EnqueueItemAndWait(ExecutionItem item, int timeout)
        {
            // Waits, with no timeout, until the queue has drained, so the priority item runs after
            // earlier work. The timeout below covers only the wait after this item is queued.
            ExecutionCompleeted.WaitOne();

            item.Args.HighPriority = true;
            lock (queue)
            {
                queue.Add(item);
            }
            ExecutionCompleeted.Reset();
            WakeUp.Set();

            // True means the queue emptied within timeout milliseconds. The item runs even during
            // a cancellation because it is high priority.
            return ExecutionCompleeted.WaitOne(timeout, false);
        }
        #endregion
    
        public System.Threading.Thread CommandThread
        {
            get { return commandThread; }
            private set { commandThread = value; }
        }
    }
}

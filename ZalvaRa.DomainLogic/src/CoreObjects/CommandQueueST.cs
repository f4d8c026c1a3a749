/*
 * Runs each command immediately on the calling thread, so EnqueueItem and EnqueueItemAndWait
 * behave alike, and exceptions from Execute reach the caller. Nothing is ever pending, which is
 * why cancelling and disposing do nothing and the wait always reports success.
 */
using System;
using ZalvaRa.DomainLogic.Logging;

namespace ZalvaRa.DomainLogic.CoreObjects
{
    internal class CommandQueueST : ICommandQueue, IDisposable
    {
        public CommandQueueST()
        {
            Logger.Info("[Startup]Initializing single-threaded command queue");
            InitQueue();
        }

        private void InitQueue()
        {
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
        }

        #endregion

        public void EnqueueItem(ExecutionItem item)
        {
            ExecuteCommand(item);
        }

        public bool EnqueueItemAndWait(ExecutionItem item, int timeout)
        {
            ExecuteCommand(item);
            // The timeout is ignored because the command has already finished.
            return true;
        }

        private void ExecuteCommand(ExecutionItem item)
        {
            item.Cmd.Execute(item.Args);
        }

        public void CancelQueue()
        {
        }
    }
}

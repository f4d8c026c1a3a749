using System;

namespace ZalvaRa.DomainLogic.CoreObjects
{
    /// <summary>
    /// A unit of work run by the command queue. Cancel returning false means "run it anyway".
    /// </summary>
    public interface Command
    {
        string Name { get; }
        void Execute(CommandArgs param);
        bool Cancel(CommandArgs param);
        bool ParseCommandArgs(string argString, out CommandArgs Args);
    }

    internal interface ICommandQueue : IDisposable
    {
        void EnqueueItem(ExecutionItem item);
        bool EnqueueItemAndWait(ExecutionItem item, int timeout);
        void CancelQueue();
    }
}

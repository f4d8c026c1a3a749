namespace ZalvaRa.DomainLogic.History
{
    /// <summary>
    /// A saved state. Restore puts it back and returns the memento of the state it replaced.
    /// </summary>
    public interface IMemento
    {
        HistoryOriginator Owner { get; }
        IMemento Restore();
    }

    /// <summary>
    /// An object whose state the history records.
    /// </summary>
    public interface HistoryOriginator
    {
        IMemento SaveState();
        IMemento RestoreState(IMemento memento);
    }
}

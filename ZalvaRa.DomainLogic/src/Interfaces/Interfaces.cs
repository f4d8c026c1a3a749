using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;

namespace ZalvaRa.DomainLogic.Interfaces
{
    /// <summary>
    /// A view registered with BalanceCore. Notifications arrive on the GUI thread.
    /// </summary>
    public interface IArtifactView
    {
        string Name { get; }
        void Initialize();
        void Shutdown();
        void OnArtifactUpdated(Artifact art, ArtifactUpdateKind kind);
        void OnActiveArtifactChanged(Artifact newActive, Artifact oldActive, IArtifactView initiator);
        void OnCurentCultureChanged(string newCulture, string oldCulture);
    }

    /// <summary>
    /// The main window; BalanceCore casts it to a Control to marshal notifications to the GUI
    /// thread.
    /// </summary>
    public interface IMainWindow
    {
        void SetStatusString(string statusString);
        void ResetState();
    }

    /// <summary>
    /// The GUI loads from several threads, so it runs on the multi-threaded queue; any other mode
    /// (Update) runs every command on the caller's thread.
    /// </summary>
    public enum CoreExecutionMode
    {
        MULTITHREADED,
        GUIMode = MULTITHREADED,
        Update
    }

    /// <summary>
    /// The commands raise CONNECTIONS (children, search results or a new/deleted child loaded),
    /// FILE (document file loaded or saved), SAVED/SAVE_FAILED, UPDATE_FAILED and UPDATE_CANCELED.
    /// The other names are what the views wait for after the load they start.
    /// </summary>
    public enum ArtifactUpdateKind
    {
        CONNECTIONS,
        FILE,
        SAVED,
        SAVE_FAILED,
        UPDATE_FAILED,
        UPDATE_CANCELED,

        Modified = CONNECTIONS,
        Loaded = CONNECTIONS,
        ResultReady = CONNECTIONS,
        DocumentsLoaded = CONNECTIONS,
        ArtifactAdded = CONNECTIONS,
        SyncDone = CONNECTIONS,
        Completed = CONNECTIONS,
        Create = CONNECTIONS,
        SubscrbersRecieved = CONNECTIONS,
        Loading = SAVED,
        ArtifactLoaded = FILE,
        ContentChanged = FILE,
        LoadingError = UPDATE_FAILED,
        ArtifactLoadingFailed = UPDATE_FAILED
    }
}

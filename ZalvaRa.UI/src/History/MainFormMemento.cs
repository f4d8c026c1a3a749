/*
 * Stores the main window's active tab, tab scroll position and active artifact as one history
 * step. Restoring hands this memento back to the main window, which returns another memento.
 */
using DevExpress.XtraTabbedMdi;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.History;

namespace ZalvaRa.UI.History
{
    internal class MainFormMemento : IMemento
    {
        public XtraMdiTabPage ActiveTab;
        public int TabScrollPosition;
        public Artifact ActiveArtifact;

        public HistoryOriginator Owner
        {
            // The main window is cast on every access, so this throws if that window is not a
            // HistoryOriginator.
            get { return (HistoryOriginator)Program.GetBalanceCore().MainWindow; }
        }


        #region IMemento Members

        public IMemento Restore()
        {
            return Owner.RestoreState(this);
        }

        #endregion
    }
}

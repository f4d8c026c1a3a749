/*
 * A command whose only effect is to raise BalanceCore's artifact-changed notification with all
 * three arguments null. Cancel always returns true, and any argument string parses to null
 * arguments.
 */
using ZalvaRa.DatabaseLayer.Encryption;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Logging;

namespace ZalvaRa.DomainLogic.CoreObjects
{
    class DummyUpdateCommand : Command
    {
        #region Command Members

        public static string name = "DummyUpdateCommand";

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Execute(CommandArgs param)
        {
            // Because every argument is null, listeners receive a change notice with no artifact
            // attached.
            BalanceCore.Instance.NotifyArtifactChanged(null, null, null);
        }

        public bool Cancel(CommandArgs param)
        {
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            Args = null;
            return true;
        }

        #endregion
    }
}

/*
 * Loads the children of an owner artifact into an ArtifactCollection. The collection's
 * FindByOwnerDelegate is called with the owner's ID, and each row becomes an artifact of the
 * collection's ContainerArtifactType. Each child's connections are then initialized and the list
 * is assigned to the collection. The owner is notified with CONNECTIONS on success, or the
 * collection is invalidated and UPDATE_FAILED is sent on error. ArtifactCollection's LoadArtifacts
 * and LoadArtifactsSync build the arguments and queue or run this command.
 */
namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    using System;
    using System.Collections.Generic;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.DomainModel;
    using ZalvaRa.DomainLogic.Interfaces;
    using System.Threading;
    using ZalvaRa.DomainLogic.Logging;
    using System.IO;
    using System.Data;
    
    internal class GetConnectedCommand : ZalvaRa.DomainLogic.CoreObjects.Command
    {
        public static readonly string name = "GetConnected";

        public string Name
        {
            get { return name; }
        }

        public void Execute(CommandArgs param)
        {
            GetConnectedArgs args = (GetConnectedArgs)param;
            try
            {
                List<Artifact> artifacts = new List<Artifact>();
                // The Connection is opened before the reader and disposed after it, so the query
                // runs inside it; column 0 of each row is taken as the child's ID.
                using (Connection con = new Connection())
                using (IDataReader reader = args.collection.FindByOwnerDelegate(args.art.ID))
                {
                    while (reader.Read())
                    {
                        artifacts.Add(ArtifactCreator.Create(args.collection.ContainerArtifactType, reader.GetInt32(0), reader));
                    }
                }
                // Connections are initialized only after the reader is closed, and the list is
                // assigned only if every child succeeds; a throw here leaves the collection
                // unassigned for the catch to invalidate.
                foreach (Artifact child in artifacts)
                {
                    child.InitConnections();
                }
                args.collection.Artifacts = artifacts;

                BalanceCore.Instance.NotifyArtifactUpdated(args.art, ArtifactUpdateKind.CONNECTIONS);
            }
            catch (Exception ex)
            {
                // A thread abort is rethrown at once, so it is neither logged nor reported as a
                // failed update.
                if (ex is ThreadAbortException) throw;
                Logger.Error(ex, "Error while retrieving the children of artifact");
                // Invalidate clears both IsLoaded and Loading, so the next read of the
                // collection's Artifacts queues a fresh load.
                args.collection.Invalidate();
                BalanceCore.Instance.NotifyArtifactUpdated(args.art, ArtifactUpdateKind.UPDATE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            GetConnectedArgs args = (GetConnectedArgs)param;
            Logger.Info("Canceling GetChildren command");

            args.collection.Invalidate();
            BalanceCore.Instance.NotifyArtifactUpdated(args.art, ArtifactUpdateKind.UPDATE_CANCELED);
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// art is the owner whose ID selects the children and which receives the notification;
    /// collection receives the loaded list.
    /// </summary>
    internal class GetConnectedArgs : CommandArgs
    {
#pragma warning disable 0169
        public Artifact art;
        public ArtifactCollection collection;
#pragma warning restore 0169
    }
}

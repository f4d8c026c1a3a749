/*
 * Fills a subscriber's update-documents collection with DocumentArtifacts produced by database
 * routines in UpdatesGateway. Nothing is generated unless the subscriber has at least one active
 * subscription. IsTrial then picks either the full or fast generation routine, or a path that
 * looks up one new issue and generates its documents. Each returned row becomes an artifact, and
 * connections are initialized after the database connection closes. The list then replaces the
 * collection's artifacts, and the subscriber gets a CONNECTIONS notification. Errors and
 * cancellation invalidate the collection instead.
 */
using System;
using System.Collections.Generic;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Search;
using ZalvaRa.DomainLogic.Logging;

using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    class GenerateUpdateArgs : CommandArgs
    {
        public SubscriberArtifact               art;
        public UpdateDocumentsCollection        collection;
        /// <summary>
        /// True selects GenerateUpdateFull and the full cleanup, false selects GenerateUpdateFast
        /// and the fast cleanup. It is ignored on the issue-based path.
        /// </summary>
        public bool                             FullGeneration;
    }

    class GenerateUpdateCommand : Command
    {
        #region Command Members

        public static readonly string name = "GenerateUpdate";

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Execute(CommandArgs param)
        {
            GenerateUpdateArgs argsObj = (GenerateUpdateArgs)param;
            try
            {
                // Starts empty and is still assigned when no subscription is active, so the
                // collection then holds zero documents rather than its old ones.
                List<Artifact> newDocs = new List<Artifact>();

                using (ZalvaRa.DomainLogic.CoreObjects.Connection c = new ZalvaRa.DomainLogic.CoreObjects.Connection())
                {
                    // Every gateway call in this block relies on the Connection opened just above,
                    // so these calls must stay inside its using block.
                    if (UpdatesGateway.ActiveSubscriptionsCount(argsObj.art.ID) > 0)
                    {
                        // Only an IsTrial result of exactly 0 takes this branch; any other value
                        // goes to the issue-based path.
                        if (argsObj.art.IsTrial() == 0)
                        {
                            using (System.Data.IDataReader rdr = argsObj.FullGeneration ? UpdatesGateway.GenerateUpdateFull(argsObj.art.ID) : UpdatesGateway.GenerateUpdateFast(argsObj.art.ID))
                            {
                                while (rdr.Read())
                                {
                                    // The first column of each row is the document ID. The reader
                                    // itself is passed on so ArtifactCreator can read the current
                                    // row's other columns.
                                    newDocs.Add(ArtifactCreator.Create(typeof(DocumentArtifact), rdr.GetInt32(0), rdr));                                    
                                }
                            }
                            // Cleanup runs after the reader is disposed and matches the routine
                            // that produced the rows.
                            if (argsObj.FullGeneration) UpdatesGateway.GenerateUpdateCleanupFull();
                            else UpdatesGateway.GenerateUpdateCleanupFast();
                        }
                        else
                        {
                            int issueID = 0;
                            using (System.Data.IDataReader rdr = UpdatesGateway.GetSubscribersNewIssues(argsObj.art.ID))
                            {
                                // Only the first row is read. With no row, issueID stays 0 and no
                                // issue documents are generated.
                                if (rdr.Read())
                                    issueID = rdr.GetInt32(0);
                                rdr.Close();
                            }
                            // Full cleanup runs on this path whether or not an issue was found,
                            // and before any issue documents are generated.
                            UpdatesGateway.GenerateUpdateCleanupFull();
                            if (issueID != 0)
                            {
                                using (System.Data.IDataReader rdr = UpdatesGateway.GenerateIssueUpdate(issueID))
                                {
                                    while (rdr.Read())
                                    {
                                        newDocs.Add(ArtifactCreator.Create(typeof(DocumentArtifact), rdr.GetInt32(0), rdr));
                                    }
                                }
                                UpdatesGateway.GenerateUpdateCleanupFast();
                            }
                        }

                    }
                }

                // Connections are set up after the database connection is disposed but before the
                // list is published, so the collection never exposes artifacts without them.
                foreach (Artifact a in newDocs)
                    a.InitConnections();

                argsObj.collection.Artifacts = newDocs;
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.art, ArtifactUpdateKind.CONNECTIONS);
            }
            catch (Exception ex)
            {
                if (ex is System.Threading.ThreadAbortException) throw;
                Logger.Error(ex, "Error while generating update");
                // The collection is invalidated rather than given a partial list of documents.
                argsObj.collection.Invalidate();
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.art, ArtifactUpdateKind.UPDATE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            GenerateUpdateArgs argsObj = (GenerateUpdateArgs)param;
            Logger.Info("Canceling GenerateUpdate command");
            argsObj.collection.Invalidate();
            BalanceCore.Instance.NotifyArtifactUpdated(argsObj.art, ArtifactUpdateKind.UPDATE_CANCELED);
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}

/*
 * Fills a collection with search results, taking them from one of three sources chosen by which
 * argument is set. A QueryBuilder's SQL and parameters run through CommonGateway; otherwise the
 * gateway delegate is used; otherwise one artifact is looked up by finderID, trying the artifact
 * cache first. Rows become artifacts of artifactType and have their connections initialized. The
 * list is then assigned to args.collection, and args.art is notified as in the child load:
 * CONNECTIONS on success, and UPDATE_FAILED after invalidation on error. Cancel sends
 * UPDATE_CANCELED.
 */
namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    using System;
    using System.Data;

    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.DomainModel;
    using System.Collections.Generic;
    using ZalvaRa.DomainLogic.Logging;
    using ZalvaRa.DomainLogic.Interfaces;
    using System.Threading;
    using ZalvaRa.DomainLogic.Search;
    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    
    internal class SearchCommand : Command
    {
        public static readonly string name = "Search";
        public string Name
        {
            get { return name; }
        }

        public void Execute(CommandArgs param)
        {
            SearchArgs args = (SearchArgs)param;
            try
            {
                List<Artifact> artifacts = new List<Artifact>();
                using (Connection con = new Connection())
                {                    
                    IDataReader reader = null;
                    // ssbuilder takes priority over gateway, and gateway over finder; only one
                    // source is used per run.
                    if (args.ssbuilder != null)
                    {
                        reader = CommonGateway.ExecuteQuery(args.ssbuilder.BuildString(), args.ssbuilder.ParameterList);
                    }
                    else if (args.gateway != null)
                    {
                        reader = args.gateway();
                    }
                    else
                    {
                        Artifact cachedArt = null;
                        // The cache key is a BURI built from artifactType and finderID; when it
                        // comes back null or empty the cache is skipped and finder is called.
                        string cachedArtBUri = BUriParser.BuildBURI(args.artifactType, args.finderID);
                        if (!String.IsNullOrEmpty(cachedArtBUri))
                        {
                            BalanceCore.Instance.ArtifactCache.TryGetCached(cachedArtBUri, out cachedArt);
                        }                        
                        // A cache hit adds the cached instance itself and leaves reader null, so
                        // no query runs at all.
                        if (cachedArt == null)
                        {
                            reader = args.finder(args.finderID);
                        }
                        else
                        {
                            artifacts.Add(cachedArt);
                        }
                    }

                    if (reader != null)
                    {
                        // The reader is disposed inside the Connection block, before the
                        // connection closes; column 0 of each row is the new artifact's ID.
                        using (reader)
                            while (reader.Read())
                            {
                                artifacts.Add(ArtifactCreator.Create(args.artifactType, reader.GetInt32(0), reader));
                            }
                    }
                }
                foreach (Artifact child in artifacts)
                {
                    // A cached artifact gets InitConnections called again here, just like the
                    // freshly created ones.
                    child.InitConnections();
                }
                args.collection.Artifacts = artifacts;

                BalanceCore.Instance.NotifyArtifactUpdated(args.art, ArtifactUpdateKind.CONNECTIONS);
            }
            catch (Exception ex)
            {
                // A thread abort is rethrown so it skips logging, invalidation and the failure
                // notice.
                if (ex is ThreadAbortException) throw;
                Logger.Error(ex, "Error while executing search command");
                args.collection.Invalidate();
                BalanceCore.Instance.NotifyArtifactUpdated(args.art, ArtifactUpdateKind.UPDATE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            SearchArgs args = (SearchArgs)param;
            Logger.Info("Canceling Search command");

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
    /// Only one of ssbuilder, gateway or finder is needed. artifactType is used for every row
    /// source and for the cache key. finderID is read only on the finder path. art receives the
    /// notification.
    /// </summary>
    internal class SearchArgs : CommandArgs
    {
#pragma warning disable 0169
        public Artifact art;
        public ArtifactCollection collection;
        public QueryBuilder ssbuilder;
        public ZalvaRa.DomainLogic.DomainModel.Artifacts.SearchArtifact.GetAllDeleg gateway;
        public ZalvaRa.DomainLogic.DomainModel.Artifacts.SearchArtifact.FindByIDDeleg finder;
        public int finderID;
        public Type artifactType;
#pragma warning restore 0169
    }
}

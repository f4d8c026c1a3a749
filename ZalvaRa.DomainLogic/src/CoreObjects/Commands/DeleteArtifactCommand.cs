/*
 * Deletes one artifact's row from its table and then detaches the artifact from an in-memory
 * collection. The WHERE clause matches on the artifact's ID field when one is named, and otherwise
 * on every stored property value. The statement is built through QueryBuilder with bound
 * parameters and run on a short-lived Connection. After success the artifact leaves the
 * collection, is marked uninitialized and the owner gets a CONNECTIONS notification; on failure or
 * cancel the collection is invalidated instead.
 */
using System;
using System.Collections.Generic;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.Search;
using ZalvaRa.DomainLogic.Logging;

using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.Interfaces;

namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    class DeleteArtifactArgs : CommandArgs
    {
        public Artifact                 art;
        /// <summary>
        /// Optional. When null, nothing is removed and no notification is sent, whether the command
        /// succeeds, fails or is canceled.
        /// </summary>
        public ArtifactCollection       collection;
    }

    class DeleteArtifactCommand : Command
    {
        #region Command Members

        public static readonly string name = "DeleteArtifact";

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Execute(CommandArgs param)
        {
            DeleteArtifactArgs argsObj = (DeleteArtifactArgs)param;
            try
            {
                QueryBuilder qb = new QueryBuilder();
                // A null or empty IDField selects the property-matching branch below.
                if (!string.IsNullOrEmpty(argsObj.art.IDField))
                {
                    ExprDelete delete = new ExprDelete();
                    delete.table = new ExprTable(argsObj.art.TableName);
                    // The ID value is bound as parameter "idv" rather than written into the SQL
                    // text.
                    delete.parameters.Add(new ExprEqual(new ExprField(argsObj.art.IDField), new ExprParam("idv", argsObj.art.ID)));
                    qb.TopLevelExpression = delete;
                }
                else
                {
                    ExprDelete delete = new ExprDelete();
                    delete.table = new ExprTable(argsObj.art.TableName);
                    Expression exp = null;
                    // Each property adds an equality term joined by AND. Properties {a:1, b:2}
                    // give (a = p_a) AND (b = p_b), with p_a bound to 1 and p_b to 2, so every
                    // column must match for a row to be deleted.
                    foreach (KeyValuePair<string, object> kv in argsObj.art._properties)
                    {
                        if (exp == null)
                            exp = new ExprEqual(new ExprField(kv.Key), new ExprParam("p_" + kv.Key, kv.Value));
                        else
                            exp = new ExprAnd(exp, new ExprEqual(new ExprField(kv.Key), new ExprParam("p_" + kv.Key, kv.Value)));
                    }
                    delete.parameters.Add(exp);

                    qb.TopLevelExpression = delete;
                }

                using (ZalvaRa.DomainLogic.CoreObjects.Connection connection = new ZalvaRa.DomainLogic.CoreObjects.Connection())
                {
                    // The returned reader is disposed at once; only the statement's side effect is
                    // needed.
                    using (CommonGateway.ExecuteQuery(qb.BuildString(), qb.ParameterList)) { }
                }

                if (argsObj.collection != null)
                {
                    // The removal and the flag change happen under a lock on the list itself, so
                    // code locking the same list sees both together.
                    lock (argsObj.collection.Artifacts)
                    {
                        argsObj.collection.Artifacts.Remove(argsObj.art);
                        argsObj.art._Initialized = false; 
                    }
                    BalanceCore.Instance.NotifyArtifactUpdated(argsObj.collection.Owner, ArtifactUpdateKind.CONNECTIONS);
                }
            }
            catch (Exception ex)
            {
                if (ex is System.Threading.ThreadAbortException) throw;
                Logger.Error(ex, "Error while retrieving the children of artifact");
                if (argsObj.collection != null)
                {
                    // On failure the collection is invalidated before the owner is notified, so
                    // listeners see the changed state.
                    argsObj.collection.Invalidate();
                    BalanceCore.Instance.NotifyArtifactUpdated(argsObj.collection.Owner, ArtifactUpdateKind.UPDATE_FAILED);
                }
            }
        }

        /// <summary>
        /// Canceling never touches the database. Returning true tells the queue's cancellation path
        /// to drop the item without running Execute.
        /// </summary>
        public bool Cancel(CommandArgs param)
        {
            DeleteArtifactArgs argsObj = (DeleteArtifactArgs)param;
            Logger.Info("Canceling DeleteArtifact command");
            if (argsObj.collection != null)
            {
                argsObj.collection.Invalidate();
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.collection.Owner, ArtifactUpdateKind.UPDATE_CANCELED);
            }
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}

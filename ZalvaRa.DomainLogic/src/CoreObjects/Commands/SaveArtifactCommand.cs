/*
 * Writes an artifact's properties back to its table as one insert-or-update statement built with
 * QueryBuilder. It then clears PendingChanges, reloads the artifact's connections and reports
 * SAVED. Any error other than a thread abort is logged and reported as SAVE_FAILED, leaving
 * PendingChanges untouched.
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
    class SaveArtifactArgs : CommandArgs
    {
        public Artifact     art;
    }

    class SaveArtifactCommand : Command
    {
        #region Command Members

        public static readonly string name = "SaveArtifact";

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Execute(CommandArgs param)
        {
            SaveArtifactArgs argsObj = (SaveArtifactArgs)param;
            try
            {
                QueryBuilder qb = new QueryBuilder();
                ExprInsert insert = new ExprInsert();
                insert.table = new ExprTable(argsObj.art.TableName);

                // Parameters are numbered in property order, so properties a and b bind as var0
                // and var1, whatever the column names are.
                int var_counter = 0;
                foreach (KeyValuePair<string, object> kv in argsObj.art._properties)
                {
                    ExprField field = new ExprField(kv.Key);
                    insert.fields.Add(field);
                    string paramName = "var" + var_counter;
                    var_counter++;
                    insert.values.Add(new ExprParam(paramName, kv.Value));
                    // Each column also gets an on-duplicate assignment from the inserted value, so
                    // a row that collides on a unique key is overwritten instead of raising an
                    // error.
                    insert.onDuplicates.Add(new ExprEqual(field, new ExprFromVals(field)));
                }

                qb.TopLevelExpression = insert;
                using (ZalvaRa.DomainLogic.CoreObjects.Connection connection = new ZalvaRa.DomainLogic.CoreObjects.Connection())
                {
                    using (CommonGateway.ExecuteQuery(qb.BuildString(), qb.ParameterList)) { }
                }
                // Cleared only after the statement ran without throwing.
                argsObj.art.PendingChanges = false;
                argsObj.art.ReloadConnections();
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.art, ArtifactUpdateKind.SAVED);
            }
            catch (Exception ex)
            {
                if (ex is System.Threading.ThreadAbortException) throw;
                Logger.Error(ex, "Error while saving the artifact");
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.art, ArtifactUpdateKind.SAVE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            // Returning false makes the queue's cancellation path run Execute anyway, so a queued
            // save is not dropped.
            return false;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

}

/*
 * Inserts an artifact's properties as a row, reads the row back and turns the stub into a full
 * artifact. Execute builds an insert-or-update statement and runs it inside a Connection scope. It
 * then fetches the resulting ID, reads the row through the artifact's FindDeleg and creates the
 * real artifact with ArtifactCreator. Finally it adds the artifact to the target collection and
 * notifies views. Errors are logged and reported as UPDATE_FAILED instead of propagating.
 */
using System;
using System.Collections.Generic;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using System.Data;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.DomainModel;
using System.Threading;
using ZalvaRa.DomainLogic.Search;

namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    class CreateArtifactArgs : CommandArgs
    {
        /// <summary>
        /// In: the stub to save; after Execute it holds the created artifact.
        /// </summary>
        public Artifact art;
        /// <summary>
        /// Optional collection that receives the new artifact; its owner is notified with
        /// CONNECTIONS.
        /// </summary>
        public ArtifactCollection collection;
    }

    class CreateArtifactCommand : Command
    {
        public static readonly string name = "CreateArtifact";

        #region Command Members

        public string Name
        {
            get { return name; }
        }

        public void Execute(CommandArgs param)
        {
            CreateArtifactArgs args = (CreateArtifactArgs)param;
            Artifact retArtifact = null;

            try
            {
                QueryBuilder qb = new QueryBuilder();
                ExprInsert insert = new ExprInsert();

                insert.table = new ExprTable(args.art.TableName);
                int i = 0;
                foreach (KeyValuePair<string, object> pair in args.art._properties)
                {
                    // Keys are compared with the lowercased IDField. Each other property gets a
                    // numbered parameter: with IDField "ID" and properties id, title, date, id is
                    // skipped, title becomes var0 and date var1, and each field also gets a
                    // duplicate-key assignment from the inserted value.
                    if (pair.Key != args.art.IDField.ToLower())//we do not want to insert explicit id
                    {
                        ExprField f = new ExprField(pair.Key);
                        insert.fields.Add(f);
                        string p = "var" + i++.ToString();
                        insert.values.Add(new ExprParam(p, pair.Value));
                        insert.onDuplicates.Add(new ExprEqual(f, new ExprFromVals(f)));
                    }
                }

                // On a duplicate key the existing row's ID becomes LAST_INSERT_ID, so it is found
                // below.
                insert.onDuplicates.Add(new ExprEqual(new ExprField(args.art.IDField), new ExprField("LAST_INSERT_ID(" + args.art.IDField + ")")));
                qb.TopLevelExpression = insert;

                using (new Connection())
                {
                    // Only the side effect is needed, so the returned reader is disposed at once.
                    CommonGateway.ExecuteQuery(qb.BuildString(), qb.ParameterList).Dispose();//dispose returned reader object immideatly
                    args.art.PendingChanges = false;

                    // Because of the LAST_INSERT_ID assignment, this is the ID of the new row or
                    // of the existing duplicate.
                    int artId = CommonGateway.GetLastInsertedID(args.art.TableName);

                    if (args.art.FindDeleg != null)
                    {
                        using (IDataReader dr = args.art.FindDeleg.Invoke(artId))
                        {
                            dr.Read(); // must be called before creator, cause artifact constructor is expecting it                        

                            retArtifact = null;


                            // The cast requires args.art to be an ArtifactStub whenever FindDeleg
                            // is set; if it stubs no artifact, retArtifact stays null and args.art
                            // becomes null.
                            if (((ArtifactStub)args.art).StubbedArtifact != null)
                            {
                                retArtifact = ArtifactCreator.Create(((ArtifactStub)args.art).StubbedArtifact, artId, dr);
                                retArtifact.InitConnections();

                                if (args.collection != null)
                                {
                                    lock (args.collection.Artifacts)
                                    {
                                        args.collection.Artifacts.Add(retArtifact);
                                    }
                                }
                            }

                            args.art = retArtifact;
                        }
                    }
                }


                // The owner's views are notified whenever a collection was given, even if no
                // artifact was added to it.
                if (args.collection != null)
                {
                    BalanceCore.Instance.NotifyArtifactUpdated(args.collection.Owner, ArtifactUpdateKind.CONNECTIONS);
                }
            }
            catch (Exception ex)
            {
                // ThreadAbortException is rethrown so an abort of the executing thread is not
                // swallowed by the generic handler.
                if (ex is ThreadAbortException) throw;

                Logging.Logger.Error(ex, "Error while creating the artifact");
                // Depending on where the failure happened, args.art may already be the new
                // artifact or null here.
                BalanceCore.Instance.NotifyArtifactUpdated(args.art, ArtifactUpdateKind.UPDATE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            CreateArtifactArgs args = (CreateArtifactArgs)param;
            Logging.Logger.Info("Canceling SaveArtifact command");
            // Views get UPDATE_CANCELED for the artifact, and cancellation always reports success.
            BalanceCore.Instance.NotifyArtifactUpdated(args.art, ArtifactUpdateKind.UPDATE_CANCELED);
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            // Always fails, so the string-based PushCommand and ExecuteCommand throw for this
            // command; it has to be queued with a CreateArtifactArgs object.
            Args = null;
            return false;
        }

        #endregion
    }
}

/*
 * Builds a blank record for an ArtifactStub. It asks information_schema.COLUMNS for the column
 * names and MySQL data types of the stub's table in Gateway.schema, and GetCSType maps each data
 * type to a .NET type. GeneratePropertiesStub then turns that map into default values, which are
 * stored in the stub's _properties before _Initialized is set. Any failure other than a thread
 * abort is logged and reported as UPDATE_FAILED instead of propagating, and the stub's properties
 * and flag stay as they were.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Search;
using ZalvaRa.DomainLogic.Logging;

using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.Interfaces;

namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    /// <summary>
    /// Fills an ArtifactStub with one default value per column of its table, read from the
    /// information_schema COLUMNS catalog, and marks it initialized.
    /// </summary>
    class CreateStubCommand : Command
    {
        #region Command Members

        public static readonly string name = "CreateStub";

        public string Name
        {
            get
            {
                return name;
            }
        }

		public void Execute(CommandArgs param)
        {
            // The cast comes before the try block, so a wrong argument type reaches the caller as
            // an InvalidCastException rather than being logged.
            CreateStubArgs argsObj = (CreateStubArgs)param;
            try
            {
                // Keys are lower-cased column names, and Dictionary.Add throws on a repeated key,
                // which would end in the catch block.
                Dictionary<string, Type> schema = new Dictionary<string, Type>();
                // The service connection stays open only for the catalog query and is closed
                // before the defaults are generated.
                using (ServiceConnection connection = new ZalvaRa.DomainLogic.CoreObjects.ServiceConnection())
                {
                    // Both values are spliced into quoted SQL literals, so each first goes through
                    // EscapeLiteral. The empty parameter list means the query has no bound
                    // parameters.
                    using (System.Data.IDataReader rdr = CommonGateway.ExecuteQuery(@"SELECT COLUMN_NAME, DATA_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + EscapeLiteral(ZalvaRa.DatabaseLayer.Gateways.Gateway.schema) + "' AND TABLE_NAME = '" + EscapeLiteral(argsObj.stub.TableName) + "'", new List<ZalvaRa.DatabaseLayer.Gateways.SQLParam>()))
                    {
                        while (rdr.Read())
                            schema.Add(rdr.GetString(0).ToLower(), GetCSType(rdr.GetString(1).ToLower()));
                    }
                }

                argsObj.stub._properties = GeneratePropertiesStub(schema);
                argsObj.stub._Initialized = true;
            }
            catch (Exception ex)
            {
                // A ThreadAbortException is rethrown so that an abort from the command queue's
                // shutdown still unwinds the thread; every other error is absorbed here.
                if (ex is System.Threading.ThreadAbortException) throw;
                Logger.Error(ex, "Error while creating stub artifact");
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.stub, ArtifactUpdateKind.UPDATE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            CreateStubArgs argsObj = (CreateStubArgs)param;
            Logger.Info("Canceling CreateStub command");
            BalanceCore.Instance.NotifyArtifactUpdated(argsObj.stub, ArtifactUpdateKind.UPDATE_CANCELED);
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Doubles each backslash and each single quote, so O'Brien becomes O''Brien; null is
        /// returned unchanged.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            if (value == null)
                return value;
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Exact names are checked first, then substrings. For example, "mediumblob" yields byte[],
        /// "longtext" yields string, and anything else such as "decimal" yields null.
        /// </summary>
        private static Type GetCSType(string mysqlt)
        {
            switch (mysqlt)
            {
                case "varchar":
                    return typeof(string);
                case "int":
                    return typeof(int);
                case "integer":
                    return typeof(int);
                case "datetime":
                    return typeof(DateTime);
                case "varbinary":
                    return typeof(byte[]);
            }

            if (mysqlt.Contains("blob"))
                return typeof(byte[]);

            if (mysqlt.Contains("text"))
                return typeof(string);

            return null;
        }

        /// <summary>
        /// Strings start as "", byte arrays and unmapped (null) types as null, and every other type as its default instance,
        /// e.g. 0 for int and DateTime.MinValue for DateTime.
        /// </summary>
        private static Dictionary<string, Object> GeneratePropertiesStub(Dictionary<string, Type> schema)
        {
            Dictionary<string, Object> to_ret = new Dictionary<string, Object>();
            foreach (KeyValuePair<string, Type> type_kv in schema)
            {
                if (type_kv.Value == typeof(string))
                    to_ret.Add(type_kv.Key, "");
                else if (type_kv.Value == null || type_kv.Value == typeof(System.Byte[]))
                    to_ret.Add(type_kv.Key, null);
                else
                    to_ret.Add(type_kv.Key, Activator.CreateInstance(type_kv.Value));
            }
            return to_ret;
        }
    }

    /// <summary>
    /// Carries the stub that Execute fills in and that both Execute and Cancel report on.
    /// </summary>
    internal class CreateStubArgs : CommandArgs
    {
        public ArtifactStub stub;
    }
}

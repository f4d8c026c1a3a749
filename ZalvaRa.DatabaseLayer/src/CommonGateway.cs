using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MySql.Data.MySqlClient;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class CommonGateway
    {

        /// <summary>
        /// Every SQLParam is added by its name and value in list order; a null paramList throws
        /// when the loop starts.
        /// </summary>
        public static IDataReader ExecuteQuery(string query, List<SQLParam> paramList)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = query;
                foreach (SQLParam param in paramList)
                    cmd.Parameters.AddWithValue(param.Name, param.Value);
                return cmd.ExecuteReader();
            }
        }

        public static int GetLastInsertedID(string table)
        {
            int result;
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                // ExecuteScalar takes the first row only; when it returns null, Convert.ToInt32
                // turns that into 0.
                cmd.CommandText = @"SELECT LAST_INSERT_ID() FROM " + QuoteTableName(table);
                result = Convert.ToInt32(cmd.ExecuteScalar());
            }
            return result;
        }

        /// <summary>
        /// Names made only of letters, digits, underscore, dot or dollar pass unchanged, so a
        /// qualified name like db.Files keeps its dot; any other name is wrapped in backticks with
        /// inner backticks doubled, e.g. my`tab becomes `my``tab`. Null or empty is returned as is.
        /// </summary>
        private static string QuoteTableName(string table)
        {
            if (string.IsNullOrEmpty(table) || table.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$'))
                return table;
            return "`" + table.Replace("`", "``") + "`";
        }
    }
}

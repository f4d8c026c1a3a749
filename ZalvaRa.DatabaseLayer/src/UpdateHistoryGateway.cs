/*
 * Reads update history records, one by RecordID or all of them in RecordID order, returning open
 * readers on Gateway's shared connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class UpdateHistoryGateway
    {
        public static IDataReader Find(int updateNum)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // Looks up by RecordID; an unknown number gives an empty reader.
                command.CommandText = "SELECT * FROM `updatehistory` WHERE RecordID = @id";
                command.Parameters.AddWithValue("@id", updateNum);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// The whole update history, in the order of its records.
        /// </summary>
        public static IDataReader GetAll()
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM `updatehistory` ORDER BY RecordID";
                return command.ExecuteReader();
            }
        }
    }

}

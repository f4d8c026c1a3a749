using ZalvaRa.DatabaseLayer.MySqlDB;
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class UpdateHistoryGateway
    {
        /// <summary>
        /// The value is matched against the id column.
        /// </summary>
        public static IDataReader Find(int updateNum)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM `updates_history` WHERE id = @id";
                command.Parameters.AddWithValue("@id", updateNum);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// The whole update history, in no set order.
        /// </summary>
        public static IDataReader GetAll()
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM `updates_history`";
                return command.ExecuteReader();
            }
        }
    }

}

/*
 * Reads types rows by id or all of them, returned as readers the caller must close before the
 * shared connection is used again.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class TypesGateway
    {
        /// <summary>
        /// Returns the types row with this id.
        /// </summary>
        public static IDataReader Find(int typeID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM types WHERE TypeID = @id";
                command.Parameters.AddWithValue("@id", typeID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// This query is unsorted, so rows come in whatever order the server returns.
				command.CommandText = "SELECT * FROM types";
				return command.ExecuteReader();
			}
		}
    }
}

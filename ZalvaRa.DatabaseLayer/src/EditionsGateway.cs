/*
 * Reads edition rows through Gateway's shared connection, one by id or all of them, returning open
 * readers the caller must close.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class EditionsGateway
    {
        public static IDataReader Find(int editionID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM editions WHERE EditionID = @id";
                command.Parameters.AddWithValue("@id", editionID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// Sorted by NameRus.
				command.CommandText = "SELECT * FROM editions ORDER BY NameRus";
				return command.ExecuteReader();
			}
		}
    }
}

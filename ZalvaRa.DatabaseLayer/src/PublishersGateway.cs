/*
 * Reads publisher rows, one by id or all of them, returning open readers on Gateway's shared
 * connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class PublishersGateway
    {
        public static IDataReader Find(int publisherID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM publishers WHERE PublisherID = @id";
                command.Parameters.AddWithValue("@id", publisherID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// No ORDER BY, so rows come in the server's order.
				command.CommandText = "SELECT * FROM publishers";
				return command.ExecuteReader();
			}
		}
    }
}

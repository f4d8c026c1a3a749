/*
 * Reads user rows, one by id or all of them, returning open readers on Gateway's shared
 * connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class UsersGateway
    {
        public static IDataReader Find(int userID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM `users` WHERE UserID = @id";
                command.Parameters.AddWithValue("@id", userID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM `users`";
				return command.ExecuteReader();
			}
		}
    }
}

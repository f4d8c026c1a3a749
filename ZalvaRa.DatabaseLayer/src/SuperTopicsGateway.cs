/*
 * Looks up supertopics rows by id, by edition or in full. Each call returns an unread reader that
 * holds Gateway's shared connection until the caller closes it.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class SuperTopicsGateway
    {
        /// <summary>
        /// Returns the supertopics row with this id.
        /// </summary>
        public static IDataReader Find(int superTopicID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM supertopics WHERE SuperTopicID = @id";
                // The id goes in as a parameter, so it is never spliced into the SQL text.
                command.Parameters.AddWithValue("@id", superTopicID);
                return command.ExecuteReader();
            }
        }

		/// <summary>
		/// Returns the supertopics of this edition.
		/// </summary>
		public static IDataReader GetByEdition(int editionID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM supertopics WHERE EditionID = @id_edition";
				command.Parameters.AddWithValue("@id_edition", editionID);
				return command.ExecuteReader();
			}
		}

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
                // Neither this query nor GetByEdition sorts, so callers get rows in server order.
                command.CommandText = "SELECT * FROM supertopics";
				return command.ExecuteReader();
			}
		}
    }
}

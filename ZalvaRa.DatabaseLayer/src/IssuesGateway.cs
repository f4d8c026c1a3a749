/*
 * Reads issue rows by id, by edition, or all at once, and lists the distinct years an edition has
 * issues in, returning open readers on Gateway's shared connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class IssuesGateway
    {
        public static IDataReader Find(int ID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM issues WHERE IssueID = @ID";
                command.Parameters.AddWithValue("@ID", ID);
                return command.ExecuteReader();
            }
        }

        public static IDataReader GetByEdition(int editionID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
				// Newest first: by year, then by number within a year.
				command.CommandText = "SELECT * FROM issues WHERE EditionID = @id_edition ORDER BY year DESC, number DESC";
                command.Parameters.AddWithValue("@id_edition", editionID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetYearsByEdition(int editionID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// One row per distinct year, newest first.
				command.CommandText = "SELECT DISTINCT year FROM issues WHERE EditionID = @id_edition ORDER BY year DESC";
				command.Parameters.AddWithValue("@id_edition", editionID);
				return command.ExecuteReader();
			}
		}

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM issues";
				return command.ExecuteReader();
			}
		}
        
    }
}

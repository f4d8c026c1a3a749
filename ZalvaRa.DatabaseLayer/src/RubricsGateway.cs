/*
 * Fetches rubrics rows by id, all at once or per edition. Each result comes back as an open reader
 * on Gateway's shared connection, and the caller must close it before the next command.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class RubricsGateway
    {
        /// <summary>
        /// Returns the rubric row with this id.
        /// </summary>
        public static IDataReader Find(int rubricID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM rubrics WHERE RubricID = @id";
                command.Parameters.AddWithValue("@id", rubricID);
                return command.ExecuteReader();
            }
        }
        
        public static IDataReader GetAll()
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // There is no ORDER BY here, unlike GetByEdition, so row order is left to the
                // server.
                command.CommandText = "SELECT * FROM rubrics";
                return command.ExecuteReader();
            }
        }        

		/// <summary>
		/// Sorted by the rubric number column.
		/// </summary>
		public static IDataReader GetByEdition(int editionID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM rubrics WHERE EditionID = @id_edition ORDER BY number";
				// An edition with no rubrics yields an empty reader.
				command.Parameters.AddWithValue("@id_edition", editionID);
				return command.ExecuteReader();
			}
		}
    }

}

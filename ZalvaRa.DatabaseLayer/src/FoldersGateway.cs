/*
 * Reads folder rows by id, by parent folder, by owning user or all at once, each returning an open
 * reader on Gateway's shared connection for the caller to read and close.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class FoldersGateway
    {
         public static IDataReader Find(int folderID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM folders WHERE FolderID = @id";
                command.Parameters.AddWithValue("@id", folderID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Only direct children, the rows whose ChildToFolder equals this id; deeper levels need
        /// one more call per child.
        /// </summary>
        public static IDataReader GetChildFolders(int folderID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM folders WHERE ChildToFolder = @id_parent";
                command.Parameters.AddWithValue("@id_parent", folderID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Folders whose UserID matches; an unknown user gives an empty reader.
        /// </summary>
        public static IDataReader GetByUser(int userID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM folders WHERE UserID = @id_user";
                command.Parameters.AddWithValue("@id_user", userID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// No ORDER BY, so rows come in whatever order the server returns.
				command.CommandText = "SELECT * FROM folders";
				return command.ExecuteReader();
			}
		}
    }
}

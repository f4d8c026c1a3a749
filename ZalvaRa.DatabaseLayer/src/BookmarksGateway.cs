/*
 * Reads rows of the Bookmarks table by bookmark key, by folder or by document, each method
 * building its own command from Gateway.CreateCommand and handing back an open reader that the
 * caller consumes and disposes.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class BookmarksGateway
    {
        public static IDataReader Find(int bookmarkID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Bookmarks WHERE BookmarkID = @BookmarkID";
                cmd.Parameters.AddWithValue("BookmarkID", bookmarkID);
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns every bookmark whose FolderID equals the argument; a folder with no bookmarks
        /// gives an empty reader.
        /// </summary>
        public static IDataReader GetByFolder(int folderID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Bookmarks WHERE FolderID = @FolderID";
                cmd.Parameters.AddWithValue("FolderID", folderID);
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// Matches on the DocumentID column but binds the value as DocID; placeholder and name must
        /// stay in step.
        /// </summary>
        public static IDataReader GetByDocument(int docID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Bookmarks WHERE DocumentID = @DocID";
                cmd.Parameters.AddWithValue("DocID", docID);
                return cmd.ExecuteReader();
            }
        }

    }
}

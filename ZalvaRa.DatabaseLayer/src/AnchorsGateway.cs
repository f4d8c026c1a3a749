/*
 * Reads rows of the Anchors table, either one anchor by its key or every anchor of a bookmark,
 * each through a command from Gateway.CreateCommand with the id bound as a parameter rather than
 * spliced into the SQL.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class AnchorsGateway
    {
        public static IDataReader Find(int anchorID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Anchors WHERE AnchorID = @AnchorID";
                cmd.Parameters.AddWithValue("AnchorID", anchorID);
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// Gives zero or more rows; an id with no match yields an empty reader, which the caller
        /// reads and disposes.
        /// </summary>
        public static IDataReader GetByBookmark(int bookmarkID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Anchors WHERE BookmarkID = @BookmarkID";
                cmd.Parameters.AddWithValue("BookmarkID", bookmarkID);
                return cmd.ExecuteReader();
            }
        }
    }
}

/*
 * Reads rows of the Comments table by comment key, by author or by document, each method building
 * a command from Gateway.CreateCommand, binding one id as a parameter and returning the open
 * reader for the caller to consume and dispose.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class CommentsGateway
    {
        public static IDataReader Find(int commentID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Comments WHERE CommentID = @CommentID";
                cmd.Parameters.AddWithValue("CommentID", commentID);
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns all comments whose UserID equals the argument, possibly none.
        /// </summary>
        public static IDataReader GetByUser(int userID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Comments WHERE UserID = @UserID";
                cmd.Parameters.AddWithValue("UserID", userID);
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// Filters on DocumentID while binding the value under the name DocID, so both must change
        /// together.
        /// </summary>
        public static IDataReader GetByDocument(int docID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Comments WHERE DocumentID = @DocID";
                cmd.Parameters.AddWithValue("DocID", docID);
                return cmd.ExecuteReader();
            }
        }

    }
}

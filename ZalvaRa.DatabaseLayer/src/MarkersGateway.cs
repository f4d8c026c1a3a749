/*
 * Reads rows of the markers table by their own id, by user or by document. Each result is a live
 * reader on Gateway's shared connection. Nothing is read here; the caller walks the reader and
 * must close it before any other command runs on that connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class MarkersGateway
    {
        /// <summary>
        /// Returns the marks row with this id.
        /// </summary>
        public static IDataReader Find(int markerID)
        {
            // CreateCommand throws when neither the main nor the service connection is open.
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM markers WHERE MarkerID = @id";
                command.Parameters.AddWithValue("@id", markerID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns every mark that belongs to this user.
        /// </summary>
        public static IDataReader GetByUser(int userID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM markers WHERE UserID = @id_user";
                command.Parameters.AddWithValue("@id_user", userID);
                return command.ExecuteReader();
            }
        }
        /// <summary>
        /// Returns every mark placed on this document.
        /// </summary>
        public static IDataReader GetByDocument(int docID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // A document with no marks gives an empty reader, not null.
                command.CommandText = "SELECT * FROM markers WHERE DocumentID = @id_doc";
                command.Parameters.AddWithValue("@id_doc", docID);
                return command.ExecuteReader();
            }
        }
    }
}

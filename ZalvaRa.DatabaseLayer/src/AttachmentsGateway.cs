/*
 * Reads rows of the Attachments table, one by its key or all those of a document, through commands
 * from Gateway.CreateCommand with the id bound as a parameter.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class AttachmentsGateway
    {
        public static IDataReader Find(int attachmentID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Attachments WHERE AttachmentID = @AttachmentID";
                cmd.Parameters.AddWithValue("AttachmentID", attachmentID);
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// The document id is bound under the name DocID, so the placeholder in the SQL and the
        /// parameter name must be changed together.
        /// </summary>
        public static IDataReader GetByDocument(int docID)
        {
            using (MySqlCommand cmd = Gateway.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM Attachments WHERE DocumentID = @DocID";
                cmd.Parameters.AddWithValue("DocID", docID);
                return cmd.ExecuteReader();
            }
        }
    }
}

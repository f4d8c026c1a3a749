/*
 * Reads all image rows of one file into a list of DBImage objects, passing unpack to each.
 */
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using System.Data;
using ZalvaRa.DatabaseLayer.Encryption;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class ImagesGateway
    {
        public static List<DBImage> GetByFileID(int fileID, bool unpack)
        {
			List<DBImage> result = new List<DBImage>();
            IDataReader ImageReader = null;
            // The command is disposed right after ExecuteReader, the rows are read afterwards and
            // the reader is closed before returning; a file with no images gives an empty list.
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM images WHERE FileID = @id_file";
                command.Parameters.AddWithValue("@id_file", fileID);
                ImageReader = command.ExecuteReader();
            }
			while(ImageReader.Read())
            {
                result.Add(new DBImage(ImageReader, unpack));
            }
			ImageReader.Close();
            return result;
        }
    }
}

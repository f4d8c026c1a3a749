/*
 * Loads and stores file rows together with their images, turning reader rows into DBFile and
 * DBImage objects instead of returning readers. Find reads one file and then its images through
 * ImagesGateway; SaveFile updates an existing row and writes each image; CreatNewEmptyFile inserts
 * a placeholder row and returns its new id for a later SaveFile.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data;
using ZalvaRa.DatabaseLayer.Encryption;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class FilesGateway
    {
		/// <summary>
		/// The reader is closed before the images are loaded, since ImagesGateway runs its own
		/// query on the same connection; unpack is passed unchanged to both DBFile and DBImage.
		/// </summary>
		public static DBFile Find(int fileID, bool unpack)
        {
			DBFile file = null;

			using (MySqlCommand fileCommand = Gateway.CreateCommand())
			{
				fileCommand.CommandText = "SELECT * FROM `files` WHERE FileID = @id";
				fileCommand.Parameters.AddWithValue("@id", fileID);
				using (IDataReader fileReader = fileCommand.ExecuteReader())
				{
					if (fileReader.Read())
						file = new DBFile(fileReader, unpack);
					fileReader.Close();
				}
			}

			// A missing id throws instead of returning null, so a returned file always has its
			// images list set.
			if (file == null)
				throw new Exception("Файл не найден!");

			file.Images = ImagesGateway.GetByFileID(fileID, unpack);
        	
			return file;
        }

		/// <summary>
		/// Overwrites both bodies and both texts of the existing row and clears its CRCs, as the
		/// bodies are stored unencrypted, then writes each image; the file must already exist.
		/// </summary>
		public static void SaveFile(DBFile file)
		{
			using (MySqlCommand fileSaveCommand = Gateway.CreateCommand())
			{
				fileSaveCommand.CommandText =
					"UPDATE `files` " +
					" SET FileRus = ?file_enc_rus" +
					" , FileUkr = ?file_enc_ukr" +
					" , TextRus = ?text_rus" +
					" , TextUkr = ?text_ukr " +
					" , CRCRus = NULL, CRCUkr = NULL " +
					" WHERE FileID = ?id";
				fileSaveCommand.Parameters.AddWithValue("@id", file.id);
				fileSaveCommand.Parameters.AddWithValue("@file_enc_rus", file.fileEncRus);
				fileSaveCommand.Parameters.AddWithValue("@file_enc_ukr", file.fileEncUkr);
				fileSaveCommand.Parameters.AddWithValue("@text_rus", file.textRus);
				fileSaveCommand.Parameters.AddWithValue("@text_ukr", file.textUkr);
				fileSaveCommand.ExecuteNonQuery();
			}

			// Each image is written separately with this file's id; whether REPLACE overwrites an
			// earlier row or adds one depends on the keys of the images table.
			foreach (DBImage image in file.Images)
			{
				using (MySqlCommand imageSaveCommand = Gateway.CreateCommand())
				{
					imageSaveCommand.CommandText =
						"REPLACE INTO `images` " +
						" SET image = ?image" +
						" , FileID = ?id_file" +
						" , culture = ?culture" +
						" , name = ?name ";
					imageSaveCommand.Parameters.AddWithValue("@image", image.image);
					imageSaveCommand.Parameters.AddWithValue("@id_file", file.id);
					imageSaveCommand.Parameters.AddWithValue("@culture", image.culture);
					imageSaveCommand.Parameters.AddWithValue("@name", image.name);
					imageSaveCommand.ExecuteNonQuery();
				}
			}
		}

		public static int CreatNewEmptyFile()
		{
			using (MySqlCommand createEmptyFileCommand = Gateway.CreateCommand())
			{
				createEmptyFileCommand.CommandText =
					"INSERT INTO `files` (FileRus, FileUkr)" +
					" VALUES(?file_enc_rus, ?file_enc_ukr) ";
				// Both bodies start as a single zero byte until SaveFile overwrites them.
				createEmptyFileCommand.Parameters.AddWithValue("@file_enc_rus", new byte[1]);
				createEmptyFileCommand.Parameters.AddWithValue("@file_enc_ukr", new byte[1]);
				createEmptyFileCommand.ExecuteNonQuery();
			}

			// LAST_INSERT_ID is kept per connection, so this must run on the same connection as
			// the insert with no other insert between them; both commands come from
			// Gateway.CreateCommand, which prefers the main connection.
			using (MySqlCommand getIDCommand = Gateway.CreateCommand())
			{
				getIDCommand.CommandText = "SELECT LAST_INSERT_ID()";
				int ID = int.Parse(getIDCommand.ExecuteScalar().ToString());

				return ID;
			}
		}
    }
}

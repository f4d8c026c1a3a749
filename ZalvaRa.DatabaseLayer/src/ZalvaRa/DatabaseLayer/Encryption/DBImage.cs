/*
 * Holds one stored image with its owning file id, culture, name and CRC, built either from raw
 * values or from a data reader, where it can also decrypt the image bytes.
 */
using System;
using System.Data;
using ZalvaRa.PelrinorKeys;

namespace ZalvaRa.DatabaseLayer.Encryption
{
    public class DBImage
    {
        public int id;

        public byte[] image;

        public int fileID;

        public string culture;

        public string name;

        public byte[] crc;

        /// <summary>
        /// Leaves id and crc unset, so such an image carries no decryption data.
        /// </summary>
        public DBImage(byte[] image, int fileID, string culture, string name)
        {
            this.image = image;
            this.fileID = fileID;
            this.culture = culture;
            this.name = name;
        }

        public DBImage(IDataReader r, bool unpack)
        {
            id = Int32.Parse(r["ImageID"].ToString());
            image = r["Image"] as Byte[];
            fileID = Int32.Parse(r["FileID"].ToString());
            culture = r["Culture"].ToString();
            name = r["Name"].ToString();
            crc = r["CRC"] as Byte[];
            // Decryption runs only when unpack is requested and a non-empty CRC exists; the key is
            // derived from the current user key for this image id, and a failed check throws
            // EncryptExeption.
            if (unpack && (crc != null) && (crc.Length > 0))
            {
                UserKey k = Key.current;
                k.CreateEncryptionKey(id);
                if (!k.Decrypt(k.EncryptionKey, image, crc))
                    throw new EncryptExeption("Picture decryption failure");
            }
        }
    }
}

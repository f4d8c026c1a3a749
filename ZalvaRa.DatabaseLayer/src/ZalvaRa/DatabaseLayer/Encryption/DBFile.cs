/*
 * Holds one file row with Russian and Ukrainian texts, encoded bodies, CRCs and a list of images.
 * Read from a data reader, it keeps the stored bodies in fileEncRus and fileEncUkr plus separate
 * copies in fileRus and fileUkr, and with unpack set it marks the decrypted and uncompressed flags
 * from whether both CRCs are present. Built from raw values, it 7z-compresses any body not already
 * compressed.
 */
using System;
using System.Collections.Generic;
using ZalvaRa.SevenZipWrapper;
using System.Data;
using ZalvaRa.PelrinorKeys;

namespace ZalvaRa.DatabaseLayer.Encryption
{
    public class DBFile
    {
        public int id;

        public bool unpacked = false;

        public int decrypted = 0;

        public int uncompressed = 0;

        public byte[] fileRus;

        public byte[] fileUkr;

        public string textRus;

        public string textUkr;

        public byte[] fileEncRus;

        public byte[] fileEncUkr;

        public byte[] _CRCRus;

        public byte[] _CRCUkr;

        public List<DBImage> Images;

        public DBFile(IDataReader r, bool unpack)
        {
            // A missing FileRus or FileUkr column value leaves that body null.
            id = Int32.Parse(r["FileID"].ToString());
            _CRCRus = r["CRCRus"] as Byte[];
            _CRCUkr = r["CRCUkr"] as Byte[];
            textRus = r["TextRus"].ToString();
            textUkr = r["TextUkr"].ToString();
            fileEncRus = r["FileRus"] as Byte[];
            fileEncUkr = r["FileUkr"] as Byte[];
            // Clone gives a separate array, so changes to fileRus leave the stored fileEncRus
            // bytes intact.
            fileRus = fileEncRus == null ? null : (byte[])fileEncRus.Clone();
            fileUkr = fileEncUkr == null ? null : (byte[])fileEncUkr.Clone();
            if (!unpack) return;
            // Both CRCs must be present and non-empty for decrypted to be 1; if either is missing
            // it is 2, while uncompressed is 1 in both cases.
            if ((_CRCRus == null) || (_CRCUkr == null) || (_CRCRus.Length == 0) || (_CRCUkr.Length == 0))
            {
                decrypted = 2;
                uncompressed = 1;
            }
            else
            {
                decrypted = 1;
                uncompressed = 1;
            }
            unpacked = true;
        }


        /// <summary>
        /// Only the encoded fields are filled here; fileRus and fileUkr stay null and no CRC is
        /// set.
        /// </summary>
        public DBFile(int id, byte[] fR, byte[] fU, string tR, string tU)
        {
            this.id = id;
            fileEncRus = fR;
            fileEncUkr = fU;
            textRus = tR;
            textUkr = tU;
            // A null body counts as already compressed and stays null; other bodies are compressed
            // only when SZipWrapper does not recognise them as 7z data.
            bool isZipped = fileEncRus == null || SZipWrapper.Is7zCompressed(fileEncRus);
            if (!isZipped) fileEncRus = SZipWrapper.CompressData(fileEncRus);
            isZipped = fileEncUkr == null || SZipWrapper.Is7zCompressed(fileEncUkr);
            if (!isZipped) fileEncUkr = SZipWrapper.CompressData(fileEncUkr);
        }
    }
}

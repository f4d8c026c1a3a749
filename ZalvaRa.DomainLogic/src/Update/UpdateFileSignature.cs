/*
 * Appends an encoded signature trailer to a 7z-compressed update file, and later reads it back to
 * recover the update metadata and check that the archive bytes are unchanged. Signing first hashes
 * the whole file with a chained MD5. It then binds that hash to the serialized header fields,
 * masks the 60-byte record, its MD5 and its length by XOR with byte streams seeded from one
 * another, and writes the three pieces at the end of the file. Extraction reads at most the last
 * 512 bytes and unmasks the MD5, then the length, then the record, rejecting the record if its MD5
 * no longer matches. The optional integrity test rehashes only the bytes before the trailer and
 * compares the result with the stored checksum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ZalvaRa.SevenZipWrapper;
using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.DomainLogic.Logging;

namespace ZalvaRa.DomainLogic.Update
{
    /// <summary>
    /// Holds one update's metadata, a combined content checksum and both file sizes. Instances are
    /// created only by the two private constructors, which are reached through the static sign and
    /// extract methods.
    /// </summary>
    class UpdateFileSignature
    {
        /// <summary>
        /// One buffer of this size probes both the start and the end of the file, so a trailer must
        /// fit inside the last 512 bytes to be found.
        /// </summary>
        private const int ReadBuffSize = 512;
        /// <summary>
        /// Tails shorter than this are rejected at once, so a file under 256 bytes is never
        /// recognised as signed.
        /// </summary>
        private const int MinSignedDataLength = 256;
        /// <summary>
        /// Subtracted before the record length is masked and added back after unmasking; a 60-byte
        /// record is stored as -964.
        /// </summary>
        private const int SignDataLengthShift = 1024;

        private int _updateNumber;
        private int _updateFileVersion;
        private DateTime _updateFileDate;
        private byte _clientVersionMajor;
        private byte _clientVersionMinor;
        private int _subscriberID;
        private int _updateID;
        private DateTime _updateDate;
        private int _issueID;
        private int _issueEditionID;
        private DateTime _issueDate;
        /// <summary>
        /// MD5 over the file-content hash followed by the first 44 serialized bytes. It is null
        /// only while the signing constructor is still building it.
        /// </summary>
        private byte[] _dataCheckSum;
        /// <summary>
        /// Sizes without and with the trailer. Each is derived from the other and they differ by
        /// delimiter length + 60-byte record + 20, which is 80 bytes now.
        /// </summary>
        private long _originalFileSize;
        private long _signedFileSize;

        /// <summary>
        /// Only the extract path sets this, and only when integrityTest is true.
        /// </summary>
        private int _fileDataIntegrityTestResult = -1;  //-1 not tetsed, 0 - false, 1 - true

        /// <summary>
        /// Signs in place: the file is opened for read and write and the trailer is appended at its
        /// end. A missing file is logged and throws. A file that is not 7z, or that already carries
        /// a readable trailer, is left untouched with only a warning.
        /// </summary>
        public static void SignCompressedUpdateFile(string filename, UpdateHeaderEx updateHeader)
        {
            //check for file existance
            if (!File.Exists(filename))
            {
                string errMsg = "Can't sign compressed update '" + Path.GetFileName(filename) + "'.. file not found";
                ZalvaRa.DomainLogic.Logging.Logger.Error(errMsg);
                throw new FileNotFoundException("Error: " + errMsg.ToLower());
            }

            using (FileStream fs = File.Open(filename, FileMode.Open))
            {
                byte[] buffer = new byte[ReadBuffSize];
                // Only the first 16 bytes of this read feed the 7z check.
                int bytesRead = fs.Read(buffer, 0, buffer.Length);

                if (!Is7zCompressed(buffer, bytesRead))
                {
                    fs.Close();
                    Logger.Warning("File '" + Path.GetFileName(filename) + "' is not 7z compressed.. update can't signed");
                    return;
                }

                // Reads the tail of the file. For a file shorter than 512 bytes, the whole file is
                // read again from offset 0.
                long offset = fs.Length - ReadBuffSize;
                if (offset < 0) offset = 0;
                fs.Seek(offset, SeekOrigin.Begin);
                bytesRead = fs.Read(buffer, 0, buffer.Length);

                // A valid trailer in the tail means signing again would stack a second trailer, so
                // the method stops here.
                if (IsSignedUpdateData(ByteArray.Copy(buffer, 0, bytesRead)))
                {
                    fs.Close();
                    Logger.Warning("File '" + Path.GetFileName(filename) + "' is already signed.. skip sign operation");
                    return;
                }
                buffer = null;

                // The hash covers the whole unsigned file. On extraction the same range is
                // recomputed as the signed length minus the trailer size.
                byte[] chkSum = ComputeFileStreamMD5ChkSum(fs, 0, fs.Length);
                UpdateFileSignature signature = new UpdateFileSignature(updateHeader, fs.Length, chkSum);

                byte[] signDelimiter = GetSignatureDelimiter();
                byte[] signData = signature.SerializeToBytes();
                // MD5 of the unmasked record. It seeds the record mask and is stored, masked, so
                // the reader can verify its decode.
                byte[] signCheck = ByteArray.CalculateMD5ChkSum(signData);
                // Order matters: the length mask is seeded from the masked record, and the
                // checksum mask from the masked length and record, so each step needs the previous
                // results. The reader undoes them in reverse.
                signData = EncodeSignDataBytes(signData, signCheck);
                byte[] signDataLength = EncodeSignDataLength(signData.Length, signCheck, signData);
                signCheck = EncodeSignCheckData(signCheck, signData, signDataLength);

                int pos = 0;
                // Trailer layout: delimiter (currently empty), 60 masked record bytes, 16 masked
                // checksum bytes, 4 masked length bytes, 80 bytes in total.
                buffer = new byte[GetSignatureDelimiterLength() + signData.Length + signCheck.Length + signDataLength.Length];

                if (GetSignatureDelimiterLength() > 0)
                {
                    Array.Copy(signDelimiter, buffer, signDelimiter.Length);
                    pos = signDelimiter.Length;
                }
                Array.Copy(signData, 0, buffer, pos, signData.Length);
                pos += signData.Length;
                Array.Copy(signCheck, 0, buffer, pos, signCheck.Length);
                pos += signCheck.Length;
                Array.Copy(signDataLength, 0, buffer, pos, signDataLength.Length);

                // The stream position was left wherever hashing stopped; seeking to End places the
                // trailer after the last byte.
                fs.Seek(0, SeekOrigin.End);
                fs.Write(buffer, 0, buffer.Length);
                fs.Close();
            }
        }

        /// <summary>
        /// Returns null when the file is not 7z, or when the tail holds no trailer whose checksum
        /// survives decoding. Throws FileNotFoundException for a missing file. The file is opened
        /// read-only. When integrityTest is false, the result reports IntegrityTested() as false.
        /// </summary>
        internal static UpdateFileSignature ExtractUpdateFileSignature(string filename, bool integrityTest)
        {
            UpdateFileSignature fileSignature = null;

            //check for file existance
            if (!File.Exists(filename))
            {
                string errMsg = "Can't open update file " + Path.GetFileName(filename) + ".. file not found";
                Logger.Error(errMsg);
                throw new FileNotFoundException("Error: " + errMsg.ToLower());
            }

            using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[ReadBuffSize];
                int bytesRead = fs.Read(buffer, 0, buffer.Length);

                if (!Is7zCompressed(buffer, bytesRead))
                {
                    fs.Close();
                    Logger.Warning("File " + Path.GetFileName(filename) + " is not 7z compressed.");
                    return null;
                }

                long offset = fs.Length - ReadBuffSize;
                if (offset < 0) offset = 0;
                fs.Seek(offset, SeekOrigin.Begin);
                bytesRead = fs.Read(buffer, 0, buffer.Length);

                // Yields the unmasked 60-byte record, and only when its MD5 matches the stored
                // one.
                byte[] serializedSignature = ExtractSignatureDataBytes(ByteArray.Copy(buffer, 0, bytesRead));
                if (serializedSignature == null)
                {
                    fs.Close();
                    Logger.Warning("File " + Path.GetFileName(filename) + " is not 7z compressed.");
                    return null;
                }
                buffer = null;

                // The original size is derived from the actual file length minus the 80-byte
                // trailer.
                fileSignature = new UpdateFileSignature(serializedSignature, fs.Length);

                if (integrityTest)
                {
                    // Rehashes only the archive bytes before the trailer, which is the same range
                    // that was hashed when signing.
                    byte[] chkSum = ComputeFileStreamMD5ChkSum(fs, 0, fileSignature.GetOriginalFileSize());
                    fileSignature.SetIntegrityTestResult(fileSignature.TestFileDataCheckSum(chkSum));
                }

                fs.Close();
            }
            return fileSignature;
        }

        /// <summary>
        /// Chained MD5 over [offset, offset+length) in chunks of up to 10 MiB, using a 64-byte
        /// state. Bytes 0-15 hold the MD5 of the previous state, bytes 16-31 the MD5 of the current
        /// chunk, and bytes 32-63 stay zero. The result is the MD5 of the final state; an empty
        /// range gives the MD5 of 64 zero bytes. The chunk size is part of the result for files
        /// over 10 MiB.
        /// </summary>
        private static byte[] ComputeFileStreamMD5ChkSum(FileStream fs, long offset, long length)
        {
            const int bufSize = 10485760;
            long initSize = length < bufSize ? length : bufSize;
            byte[] fileData = new byte[initSize];

            //fill blockmd5 repeatable with file data
            byte[] blockmd5 = new byte[64];
            Array.Clear(blockmd5, 0, 64);

            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            md5Provider.Initialize();
            int pos = 0;

            fs.Seek(offset, SeekOrigin.Begin);
            // Each read is capped by the remaining length, so bytes past the range are never
            // hashed; on extraction that keeps the trailer out.
            int bytesRead = fs.Read(fileData, 0, length < fileData.Length ? (int)length : fileData.Length);
            while (bytesRead > 0)
            {
                // From the second chunk on, pos is 32, so the head slot is replaced by the MD5 of
                // the whole state before the new chunk hash goes in. Example: a 25 MiB file gives
                // chunks of 10, 10 and 5 MiB, and the final state holds MD5(state after chunk 2)
                // followed by the hash of chunk 3.
                length -= bytesRead;

                //fill block  md5 data
                if (pos == 32)
                {
                    //next block, save block md5 to head and reinit it as file content md5 repository
                    Array.Copy(md5Provider.ComputeHash(blockmd5), blockmd5, 16);
                }
                pos = 16;   //skip 16 bytes for head md5
                Array.Copy(md5Provider.ComputeHash(fileData, 0, bytesRead), 0, blockmd5, pos, 16);
                pos += 16;  //skip 16 bytes for tail md5

                bytesRead = fs.Read(fileData, 0, length < fileData.Length ? (int)length : fileData.Length);
            }
            return md5Provider.ComputeHash(blockmd5);
        }

        /// <summary>
        /// Passes at most the first 16 bytes to the 7z check; a shorter read passes only the bytes
        /// actually read.
        /// </summary>
        private static bool Is7zCompressed(byte[] data, int length)
        {
            //read 7z sign, e.g., first 16 bytes
            return SZipWrapper.Is7zCompressed(ByteArray.Copy(data, 0, (length < 16 ? length : 16)));
        }

        /// <summary>
        /// A tail counts as signed only if a trailer fully decodes and its MD5 matches.
        /// </summary>
        private static bool IsSignedUpdateData(byte[] data)
        {
            return (ExtractSignatureDataBytes(data) != null);
        }

        /// <summary>
        /// Works backwards from the end of the tail buffer: the last 4 bytes give the length, the
        /// 16 before them the checksum, and the length bytes before those the record. A length that
        /// would reach past the buffer start, or a record whose MD5 fails, yields null.
        /// </summary>
        private static byte[] ExtractSignatureDataBytes(byte[] data)
        {
            if (data.Length < MinSignedDataLength) return null;

            int sigDataLength = DecodeSignDataLength(data);

            //check validness data header length value
            if ((sigDataLength + 16 + 4) > data.Length) return null;

            // With the 80-byte trailer in a 512-byte tail, the record starts at 512 - 60 - 16 - 4
            // = 432.
            byte[] encSignData = ByteArray.Copy(data, (data.Length - sigDataLength - 16 - 4), sigDataLength);

            return DecodeSignDataBytes(encSignData, DecodeSignCheckData(data));
        }

        /// <summary>
        /// Masks the record by XOR with GenerateRandomBytes output of record length. The 64-byte
        /// seed is: checksum, first 16 bytes of signhex, checksum, signhex again. Decoding relies
        /// on the same seed and length producing the same bytes.
        /// </summary>
        private static byte[] EncodeSignDataBytes(byte[] signData, byte[] signCheck)
        {
            byte[] encdata = ByteArray.Copy(signData);

            byte[] signhex = ByteArray.StringToBytes(ByteArray.BytesToHexString(signCheck));

            byte[] data = new byte[64];
            Array.Copy(signCheck, data, 16);
            Array.Copy(signhex, 0, data, 16, 16);
            Array.Copy(signCheck, 0, data, 32, 16);
            Array.Copy(signhex, 0, data, 48, 16);
            data = ByteArray.GenerateRandomBytes(signData.Length, data);
            for (int i = 0; i < encdata.Length; i++)
            {
                encdata[i] ^= data[i];
            }
            return encdata;
        }

        /// <summary>
        /// Rebuilds the same seed from the unmasked checksum and XORs again. It returns null unless
        /// the MD5 of the result equals that checksum, which rejects arbitrary tails and wrong
        /// lengths.
        /// </summary>
        private static byte[] DecodeSignDataBytes(byte[] encSignData, byte[] signCheck)
        {
            byte[] data = ByteArray.Copy(encSignData);

            byte[] signhex = ByteArray.StringToBytes(ByteArray.BytesToHexString(signCheck));

            byte[] rdata = new byte[64];
            Array.Copy(signCheck, rdata, 16);
            Array.Copy(signhex, 0, rdata, 16, 16);
            Array.Copy(signCheck, 0, rdata, 32, 16);
            Array.Copy(signhex, 0, rdata, 48, 16);
            rdata = ByteArray.GenerateRandomBytes(data.Length, rdata);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= rdata[i];
            }

            //validate decoded data using MD5 checksum test
            if (!ByteArray.Compare(ByteArray.CalculateMD5ChkSum(data), signCheck)) return null;

            return data;
        }

        /// <summary>
        /// Masks the 16-byte checksum with 16 bytes seeded from the 4 masked length bytes and the
        /// first 60 masked record bytes, so the record must be at least 60 bytes long.
        /// </summary>
        private static byte[] EncodeSignCheckData(byte[] signCheck, byte[] encSignData, byte[] encSignLength)
        {
            byte[] encdata = ByteArray.Copy(signCheck);

            byte[] data = new byte[64];
            Array.Copy(encSignLength, data, 4);
            Array.Copy(encSignData, 0, data, 4, 60);
            data = ByteArray.GenerateRandomBytes(16, data);
            for (int i = 0; i < 16; i++)
            {
                encdata[i] ^= data[i];
            }
            return encdata;
        }

        /// <summary>
        /// Reads the masked checksum at [len-20, len-4) and rebuilds the seed from the last 4 bytes
        /// and the 60 bytes before the checksum. These match the encoder's seed because the record
        /// is exactly 60 bytes, so its first 60 bytes are all of it.
        /// </summary>
        private static byte[] DecodeSignCheckData(byte[] data)
        {
            byte[] signCheck = ByteArray.Copy(data, data.Length - 20, 16);

            byte[] rdata = new byte[64];
            Array.Copy(ByteArray.Copy(data, data.Length - 4, 4), rdata, 4);
            Array.Copy(ByteArray.Copy(data, data.Length - 20 - 60, 60), 0, rdata, 4, 60);
            rdata = ByteArray.GenerateRandomBytes(16, rdata);
            for (int i = 0; i < 16; i++)
            {
                signCheck[i] ^= rdata[i];
            }
            return signCheck;
        }

        /// <summary>
        /// Masks the record length, after subtracting 1024, with 4 bytes seeded by the unmasked
        /// checksum and the last 48 bytes of the masked record.
        /// </summary>
        private static byte[] EncodeSignDataLength(int signLength, byte[] signCheck, byte[] encSignData)
        {
            signLength -= SignDataLengthShift;
            byte[] encdata = BitConverter.GetBytes(signLength);

            byte[] data = new byte[64];
            Array.Copy(signCheck, data, 16);
            Array.Copy(encSignData, (encSignData.Length - 48), data, 16, 48);
            data = ByteArray.GenerateRandomBytes(4, data);
            for (int i = 0; i < 4; i++)
            {
                encdata[i] ^= data[i];
            }
            return encdata;
        }

        /// <summary>
        /// Unmasks the checksum first, because the length's seed includes it. The length can be
        /// decoded before the record's start is known because the 48 seed bytes sit directly before
        /// the checksum.
        /// </summary>
        private static int DecodeSignDataLength(byte[] data)
        {
            //read 4 bytes, e.g., 32 bit encoded data length value
            byte[] encdata = ByteArray.Copy(data, data.Length - 4, 4);

            byte[] rdata = new byte[64];
            Array.Copy(DecodeSignCheckData(data), rdata, 16);
            Array.Copy(data, (data.Length - 20 - 48), rdata, 16, 48);
            rdata = ByteArray.GenerateRandomBytes(4, rdata);
            for (int i = 0; i < 4; i++)
            {
                encdata[i] ^= rdata[i];
            }
            // Example: the stored value -964 plus 1024 gives 60. A negative sum is returned as its
            // absolute value.
            Int32 result = BitConverter.ToInt32(encdata, 0) + SignDataLengthShift;
            return (result < 0 ? -result : result);
        }

        /// <summary>
        /// Signing constructor; the client version parts are narrowed to bytes. _dataCheckSum is
        /// still null when ComputeFileDataCheckSum serializes, so that slot is zero-filled then,
        /// and it is excluded from the hash anyway.
        /// </summary>
        private UpdateFileSignature(UpdateHeaderEx updateHeader, long originFileSize, byte[] originFileChkSum)
        {
            _updateNumber = updateHeader.UpdateNumber;
            _updateFileVersion = updateHeader.UpdateFileVersion;
            _updateFileDate = updateHeader.UpdateFileDate;
            _clientVersionMajor = (byte)updateHeader.ClientVersionMajor;
            _clientVersionMinor = (byte)updateHeader.ClientVersionMinor;
            _subscriberID = updateHeader.SubscriberID;
            _updateID = updateHeader.UpdateID;
            _updateDate = updateHeader.UpdateDate;
            _issueID = updateHeader.IssueID;
            _issueEditionID = updateHeader.IssueEditionID;
            _issueDate = updateHeader.IssueDate;
            _dataCheckSum = null;
            SetOriginalFileSize(originFileSize);
            SetFileDataCheckSum(originFileChkSum);
        }

        /// <summary>
        /// Reading constructor: the fields and the stored checksum come from the 60-byte record,
        /// and the sizes come from the real file length.
        /// </summary>
        private UpdateFileSignature(byte[] serializedSignature, long signedFileSize)
        {
            DeserializeFromBytes(serializedSignature, 0);
            SetSignedFileSize(signedFileSize);
        }

        internal int UpdateNumber
        {
            get { return _updateNumber; }
        }

        internal int UpdateFileVersion
        {
            get { return _updateFileVersion; }
        }

        internal DateTime UpdateFileDate
        {
            get { return _updateFileDate; }
        }

        internal int ClientVersionMajor
        {
            get { return _clientVersionMajor; }
        }

        internal int ClientVersionMinor
        {
            get { return _clientVersionMinor; }
        }

        internal int SubscriberId
        {
            get { return _subscriberID; }
        }

        internal int UpdateId
        {
            get { return _updateID; }
        }

        internal DateTime UpdateDate
        {
            get { return _updateDate; }
        }

        internal int IssueId
        {
            get { return _issueID; }
        }

        internal int IssueEditionId
        {
            get { return _issueEditionID; }
        }

        internal DateTime IssueDate
        {
            get { return _issueDate; }
        }

        /// <summary>
        /// True only after the extract path has run the test.
        /// </summary>
        internal bool IntegrityTested()
        {
            return (_fileDataIntegrityTestResult != -1);
        }

        /// <summary>
        /// Also false when the test never ran; pair it with IntegrityTested to tell the two apart.
        /// </summary>
        internal bool IntegrityTestResult()
        {
            return (_fileDataIntegrityTestResult == 1);
        }

        private void SetIntegrityTestResult(bool testResult)
        {
            _fileDataIntegrityTestResult = (testResult ? 1 : 0);
        }

        private void SetFileDataCheckSum(byte[] fileChkSum)
        {
            _dataCheckSum = ComputeFileDataCheckSum(fileChkSum);
        }

        /// <summary>
        /// MD5 of the 16-byte file hash followed by the serialized fields minus the trailing
        /// 16-byte checksum slot. A change to either the archive bytes or any header field changes
        /// the result.
        /// </summary>
        private byte[] ComputeFileDataCheckSum(byte[] fileChkSum)
        {
            byte[] serializedSignature = SerializeToBytes();
            byte[] data = new byte[fileChkSum.Length + (serializedSignature.Length - 16)];

            Array.Copy(fileChkSum, data, fileChkSum.Length);
            Array.Copy(serializedSignature, 0, data, fileChkSum.Length, serializedSignature.Length - 16);
            return ByteArray.CalculateMD5ChkSum(data);
        }

        /// <summary>
        /// Compares the checksum read from the trailer with one recomputed from the deserialized
        /// fields and a fresh file hash.
        /// </summary>
        private bool TestFileDataCheckSum(byte[] fileChkSum)
        {
            return ByteArray.Compare(_dataCheckSum, ComputeFileDataCheckSum(fileChkSum));
        }

        /// <summary>
        /// Fixed 60-byte layout: 4+4+6+1+1+4+4+6+4+4+6 field bytes, then 16 checksum bytes.
        /// Integers use BitConverter's machine byte order. The decoding seeds and the size
        /// arithmetic all depend on this length.
        /// </summary>
        private byte[] SerializeToBytes()
        {
            List<byte[]> streams = new List<byte[]>();
            streams.Add(BitConverter.GetBytes(_updateNumber));
            streams.Add(BitConverter.GetBytes(_updateFileVersion));
            streams.Add(SerializeDateTimeToBytes(_updateFileDate));
            streams.Add(new byte[] { _clientVersionMajor });
            streams.Add(new byte[] { _clientVersionMinor });
            streams.Add(BitConverter.GetBytes(_subscriberID));
            streams.Add(BitConverter.GetBytes(_updateID));
            streams.Add(SerializeDateTimeToBytes(_updateDate));
            streams.Add(BitConverter.GetBytes(_issueID));
            streams.Add(BitConverter.GetBytes(_issueEditionID));
            streams.Add(SerializeDateTimeToBytes(_issueDate));
            streams.Add(_dataCheckSum ?? new byte[16]);

            int length = 0;
            foreach (byte[] arr in streams)
            {
                length += arr.Length;
            }

            byte[] data = new byte[length];
            int pos = 0;

            foreach (byte[] array in streams)
            {
                Array.Copy(array, 0, data, pos, array.Length);
                pos += array.Length;
            }
            return data;
        }

        /// <summary>
        /// Reads the SerializeToBytes layout at fixed offsets; bytes must hold at least startindex
        /// + 60.
        /// </summary>
        private void DeserializeFromBytes(byte[] bytes, int startindex)
        {
            _updateNumber = BitConverter.ToInt32(bytes, startindex); startindex += 4;
            _updateFileVersion = BitConverter.ToInt32(bytes, startindex); startindex += 4;
            _updateFileDate = DeserializeDateTimeFromBytes(bytes, startindex); startindex += 6;
            _clientVersionMajor = bytes[startindex++];
            _clientVersionMinor = bytes[startindex++];
            _subscriberID = BitConverter.ToInt32(bytes, startindex); startindex += 4;
            _updateID = BitConverter.ToInt32(bytes, startindex); startindex += 4;
            _updateDate = DeserializeDateTimeFromBytes(bytes, startindex); startindex += 6;
            _issueID = BitConverter.ToInt32(bytes, startindex); startindex += 4;
            _issueEditionID = BitConverter.ToInt32(bytes, startindex); startindex += 4;
            _issueDate = DeserializeDateTimeFromBytes(bytes, startindex); startindex += 6;
            _dataCheckSum = ByteArray.Copy(bytes, startindex, 16);
        }

        /// <summary>
        /// Six bytes: year code, month, day, hour, minute, second; sub-second parts are dropped.
        /// Years 2000-2069 map to 0-69 and 1970-1999 to 70-99, so 2015 becomes 15 and 1985 becomes
        /// 85. Any other year becomes 0xFF.
        /// </summary>
        private static byte[] SerializeDateTimeToBytes(DateTime dt)
        {
            byte[] bytes = new byte[6];
            if (dt.Year >= 2000 && dt.Year < (2000 + 70)) //for any date in [2000 - 2069]
                bytes[0] = (byte)(dt.Year - 2000);                  //save as (0 - 69)
            else if (dt.Year >= (1900 + 70) && dt.Year < 2000)  //for any date in [1970 - 1999]
                bytes[0] = (byte)(dt.Year - 1900);                  //save as (70 - 99)
            else
                bytes[0] = 0xFF;
            bytes[1] = (byte)dt.Month;
            bytes[2] = (byte)dt.Day;
            bytes[3] = (byte)dt.Hour;
            bytes[4] = (byte)dt.Minute;
            bytes[5] = (byte)dt.Second;
            return bytes;
        }

        /// <summary>
        /// 0xFF decodes to default(DateTime). Codes below 70 add 2000 and others add 1900, so 85
        /// gives 1985.
        /// </summary>
        private static DateTime DeserializeDateTimeFromBytes(byte[] bytes, int startindex)
        {
            if (bytes[startindex] == 0xFF) return default(DateTime);
            int year = (bytes[startindex] < 70 ? 2000 + bytes[startindex] : 1900 + bytes[startindex]);
            int month = bytes[++startindex];
            int date = bytes[++startindex];
            int hour = bytes[++startindex];
            int minute = bytes[++startindex];
            int second = bytes[++startindex];
            return new DateTime(year, month, date, hour, minute, second);
        }

        /// <summary>
        /// Signed size = original + delimiter length + 60 + 20; a 1,000,000-byte archive becomes
        /// 1,000,080 bytes.
        /// </summary>
        private void SetOriginalFileSize(long originFileSize)
        {
            _originalFileSize = originFileSize;
            _signedFileSize = _originalFileSize;
            _signedFileSize += GetSignatureDelimiterLength();
            _signedFileSize += SerializeToBytes().Length;
            _signedFileSize += 20;  //16 bytes md5 and 4 bytes length part 
        }

        private long GetOriginalFileSize()
        {
            return _originalFileSize;
        }

        /// <summary>
        /// Inverse of SetOriginalFileSize: subtracts the same 80 bytes from the real length.
        /// </summary>
        private void SetSignedFileSize(long signedFileSize)
        {
            _signedFileSize = signedFileSize;
            _originalFileSize = _signedFileSize;
            _originalFileSize -= 20;    //16 bytes md5 + 4 bytes length part 
            _originalFileSize -= SerializeToBytes().Length;
            _originalFileSize -= GetSignatureDelimiterLength();
        }

        private long GetSignedFileSize()
        {
            return _signedFileSize;
        }

        //NOTE: current not use signature delimiters
        private static byte[] GetSignatureDelimiter()
        {
            return null;
        }

        /// <summary>
        /// A null delimiter counts as length 0, so no delimiter bytes are written or counted in
        /// either size.
        /// </summary>
        private static int GetSignatureDelimiterLength()
        {
            byte[] delimiter = GetSignatureDelimiter();
            return (delimiter == null ? 0 : delimiter.Length);
        }

        /// <summary>
        /// Single-line dump of all fields, with the checksum in hex.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("UpdateNumber: ").Append(_updateNumber).
                Append(", UpdateFileVersion: ").Append(_updateFileVersion).
                Append(", UpdateFileDate: ").Append(_updateFileDate).
                Append(", ClientVersionMajor: ").Append(_clientVersionMajor).
                Append(", ClientVersionMinor: ").Append(_clientVersionMinor).
                Append(", SubscriberID: ").Append(_subscriberID).
                Append(", UpdateID: ").Append(_updateID).
                Append(", UpdateDate: ").Append(_updateDate).
                Append(", IssueID: ").Append(_issueID).
                Append(", IssueEditionID: ").Append(_issueEditionID).
                Append(", IssueDate: ").Append(_issueDate).
                Append(", DataCheckSum: ").Append(ByteArray.BytesToHexString(_dataCheckSum)).
                Append(", OriginalFileSize: ").Append(_originalFileSize).
                Append(", SignedFileSize: ").Append(_signedFileSize);
            return sb.ToString();
        }
    }
}

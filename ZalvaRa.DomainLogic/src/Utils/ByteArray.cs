/*
 * Static helpers that copy, compare, encode and hash byte arrays and turn objects into bytes and
 * back. SaveObjectToBytes and RestoreObjectFromBytes form a round trip through BinaryFormatter,
 * and GenerateRandomBytes derives a repeatable key stream from a seed with MD5.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace ZalvaRa.DomainLogic.Utils
{
    /// <summary>
    /// Byte array helpers for checksums, masks and serialised records.
    /// </summary>
    public static class ByteArray
    {
        public static byte[] Copy(byte[] data)
        {
            // Null stays null; otherwise the result is a new array holding the same bytes.
            return data == null ? null : (byte[])data.Clone();
        }

        public static byte[] Copy(byte[] data, int start, int len)
        {
            // Throws when start and len run past the end of data.
            byte[] ret = new byte[len];
            Array.Copy(data, start, ret, 0, len);
            return ret;
        }

        public static bool Compare(byte[] a, byte[] b)
        {
            // Two nulls are equal; one null is unequal to any array.
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        public static byte[] SaveObjectToBytes(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns null when the bytes do not hold a serialised object.
        /// </summary>
        public static object RestoreObjectFromBytes(byte[] data)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                    return new BinaryFormatter().Deserialize(ms);
            }
            catch (Exception)
            {
                // Any failure, including null data, gives null.
                return null;
            }
        }

        public static string BytesToString(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }

        public static byte[] StringToBytes(string s)
        {
            return Encoding.UTF8.GetBytes(s);
        }

        public static string BytesToHexString(byte[] data)
        {
            // Lowercase, two digits per byte: {0x0A, 0xFF} gives 0aff.
            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        public static byte[] HexStringToBytes(string hex)
        {
            // An odd last character is ignored, so 0af gives the single byte 0x0A; both letter
            // cases are read.
            byte[] ret = new byte[hex.Length / 2];
            for (int i = 0; i < ret.Length; i++)
                ret[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return ret;
        }

        public static string GuidBytesToHexString(byte[] data)
        {
            // Needs exactly 16 bytes; the Guid constructor reads its first three fields in reverse
            // byte order, so bytes 01 02 03 04 come out as 04030201, unlike BytesToHexString.
            return new Guid(data).ToString("N");
        }

        public static string BytesToBase64(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        public static byte[] CalculateMD5ChkSum(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
                return md5.ComputeHash(data);
        }

        /// <summary>
        /// A key stream of len bytes that depends only on the seed: MD5(seed, block number) for
        /// each 16-byte block. XOR with it masks data, and regenerating it unmasks them.
        /// </summary>
        public static byte[] GenerateRandomBytes(int len, byte[] seed)
        {
            byte[] ret = new byte[len];
            byte[] input = new byte[seed.Length + 4];
            Array.Copy(seed, input, seed.Length);
            using (MD5 md5 = MD5.Create())
            {
                // Example: len 20 runs blocks 0 and 1, taking 16 bytes from the first hash and 4
                // from the second; len 0 returns an empty array.
                for (int block = 0; block * 16 < len; block++)
                {
                    // The block number fills the last four bytes of input in the machine's byte
                    // order, so each block hashes a different input.
                    BitConverter.GetBytes(block).CopyTo(input, seed.Length);
                    byte[] h = md5.ComputeHash(input);
                    Array.Copy(h, 0, ret, block * 16, Math.Min(16, len - block * 16));
                }
            }
            return ret;
        }
    }
}

/*
 * Hashes a file with MD5 and compares the result with an expected hex string.
 */
using System;
using System.IO;

namespace ZalvaRa.DomainLogic.Utils
{
    /// <summary>
    /// MD5 of a file as 32 hex characters, as update lists carry it.
    /// </summary>
    public static class CRCCheckUtils
    {
        public static string GetHashFromFile(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                return ByteArray.BytesToHexString(md5.ComputeHash(fs));
        }

        public static bool CheckDownloadIntegrity(string path, string hash)
        {
            if (!File.Exists(path) || hash == null)
                return false;
            // The expected hash is trimmed and compared ignoring case, so an uppercase or
            // space-padded value still matches; a missing file or a null hash gives false.
            return string.Equals(GetHashFromFile(path), hash.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}

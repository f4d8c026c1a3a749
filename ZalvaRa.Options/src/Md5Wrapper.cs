/*
 * Turns strings into lowercase hexadecimal MD5 digests and checks text against a stored digest.
 */
using System.Security.Cryptography;
using System.Text;
using System;

namespace ZalvaRa.Options
{
	public class Md5Wrapper
	{
		public static string GetMd5Hash(string input)
		{
			var md5Hasher = new MD5CryptoServiceProvider();

			// Text is encoded with the process's default encoding, so non-ASCII text can hash
			// differently under another code page. The output is 32 hex characters.
			var data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));
			var sBuilder = new StringBuilder();

		    foreach (var item in data)
				sBuilder.Append(item.ToString("x2"));

		    return sBuilder.ToString();
		}

		/// <summary>
		/// The comparison ignores case, so an uppercase hex digest also matches.
		/// </summary>
		public static bool VerifyMd5Hash(string input, string hash)
		{
			var hashOfInput = GetMd5Hash(input);
			var comparer = StringComparer.OrdinalIgnoreCase;

            return comparer.Compare(hashOfInput, hash) == 0;
        }
	}
}

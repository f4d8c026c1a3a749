/*
 * Holds mail-sending settings that are saved to and loaded from an XML file with XmlSerializer,
 * with the SMTP password kept only in RSA-encrypted form. Password encrypts into EncodedPassword
 * on set and decrypts from it on get, using the key in pKey. Every constructed object, including
 * one made while deserializing, becomes the shared Instance.
 */
using System;
using System.IO;
using System.Resources;
using System.Security.Cryptography;
using System.Text;

using System.Xml.Serialization;

namespace ZalvaRa.Options
{
	[Serializable, XmlRoot("MailingSettings")]
	public class MailerSettings
	{
		#region private key

        // Key made for this build (the original was removed): encrypts the SMTP password in the
        // settings file, so a file written with another key cannot be read back.
        [XmlIgnore]
        public const string pKey = "<RSAKeyValue><Modulus>4potukaIZyQRR74nfinUoeKQn1GklVoVd107HwpPfmoHshRPmDM4Qw0RXkYOWiDPh5CvPvRIxeLfbdK1NImZEZAp9K77r3Ci8zUgU5QBQ3h12u4g9ag3u8CfwUHbEWhnNrs/fk32YMVFJKmqFtemhtrbjzYrPAfAaPxLQQjjeBS7jy4OeI4edcqWByuU2AxOMsVo8Rrz5tvTpJKzlVaDC0Wzs10mvSavt0nqGxC2GqbnNMJfB/zJ5yAnQYIqIImyMpyZfUx/yoe938qhdGUxRRy3bNsHjlrjm49ZgRUNBR7aMDtPf197GvnXNOhruMndvzM+cGS4uAmFst5GCIVA2Q==</Modulus><Exponent>AQAB</Exponent><P>/0LRzt7KVsO80tzbWfGtYFj/Q9zCKeVM0tx5FJlWTjFij/rwuHIpPom28kpmwRe1DPom31od/n6Trq2DJpbYvH79+paJK6QSo1rqYE1GFw8txoNzazwGFSPbEpLz9s2Th7kkCgvf1s2oR53tS/aSJYbEjDN6h8JKBJCQyJfvmsE=</P><Q>40IejFLBuMCs0pfSifBMxNar8gpP9UauL+zvhryp5bS8m+PjMjDPPkr/tspIypdrPaSrlpwFdbaC/tahT+sR79FFt7702Jy9WwGXgsIUbSEvKsKiWpyU++9JSNznwPvCKoswv6U4ldHDpy9kHLpHf0ux38NKbYS6IxrX7aNcJBk=</Q><DP>ujlBX67h5xK9+wftb10Fo7jJ4fR4IqCKv3rhSsnjUQBua6QjYizHMjy+H11wQYbOKz2EhoX0Q+qMS2+CsvByBnKPT/Xq9M+qWUrGmqNFcyU7vAvCdIVB2sJh3Ncg7PllnCrRxBKNpuQ61KS+riCg1ofPdIlJ5ykzXskpF27g+wE=</DP><DQ>rCMEEpQIypGfFnELd5I+BAb6/P4UrJvaCtE0aWF0a1roVkhaakUQZYXXhbRZSKNDBtE5a35IoG4bcT5Pt8I9tuJUJacNvRmUUF+3TMMHR9YP7Rq6cVoTe3U3lGpHXSUVYLZHuZJDdzAJPBSohx4OU/yZAf3h3WzgtQB7ODQ58dk=</DQ><InverseQ>+vkhD/Xoc1tjzNgQKNKUwlBGJ+OH30uQXPVOuP1XDfv5CpvpJvvJZB88w1PIQl4wchD8iJlQ/AINsQ1H0PX3IDNn7CYghFQElDk6nTCIxLPhOUcq94VryofBYulgdirVqvE2eeQJkKaE0t1Ycg2mGG2ugVmvS/zjtBvnWY/gSK4=</InverseQ><D>C5LS15L/J/9uV4L1iurRhqQm/VAi7xLfCk3rdVomNb9uHbEOYKhrDPenpbA/zugimVqxLK624c6E2Vvb7+9AL2a00d+3EJ6Y4AGcYVBroRnPsSsc6VcaY59CuZDmwrSZovC83TNXrFke/zCgNJL2mSgn8yBR5HrD38jVAiEVVx5lUfHVTIDlKPxpxR2g0myahiNKLI7HaLUPTcZQXznGCJB3ewo4VOD7rdlWBqCjVUMWj8zlU0lNqG519o9I24blOsqOIdkYs6+8GxU1zjzVmrvxv6yu/rypoNiQGeqa+Rb80D5hoqe77GES1+mdWMQy8BpzyIz5ozXiN9DQE6wGgQ==</D></RSAKeyValue>";
		#endregion

		/// <summary>
		/// Null until the first object is constructed. Each new object replaces it, so after
		/// LoadFromXML it points at the loaded settings.
		/// </summary>
		[XmlIgnore, NonSerialized]
		private static MailerSettings _instance;

		[XmlIgnore]
		public static MailerSettings Instance
		{
			get { return _instance; }
		}

		public MailerSettings()
		{
			_instance = this;
		}

		/// <summary>
		/// XmlSerializer writes this as base64 text. Null means no password is stored.
		/// </summary>
		[XmlElement]
		public Byte[] EncodedPassword;

		/// <summary>
		/// The getter decrypts with PKCS#1 v1.5 padding, since OAEP is off, and decodes the bytes
		/// as UTF-16; bytes encrypted under another key make Decrypt throw CryptographicException.
		/// The setter encodes at two bytes per character before encrypting. A null value throws,
		/// and so does a password longer than the key allows with that padding.
		/// </summary>
		[XmlIgnore]
		public string Password
		{
			get
			{
				if (EncodedPassword == null) return String.Empty;

				RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
				rsa.FromXmlString(pKey);

				byte[] encryptedData;

				encryptedData = rsa.Decrypt(EncodedPassword, false);
			
				UnicodeEncoding encoding = new UnicodeEncoding();
				return encoding.GetString(encryptedData);
			}
			set
			{
				UnicodeEncoding bytesConverter = new UnicodeEncoding();
				var bytesUnencoded = bytesConverter.GetBytes(value);
				
				RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
				rsa.FromXmlString(pKey);

				EncodedPassword = rsa.Encrypt(bytesUnencoded, false);
			}
		}

		[XmlElement("SMTP")]
		public string SMTP { get; set; }

		[XmlElement("SMTPPort")]
		public int SMTPPort { get; set; }

		[XmlElement("EMail")]
		public string EMail { get; set; }

		[XmlElement("Subject")]
		public string Subject { get; set; }

		[XmlElement("Body")]
		public string Body { get; set; }
		
        [XmlElement("NotificationSubject")]
        public string NotificationSubject { get; set; }

        [XmlElement("NotificationBody")]
        public string NotificationBody { get; set; }
		
        [XmlElement("MaxUpdateSize")]
        public uint MaxUpdateSize { get; set; }

		/// <summary>
		/// Reads Password, so an EncodedPassword that cannot be decrypted makes this throw rather
		/// than return false. The notification fields and MaxUpdateSize are not checked.
		/// </summary>
		public bool CheckValid()
		{
			return !String.IsNullOrEmpty(SMTP)
			       && SMTPPort != 0
			       && !String.IsNullOrEmpty(Password)
			       && !String.IsNullOrEmpty(EMail)
			       && !String.IsNullOrEmpty(Subject)
			       && !String.IsNullOrEmpty(Body);
		}

		/// <summary>
		/// Creates the target directory if it is missing. FileMode.Create replaces an existing
		/// file.
		/// </summary>
		public void DumpToXML(string file)
		{           
            if (!Directory.Exists(Path.GetDirectoryName(file)))
                Directory.CreateDirectory(Path.GetDirectoryName(file));

			using (FileStream Stream = new FileStream(file, FileMode.Create))
			{
				XmlSerializer xs = new XmlSerializer(typeof(MailerSettings));
				xs.Serialize(Stream, this);
			}
		}

		/// <summary>
		/// Throws if the file is missing or malformed. Elements absent from the file keep their
		/// default values, null or zero.
		/// </summary>
		public static MailerSettings LoadFromXML(string file)
		{
			using (FileStream Stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				XmlSerializer xs = new XmlSerializer(typeof(MailerSettings));
				return (MailerSettings)xs.Deserialize(Stream);
			}
		}
	}
}

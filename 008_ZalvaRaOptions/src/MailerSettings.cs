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

        [XmlIgnore]
        public const string pKey = "RSA_PRIVATE_KEY_XML_PLACEHOLDER";
		#endregion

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

		[XmlElement]
		public Byte[] EncodedPassword;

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

		public bool CheckValid()
		{
			return !String.IsNullOrEmpty(SMTP)
			       && SMTPPort != 0
			       && !String.IsNullOrEmpty(Password)
			       && !String.IsNullOrEmpty(EMail)
			       && !String.IsNullOrEmpty(Subject)
			       && !String.IsNullOrEmpty(Body);
		}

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

		public static MailerSettings LoadFromXML(string file)
		{
			using (FileStream Stream = new FileStream(file, FileMode.Open))
			{
				XmlSerializer xs = new XmlSerializer(typeof(MailerSettings));
				return (MailerSettings)xs.Deserialize(Stream);
			}
		}
	}
}

using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;




namespace ZalvaRa.DomainLogic.UpdateService
{
    [Serializable()]
    [XmlRoot("ServiceSchedule")]
    public class UpdateSchedule
    {
        [XmlElement("ScheduledTime")]
        public DateTime ScheduledTime { get; set; }

        [XmlElement("DaysToNotify")]
        public Int32 DaysToNotify { get; set; }

        [XmlElement("SendNotifications")]
        public Boolean SendNotifications { get; set; }

        [XmlElement("DatabaseServer")]
        public String DatabaseServer { get; set; }

        [XmlElement("OnlineUpdateServerRoot")]
        public String OnlineUpdateServerRoot { get; set; }

        [XmlElement("OnlineUpdateServerEnabled")]
        public Boolean OnlineUpdateServerEnabled { get; set; }

        [XmlArray("UpdateItems")]
        public List<UpdateItem> UpdateItems { get; set; }

        [XmlArray("ReSendItems")]
        public List<ReSendUpdateItem> ReSendItems { get; set; }

        [XmlElement("OnlineUpdateServerCopyToNetwork")]
        public Boolean OnlineUpdateServerCopyToNetwork { get; set; }

        [XmlElement("OnlineUpdateServerNetworkPath")]
        public String OnlineUpdateServerNetworkPath { get; set; }

        [XmlElement("OnlineUpdateServerLogin")]
        public String OnlineUpdateServerLogin { get; set; }

        [XmlIgnore()]
        public const string pKey =
        "RSA_KEY_XML_PLACEHOLDER"; 


        /// <summary>
        /// Only this field holds the password in the XML file; it stays public because
        /// XmlSerializer writes public fields and properties only.
        /// </summary>
        [XmlElement]
        public Byte[] EncodedOnlineUpdateServerPassword;

        /// <summary>
        /// Each get or set builds a new provider from pKey, so the stored bytes can be read back
        /// only with that same key.
        /// </summary>
        [XmlIgnore()]
        public String OnlineUpdateServerPassword
        {
            get {
                // A schedule whose password was never set has no encoded bytes, so the getter
                // returns an empty string instead of decrypting.
                if (this.EncodedOnlineUpdateServerPassword == null)
                {
                    return "";
                }
                RSACryptoServiceProvider DecryptProvider = new RSACryptoServiceProvider();
                DecryptProvider.FromXmlString(pKey); // private and public parts
                // Decryption needs the private half of the key in pKey; the false argument selects
                // PKCS#1 v1.5 padding, which must match the Encrypt call in the setter.
                Byte[] Password = DecryptProvider.Decrypt(this.EncodedOnlineUpdateServerPassword, false);
                UnicodeEncoding ByteConverter = new UnicodeEncoding();
                return ByteConverter.GetString(Password);
            }
            set {
                UnicodeEncoding ByteConverter = new UnicodeEncoding();
                // UTF-16 turns each character into two bytes, and RSA can only encrypt a limited
                // length in one block, so a long password makes Encrypt throw.
                Byte[] PasswordBytes = ByteConverter.GetBytes(value);
                RSACryptoServiceProvider EncryptProvider = new RSACryptoServiceProvider();                                
                EncryptProvider.FromXmlString(pKey);
                this.EncodedOnlineUpdateServerPassword = EncryptProvider.Encrypt(PasswordBytes, false);
            }
        }

        [XmlElement("OnlineUpdateServerDomain")]
        public String OnlineUpdateServerDomain { get; set; }
        
        /// <summary>
        /// Returns null when the file is absent, so callers must treat null as "no schedule yet".
        /// </summary>
        public static UpdateSchedule LoadSchedule(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                XmlSerializer x2 = new XmlSerializer(typeof(UpdateSchedule));
                return (UpdateSchedule)x2.Deserialize(fs);
            }
                        
        }

        public static void SaveSchedule(UpdateSchedule s, string path)
        {
            // FileMode.Create truncates an existing file, so the saved schedule replaces the old
            // one entirely.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                XmlSerializer xsz = new XmlSerializer(typeof(UpdateSchedule));
                xsz.Serialize(fs, s);
            }
        }

    }

    [Serializable()]
    public class UpdateItem
    { 
        [XmlElement("Subscriber")]
        public Int32 SubscriberID { get; set; }

        [XmlElement("UpdateNumber")]
        public Int32 UpdateNumber { get; set; }

        [XmlElement("SendByMail")]
        public Boolean SendByMail { get; set; }

        [XmlArray("DocumentsInUpdate")]
        public List<Int32> DocumentsUpdates { get; set; }

        public UpdateItem()
        { 
        
        }

    }

    /// <summary>
    /// Lists the update numbers to send again for each subscriber.
    /// </summary>
    public class ReSendUpdateItem
    {
        [XmlElement("Subscriber")]
        public Int32 SubscriberID { get; set; }

        [XmlArray("UpdateToReSend")]
        public List<Int32> UpdateNumbers { get; set; }
    }

}

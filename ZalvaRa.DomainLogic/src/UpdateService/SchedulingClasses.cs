/*
 * Holds the update service's schedule settings and persists them as an XML file, using
 * XmlSerializer over the attributed properties. A caller loads the file with LoadSchedule, reads
 * or changes the properties, and writes them back with SaveSchedule. The file holds the
 * per-subscriber update and resend lists and the publishing login, but never the plain password.
 * The password is RSA-encrypted into a byte array on assignment and decrypted on each read.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;




namespace ZalvaRa.DomainLogic.UpdateService
{
    /// <summary>
    /// Root of the XML document; the XmlElement and XmlArray names here are the tag names in
    /// existing files, so renaming one leaves that value unread from older files.
    /// </summary>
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

        /// <summary>
        /// No initializer, so this stays null after loading unless the file contains the element.
        /// </summary>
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

        // Key made for this build (the original was removed): encrypts the publishing password
        // in the schedule file.
        [XmlIgnore()]
        public const string pKey =
        "<RSAKeyValue><Modulus>yBL3lk4lfBGplVPGKauL2Twuma5pVBWFKGNrWf27MHB0Cb5iw+icK0ypRnV9TL01Q4gNF0LD7G//m+Wj/LKl1uvX0dbH+FRK+QBr++qoDhXYZ9zqjmntonWHCTJhHMI0kVppeHwoI6HOCl2eGSC3n8A4x/HrYrhOUKzNhOWZHn+r5o1D4L8joVccqVMRkTd5SjMkDSgH9BSlFfeXRLAllgKly+o73B7ysRa1zBSRcn69q/nEO158VZN6IY+OOkdgWXfZlVQ8Pr71acUABwjkgatlWY03BdmFVWtHLQnC/0Rc+0odd6qRqxAvREe8FGd3RY1ynZSMWLxtGaozATB7Pw==</Modulus><Exponent>AQAB</Exponent><P>5WejK2ncj1MmoB4x5moeVzQ+cEJsbnmLuyJh/dwAbspJsacXEGTqX72/jAk0fFplTXBSKZc69j8NtZQHMVWumIzXWadQSH7lW3nBpZ6G9PPcL1MU+6hucOHvLRHau6AprACmeCn1c4PPuA260FbyM3LOlygubOBMjSTC3N/hMqM=</P><Q>30TXScVOqveA8NfH+4wA79ahcydkTOyu2rknnSjufnSWJF6dXHvf50e5rVmjm4iGUbAQARNKpkowLEB4U5dYQxlcrQmXqeh/R6YAFIl/jM+kH28bQ0s35TYVj7hi8rMYBGadeLjPwSA/Jzx48XzcLdYFedILD1Zj3biWf4syerU=</Q><DP>CXcNNG1ZvFAh99lHFcqrFc4CBX+4GZbKPR5eDKtXGTsfb0UFnpeLVAfwL0bx82+HXnqT6UNkG2Tem+9PnKl8Wq70864DkfoqXGvZoYu45cJqA0naQ8ffRqkLxUBHVhZ1obMlKzAQAIQfvehTHOV5eMXz4Ci4QaW/gtNRduuFzyE=</DP><DQ>dQB2ccpcN2wMvinWOxRbSVSItvflsAo4d5agE9PnZ41hQR30CQtBgsorm5RmEJOzEAvb1zRs4kfuhsIiTGv7bO5ViriEKh4U1U9Aq4KCvR/zOiXXe6RnXk7BbdeKwvTnmSbNTv5KoUJs1fryxlpQaBTIOdbAxQDYxNB+zcf8ZCE=</DQ><InverseQ>l7534On/UvkR4l7CdBHmPPaIqeSoJSO35ebm/r/7eeVEHhf7+igpYLTWVv0PcmLwi+mtR9hw5JcftoIVS96XQ2ydRLgYTzsOUHgjYdPaVUqUYyca69pkZpA5s3kksKF0OeHx80+ikMXWGLqjr0mHFmSd2eagiwAJsAOFVW58jIc=</InverseQ><D>Y0hyP06ZMFetcTIouF3t4IeKUm3ny7eAI/ot9/K+1LtBAeLNrQz9jkkVCSddXdrYlyHo6R2TDv3G+Iw807WtMRlIuFMeWX8u0yCf9VtNOOwjPus0JCaxqzgqIeizoytGHckhZI4r9v6guakaPrrrFCW1p5bHqW3vQv51YBj1Ylm1CC70Dc/p7z/ekcnUo2Ce8qiz/zpffVbzzplsnxCZjjfyphfmlfa+18MnTSua4SHu+vNoW6YbbJEfKkKmcwTstO6XtQ19mRWzlxHHtvI+oMLOC5+xZIqsywna60r9iRwsmqnzrpGhF8xRbTZDrZGqBQbTSlZyi4qtA1RUIBq8HQ==</D></RSAKeyValue>"; 


        /// <summary>
        /// Only this ciphertext reaches the XML, where XmlSerializer writes the byte array as
        /// base64 text, so the password can be set and saved without storing it in plain form.
        /// </summary>
        [XmlElement]
        public Byte[] EncodedOnlineUpdateServerPassword;

        /// <summary>
        /// Kept out of the XML; every get or set does an RSA operation with the embedded key on
        /// EncodedOnlineUpdateServerPassword.
        /// </summary>
        [XmlIgnore()]
        public String OnlineUpdateServerPassword
        {
            get {
                // A schedule that never had a password set reads back as an empty string rather
                // than failing the decrypt.
                if (this.EncodedOnlineUpdateServerPassword == null)
                {
                    return "";
                }
                RSACryptoServiceProvider DecryptProvider = new RSACryptoServiceProvider();
                DecryptProvider.FromXmlString(pKey); // private and public parts
                // Passing false selects PKCS#1 v1.5 padding, which must match the setter;
                // ciphertext from another key or padding makes Decrypt throw.
                Byte[] Password = DecryptProvider.Decrypt(this.EncodedOnlineUpdateServerPassword, false);
                UnicodeEncoding ByteConverter = new UnicodeEncoding();
                return ByteConverter.GetString(Password);
            }
            set {
                // UTF-16 bytes, matching the getter's decoding, so each character costs two bytes
                // of the limited RSA plaintext.
                UnicodeEncoding ByteConverter = new UnicodeEncoding();
                Byte[] PasswordBytes = ByteConverter.GetBytes(value);
                RSACryptoServiceProvider EncryptProvider = new RSACryptoServiceProvider();                                
                EncryptProvider.FromXmlString(pKey);
                // The plaintext must fit in a single RSA block for this key, and a longer password
                // makes Encrypt throw. The padding is random, so setting the same password twice
                // gives different stored bytes.
                this.EncodedOnlineUpdateServerPassword = EncryptProvider.Encrypt(PasswordBytes, false);
            }
        }

        [XmlElement("OnlineUpdateServerDomain")]
        public String OnlineUpdateServerDomain { get; set; }
        
        /// <summary>
        /// Returns null when the file is missing, so callers must check before use; a malformed
        /// file makes Deserialize throw.
        /// </summary>
        public static UpdateSchedule LoadSchedule(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            // Read-only access, and the stream is disposed when the using block exits, including
            // when deserialization throws.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer x2 = new XmlSerializer(typeof(UpdateSchedule));
                return (UpdateSchedule)x2.Deserialize(fs);
            }
                        
        }

        public static void SaveSchedule(UpdateSchedule s, string path)
        {
            // FileMode.Create overwrites an existing file from the start, so a failure during
            // Serialize can leave a partly written schedule.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                XmlSerializer xsz = new XmlSerializer(typeof(UpdateSchedule));
                xsz.Serialize(fs, s);
            }
        }

    }

    /// <summary>
    /// One pending update for one subscriber, listing the document IDs it carries; stored inside
    /// the schedule's UpdateItems array.
    /// </summary>
    [Serializable()]
    public class UpdateItem
    { 
        [XmlElement("Subscriber")]
        public Int32 SubscriberID { get; set; }

        [XmlElement("UpdateNumber")]
        public Int32 UpdateNumber { get; set; }

        [XmlElement("SendByMail")]
        public Boolean SendByMail { get; set; }

        /// <summary>
        /// Serialized as a DocumentsInUpdate element holding one child element per ID.
        /// </summary>
        [XmlArray("DocumentsInUpdate")]
        public List<Int32> DocumentsUpdates { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create items while reading the
        /// file.
        /// </summary>
        public UpdateItem()
        { 
        
        }

    }

    /// <summary>
    /// A subscriber and the update numbers to send to them again, stored in the schedule's
    /// ReSendItems array; XmlSerializer does not need the Serializable attribute here.
    /// </summary>
    public class ReSendUpdateItem
    {
        [XmlElement("Subscriber")]
        public Int32 SubscriberID { get; set; }

        [XmlArray("UpdateToReSend")]
        public List<Int32> UpdateNumbers { get; set; }
    }

}

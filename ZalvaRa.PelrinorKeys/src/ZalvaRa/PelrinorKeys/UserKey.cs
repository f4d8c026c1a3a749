namespace ZalvaRa.PelrinorKeys
{
    using System;

    public class UserKey : SecurityKey
    {
        private byte[] encryptionKey;

        public UserKey(bool shared) : base(shared)
        {
            this.encryptionKey = new byte[0xc0];
        }

        public UserKey(bool shared, uint index) : base(shared, index)
        {
            this.encryptionKey = new byte[0xc0];
        }

        public void CreateEncryptionKey(long recordID)
        {
            this.CreateKey(1, 1, recordID);
        }

        private void CreateKey(int userID, int userType, long recordID)
        {
            byte[] ukey = new byte[0x10];
            CreateSoftKey(userID, userType, ukey);
            CreateSoftEncryptionKey(ukey, recordID, this.encryptionKey);
        }

        public void CreateEncryptionKey(long recordID, byte[] encKey)
        {
            this.CreateEncryptionKey(recordID);
            Array.Copy(this.EncryptionKey, encKey, this.EncryptionKey.Length);
        }

        public bool Decrypt(byte[] encKey, byte[] data, byte[] chkSum)
        {
            SoftEncryptionKeyData data2 = ExtractSoftEncryptionKeyData(encKey);
            if (data2 == null)
            {
                return false;
            }
            ChecksumVerifier set = new ChecksumVerifier(chkSum);
            if (set.io())
            {
                return false;
            }
            int userID = data2.userID;
            int userType = data2.userType;
            if ((userID != 1) || (userType != 1))
            {
                return false;
            }
            if (set.im())
            {
                userID = TrialSubscriberID;
                userType = TrialSubscriptionType;
            }
            else
            {
                userID = NormalSubscriberID;
                userType = NormalSubscriptionType;
            }
            if (!this.IsValidUser(userID, userType))
            {
                return false;
            }
            this.CreateKey(userID, userType, data2.contentID);
            return cj(this.EncryptionKey, data, chkSum);
        }

        private bool IsValidUser(int userID, int userType)
        {
            return (!IsOldStyleTrialUserID(userID) && ((userID != 0) && ((userType == 0x100) || IsTrialUserTypeCode(userType))));
        }

        public string GetUserHash()
        {
            return string.Empty;
        }

        public void WriteSecureUpdate(byte[] secureData)
        {
        }

        public void WriteUpdate(byte[] update)
        {
        }

        public byte[] EncryptionKey
        {
            get
            {
                return this.encryptionKey;
            }
        }
    }
}

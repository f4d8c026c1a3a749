/*
 * Derives 16-byte user keys and 196-byte encryption keys for a device. Each result goes into a
 * per-instance buffer, and LastUserKey and LastEncryptionKey expose those buffers directly. A type
 * code of zero, or a user key whose type reads as zero, selects the native library; other types
 * use the inherited soft derivation. GetUserHash chains both steps and turns the encryption key
 * into a string. Every non-zero native result becomes a KeyException carrying that code.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace ZalvaRa.PelrinorKeys
{
    public class MasterKey : SecurityKey
    {
        /// <summary>
        /// Every user-key derivation reuses this array, and the property returns the array itself,
        /// so a caller holding it sees its contents change on the next CreateUserKey.
        /// </summary>
        private byte[] LastUKey = new byte[16];
        public byte[] LastUserKey { get { return LastUKey; } }

        private byte[] LastEKey = new byte[196];
        public byte[] LastEncryptionKey { get { return LastEKey; } }

        public MasterKey(bool shared)
            : base(shared)
        {
        }

        public MasterKey(bool shared, uint index)
            : base(shared, index)
        {
        }

        /// <summary>
        /// Order matters: the encryption key is derived from the LastUserKey just filled for this
        /// userID and type, with MyMagicNumber as the record ID.
        /// </summary>
        public string GetUserHash(int userID, int userTypeCode)
        {
            CreateUserKey((uint)userID, userTypeCode);
            CreateEncryptionKey(LastUserKey, SecurityKey.MyMagicNumber);
            return GetStringFromBytes(LastEncryptionKey);
        }

        private void InternalCreateUserKey(uint id)
        {
            var r = PelrinorDllFunctions.ACreateUserKeyFromMaster(_device, id, LastUKey);
            if (r != 0)
                throw new KeyException(r, "ACreateUserKey error #" + r);
        }

        private void InternalCreateUserKey(uint id, byte[] key)
        {
            InternalCreateUserKey(id);
            // All 16 bytes are copied, so key needs at least 16 elements or Array.Copy throws.
            Array.Copy(LastUKey, key, LastUKey.Length);
        }

        //===========================================================
        public void CreateUserKey(uint userID, int userTypeCode)
        {
            // In an unchecked context the cast to int wraps IDs above int.MaxValue, so 4294967295
            // reaches the soft path as -1.
            if (userTypeCode != 0)
                CreateSoftKey((int)userID, userTypeCode, LastUKey); 
            else
                InternalCreateUserKey(userID);
        }

        public void CreateUserKey(uint userID, int userTypeCode, byte[] ukey)
        {
            if (userTypeCode != 0)
            {
                CreateSoftKey((int)userID, userTypeCode, LastUKey);
                Array.Copy(LastUKey, ukey, LastUKey.Length);
            }
            else
            {
                InternalCreateUserKey(userID, ukey);
            }
        }

        public void CreateEncryptionKey(byte[] userKey, long recordID)
        {
            // Zeroing first means any bytes that the chosen derivation does not write hold zeros,
            // not the previous key.
            for (var i = 0; i < LastEKey.Length; i++)
                LastEKey[i] = 0;
            var uType = GetUserTypeByKey(userKey);
            if (uType != 0)
            {
                CreateSoftEncryptionKey(userKey, recordID, LastEKey);
            }
            else
            {

                var r = PelrinorDllFunctions.ACreateEncryptKeyFromUserKey(userKey, recordID, LastEKey);
                if (r != 0)
                {
                    throw new KeyException(r, "ACreateEncryptionKey error #" + r);
                }
            }
        }

        public void CreateEncryptionKey(byte[] userKey, long recordID, byte[] encKey)
        {
            CreateEncryptionKey(userKey, recordID);
            Array.Copy(LastEKey, encKey, LastEKey.Length);
        }

        public void GenerateRemUpdate(KeyConfig cfg)
        {
           var r = PelrinorDllFunctions.ASetConfig (_device, cfg.keyFile,  cfg.password, cfg.increment, cfg.intervals, cfg.delays,
                                               cfg.startDelay, cfg.key, cfg.updateNum, cfg.lockRecID, cfg.remoteUpdate);
									
            if (r != 0) 
            {
                throw new KeyException(r, "ASetConfig error #" + r);
            }
        }

		public void CreateSecureUpdate (string keyFile, string password, uint serial, byte[] data, out byte[] securedata) {
			// Each call creates a new 80-byte buffer for the native output, so results from
			// earlier calls are not overwritten.
			securedata = new byte[80];
			var r = PelrinorDllFunctions.ACreateSecureUpdateConfig(keyFile, password, SecurityKey.KeyFamily, serial, data, securedata);
			if(r!=0) {
				throw new KeyException (r, "ACreateSecureUpdate error #" + r);
			}
			
		}

        public void CreateNetLicenseUpdate(string keyFile, string password,  uint serial, byte netLicenseCount, out byte[] secureData)
        {
            // The 32-byte update block is all zeros except its last byte, which holds the license
            // count (0 to 255).
            var updData = new byte[32];
            updData[31] = netLicenseCount;
            CreateSecureUpdate(keyFile, password, serial,updData, out secureData);
        }
    };
}

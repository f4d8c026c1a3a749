using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZalvaRa.PelrinorKeys
{
    /// <summary>
    /// Base of UserKey and MasterKey. An instance holds an open key device; the static part keeps
    /// the subscriber's licence state (subscription, trial, expiry, last installed update), which
    /// is stored through the SettingsDataFunc given to Initialize, and the software key helpers.
    /// </summary>
    public class SecurityKey : IDisposable
    {
        public delegate void SomeDeleg();

        public class KeyConfig
        {
            public string keyFile;
            public string password;
            public byte increment;
            public ushort[] intervals = new ushort[3];
            public ushort[] delays = new ushort[4];
            public ushort startDelay;
            public byte[] key = new byte[16];
            public byte updateNum;
            public ulong lockRecID;
            public byte[] remoteUpdate;
        }

        protected class SoftEncryptionKeyData
        {
            public int userID;
            public int userType;
            public long contentID;
        }

        /// <summary>
        /// io(): the checksum is not a 4-byte ComputeCRC value. im(): the reader holds a trial
        /// subscription, so its trial id and type derive the key.
        /// </summary>
        protected class ChecksumVerifier
        {
            private byte[] chk;
            public ChecksumVerifier(byte[] chkSum) { chk = chkSum; }
            public bool io() { return chk == null || chk.Length != 4; }
            public bool im() { return TrialSubscription; }
        }

        // Record id of the per-subscriber hash (update folder name).
        public static readonly long MyMagicNumber = long.MaxValue;
        public static readonly uint KeyFamily = 1;
        // A soft encryption key: user id, user type, content id, then 176 derived bytes.
        private const int SoftKeyLength = 192;
        private const int NormalType = 0x100;

        public static bool useNetwork = false;

        private static LogInfoStrFunc logFunc;
        private static SettingsDataFunc settingsFunc;
        private static byte[] session;
        private static bool activateMode;
        private static int violation;

        // Stored state (see Save/Load).
        private static int subscriptionType;
        private static int normalSubscriberId;
        private static int[] activationCode;
        private static int trialSubscriberId;
        private static int trialType;
        private static DateTime trialStart;
        private static DateTime expiration = DateTime.MaxValue;
        private static bool expired;
        private static bool partialTrial;
        private static int lastInstalledUpdate;
        private static byte[] commonChecksum;
        private static byte[] pendingChecksum;

        protected uint _device;
        private uint serial;
        private readonly bool shared;
        private readonly uint index;

        /// <summary>
        /// Shared mode may run without a device: the software key needs none, and every device
        /// call still fails. Exclusive mode needs the device and throws KeyException without it.
        /// </summary>
        public SecurityKey(bool shared)
        {
            this.shared = shared;
            try { ReopenKey(); }
            catch (KeyException) { if (!shared) throw; }
        }

        public SecurityKey(bool shared, uint index)
        {
            this.shared = shared;
            this.index = index;
            ReopenKey();
        }

        public uint Serial { get { return serial; } }
        public uint Device { get { return _device; } }

        public void ReopenKey()
        {
            Dispose();
            uint s = index;
            uint device;
            int r = PelrinorDllFunctions.AConnect(IntPtr.Zero, shared ? 1u : 0u, ref s, out device);
            if (r != 0)
                throw new KeyException(r, "AConnect error #" + r);
            _device = device;
            serial = s;
        }

        public void Dispose()
        {
            if (_device != 0)
                PelrinorDllFunctions.ADisconnect(_device);
            _device = 0;
        }

        public static void SetConfiguration(uint device, KeyConfig cfg)
        {
            int r = cfg.remoteUpdate == null
                ? PelrinorDllFunctions.ASetConfig(device, cfg.keyFile, cfg.password, cfg.increment, cfg.intervals, cfg.delays, cfg.startDelay, cfg.key, cfg.updateNum, cfg.lockRecID, IntPtr.Zero)
                : PelrinorDllFunctions.ASetConfig(device, cfg.keyFile, cfg.password, cfg.increment, cfg.intervals, cfg.delays, cfg.startDelay, cfg.key, cfg.updateNum, cfg.lockRecID, cfg.remoteUpdate);
            if (r == (int)PelrinorErrors.PELRINOR_ERROR_INVALID_PASSWORD)
                throw new PasswordException("ASetConfig: invalid password");
            if (r != 0)
                throw new KeyException(r, "ASetConfig error #" + r);
        }

        //==========   set-up   ====================================
        public static void Initialize(LogInfoStrFunc log) { logFunc = log; }

        public static void Initialize(SettingsDataFunc settings)
        {
            settingsFunc = settings;
            ReadUserData();
        }

        /// <summary>
        /// Takes the update history's chain checksum; it must be the one last stored by
        /// SetLastInstalledUpdate, else the history was changed.
        /// </summary>
        public static void Initialize(int subscriberId, int lastUpdate, byte[] checksum)
        {
            if (commonChecksum != null && !SameBytes(checksum, commonChecksum) && !SameBytes(checksum, pendingChecksum))
                DataControl(3);
        }

        /// <summary>
        /// A zero buffer gets a new random session id; the last buffer given is the session.
        /// </summary>
        public static void Initialize(byte[] data)
        {
            if (data != null && Array.TrueForAll(data, b => b == 0))
                new RNGCryptoServiceProvider().GetBytes(data);
            session = data;
        }

        /// <summary>
        /// Makes a database key record: both counts, a random word and their CRC.
        /// </summary>
        public static void Initialize(int dataField1, int dataField2, ref byte[] key)
        {
            byte[] rnd = new byte[4];
            new RNGCryptoServiceProvider().GetBytes(rnd);
            key = IntArrayToByteArray(new int[] { dataField1, dataField2, BitConverter.ToInt32(rnd, 0), 0 });
            Array.Copy(ComputeCRC(CopyOf(key, 12)), 0, key, 12, 4);
        }

        public static void Initialize(byte[] serverKey, ref int err)
        {
            if (serverKey == null || serverKey.Length != 16 || !SameBytes(ComputeCRC(CopyOf(serverKey, 12)), CopyOf(serverKey, 12, 4)))
            {
                err = -5;
                DataControl(4);
            }
        }

        public static void ReadUserData()
        {
            if (settingsFunc != null)
                Load(settingsFunc(null));
        }

        /// <summary>
        /// Fails when no key device answers, when the stored key data was found damaged or when a
        /// data check reported a fault.
        /// </summary>
        public static bool TestKey()
        {
            uint serial = 0, device;
            if (PelrinorDllFunctions.AConnect(IntPtr.Zero, 1, ref serial, out device) != 0)
                return false;
            PelrinorDllFunctions.ADisconnect(device);
            return violation == 0;
        }

        public static bool TestKey(SomeDeleg onFailure)
        {
            bool ok = TestKey();
            if (!ok && onFailure != null)
                onFailure();
            return ok;
        }

        public static void DataControl() { DataControl(1); }

        public static void DataControl(int code)
        {
            Log("SecurityKey data control " + code);
            if (violation == 0)
                violation = code;
        }

        //==========   subscriber state   ====================================
        public static int SubscriberId { get { return TrialSubscription ? trialSubscriberId : normalSubscriberId; } }
        public static int SubscriptionType { get { return subscriptionType; } }
        public static bool TrialSubscription { get { return IsTrialUserTypeCode(subscriptionType); } }
        public static bool MustRegisterSubscriber { get { return violation != 0; } }
        public static int LastInstalledUpdate { get { return lastInstalledUpdate; } }

        /// <summary>
        /// A registered trial is authorised by its registration. A paid subscription is authorised
        /// only by the activation server's confirmation, which nothing in this build receives.
        /// </summary>
        public static byte[] SubscriberAuthorizationData
        {
            get { return TrialSubscription && trialSubscriberId != 0 ? IntArrayToByteArray(new int[] { trialSubscriberId, trialType }) : null; }
        }

        protected static int TrialSubscriberID { get { return trialSubscriberId; } }
        protected static int TrialSubscriptionType { get { return trialType; } }
        protected static int NormalSubscriberID { get { return normalSubscriberId; } }
        protected static int NormalSubscriptionType { get { return NormalType; } }

        public static bool IsTrialSubscriber(int id) { return id != 0 && id == trialSubscriberId; }
        public static bool IsAuthorizedSubscriber(int id) { return id != 0 && (id == trialSubscriberId || id == normalSubscriberId); }

        // Id 1 is the shared id of the old trial key (see UserKey.CreateEncryptionKey).
        protected static bool IsOldStyleTrialUserID(int id) { return id == 1; }
        protected static bool IsTrialUserTypeCode(int type) { return type == 1 || type == 2 || type == 3 || type == 100; }

        //==========   trial and expiry   ====================================
        public static int GetTrialSubscriptionType() { return trialType; }
        public static DateTime GetTrialSubscriptionStartDate() { return trialStart; }
        public static bool TrialSubscriptionInitialized() { return trialStart != default(DateTime); }
        public static bool PartialTrialMode() { return TrialSubscription && partialTrial; }

        public static void ResetPartialTrialMode()
        {
            partialTrial = false;
            Save();
        }

        /// <summary>
        /// The expiry date can only be brought forward.
        /// </summary>
        public static void SetExpirationDate(DateTime date)
        {
            if (date < expiration)
            {
                expiration = date;
                Save();
            }
        }

        /// <summary>
        /// Once a date at or past the expiry has been seen the subscription stays expired, even if
        /// the clock is put back.
        /// </summary>
        public static bool IsExpired(DateTime date)
        {
            if (!expired && date >= expiration)
            {
                expired = true;
                Save();
            }
            return expired;
        }

        public static bool IsExpired() { return IsExpired(DateTime.Now); }

        public static bool NotifyWillExpiredSoon { get { return !IsExpired() && DateTime.Now.AddDays(10) >= expiration; } }

        /// <summary>
        /// The trial id issued by the update server; a registered trial keeps its id.
        /// </summary>
        public static bool RegisterTrialSubscriptionData(int id)
        {
            if (!TrialSubscription || id < 1 || (trialSubscriberId != 0 && trialSubscriberId != id))
                return false;
            trialSubscriberId = id;
            Save();
            return true;
        }

        /// <summary>
        /// Confirms the registered trial; until its dates arrive it runs in partial trial mode.
        /// </summary>
        public static bool RegisterTrialSubscriptionData(int id, int lastAdmin)
        {
            if (!TrialSubscription || id < 1 || id != trialSubscriberId || lastAdmin < -1)
                return false;
            partialTrial = !TrialSubscriptionInitialized();
            Save();
            return true;
        }

        /// <summary>
        /// Sets the trial's period once; a trial already started cannot be moved or extended.
        /// </summary>
        public static void RegisterTrialSubscriptionData(DateTime start, DateTime finish, int lastUpdate)
        {
            if (!TrialSubscription || TrialSubscriptionInitialized() || finish <= start)
                return;
            trialStart = start;
            lastInstalledUpdate = lastUpdate;
            partialTrial = false;
            SetExpirationDate(finish);
            Save();
        }

        //==========   activation   ====================================
        /// <summary>
        /// Chooses a trial of the given type (1, 2, 3 or 100); the type of a started trial stays.
        /// </summary>
        public static void SetSubscriberActivationData(int type)
        {
            if (!IsTrialUserTypeCode(type) || (TrialSubscriptionInitialized() && type != trialType))
                return;
            trialType = subscriptionType = type;
            Save();
        }

        /// <summary>
        /// A paid subscription with its code; it stays unauthorised until the activation server
        /// confirms the code (sent with CreateBSBPackage while activate mode is on).
        /// </summary>
        public static void SetSubscriberActivationCode(int id, int c0, int c1, int c2, int c3, int c4)
        {
            normalSubscriberId = id;
            activationCode = new int[] { c0, c1, c2, c3, c4 };
            subscriptionType = NormalType;
            Save();
        }

        /// <summary>
        /// The update server refused the activation: the paid subscription is dropped.
        /// </summary>
        public static void SetSubscriberActivationData(object refusingDownloader)
        {
            Log("SecurityKey: activation refused by server");
            ResetSubscriberActivationData();
        }

        public static void ResetSubscriberActivationData()
        {
            normalSubscriberId = 0;
            activationCode = null;
            subscriptionType = trialType;
            Save();
        }

        public static void SetActivateMode(bool on) { activateMode = on; }

        public static string ResetMode(string next)
        {
            activateMode = false;
            return next;
        }

        /// <summary>
        /// The request data sent with a download: subscriber, type, the activation code while
        /// activate mode is on, session, file length and name, then their CRC20.
        /// </summary>
        public static byte[] CreateBSBPackage(object downloader, string fileName, long fileLength)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter w = new BinaryWriter(ms);
                w.Write(SubscriberId);
                w.Write(subscriptionType);
                w.Write(IntArrayToByteArray(activateMode && activationCode != null ? activationCode : new int[5]));
                w.Write(session ?? new byte[16]);
                w.Write(fileLength);
                w.Write(Encoding.UTF8.GetBytes(fileName));
                w.Flush();
                byte[] data = ms.ToArray();
                w.Write(ComputeCRC20(data));
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A download the server refused (reasons 4, 5 and 10 and up) fails the check.
        /// </summary>
        public static bool ProcessBSBResponse(object downloader, ref byte[] serverKey, string message, ref int reason)
        {
            return reason != 4 && reason != 5 && reason < 10;
        }

        //==========   installed updates   ====================================
        public static void SetLastInstalledUpdate(byte[] checksum)
        {
            pendingChecksum = checksum;
            Save();
        }

        public static void SetLastInstalledUpdate(int number, byte[] checksum)
        {
            lastInstalledUpdate = number;
            commonChecksum = checksum;
            pendingChecksum = null;
            Save();
        }

        //==========   stored state   ====================================
        private static void Save()
        {
            if (settingsFunc == null)
                return;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter w = new BinaryWriter(ms);
                w.Write(subscriptionType);
                w.Write(normalSubscriberId);
                WriteBytes(w, activationCode == null ? null : IntArrayToByteArray(activationCode));
                w.Write(trialSubscriberId);
                w.Write(trialType);
                w.Write(trialStart.Ticks);
                w.Write(expiration.Ticks);
                w.Write(expired);
                w.Write(partialTrial);
                w.Write(lastInstalledUpdate);
                WriteBytes(w, commonChecksum);
                WriteBytes(w, pendingChecksum);
                w.Flush();
                byte[] data = ms.ToArray();
                w.Write(ComputeCRC20(data));
                w.Flush();
                settingsFunc(ms.ToArray());
            }
        }

        private static void Load(byte[] data)
        {
            subscriptionType = normalSubscriberId = trialSubscriberId = trialType = lastInstalledUpdate = 0;
            activationCode = null;
            commonChecksum = pendingChecksum = null;
            trialStart = default(DateTime);
            expiration = DateTime.MaxValue;
            expired = partialTrial = false;
            if (data == null)
                return;
            try
            {
                if (!CheckCRC20(CopyOf(data, data.Length - 20), CopyOf(data, data.Length - 20, 20)))
                    throw new InvalidDataException();
                BinaryReader r = new BinaryReader(new MemoryStream(data));
                subscriptionType = r.ReadInt32();
                normalSubscriberId = r.ReadInt32();
                byte[] code = ReadBytes(r);
                activationCode = code == null ? null : ByteArrayToIntArray(code);
                trialSubscriberId = r.ReadInt32();
                trialType = r.ReadInt32();
                trialStart = new DateTime(r.ReadInt64());
                expiration = new DateTime(r.ReadInt64());
                expired = r.ReadBoolean();
                partialTrial = r.ReadBoolean();
                lastInstalledUpdate = r.ReadInt32();
                commonChecksum = ReadBytes(r);
                pendingChecksum = ReadBytes(r);
            }
            catch (Exception)
            {
                DataControl(2);
            }
        }

        private static void WriteBytes(BinaryWriter w, byte[] b)
        {
            w.Write(b == null ? -1 : b.Length);
            if (b != null)
                w.Write(b);
        }

        private static byte[] ReadBytes(BinaryReader r)
        {
            int n = r.ReadInt32();
            return n < 0 ? null : r.ReadBytes(n);
        }

        private static void Log(string msg)
        {
            if (logFunc != null)
                logFunc(msg);
        }

        //==========   software keys   ====================================
        /// <summary>
        /// A soft user key: user id, user type and 8 bytes that tie them together.
        /// </summary>
        protected static void CreateSoftKey(int userID, int userType, byte[] ukey)
        {
            byte[] head = IntArrayToByteArray(new int[] { userID, userType });
            Array.Copy(head, ukey, 8);
            Array.Copy(SoftKeyTag(head), 0, ukey, 8, 8);
        }

        /// <summary>
        /// The user type of a soft user key; 0 for any other key (made by the device).
        /// </summary>
        protected static int GetUserTypeByKey(byte[] ukey)
        {
            if (ukey == null || ukey.Length < 16 || !SameBytes(SoftKeyTag(CopyOf(ukey, 8)), CopyOf(ukey, 8, 8)))
                return 0;
            return BitConverter.ToInt32(ukey, 4);
        }

        /// <summary>
        /// Writes the 192-byte soft encryption key of one record into encKey.
        /// </summary>
        protected static void CreateSoftEncryptionKey(byte[] ukey, long recordID, byte[] encKey)
        {
            if (GetUserTypeByKey(ukey) == 0)
                throw new KeyException((int)PelrinorErrors.PELRINOR_SW_ERROR_INVALID_PARAMETER, "Not a software user key");
            Array.Copy(ukey, encKey, 8);
            Array.Copy(BitConverter.GetBytes(recordID), 0, encKey, 8, 8);
            using (MD5 md5 = MD5.Create())
            {
                byte[] seed = new byte[32];
                Array.Copy(ukey, seed, 16);
                Array.Copy(encKey, 8, seed, 16, 8);
                for (int i = 0; 16 + i * 16 < SoftKeyLength; i++)
                {
                    seed[24] = (byte)i;
                    Array.Copy(md5.ComputeHash(seed), 0, encKey, 16 + i * 16, 16);
                }
            }
        }

        /// <summary>
        /// The user, type and record of a soft encryption key; null if it is not one.
        /// </summary>
        protected static SoftEncryptionKeyData ExtractSoftEncryptionKeyData(byte[] encKey)
        {
            if (encKey == null || encKey.Length < SoftKeyLength)
                return null;
            SoftEncryptionKeyData d = new SoftEncryptionKeyData();
            d.userID = BitConverter.ToInt32(encKey, 0);
            d.userType = BitConverter.ToInt32(encKey, 4);
            d.contentID = BitConverter.ToInt64(encKey, 8);
            byte[] ukey = new byte[16];
            byte[] check = new byte[SoftKeyLength];
            CreateSoftKey(d.userID, d.userType, ukey);
            if (GetUserTypeByKey(ukey) == 0)
                return null;
            CreateSoftEncryptionKey(ukey, d.contentID, check);
            return SameBytes(check, CopyOf(encKey, SoftKeyLength)) ? d : null;
        }

        /// <summary>
        /// A hash of the key as 32 hex digits (only the 192 soft key bytes count).
        /// </summary>
        protected static string GetStringFromBytes(byte[] key)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(key, 0, Math.Min(key.Length, SoftKeyLength))).Replace("-", "");
        }

        /// <summary>
        /// Decrypts data in place and tells whether its CRC is chk.
        /// </summary>
        protected static bool cj(byte[] key, byte[] data, byte[] chk)
        {
            Encrypt(key, data);
            return SameBytes(ComputeCRC(data), chk);
        }

        private static byte[] SoftKeyTag(byte[] head)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] seed = new byte[16];
                Array.Copy(BitConverter.GetBytes(MyMagicNumber), seed, 8);
                Array.Copy(head, 0, seed, 8, 8);
                return CopyOf(md5.ComputeHash(seed), 8);
            }
        }

        //==========   data helpers   ====================================
        /// <summary>
        /// Encrypts (or decrypts: it is the same) data in place with AES in counter mode under the
        /// first 192 bytes of the encryption key.
        /// </summary>
        public static void Encrypt(byte[] key, byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = md5.ComputeHash(key, 0, SoftKeyLength);
                using (ICryptoTransform t = aes.CreateEncryptor())
                {
                    byte[] ctr = new byte[4096];
                    byte[] stream = new byte[4096];
                    for (int pos = 0; pos < data.Length; pos += ctr.Length)
                    {
                        for (int i = 0; i < ctr.Length; i += 16)
                            Array.Copy(BitConverter.GetBytes((long)(pos + i) / 16), 0, ctr, i, 8);
                        t.TransformBlock(ctr, 0, ctr.Length, stream, 0);
                        for (int i = 0; i < ctr.Length && pos + i < data.Length; i++)
                            data[pos + i] ^= stream[i];
                    }
                }
            }
        }

        /// <summary>
        /// CRC-32 (IEEE) of the data, 4 bytes.
        /// </summary>
        public static byte[] ComputeCRC(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return BitConverter.GetBytes(~crc);
        }

        /// <summary>
        /// A 20-byte check value (SHA-1).
        /// </summary>
        public static byte[] ComputeCRC20(byte[] data)
        {
            using (SHA1 sha = SHA1.Create())
                return sha.ComputeHash(data);
        }

        public static bool CheckCRC20(byte[] data, byte[] crc)
        {
            return SameBytes(ComputeCRC20(data), crc);
        }

        public static byte[] IntArrayToByteArray(int[] values)
        {
            byte[] b = new byte[values.Length * 4];
            Buffer.BlockCopy(values, 0, b, 0, b.Length);
            return b;
        }

        public static int[] ByteArrayToIntArray(byte[] bytes)
        {
            int[] v = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, v, 0, v.Length * 4);
            return v;
        }

        private static bool SameBytes(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        private static byte[] CopyOf(byte[] a, int length) { return CopyOf(a, 0, length); }

        private static byte[] CopyOf(byte[] a, int start, int length)
        {
            byte[] r = new byte[length];
            Array.Copy(a, start, r, 0, length);
            return r;
        }
    }
}

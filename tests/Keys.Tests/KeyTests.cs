/*
 * Tests SecurityKey, MasterKey and UserKey with no hardware key attached. Settings gives
 * SecurityKey an in-memory store in the stored field: a call with data saves that data and returns
 * null, and a call with null returns what was saved. Each test empties that store and initializes
 * SecurityKey again before it registers anything, so no test starts from data another test wrote.
 */
using System;
using Xunit;
using ZalvaRa.PelrinorKeys;

namespace Keys.Tests
{
    // One class: SecurityKey's licence state is static, so these tests must not run in parallel.
    public class KeyTests
    {
        private byte[] stored;

        private byte[] Settings(byte[] data)
        {
            // Null means a read; any other value replaces the whole stored block.
            if (data == null) return stored;
            stored = data;
            return null;
        }

        // A reader on a registered trial (type 1, id 4711) and a file encrypted for it by the
        // publisher as FileArtifact.Encrypt does.
        private byte[] EncryptForTrialReader(byte[] plain, long fileID, out byte[] crc)
        {
            // The store is emptied before Initialize, so the registration starts from nothing.
            stored = null;
            SecurityKey.Initialize(new SettingsDataFunc(Settings));
            SecurityKey.SetSubscriberActivationData(1);
            Assert.True(SecurityKey.RegisterTrialSubscriptionData(4711));
            // Encrypt works in place, so the caller's plain array is cloned and stays usable for
            // comparison.
            byte[] data = (byte[])plain.Clone();
            using (MasterKey master = new MasterKey(true))
            {
                master.CreateUserKey(4711, 1);
                master.CreateEncryptionKey(master.LastUserKey, fileID);
                // The CRC is taken over the plain bytes before encryption; Decrypt later checks
                // what it decrypts against it.
                crc = SecurityKey.ComputeCRC(data);
                SecurityKey.Encrypt(master.LastEncryptionKey, data);
            }
            return data;
        }

        [Fact]
        public void ReaderDecryptsWhatPublisherEncrypted()
        {
            byte[] plain = new byte[10000];
            new Random(1).NextBytes(plain);
            byte[] crc;
            byte[] data = EncryptForTrialReader(plain, 42, out crc);
            Assert.NotEqual(plain, data);

            UserKey key = new UserKey(true);
            key.CreateEncryptionKey(42);
            // The reader side derives its key for file id 42 by itself, with no MasterKey, and
            // must recover the exact plain bytes.
            Assert.True(key.Decrypt(key.EncryptionKey, data, crc));
            Assert.Equal(plain, data);
        }

        [Fact]
        public void ChangedByteFailsCrc()
        {
            byte[] crc;
            byte[] data = EncryptForTrialReader(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 7, out crc);
            // Flipping one bit of the encrypted data must make Decrypt return false.
            data[3] ^= 0x10;

            UserKey key = new UserKey(true);
            key.CreateEncryptionKey(7);
            Assert.False(key.Decrypt(key.EncryptionKey, data, crc));
        }

        [Fact]
        public void NoDeviceRefusesKeyWriting()
        {
            // MasterKey(false) throws KeyException with the not-found code when no device is
            // present.
            KeyException e = Assert.Throws<KeyException>(() => new MasterKey(false));
            Assert.Equal(PelrinorErrors.PELRINOR_SW_ERROR_NOT_FOUND, e.ErrorCode);
            using (UserKey key = new UserKey(true))
                Assert.Throws<KeyException>(() => SecurityKey.SetConfiguration(key.Device, new SecurityKey.KeyConfig()));
        }

        [Fact]
        public void NoDeviceFailsTestKeyThroughCallbackAndChangedKeyDataIsAFault()
        {
            stored = null;
            SecurityKey.Initialize(new SettingsDataFunc(Settings));
            SecurityKey.SetSubscriberActivationData(2);
            // Before anything is tampered with, no subscriber registration is demanded.
            Assert.False(SecurityKey.MustRegisterSubscriber);
            bool reported = false;
            // With no device TestKey returns false and also reports the failure through the
            // callback.
            Assert.False(SecurityKey.TestKey(() => reported = true));
            Assert.True(reported);

            // By now the calls above have written data to the store; flipping one bit of its
            // second byte and rereading must make SecurityKey demand registration and drop the
            // trial.
            stored[1] ^= 1;
            SecurityKey.ReadUserData();
            Assert.True(SecurityKey.MustRegisterSubscriber);
            Assert.False(SecurityKey.TrialSubscription);
        }

        [Fact]
        public void StartedTrialCannotBeExtended()
        {
            stored = null;
            SecurityKey.Initialize(new SettingsDataFunc(Settings));
            SecurityKey.SetSubscriberActivationData(3);
            // A trial that ran from 40 days ago to 9 days ago is expired.
            SecurityKey.RegisterTrialSubscriptionData(DateTime.Now.AddDays(-40), DateTime.Now.AddDays(-9), 0);
            Assert.True(SecurityKey.IsExpired());

            // Registering a new 31-day trial and moving the expiration date forward must not
            // revive it: after rereading the store it is still expired.
            SecurityKey.RegisterTrialSubscriptionData(DateTime.Now, DateTime.Now.AddDays(31), 0);
            SecurityKey.SetExpirationDate(DateTime.Now.AddDays(31));
            SecurityKey.ReadUserData();
            Assert.True(SecurityKey.IsExpired());
        }
    }
}

/*
 * Keeps the database-wide settings as one serialized SettingsData object, stored in a single
 * settings-table record and cached in static fields. The private data property is the way in: on
 * first use it loads the record, and if none exists it creates a default one with a new GUID
 * identifier. It reloads the record whenever the reload flag is set. Register methods change the
 * cached object and mark it changed, and Save writes it back through the artifact it was loaded
 * from. The write can be skipped when the new bytes hash the same as the last known MD5. Stored
 * bytes pass through a matching pair of XOR-masking routines that check an embedded hash and a
 * VersionInfo stamp.
 */
using System;
using System.Text;
using System.Collections.Generic;

using ZalvaRa.DatabaseLayer;
using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.DomainLogic.Settings
{
    /// <summary>
    /// Класс DbSettings - DomainLogic пространство имен ZalvaRa
    /// </summary>
    public static class DbSettings
    {
        #region Вспомогательные классы

        /// <summary>
        /// All settings live in one table record with this ID. LoadSettingsData and
        /// CreateSettingsArtifactWithDefaults use it as the key, and both
        /// EncryptSettingsArtifactData and DecryptSettingsArtifactData throw for any other ID, so
        /// changing it changes which stored record can be read.
        /// </summary>
        private const int settingsTableRecordID = 1;

        /// <summary>
        /// Working copy of one settings record's fields while its Value bytes are masked or
        /// unmasked. Encrypt and Decrypt change these fields in place, so SaveSettingsData copies
        /// them back to the artifact afterwards and LoadSettingsData reads them out.
        /// </summary>
        private class SettingsArtifactData
        {
            /// <summary>
            /// Must equal settingsTableRecordID; it is also mixed into the 24-byte block whose hash
            /// verifies the record.
            /// </summary>
            public int ID;
            /// <summary>
            /// In stored form, the upper 16 bits carry the settings Major and Minor and the lower
            /// 16 bits are random; after decryption it is replaced with
            /// SettingsVersion.VersionNumberAsInt.
            /// </summary>
            public int Version;
            /// <summary>
            /// Serialized SettingsData bytes: plain before encryption and after decryption,
            /// XOR-masked in between; XOR keeps the length unchanged.
            /// </summary>
            public byte[] Value;
            /// <summary>
            /// Stored as 20 bytes whose first 16 carry the hidden MD5 mask; decryption requires
            /// length 20 and then shrinks it to the 16 recovered bytes.
            /// </summary>
            public byte[] Control;
        }

        /// <summary>
        /// The whole object is serialized by ByteArray.SaveObjectToBytes into the record's Value,
        /// hashed with MD5 for change detection and masked before storage. Every field below is
        /// part of that byte image, and the loader casts the restored object back to this type.
        /// </summary>
        [System.Serializable()]
        private class SettingsData
        {
            //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

            private int _version = 0;

            /// <summary>
            /// Set to the local time when DefaultSettingsData builds the default record.
            /// </summary>
            public DateTime _dbInitDate = new DateTime();
            /// <summary>
            /// Set to a new GUID's 16 bytes by DefaultSettingsData; GetDbIdentifier returns it
            /// through ByteArray.Copy and DbIdentifier formats it as hex.
            /// </summary>
            public byte[] _dbIdentifier = null;
            public DateTime _dbLckDate = new DateTime();
            public int _dbLckStatus = 0;
            public DateTime _dbEndDate = new DateTime();
            public int _dbEndStatus = 0;

            /// <summary>
            /// Last applied trial update: number, subscriber, update ID, time and history ID,
            /// written together by RegisterLastAppliedTrialUpdate. Number and subscriber both 0
            /// mean nothing is recorded.
            /// </summary>
            public int _lstTrUpdNo = 0;
            public int _lstTrSubId = 0;
            public int _lstTrUpdId = 0;
            public DateTime _lstTrApplied = new DateTime();
            public int _lstTrUHistId = 0;
            /// <summary>
            /// The same five values for the last repeated trial update, written by
            /// RegisterLastRepeatedTrialUpdate.
            /// </summary>
            public int _lstTReUpdNo = 0;
            public int _lstTReSubId = 0;
            public int _lstTReUpdId = 0;
            public DateTime _lstTReApplied = new DateTime();
            public int _lstTReUHistId = 0;
            /// <summary>
            /// The same five values for the last applied normal update; _lstStdUpdNo + 1 is the
            /// next applicable normal update number.
            /// </summary>
            public int _lstStdUpdNo = 0;
            public int _lstStdSubId = 0;
            public int _lstStdUpdId = 0;
            public DateTime _lstStdApplied = new DateTime();
            public int _lstStdUHistId = 0;
            /// <summary>
            /// The same five values for the last repeated normal update, written by
            /// RegisterLastRepeatedNormalUpdate.
            /// </summary>
            public int _lstSReUpdNo = 0;
            public int _lstSReSubId = 0;
            public int _lstSReUpdId = 0;
            public DateTime _lstSReApplied = new DateTime();
            public int _lstSReUHistId = 0;

            public int[] _rlocalTrLst = null;
            public int[] _rlocalStdLst = null;
            public int[] _reloadTrLst = null;
            public int[] _reloadStdLst = null;
            public int[] _ondiskTrLst = null;
            public int[] _ondiskStdLst = null;
            public int[] _lockedTrLst = null;
            public int[] _lockedStdLst = null;

            public int _trSubId = 0;
            public DateTime _trActDate = new DateTime();
            public byte[] _trActId = null;
            public int _trSubType = 0;
            public string _trAddData = null;
            public int _stdSubId = 0;
            public DateTime _stdActDate = new DateTime();
            public byte[] _stdActId = null;
            public int _stdSubType = 0;
            public string _stdAddData = null;
            public int _shrSubId = 0;
            public DateTime _shrActDate = new DateTime();
            public byte[] _shrActId = null;
            public int _shrSubType = 0;
            public string _shrAddData = null;
            public int _pblSubId = 0;
            public DateTime _pblActDate = new DateTime();
            public byte[] _pblActId = null;
            public int _pblSubType = 0;
            public string _pblAddData = null;

            public int _trStrtSubId = 0;
            public DateTime _trStrtDate = new DateTime();
            public int _trStrsSubType = 0;
            public string _trStrtAddInfo = null;
            public int _stdStrtSubId = 0;
            public DateTime _stdStrtDate = new DateTime();
            public int _stdStrsSubType = 0;
            public string _stdStrtAddInfo = null;

            public byte[] _uhistChk = null;
            public int _uhistCnt = 0;
            public int _uhistLst = 0;

            public byte[] _cSCtlActv = null;
            public byte[] _cSCtlMSys = null;
            public int _cSCtlActCntr = 0;
            public byte[] _cSCtlPrt0 = null;
            public byte[] _cSCtlPrt1 = null;
            public byte[] _cSCtlPrt2 = null;
            public byte[] _cSCtlPrt3 = null;
            public byte[] _cSCtlPrt4 = null;
            public byte[] _cSCtlPrt5 = null;
            public byte[] _cSCtlPrt6 = null;
            public byte[] _cSCtlPrt7 = null;
            public byte[] _cSCtlPrt8 = null;
            public byte[] _cSCtlPrt9 = null;
            public byte[] _cSCtlPrtA = null;
            public byte[] _cSCtlPrtB = null;
            public byte[] _cSCtlPrtC = null;
            public byte[] _cSCtlPrtD = null;
            public byte[] _cSCtlPrtE = null;
            public byte[] _cSCtlPrtF = null;

            public byte[] _uSCtlActv = null;
            public byte[] _uSCtlPswd = null;
            public byte[] _uSCtlEncr = null;
            public byte[] _uSCtlDecr = null;
            public byte[] _uSCtlMSys = null;
            public int _uSCtlActCntr = 0;
            public byte[] _uSCtlActh = null;

            //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

            public SettingsData(VersionInfo version)
            {
                // Keeps the version as its packed int (see VersionInfo.VersionNumberAsInt). The
                // Version property rebuilds a VersionInfo from it, so the round trip keeps all
                // four bytes. DefaultSettingsData passes SettingsVersion here.
                _version = version.VersionNumberAsInt;
                _lstTrUpdNo = 0;
                _lstTrSubId = 0;
                _lstStdUpdNo = 0;
                _lstStdSubId = 0;

                _trSubId = 0;
                _trSubType = 0;
                _stdSubId = 0;
                _stdSubType = 0;
                _shrSubId = 0;
                _shrSubType = 0;

                _trStrtSubId = 0;
                _trStrsSubType = 0;
                _stdStrtSubId = 0;
                _stdStrsSubType = 0;
            }

            //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

            public VersionInfo Version { get { return new VersionInfo(_version); } }

            //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/
        }

        public class VersionInfo
        {
            /// <summary>
            /// Four bytes, Build first. The int and uint constructors take BitConverter's byte
            /// order, so packing and unpacking must both go through BitConverter.
            /// </summary>
            private byte[] _versionInfoData;

            /// <summary>
            /// Конструктор класса версии
            /// </summary>
            /// <param name="major">Номер версии 0-255</param>
            /// <param name="minor">Номер версии 0-255</param>
            /// <param name="release">Номер версии 0-255</param>
            /// <param name="build">Номер версии 0-255</param>
            public VersionInfo(int major, int minor, int release, int build)
            {
                // Each part must fit in one byte; 256 or -1 in any position throws before anything
                // is stored.
                if ((major < 0 || major > 255) || (minor < 0 || minor > 255) ||
                    (release < 0 || release > 255) || (build < 0 || build > 255))
                    throw new Exception("Error: version info constructor incorrect argument");

                byte[] vi = new byte[4];

                // Major goes to the highest index so that BitConverter.ToInt32 puts it in the top
                // byte. For example, (1,2,3,4) becomes bytes {4,3,2,1}, which on a little-endian
                // machine is the int 0x01020304.
                vi[3] = (byte)major; vi[2] = (byte)minor;
                vi[1] = (byte)release; vi[0] = (byte)build;

                SetVersionInfoData(vi);
            }

            /// <summary>
            /// Accepts any 32-bit value without a range check, since every value splits into four
            /// bytes; VersionNumberAsUInt gives the same value back.
            /// </summary>
            public VersionInfo(uint version_number)
            {
                this.SetVersionInfoData(BitConverter.GetBytes(version_number));
            }


            /// <summary>
            /// Inverse of VersionNumberAsInt: new VersionInfo(v.VersionNumberAsInt) has the same
            /// four bytes as v. SettingsData and DecryptSettingsArtifactData rebuild versions this
            /// way.
            /// </summary>
            public VersionInfo(int version_number)
            {
                this.SetVersionInfoData(BitConverter.GetBytes(version_number));
            }

            /// <summary>
            /// Конструктор класса версии (только цифры) от 0 до 255
            /// </summary>
            /// <param name="version_info">Версия в виде массива</param>
            public VersionInfo(int[] version_info)
            {
                // Null or a length other than 4 is rejected before the range check reads any
                // element.
                if ((version_info == null) || (version_info.Length != 4))
                    throw new Exception("Error: version info constructor incorrect argument");

                if (version_info[0] < 0 || version_info[0] > 255 ||
                    version_info[1] < 0 || version_info[1] > 255 ||
                    version_info[2] < 0 || version_info[2] > 255 ||
                    version_info[3] < 0 || version_info[3] > 255)
                    throw new Exception("Error: version info constructor incorrect argument");

                byte[] vi = new byte[4];

                for (int i = 0; i < 4; i++)
                    vi[i] = (byte)version_info[i];

                SetVersionInfoData(vi);
            }

            /// <summary>
            /// Конструктор копирования объекта VersionInfo
            /// </summary>
            /// <param name="version_info">Версия в виде объекта</param>
            public VersionInfo(VersionInfo version_info)
            {
                // GetVersionInfoData throws if the source was not properly built, and a null
                // source throws as soon as it is dereferenced.
                byte[] vi = version_info.GetVersionInfoData();

                // A fresh 4-byte array keeps the copy apart from the source's array, unlike
                // SetVersionInfoData, which keeps the array it is given.
                _versionInfoData = new byte[4];
                Array.Copy(vi, _versionInfoData, 4);
            }

            /// <summary>
            /// Установить данные указанной версии
            /// </summary>
            private void SetVersionInfoData(byte[] vi)
            {
                // Stores the reference without checks; the length-4 rule is enforced only on read,
                // by GetVersionInfoData.
                _versionInfoData = vi;
            }

            /// <summary>
            /// Получить данные указанной версии
            /// </summary>
            private byte[] GetVersionInfoData()
            {
                // Guards every read: an object whose array is missing or not 4 bytes long throws
                // here instead of giving a partial version.
                if ((_versionInfoData == null) || (_versionInfoData.Length != 4))
                    throw new Exception("Error: version info object not correctly initialized");
                return _versionInfoData;
            }

            public int[] VersionNumberAsArray
            {
                get
                {
                    // Fills a new int array in storage order (Build at index 0), so changing the
                    // result does not affect this object.
                    int[] vi = new int[4];
                    byte[] dt = GetVersionInfoData();

                    for (int i = 0; i < 4; i++)
                        vi[i] = dt[i];

                    return vi;
                }
            }

            public string VersionNumberAsString
            {
                get
                {
                    StringBuilder strb = new StringBuilder();
                    byte[] dt = GetVersionInfoData();

                    // Walks from index 3 (Major) down to 0 (Build) and puts a dot before every
                    // part except the first, so bytes {0,0,0,1} give 1.0.0.0.
                    for (int i = 3; i > -1; i--)
                    {
                        if (i < 3)
                            strb.Append(".");
                        strb.Append(dt[i].ToString());
                    }

                    return strb.ToString();
                }
            }

            public int VersionNumberAsInt
            {
                get
                {
                    // Reads the four bytes with BitConverter, the reverse of the int constructor.
                    // On a little-endian machine a Major of 128 or more makes the result negative.
                    return BitConverter.ToInt32(GetVersionInfoData(), 0);
                }
            }

            public uint VersionNumberAsUInt
            {
                get
                {
                    // The same bytes read as an unsigned value, so a Major of 128 or more stays
                    // positive.
                    return BitConverter.ToUInt32(GetVersionInfoData(), 0);
                }
            }

            /// <summary>
            /// Major, Minor, Release and Build read bytes 3, 2, 1 and 0, matching the four-part
            /// constructor.
            /// </summary>
            public int Major
            {
                get
                {
                    return GetVersionInfoData()[3];
                }
            }

            public int Minor
            {
                get
                {
                    return GetVersionInfoData()[2];
                }
            }

            public int Release
            {
                get
                {
                    return GetVersionInfoData()[1];
                }
            }

            public int Build
            {
                get
                {
                    return GetVersionInfoData()[0];
                }
            }

            public override string ToString()
            {
                return "version: " + VersionNumberAsString;
            }

            public bool IsEmpty()
            {
                // True only when all four bytes are zero, that is, version 0.0.0.0.
                return VersionNumberAsInt == 0;
            }

            /// <summary>
            /// Equality by value over all four bytes rather than by reference. Both arguments must
            /// be properly built, or GetVersionInfoData throws.
            /// </summary>
            public static bool Compare(VersionInfo vinf1, VersionInfo vinf2)
            {
                byte[] dt1 = vinf1.GetVersionInfoData();
                byte[] dt2 = vinf2.GetVersionInfoData();

                for (int i = 0; i < 4; i++)
                    if (dt1[i] != dt2[i])
                        return false;

                return true;
            }
        }

        //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

        public class LastAppliedUpdateInfo
        {
            /// <summary>
            /// The five fields mirror one group of five SettingsData fields. The Get*UpdateInfo
            /// methods build a fresh instance each time, so changing it does not alter the stored
            /// settings.
            /// </summary>
            public int UpdateNumber;

            public int SubscriberID;

            public int UpdateID;

            public DateTime AppliedDate;

            public int UpdateHistoryID;

            public LastAppliedUpdateInfo(int updNum, int subID, int updID, DateTime appliedDate, int updHistID)
            {
                UpdateNumber = updNum;
                SubscriberID = subID;
                UpdateID = updID;
                AppliedDate = appliedDate;
                UpdateHistoryID = updHistID;
            }

            /// <summary>
            /// Copies all five fields, all value types, so the copy shares nothing with the source.
            /// </summary>
            public LastAppliedUpdateInfo(LastAppliedUpdateInfo info)
            {
                UpdateNumber = info.UpdateNumber;
                SubscriberID = info.SubscriberID;
                UpdateID = info.UpdateID;
                AppliedDate = info.AppliedDate;
                UpdateHistoryID = info.UpdateHistoryID;
            }
        }

        /// <summary>
        /// Holder of subscriber details; both constructors pass ActivationID through ByteArray.Copy
        /// and assign the other fields directly.
        /// </summary>
        public class SubscriberInfo
        {
            public int SubscriberID;

            public int SubscriberType;

            public DateTime ActivationDate;

            public byte[] ActivationID;

            public string AdditionalData;

            public SubscriberInfo(int subID, int subType, DateTime activationDate, byte[] activationID, string additionalData)
            {
                SubscriberID = subID;
                SubscriberType = subType;
                ActivationDate = activationDate;
                ActivationID = ByteArray.Copy(activationID);
                AdditionalData = additionalData;
            }

            public SubscriberInfo(SubscriberInfo info)
            {
                SubscriberID = info.SubscriberID;
                SubscriberType = info.SubscriberType;
                ActivationDate = info.ActivationDate;
                ActivationID = ByteArray.Copy(info.ActivationID);
                AdditionalData = info.AdditionalData;
            }
        }

        /// <summary>
        /// Holder for subscription start details. Every field is assigned directly, and the copy
        /// constructor repeats the same four assignments.
        /// </summary>
        public class SubscriptionInfo
        {
            public DateTime StartDate;

            public int SubscriberID;

            public int SubscriberType;

            public string AdditionalInfo;

            public SubscriptionInfo(int subID, int subType, DateTime startDate, string addInfo)
            {
                StartDate = startDate;
                SubscriberID = subID;
                SubscriberType = subType;
                AdditionalInfo = addInfo;
            }

            public SubscriptionInfo(SubscriptionInfo info)
            {
                StartDate = info.StartDate;
                SubscriberID = info.SubscriberID;
                SubscriberType = info.SubscriberType;
                AdditionalInfo = info.AdditionalInfo;
            }
        }

        /// <summary>
        /// A checksum, record count and last record ID held together. Both constructors route the
        /// checksum through ByteArray.Copy.
        /// </summary>
        private class UpdateHistoryControlInfo
        {
            public byte[] CheckSum;

            public int RecordCount;

            public int LastRecordID;

            public UpdateHistoryControlInfo(byte[] checkSum, int recordCount, int lastRecordID)
            {
                CheckSum = ByteArray.Copy(checkSum);
                RecordCount = recordCount;
                LastRecordID = lastRecordID;
            }

            public UpdateHistoryControlInfo(UpdateHistoryControlInfo info)
            {
                CheckSum = ByteArray.Copy(info.CheckSum);
                RecordCount = info.RecordCount;
                LastRecordID = info.LastRecordID;
            }
        }

        /// <summary>
        /// Seven values, six of them byte arrays. Both constructors route each array through
        /// ByteArray.Copy and assign the counter directly.
        /// </summary>
        public class UpdateServiceControlInfo
        {
            public byte[] ActivationCode;

            public byte[] ActivationPasw;

            public byte[] EncryptionCode;

            public byte[] DecryptionCode;

            public byte[] MainSystemCode;

            public int ActivationCounter;

            public byte[] ActivationHistory;

            public UpdateServiceControlInfo(
                byte[] activationCode, byte[] activationPasw, byte[] encryptionCode, byte[] decryptionCode,
                byte[] mainSystemCode, int activationCounter, byte[] activationHistory)
            {
                ActivationCode = ByteArray.Copy(activationCode);
                ActivationPasw = ByteArray.Copy(activationPasw);
                EncryptionCode = ByteArray.Copy(encryptionCode);
                DecryptionCode = ByteArray.Copy(decryptionCode);
                MainSystemCode = ByteArray.Copy(mainSystemCode);
                ActivationCounter = activationCounter;
                ActivationHistory = ByteArray.Copy(activationHistory);
            }

            public UpdateServiceControlInfo(UpdateServiceControlInfo info)
            {
                ActivationCode = ByteArray.Copy(info.ActivationCode);
                ActivationPasw = ByteArray.Copy(info.ActivationPasw);
                EncryptionCode = ByteArray.Copy(info.EncryptionCode);
                DecryptionCode = ByteArray.Copy(info.DecryptionCode);
                MainSystemCode = ByteArray.Copy(info.MainSystemCode);
                ActivationCounter = info.ActivationCounter;
                ActivationHistory = ByteArray.Copy(info.ActivationHistory);
            }
        }

        /// <summary>
        /// Twelve string fields and one int counter. The copy constructor assigns the same thirteen
        /// fields one by one, so a field added here must be added to both constructors.
        /// </summary>
        public class CurrentSystemControlInfo
        {
            public string ActivationCode;

            public string MainSystemCode;

            public int ActivationCounter;

            public string SystemCodePart0;

            public string SystemCodePart1;

            public string SystemCodePart2;

            public string SystemCodePart3;

            public string SystemCodePart4;

            public string SystemCodePart5;

            public string SystemCodePart6;

            public string SystemCodePart7;

            public string SystemCodePart8;

            public string SystemCodePart9;


            public CurrentSystemControlInfo(string activationCode, string mainSystemCode, int activationCounter,
                string systemCodePart0, string systemCodePart1, string systemCodePart2, string systemCodePart3, string systemCodePart4,
                string systemCodePart5, string systemCodePart6, string systemCodePart7, string systemCodePart8, string systemCodePart9)
            {
                ActivationCode = activationCode;

                MainSystemCode = mainSystemCode;
                ActivationCounter = activationCounter;

                SystemCodePart0 = systemCodePart0; SystemCodePart1 = systemCodePart1;
                SystemCodePart2 = systemCodePart2; SystemCodePart3 = systemCodePart3; SystemCodePart4 = systemCodePart4;
                SystemCodePart5 = systemCodePart5; SystemCodePart6 = systemCodePart6; SystemCodePart7 = systemCodePart7;
                SystemCodePart8 = systemCodePart8; SystemCodePart9 = systemCodePart9;
            }

            public CurrentSystemControlInfo(CurrentSystemControlInfo info)
            {
                ActivationCode = info.ActivationCode;

                MainSystemCode = info.MainSystemCode;
                ActivationCounter = info.ActivationCounter;

                SystemCodePart0 = info.SystemCodePart0; SystemCodePart1 = info.SystemCodePart1;
                SystemCodePart2 = info.SystemCodePart2; SystemCodePart3 = info.SystemCodePart3;
                SystemCodePart4 = info.SystemCodePart4; SystemCodePart5 = info.SystemCodePart5;
                SystemCodePart6 = info.SystemCodePart6; SystemCodePart7 = info.SystemCodePart7;
                SystemCodePart8 = info.SystemCodePart8; SystemCodePart9 = info.SystemCodePart9;
            }
        }

        /// <summary>
        /// Wraps a single checksum string; the copy constructor copies its reference.
        /// </summary>
        private class DataCheckSumInfo
        {
            public string CheckSum;

            public DataCheckSumInfo(string checkSum)
            {
                CheckSum = checkSum;
            }

            public DataCheckSumInfo(DataCheckSumInfo info)
            {
                CheckSum = info.CheckSum;
            }
        }

        /// <summary>
        /// Named integer keys for individual settings items; each summary gives the stored form of
        /// its item.
        /// </summary>
        private static class DbSettingNames
        {
            /// <summary>
            /// Версия objString:
            /// </summary> 
            public const int DbSettingsVersionNumber = 0x00000001;
            /// <summary>
            /// Идентификатор БД objBinarybyte[16]
            /// </summary> 
            public const int DbIdentificator = 0x00000002;
            /// <summary>
            /// Контроль идентификатора БД objBinarybyte[16]
            /// </summary> 
            public const int DbIdentificationControl = 0x00000003;

            /// <summary>
            /// Номер последнего применившегося обновления (пробного) objBinaryint
            /// </summary> 
            public const int LastAppliedTrialUpdateNumber = 0x0000000B;
            /// <summary>
            /// Номер последнего применившегося переобновления (пробного) objBinaryint
            /// </summary> 
            public const int LastReAppliedTrialUpdateNumber = 0x0000000C;
            /// <summary>
            /// Номер последнего применившегося обновления objBinaryint
            /// </summary> 
            public const int LastAppliedNormalUpdateNumber = 0x0000000E;
            /// <summary>
            /// Номер последнего применившегося переобновления objBinaryint
            /// </summary> 
            public const int LastReAppliedNormalUpdateNumber = 0x0000000F;

            /// <summary>
            /// Список номеров переобновлений (пробных) objBinaryint[***]
            /// </summary> 
            public const int ReloadQueryTrialUpdateNumbersList = 0x00000010;
            /// <summary>
            /// Список номеров переобновлений objBinaryint[***]
            /// </summary> 
            public const int ReloadQueryNormalUpdateNumbersList = 0x00000011;
            /// <summary>
            /// Пропущенные номера (пробных) обновлений objBinaryint[***]
            /// </summary> 
            public const int NoDownloadTrialUpdateNumbersList = 0x00000012;
            /// <summary>
            /// Пропущенные номера обновлений objBinaryint[***]
            /// </summary> 
            public const int NoDownloadNormalUpdateNumbersList = 0x00000013;

            /// <summary>
            /// Идентификатор подписчика "пробного" (полного) objStringint
            /// </summary> 
            public const int TrialSubscriberID = 0x00000015;
            /// <summary>
            /// Идентификатор обычного подписчика objStringint
            /// </summary> 
            public const int NormalSubscriberID = 0x00000016;
            /// <summary>
            /// Идентификатор shared подписчика objStringint
            /// </summary> 
            public const int SharedSubscriberID = 0x00000017;
            /// <summary>
            /// Идентификатор public подписчика objStringint
            /// </summary> 
            public const int PublicSubscriberID = 0x00000018;
            /// <summary>
            /// Контроль идентификатора подписчика objBinarybyte[24]
            /// </summary> 
            public const int SubscriberIDControl = 0x00000019;

            /// <summary>
            /// Информация о стартовой подписке на (полный) архив objString
            /// </summary> 
            public const int TrialSubscriptionStartInfo = 0x0000001A;
            /// <summary>
            /// Информация о стартовой подписке на обычный архив objString
            /// </summary> 
            public const int NormalSubscriptionStartInfo = 0x0000001B;
            /// <summary>
            /// Контроль информации о стартовой подписке objBinarybyte[24]
            /// </summary> 
            public const int SubscriptionStartInfoControl = 0x0000001C;

            /// <summary>
            /// Контроль журнала обновления objBinarybyte[24]
            /// </summary> 
            public const int UpdateHistoryControl = 0x0000001D;

            /// <summary>
            /// Информация обслуживания обновлений objBinarybyte[***]
            /// </summary> 
            public const int UpdateServiceControl = 0x0000001E;
            /// <summary>
            /// Информация обслуживания копии objBinarybyte[***]
            /// </summary> 
            public const int CurrentSystemControl = 0x0000001F;
            /// <summary>
            /// Информация обслуживания активации objBinarybyte[***]
            /// </summary> 
            public const int ActiveSystemControl = 0x00000020;
            /// <summary>
            /// Информация обслуживания загрузки objBinarybyte[***]
            /// </summary> 
            public const int UpdateSessionControl = 0x00000021;

            /// <summary>
            /// Служебная запись с установочными данными objBinarybyte[40]
            /// </summary> 
            public const int DbSettingsServiceItem = 0x00000064;

            /// <summary>
            /// Базовая запись журнала обновлений objBinaryint[3]
            /// </summary> 
            public const int UpdateHistoryBaseRecord = 0x000003E8;
        }

        //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

        private static VersionInfo _settingsVersion = new VersionInfo(1, 0, 0, 0);

        /// <summary>
        /// Set by SettingsMustReload. While it is true, the data getter reloads the record from the
        /// table, and the data setter then clears it, so each request causes one reload. Save
        /// clears it before reading data so that pending edits are not replaced by the stored
        /// record.
        /// </summary>
        private static bool reload_data = false;

        /// <summary>
        /// Set by the Register methods through SettingsDataChanged, and cleared by the data setter
        /// and by Save. A non-forced Save writes only while it is true, and a deep IsChanged test
        /// can set or clear it too.
        /// </summary>
        private static bool changed_data = false;

        //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

        private static SettingsData _data = null;

        /// <summary>
        /// The record the current data came from; Save writes back through it. Save reads data
        /// before this field, and that read loads the record if needed, so the field is set in
        /// time.
        /// </summary>
        private static SettingsArtifact _settingsArtifact = null;

        /// <summary>
        /// MD5 (16 bytes) of the plain serialized settings as last loaded. SaveSettingsData
        /// overwrites its contents in place with the hash of what it writes, and the deep change
        /// test replaces it with the current hash. Any length other than 16 disables both
        /// comparisons.
        /// </summary>
        private static byte[] _lastKnownDataCheckSum = null;

        //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/
        private static bool _dbInReadonlyMode = false;

        /// <summary>
        /// Reported by SettingsErrorStatus and SettingsErrorDescription; 0 means no error.
        /// </summary>
        private static int _settingsErrorStatus = 0;

        #endregion

        #region свойство SettingsVersion
        ///-----------------------------------------------------------------------------------
        /// <summary>
        /// Свойство SettingsVersion 
        /// </summary>
        ///-----------------------------------------------------------------------------------
        public static VersionInfo SettingsVersion
        {
            // Fixed at 1.0.0.0. A stored record's Major and Minor must match it, or decryption
            // throws.
            get { return _settingsVersion; }
        }
        #endregion

        #region открытые методы
        //==Открытые методы====================================================================================================
        #region метод Initialized(). Проверить состояние модуля (инициализирован или нет)
        /// <summary>
        /// Метод Initialized(). 
        /// Проверить состояние модуля (инициализирован или нет).
        /// </summary>
        /// <returns>True (инициализирован), False (не инициализирован)</returns>
        public static bool Initialized
        {
            get
            {
                // True once a settings object has been assigned. A load that throws never assigns,
                // so a failed first load leaves this false.
                if (_data == null)
                    return false;
                else
                    return true;
            }
        }
        #endregion
        #region метод Initialize(). Инициализировать модуль
        /// <summary>
        /// Метод Initialize(). 
        /// Инициализировать модуль.
        /// </summary>
        public static void Initialize()
        {
            // Loads only once; later reloads go through the reload flag in the data getter.
            if (Initialized == true)
                return;

            // firstload true lets LoadSettingsData create a default record when the table has
            // none. Assigning through the data setter also clears the changed and reload flags.
            data = LoadSettingsData(true);
        }
        #endregion
        #region метод GetMustReloadFlag(). Получить состояние флага перезагрузки данных настроек
        /// <summary>
        /// Метод GetMustReloadFlag(). 
        /// Получить состояние флага перезагрузки данных настроек.
        /// </summary>
        /// <returns>flag</returns>
        public static bool GetMustReloadFlag()
        {
            return reload_data;
        }
        #endregion
        #region метод SettingsMustReload(). Установить на перезагрузку данных настроек
        /// <summary>
        /// Метод SettingsMustReload(). 
        /// Установить на перезагрузку данных настроек.
        /// </summary>
        public static void SettingsMustReload()
        {
            // Only requests a reload; nothing is read until the next access to data, and unsaved
            // edits are then replaced by the stored record.
            SettingsMustReload(true);
        }
        #endregion
        #region метод SettingsMustReload(). Установить на перезагрузку данных настроек
        /// <summary>
        /// Метод SettingsMustReload(). 
        /// Установить на перезагрузку данных настроек.
        /// </summary>
        public static void SettingsMustReload(bool state)
        {
            reload_data = state;
        }
        #endregion

        #region метод ClearMustReloadFlag(). Установить состояние флага перезагрузки данных настроек
        /// <summary>
        /// Метод ClearMustReloadFlag(). 
        /// Установить состояние флага перезагрузки данных настроек.
        /// </summary>
        public static void ClearMustReloadFlag()
        {
            SettingsMustReload(false);
        }
        #endregion
        #region метод ReloadSettingsData(). Перезагрузить данные настроек из источника
        /// <summary>
        /// Метод ReloadSettingsData(). 
        /// Перезагрузить данные настроек из источника.
        /// </summary>
        private static void ReloadSettingsData()
        {
            // A reload never creates a record: LoadSettingsData(false) throws if the record is
            // gone.
            if (reload_data == true)
                data = LoadSettingsData();
        }
        #endregion

        #region свойство SettingsChanged(). Проверить наличие изменений данных настроек
        /// <summary>
        /// Свойство SettingsChanged(). 
        /// Проверить, были ли изменения данных настроек, не сохраняя их.
        /// </summary>
        public static bool SettingsChanged
        {
            get
            {
                return IsChanged();
            }
        }
        #endregion
        #region метод SettingsDataChanged(). Подтвердить факт изменения данных настроек в классе
        /// <summary>
        /// Метод SettingsDataChanged(). 
        /// Подтвердить факт изменения данных настроек в классе.
        /// </summary>
        private static void SettingsDataChanged()
        {
            // Every Register method calls this after changing data; without it, a non-forced Save
            // would skip the write.
            changed_data = true;
        }
        #endregion
        #region метод IsChanged(). Проверить об изменении данных настроек с момента последнего сохранения
        /// <summary>
        /// Метод IsChanged(). 
        /// Проверить об изменении данных настроек с момента последнего сохранения.
        /// </summary>
        /// <returns>True (в данных настроек есть изменения) или False (нет изменений)</returns>
        public static bool IsChanged()
        {
            return IsChanged(false);
        }
        #endregion
        #region метод IsChanged(). Проверить об изменении данных настроек с момента последнего сохранения
        /// <summary>
        /// Метод IsChanged(). 
        /// Проверить об изменении данных настроек с момента последнего сохранения.
        /// </summary>
        /// <returns>True (в данных настроек есть изменения) или False (нет изменений)</returns>
        public static bool IsChanged(bool deepTest)
        {
            // The shallow form just returns the flag set by SettingsDataChanged.
            if (!deepTest)
                return changed_data;

            bool chnstt = changed_data;

            // The checksum test updates changed_data itself, so the flag read afterwards reflects
            // a comparison of the current serialized object with the last known hash.
            int cmpres = TestDataChangesByLastKnownCheckSum();
            // -1 means no loaded object or no 16-byte hash, so there is nothing to compare
            // against.
            if (cmpres == -1)
                return changed_data;    // нет возможности выполнить определение перегрузкой, поэтому возвращается текущее состояние

            if (changed_data != chnstt)
                chnstt = changed_data;

            return changed_data;
        }
        /// <summary>
        /// Serializes the cached object, hashes it with MD5 and compares it with
        /// _lastKnownDataCheckSum: 1 when equal, 0 when different, -1 when no comparison is
        /// possible. It stores the new hash as the last known one and sets changed_data to whether
        /// the hashes differed. A change made without SettingsDataChanged is therefore noticed, and
        /// an edit that restores the old bytes clears the flag.
        /// </summary>
        private static int TestDataChangesByLastKnownCheckSum()
        {
            // Reads _data directly rather than through data, so it never triggers a load or
            // reload.
            if (_data == null || _lastKnownDataCheckSum == null || _lastKnownDataCheckSum.Length != 16)
                return -1;

            byte[] svdt = ByteArray.SaveObjectToBytes(_data);

            if (svdt == null)
                throw new Exception("Error: can't serialize settings data");

            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            md5.Initialize();

            byte[] chsm = md5.ComputeHash(svdt);
            int cmpres = ByteArray.Compare(chsm, _lastKnownDataCheckSum) ? 1 : 0;

            // From here on, the last known hash is the current one, not the one from the last
            // load.
            _lastKnownDataCheckSum = chsm;
            changed_data = (cmpres == 0);

            return cmpres;
        }
        #endregion

        //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

        #region свойство data(). Получить данные настроек из модуля
        /// <summary>
        /// Свойство data(). 
        /// Получить данные настроек из модуля.
        /// </summary>
        private static SettingsData data
        {
            // Every read first runs Initialize (load once, creating a default record if missing),
            // then ReloadSettingsData (reload if requested). Both assign through the setter, not
            // this getter, so there is no recursion.
            get
            {
                Initialize();
                ReloadSettingsData();
                return _data;
            }
            // Any assignment counts as a fresh load: both flags are cleared, and edits made to the
            // previous object are dropped with it.
            set
            {
                changed_data = false;
                reload_data = false;
                _data = value;
            }
        }
        #endregion
        #region метод LoadSettingsData(). Прочитать данные настроек с носителя
        /// <summary>
        /// Метод LoadSettingsData(). 
        /// Прочитать данные настроек с носителя.
        /// </summary>
        private static SettingsData LoadSettingsData()
        {
            return LoadSettingsData(false);
        }
        /// <summary>
        /// firstload is true only from Initialize. Reloads pass false, so a missing record throws
        /// instead of being recreated with a new identifier.
        /// </summary>
        private static SettingsData LoadSettingsData(bool firstload)
        {
            // Records are keyed by settingsTableRecordID; a null result means no record exists.
            SettingsArtifact artifact = SettingsArtifact.LoadSettingsArtifactByID(settingsTableRecordID);

            if (artifact == null && firstload == true)
            {
                artifact = CreateSettingsArtifactWithDefaults();
            }

            if (artifact == null)
                throw new Exception("Error: can't load data from settings table");

            // Kept for Save, which writes back through this object.
            _settingsArtifact = artifact;

            // The fields are copied into a working object so DecryptSettingsArtifactData can check
            // and unmask them.
            SettingsArtifactData data = new SettingsArtifactData();
            data.ID = artifact.ID;
            data.Version = artifact.Version;
            data.Value = artifact.Value;
            data.Control = artifact.Control;


            // Throws if the ID, Control length, version or embedded hash does not match; on
            // return, Value holds the plain serialized object.
            DecryptSettingsArtifactData(data);

            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            md5.Initialize();
            // Hash of the plain bytes as loaded. A non-forced Save compares its new serialization
            // with this to skip unchanged writes.
            _lastKnownDataCheckSum = md5.ComputeHash(data.Value);

            // The restored object must be a SettingsData or the cast throws; a null result throws
            // below.
            SettingsData sdt = (SettingsData)ByteArray.RestoreObjectFromBytes(data.Value);

            if (sdt == null)
                throw new Exception("Error: settings table data error");

            return sdt;
        }
        #endregion
        #region метод SaveSettingsData(). Сохранить данные настроек на носитель
        /// <summary>
        /// Метод SaveSettingsData(). 
        /// Сохранить данные настроек на носитель.
        /// </summary>
        private static void SaveSettingsData(SettingsData settingsData, SettingsArtifact settingsArtifact)
        {
            SaveSettingsData(settingsData, settingsArtifact, null);
        }
        /// <summary>
        /// Writes the settings back through settingsArtifact. When a 16-byte lastKnownDataCheckSum
        /// is given, it hashes the new serialization and returns without writing if the hashes
        /// match. Otherwise it copies the new hash into that same array, which updates the caller's
        /// stored hash because Save passes the field itself. With no hash, as in a forced save, it
        /// always writes.
        /// </summary>
        private static void SaveSettingsData(SettingsData settingsData, SettingsArtifact settingsArtifact, byte[] lastKnownDataCheckSum)
        {
            if (settingsData == null)
                throw new Exception("Error: save settings data argument error");

            if (settingsArtifact == null)
                throw new Exception("Error: can't access to settings data object");

            SettingsArtifactData data = new SettingsArtifactData();
            data.ID = settingsArtifact.ID;
            data.Value = ByteArray.SaveObjectToBytes(settingsData);

            if (data.Value == null)
                throw new Exception("Error: can't serialize settings data");

            if ((lastKnownDataCheckSum != null) && (lastKnownDataCheckSum.Length == 16))
            {
                System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                md5.Initialize();

                byte[] chsm = md5.ComputeHash(data.Value);
                if (ByteArray.Compare(chsm, lastKnownDataCheckSum) == true)
                    return;

                // Copies rather than assigns, because the array belongs to the caller and a new
                // reference would not reach it.
                Array.Copy(chsm, lastKnownDataCheckSum, lastKnownDataCheckSum.Length);
            }

            // Encryption sets Version and Control and masks Value in place; all three are copied
            // to the artifact before SaveSync.
            EncryptSettingsArtifactData(data);

            settingsArtifact.Version = data.Version;
            settingsArtifact.Value = data.Value;
            settingsArtifact.Control = data.Control;
            settingsArtifact.SaveSync();
        }
        /// <summary>
        /// Builds a default object, serializes and masks it the same way a save does, and creates
        /// the record under the fixed ID. It then loads the record back by ID, so the caller
        /// decrypts it exactly like any loaded record.
        /// </summary>
        private static SettingsArtifact CreateSettingsArtifactWithDefaults()
        {
            SettingsData sdt = DefaultSettingsData();

            SettingsArtifactData data = new SettingsArtifactData();
            data.ID = settingsTableRecordID;
            data.Value = ByteArray.SaveObjectToBytes(sdt);

            if (data.Value == null)
                throw new Exception("Error: can't serialize settings data");

            // Masking before creation lets the new record pass the checks in
            // DecryptSettingsArtifactData on the load that follows.
            EncryptSettingsArtifactData(data);

            SettingsArtifact.CreateSettingsArtifactByID(data.ID, data.Version, data.Value, data.Control);

            return SettingsArtifact.LoadSettingsArtifactByID(data.ID);
        }
        private static SettingsData DefaultSettingsData()
        {
            // Stamps the object with the current SettingsVersion; every other field keeps its
            // initializer.
            SettingsData sdt = new SettingsData(SettingsVersion);

            // A new GUID each time a default record is created. Reloads never create a record, so
            // the identifier stays fixed once it is stored.
            sdt._dbIdentifier = Guid.NewGuid().ToByteArray();
            sdt._dbInitDate = DateTime.Now;

            return sdt;
        }
        /// <summary>
        /// Reverses EncryptSettingsArtifactData in place. It recovers the 16-byte mask from Control
        /// using bytes derived from the still-masked Value, then unmasks Value with bytes derived
        /// from that mask. It then checks that the mask equals the MD5 of (MD5 of plain Value, ID,
        /// stored Version), so any change to Value, ID, Version or Control fails and throws. Both
        /// sides need ByteArray.GenerateRandomBytes to give the same bytes for the same length and
        /// seed.
        /// </summary>
        private static void DecryptSettingsArtifactData(SettingsArtifactData data)
        {
            ByteArray.BytesToString(data.Value);

            // All checks come before any change to data, so a rejected record leaves the working
            // copy untouched.
            if (data.ID != settingsTableRecordID)
                throw new Exception("Error: settings data record id incorrect");
            // Any Control length other than 20 is rejected; a null Control throws when its Length
            // is read.
            if (data.Control.Length != 20)
                throw new Exception("Error: settings data record control incorrect");

            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            md5.Initialize();

            VersionInfo vi = new VersionInfo(data.Version & unchecked((int)0xffff0000));
            if (vi.Major != SettingsVersion.Major || vi.Minor != SettingsVersion.Minor)
                throw new Exception("Error: incorrect version of settings data record");

            // Derived from the masked Value, just as Encrypt derived it after masking, so both
            // sides get the same 20 bytes; only the first 16 are used.
            byte[] mask = ByteArray.GenerateRandomBytes(20, data.Value);
            byte[] mask1, mask2;

            // This XOR undoes Encrypt's XOR, leaving the 16-byte mask in Control's first 16 bytes.
            for (int i = 0; i < 16; i++)
                data.Control[i] ^= mask[i];

            mask1 = new byte[16];
            Array.Copy(data.Control, 0, mask1, 0, 16);

            // Control now holds just the 16 recovered bytes, which the final comparison needs.
            data.Control = mask1;

            // The recovered mask seeds one masking byte per Value byte, matching what Encrypt
            // applied.
            mask2 = ByteArray.GenerateRandomBytes(data.Value.Length, mask1);
            for (int i = 0; i < mask2.Length; i++)
                data.Value[i] ^= mask2[i];

            // A 24-byte block laid out as in Encrypt: the 16-byte MD5 of the plain Value, then the
            // ID (4 bytes), then the stored Version with its random low bits (4 bytes).
            byte[] chksum = new byte[24];
            Array.Copy(md5.ComputeHash(data.Value), 0, chksum, 0, 16);
            Array.Copy(BitConverter.GetBytes(data.ID), 0, chksum, 16, 4);
            Array.Copy(BitConverter.GetBytes(data.Version), 0, chksum, 20, 4);

            // The MD5 of the block must equal the recovered mask; a wrong Value, ID, Version or
            // Control ends here.
            if (ByteArray.Compare(data.Control, md5.ComputeHash(chksum)) == false)
                throw new Exception("Error: settings data internal error");

            // The random low bits are dropped from the working copy; LoadSettingsData does not
            // copy this value back to the artifact.
            data.Version = SettingsVersion.VersionNumberAsInt;

            ByteArray.BytesToString(data.Value);
        }
        /// <summary>
        /// Masks data.Value in place and sets data.Version and data.Control. Version gets the
        /// settings Major and Minor plus 16 random low bits, and mask1 is the MD5 of (MD5 of plain
        /// Value, ID, Version). Value is XORed with bytes derived from mask1. Control is 20 bytes
        /// derived from the masked Value, with mask1 XORed into its first 16. Because the random
        /// bits enter the hashed block, the same settings give different stored bytes on each save.
        /// </summary>
        private static void EncryptSettingsArtifactData(SettingsArtifactData data)
        {
            ByteArray.BytesToString(data.Value);

            if (data.ID != settingsTableRecordID)
                throw new Exception("Error: settings data record id has incorrect value");

            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            md5.Initialize();

            data.Version = (SettingsVersion.VersionNumberAsInt & unchecked((int)0xffff0000)) ^ RandomNumbers.Next(0x10000);

            // The hash is taken over the plain Value before masking; Decrypt rebuilds the same
            // block after unmasking.
            byte[] chksum = new byte[24];
            Array.Copy(md5.ComputeHash(data.Value), 0, chksum, 0, 16);
            Array.Copy(BitConverter.GetBytes(data.ID), 0, chksum, 16, 4);
            Array.Copy(BitConverter.GetBytes(data.Version), 0, chksum, 20, 4);

            byte[] mask1 = md5.ComputeHash(chksum);
            byte[] mask2 = ByteArray.GenerateRandomBytes(data.Value.Length, mask1);
            for (int i = 0; i < mask2.Length; i++)
                data.Value[i] ^= mask2[i];

            // Derived from the already masked Value, which Decrypt sees before unmasking, so
            // Decrypt can remove it from Control first.
            data.Control = ByteArray.GenerateRandomBytes(20, data.Value);
            for (int i = 0; i < 16; i++)
                data.Control[i] ^= mask1[i];

            ByteArray.BytesToString(data.Value);
        }
        #endregion
        #region метод Load(). Загрузить данные настроек из источника
        /// <summary>
        /// Метод Load(). 
        /// Загрузить данные настроек из источника.
        /// </summary>
        public static void Load()
        {
            // Sets the reload flag, then reads data once so the getter reloads now; the local is
            // discarded. Unsaved changes are replaced by the stored record.
            SettingsMustReload();
            { SettingsData dummy = data; }
        }
        #endregion
        #region метод Save(). Сохранить данные настроек в источник
        /// <summary>
        /// Метод Save(). 
        /// Сохранить данные настроек в источник.
        /// </summary>
        public static void Save()
        {
            Save(false);
        }
        /// <summary>
        /// force writes unconditionally. Otherwise only a pending change leads to a write, and even
        /// then the write is skipped when the new serialization hashes the same as the last known
        /// hash.
        /// </summary>
        public static void Save(bool force)
        {
            // Cleared before data is read below, so a pending reload request does not replace the
            // in-memory settings about to be saved.
            reload_data = false;

            if (force)
            {
                // Arguments are evaluated left to right, so reading data loads the record, if
                // needed, before _settingsArtifact is read.
                SaveSettingsData(data, _settingsArtifact);
            }
            else
            {
                if (changed_data)
                    SaveSettingsData(data, _settingsArtifact, _lastKnownDataCheckSum);
            }

            // Cleared whether or not a write happened.
            changed_data = false;
        }
        #endregion

        //===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===/

        #region метод GetDbIdentifier(). Получить идентификатор БД
        /// <summary>
        /// Метод GetDbIdentifier(). 
        /// Получить идентификатор БД.
        /// </summary>
        public static byte[] GetDbIdentifier()
        {
            // Goes through data, so the first call loads the settings if they are not loaded yet.
            byte[] dbid = ByteArray.Copy(data._dbIdentifier);
            return dbid;
        }
        #endregion
        #region свойство DbIdentifier(). Получить идентификатор БД в виде строки
        /// <summary>
        /// Свойство DbIdentifier(). 
        /// Получить идентификатор БД в виде строки.
        /// </summary>
        public static string DbIdentifier
        {
            get
            {
                // Formats the identifier bytes with ByteArray.GuidBytesToHexString.
                return ByteArray.GuidBytesToHexString(GetDbIdentifier());
            }
        }
        #endregion

        #region метод GetDbInitialDate(). Получить дату инициализации БД
        /// <summary>
        /// Метод GetDbInitialDate(). 
        /// Получить дату инициализации БД.
        /// </summary>
        public static DateTime GetDbInitialDate()
        {
            DateTime dt = data._dbInitDate;
            return dt;
        }
        #endregion
        #region свойство DbInitialDate(). Получить дату инициализации БД
        /// <summary>
        /// Свойство DbInitialDate(). 
        /// Получить дату инициализации БД.
        /// </summary>
        public static DateTime DbInitialDate
        {
            get
            {
                return GetDbInitialDate();
            }
        }
        #endregion

        #region свойство LastAppliedUpdateNumber(). Получить номер последнего применившегося обновления
        /// <summary>
        /// Свойство LastAppliedUpdateNumber(). 
        /// Получить номер последнего применившегося обновления.
        /// </summary>
        public static int LastAppliedUpdateNumber
        {
            get
            {
                // Normal mode is tested first. DbWorkInTrialMode requires that no normal
                // subscriber is set, so at most one branch applies, and with neither subscriber
                // set the result is 0.
                if (DbWorkInNormalMode)
                    return LastAppliedNormalUpdateNumber;
                if (DbWorkInTrialMode)
                    return LastAppliedTrialUpdateNumber;
                return 0;
            }
        }
        #endregion
        #region метод GetLastAppliedUpdateInfo(). Получить информацию о последнем применившемся обновлении
        /// <summary>
        /// Метод GetLastAppliedUpdateInfo(). 
        /// Получить информацию о последнем применившемся обновлении.
        /// </summary>
        public static LastAppliedUpdateInfo GetLastAppliedUpdateInfo()
        {
            // Same mode dispatch as LastAppliedUpdateNumber; null means no active mode or nothing
            // recorded.
            if (DbWorkInNormalMode)
                return GetLastAppliedNormalUpdateInfo();
            if (DbWorkInTrialMode)
                return GetLastAppliedTrialUpdateInfo();
            return null;
        }
        #endregion
        #region метод RegisterLastAppliedUpdate(). Зарегистрировать информацию о последнем применившемся обновлении
        /// <summary>
        /// Метод RegisterLastAppliedUpdate(). 
        /// Зарегистрировать информацию о последнем применившемся обновлении.
        /// </summary>
        public static void RegisterLastAppliedUpdate(int updNum, int subID, int updID, DateTime appliedDate, int updHistID)
        {
            // Dispatches to the normal or trial variant for the current mode; each variant throws
            // if the update is not applicable.
            if (DbWorkInNormalMode)
                RegisterLastAppliedNormalUpdate(updNum, subID, updID, appliedDate, updHistID);
            if (DbWorkInTrialMode)
                RegisterLastAppliedTrialUpdate(updNum, subID, updID, appliedDate, updHistID);
            throw new Exception("Error: can't register last applied update");
        }
        #endregion
        #region метод GetNextApplicableUpdateNumber(). Получить номер следующего применимого обновления
        /// <summary>
        /// Метод GetNextApplicableUpdateNumber(). 
        /// Получить номер следующего применимого обновления.
        /// </summary>
        public static int GetNextApplicableUpdateNumber()
        {
            // Returns 0 when no subscriber mode is active; each variant also returns 0 outside its
            // own mode.
            if (DbWorkInNormalMode)
                return GetNextApplicableNormalUpdateNumber();
            if (DbWorkInTrialMode)
                return GetNextApplicableTrialUpdateNumber();

            return 0;
        }
        #endregion
        #region метод ApplicableAsLastUpdate(). Проверить применимость обновления для номера обновления и подписчика
        /// <summary>
        /// Метод ApplicableAsLastUpdate(). 
        /// Проверить применимость обновления для номера обновления и подписчика.
        /// </summary>
        public static bool ApplicableAsLastUpdate(int updNum, int subID)
        {
            // False when no mode is active; otherwise the decision belongs to the mode's variant.
            if (DbWorkInNormalMode)
                return ApplicableAsLastNormalUpdate(updNum, subID);
            if (DbWorkInTrialMode)
                return ApplicableAsLastTrialUpdate(updNum, subID);

            return false;
        }
        #endregion

        #region свойство LastAppliedNormalUpdateNumber(). Получить номер последнего применившегося обновления
        /// <summary>
        /// Свойство LastAppliedNormalUpdateNumber(). 
        /// Получить номер последнего применившегося обновления.
        /// </summary>
        public static int LastAppliedNormalUpdateNumber
        {
            get
            {
                int updn = data._lstStdUpdNo;
                return updn;
            }
        }
        #endregion
        #region метод GetLastAppliedNormalUpdateInfo(). Получить информацию о последнем применившемся обновлении
        /// <summary>
        /// Метод GetLastAppliedNormalUpdateInfo(). 
        /// Получить информацию о последнем применившемся обновлении.
        /// </summary>
        public static LastAppliedUpdateInfo GetLastAppliedNormalUpdateInfo()
        {
            SettingsData sdt = data;
            // Number and subscriber both 0, the values a new SettingsData starts with, mean
            // nothing has been registered.
            if (sdt._lstStdUpdNo == 0 && sdt._lstStdSubId == 0)
                return null;

            LastAppliedUpdateInfo lau = new LastAppliedUpdateInfo(sdt._lstStdUpdNo, sdt._lstStdSubId,
                sdt._lstStdUpdId, sdt._lstStdApplied, sdt._lstStdUHistId);
            return lau;
        }
        #endregion
        #region метод RegisterLastAppliedNormalUpdate(). Зарегистрировать информацию о последнем применившемся обновлении
        /// <summary>
        /// Метод RegisterLastAppliedNormalUpdate(). 
        /// Зарегистрировать информацию о последнем применившемся обновлении.
        /// </summary>
        public static void RegisterLastAppliedNormalUpdate(int updNum, int subID, int updID, DateTime appliedDate, int updHistID)
        {
            // Rejects a wrong mode, a different subscriber or an out-of-sequence number before
            // anything is written.
            if (ApplicableAsLastNormalUpdate(updNum, subID) == false)
                throw new Exception("Error: can't register last applied update");

            // The five fields are updated together so the info getter never sees a mixed group;
            // nothing is stored until Save.
            SettingsData sdt = data;
            sdt._lstStdUpdNo = updNum;
            sdt._lstStdSubId = subID;
            sdt._lstStdUpdId = updID;
            sdt._lstStdApplied = appliedDate;
            sdt._lstStdUHistId = updHistID;
            SettingsDataChanged();
        }
        #endregion
        #region метод GetNextApplicableNormalUpdateNumber(). Получить номер следующего применимого обновления
        /// <summary>
        /// Метод GetNextApplicableNormalUpdateNumber(). 
        /// Получить номер следующего применимого обновления.
        /// </summary>
        public static int GetNextApplicableNormalUpdateNumber()
        {
            if (!DbWorkInNormalMode)
                return 0;

            // Next number is the last applied plus one: after update 41 it is 42, and with nothing
            // applied yet it is 1.
            int updn = LastAppliedNormalUpdateNumber;
            return updn + 1;
        }
        #endregion
        #region метод ApplicableAsLastNormalUpdate(). Проверить применимость обновления для номера обновления и подписчика
        /// <summary>
        /// Метод ApplicableAsLastNormalUpdate(). 
        /// Проверить применимость обновления для номера обновления и подписчика.
        /// </summary>
        public static bool ApplicableAsLastNormalUpdate(int updNum, int subID)
        {
            // Requires normal mode and the current normal subscriber, then accepts updNum 0 or
            // exactly last + 1. After update 41, both 42 and 0 pass, while 41 and 43 fail.
            if (!DbWorkInNormalMode || NormalSubscriberID != subID)
                return false;
            return (updNum == 0 || updNum == GetNextApplicableNormalUpdateNumber());
        }
        #endregion

        #region свойство LastAppliedTrialUpdateNumber(). Получить номер последнего применившегося обновления
        /// <summary>
        /// Свойство LastAppliedTrialUpdateNumber(). 
        /// Получить номер последнего применившегося обновления.
        /// </summary>
        public static int LastAppliedTrialUpdateNumber
        {
            get
            {
                int updn = data._lstTrUpdNo;
                return updn;
            }
        }
        #endregion
        #region метод GetLastAppliedTrialUpdateInfo(). Получить информацию о последнем применившемся обновлении
        /// <summary>
        /// Метод GetLastAppliedTrialUpdateInfo(). 
        /// Получить информацию о последнем применившемся обновлении.
        /// </summary>
        public static LastAppliedUpdateInfo GetLastAppliedTrialUpdateInfo()
        {
            SettingsData sdt = data;
            // Number and subscriber both 0 mean no trial update has been registered.
            if (sdt._lstTrUpdNo == 0 && sdt._lstTrSubId == 0)
                return null;

            LastAppliedUpdateInfo lau = new LastAppliedUpdateInfo(sdt._lstTrUpdNo, sdt._lstTrSubId,
                sdt._lstTrUpdId, sdt._lstTrApplied, sdt._lstTrUHistId);
            return lau;
        }
        #endregion
        #region метод RegisterLastAppliedTrialUpdate(). Зарегистрировать информацию о последнем применившемся обновлении
        /// <summary>
        /// Метод RegisterLastAppliedTrialUpdate(). 
        /// Зарегистрировать информацию о последнем применившемся обновлении.
        /// </summary>
        public static void RegisterLastAppliedTrialUpdate(int updNum, int subID, int updID, DateTime appliedDate, int updHistID)
        {
            // The same sequence and subscriber check as the normal variant, using the trial fields
            // and TrialSubscriberID.
            if (ApplicableAsLastTrialUpdate(updNum, subID) == false)
                throw new Exception("Error: can't register last applied update");

            // Writes the five trial fields together; nothing is stored until Save.
            SettingsData sdt = data;
            sdt._lstTrUpdNo = updNum;
            sdt._lstTrSubId = subID;
            sdt._lstTrUpdId = updID;
            sdt._lstTrApplied = appliedDate;
            sdt._lstTrUHistId = updHistID;
            SettingsDataChanged();
        }
        #endregion
        #region метод GetNextApplicableTrialUpdateNumber(). Получить номер следующего применимого обновления
        /// <summary>
        /// Метод GetNextApplicableTrialUpdateNumber(). 
        /// Получить номер следующего применимого обновления.
        /// </summary>
        public static int GetNextApplicableTrialUpdateNumber()
        {
            if (!DbWorkInTrialMode)
                return 0;

            // Last applied trial number plus one; 1 when none has been applied.
            int updn = LastAppliedTrialUpdateNumber;
            return updn + 1;
        }
        #endregion
        #region метод ApplicableAsLastTrialUpdate(). Проверить применимость обновления для номера обновления и подписчика
        /// <summary>
        /// Метод ApplicableAsLastTrialUpdate(). 
        /// Проверить применимость обновления для номера обновления и подписчика.
        /// </summary>
        public static bool ApplicableAsLastTrialUpdate(int updNum, int subID)
        {
            if (!DbWorkInTrialMode || TrialSubscriberID != subID)
                return false;
            // Accepts 0 or exactly the next trial number, after the mode and subscriber checks.
            return (updNum == 0 || updNum == GetNextApplicableTrialUpdateNumber());
        }
        #endregion

        #region свойство LastRepeatedUpdateNumber(). Получить номер последнего применившегося переобновления
        /// <summary>
        /// Свойство LastRepeatedUpdateNumber(). 
        /// Получить номер последнего применившегося переобновления.
        /// </summary>
        public static int LastRepeatedUpdateNumber
        {
            get
            {
                // Repeated update numbers are kept apart from applied ones (_lstSRe* for normal,
                // _lstTRe* for trial) and are dispatched by mode like LastAppliedUpdateNumber.
                if (DbWorkInNormalMode)
                    return LastRepeatedNormalUpdateNumber;
                if (DbWorkInTrialMode)
                    return LastRepeatedTrialUpdateNumber;
                return 0;
            }
        }
        #endregion
        #region метод GetLastRepeatedUpdateInfo(). Получить информацию о последнем применившемся переобновлении
        /// <summary>
        /// Метод GetLastRepeatedUpdateInfo(). 
        /// Получить информацию о последнем применившемся переобновлении.
        /// </summary>
        public static LastAppliedUpdateInfo GetLastRepeatedUpdateInfo()
        {
            // Null when no mode is active or nothing is recorded for the active mode.
            if (DbWorkInNormalMode)
                return GetLastRepeatedNormalUpdateInfo();
            if (DbWorkInTrialMode)
                return GetLastRepeatedTrialUpdateInfo();
            return null;
        }
        #endregion
        #region метод RegisterLastRepeatedUpdate(). Зарегистрировать информацию о последнем применившемся переобновлении
        /// <summary>
        /// Метод RegisterLastRepeatedUpdate(). 
        /// Зарегистрировать информацию о последнем применившемся переобновлении.
        /// </summary>
        public static void RegisterLastRepeatedUpdate(int updNum, int subID, int updID, DateTime appliedDate, int updHistID)
        {
            // Dispatches to the variant for the current mode, which throws if the repeat is not
            // applicable.
            if (DbWorkInNormalMode)
                RegisterLastRepeatedNormalUpdate(updNum, subID, updID, appliedDate, updHistID);
            if (DbWorkInTrialMode)
                RegisterLastRepeatedTrialUpdate(updNum, subID, updID, appliedDate, updHistID);
            throw new Exception("Error: can't register last applied update");
        }
        #endregion
        #region метод GetNextRepeatedUpdateNumbers(). Получить массив номеров возможных переобновлений
        /// <summary>
        /// Метод GetNextRepeatedUpdateNumbers(). 
        /// Получить массив номеров возможных переобновлений.
        /// </summary>
        public static List<int> GetNextRepeatedUpdateNumbers()
        {
            // Null when no subscriber mode is active.
            if (DbWorkInNormalMode)
                return GetNextRepeatedNormalUpdateNumbers();
            if (DbWorkInTrialMode)
                return GetNextRepeatedTrialUpdateNumbers();

            return null;
        }
        #endregion
        #region метод ApplicableAsRepeatedUpdate(). Проверить применимость переобновления для номера обновления и подписчика
        /// <summary>
        /// Метод ApplicableAsRepeatedUpdate(). 
        /// Проверить применимость переобновления для номера обновления и подписчика.
        /// </summary>
        public static bool ApplicableAsRepeatedUpdate(int updNum, int subID)
        {
            // False when no mode is active.
            if (DbWorkInNormalMode)
                return ApplicableAsRepeatedNormalUpdate(updNum, subID);
            if (DbWorkInTrialMode)
                return ApplicableAsRepeatedTrialUpdate(updNum, subID);

            return false;
        }
        #endregion

        #region свойство LastRepeatedNormalUpdateNumber(). Получить номер последнего применившегося переобновления
        /// <summary>
        /// Свойство LastRepeatedNormalUpdateNumber(). 
        /// Получить номер последнего применившегося переобновления.
        /// </summary>
        public static int LastRepeatedNormalUpdateNumber
        {
            get
            {
                int updn = data._lstSReUpdNo;
                return updn;
            }
        }
        #endregion
        #region метод GetLastRepeatedNormalUpdateInfo(). Получить информацию о последнем применившемся переобновлении
        /// <summary>
        /// Метод GetLastRepeatedNormalUpdateInfo(). 
        /// Получить информацию о последнем применившемся переобновлении.
        /// </summary>
        public static LastAppliedUpdateInfo GetLastRepeatedNormalUpdateInfo()
        {
            SettingsData sdt = data;
            // Number and subscriber both 0 mean no repeated normal update has been registered.
            if (sdt._lstSReUpdNo == 0 && sdt._lstSReSubId == 0)
                return null;

            LastAppliedUpdateInfo lau = new LastAppliedUpdateInfo(sdt._lstSReUpdNo, sdt._lstSReSubId,
                sdt._lstSReUpdId, sdt._lstSReApplied, sdt._lstSReUHistId);
            return lau;
        }
        #endregion
        #region метод RegisterLastRepeatedNormalUpdate(). Зарегистрировать информацию о последнем применившемся переобновлении
        /// <summary>
        /// Метод RegisterLastRepeatedNormalUpdate(). 
        /// Зарегистрировать информацию о последнем применившемся переобновлении.
        /// </summary>
        public static void RegisterLastRepeatedNormalUpdate(int updNum, int subID, int updID, DateTime appliedDate, int updHistID)
        {
            // Registration depends on ApplicableAsRepeatedNormalUpdate; nothing changes when that
            // returns false.
            if (ApplicableAsRepeatedNormalUpdate(updNum, subID) == false)
                throw new Exception("Error: can't register last applied update");

            // Writes the five repeated normal fields together and marks the data changed.
            SettingsData sdt = data;
            sdt._lstSReUpdNo = updNum;
            sdt._lstSReSubId = subID;
            sdt._lstSReUpdId = updID;
            sdt._lstSReApplied = appliedDate;
            sdt._lstSReUHistId = updHistID;
            SettingsDataChanged();
        }
        #endregion
        #region метод GetNextRepeatedNormalUpdateNumbers(). Получить массив номеров возможных переобновлений
        /// <summary>
        /// Метод GetNextRepeatedNormalUpdateNumbers(). 
        /// Получить массив номеров возможных переобновлений.
        /// </summary>
        public static List<int> GetNextRepeatedNormalUpdateNumbers()
        {
            if (!DbWorkInNormalMode)
                return null;
            return null;
        }
        #endregion
        #region метод ApplicableAsRepeatedNormalUpdate(). Проверить применимость переобновления для номера обновления и подписчика
        /// <summary>
        /// Метод ApplicableAsRepeatedNormalUpdate(). 
        /// Проверить применимость переобновления для номера обновления и подписчика.
        /// </summary>
        public static bool ApplicableAsRepeatedNormalUpdate(int updNum, int subID)
        {
            if (!DbWorkInNormalMode || NormalSubscriberID != subID)
                return false;
            return false;
        }
        #endregion

        #region свойство LastRepeatedTrialUpdateNumber(). Получить номер последнего применившегося переобновления
        /// <summary>
        /// Свойство LastRepeatedTrialUpdateNumber(). 
        /// Получить номер последнего применившегося переобновления.
        /// </summary>
        public static int LastRepeatedTrialUpdateNumber
        {
            get
            {
                int updn = data._lstTReUpdNo;
                return updn;
            }
        }
        #endregion
        #region метод GetLastRepeatedTrialUpdateInfo(). Получить информацию о последнем применившемся переобновлении
        /// <summary>
        /// Метод GetLastRepeatedTrialUpdateInfo(). 
        /// Получить информацию о последнем применившемся переобновлении.
        /// </summary>
        public static LastAppliedUpdateInfo GetLastRepeatedTrialUpdateInfo()
        {
            SettingsData sdt = data;
            // Number and subscriber both 0 mean no repeated trial update has been registered.
            if (sdt._lstTReUpdNo == 0 && sdt._lstTReSubId == 0)
                return null;

            LastAppliedUpdateInfo lau = new LastAppliedUpdateInfo(sdt._lstTReUpdNo, sdt._lstTReSubId,
                sdt._lstTReUpdId, sdt._lstTReApplied, sdt._lstTReUHistId);
            return lau;
        }
        #endregion
        #region метод RegisterLastRepeatedTrialUpdate(). Зарегистрировать информацию о последнем применившемся переобновлении
        /// <summary>
        /// Метод RegisterLastRepeatedTrialUpdate(). 
        /// Зарегистрировать информацию о последнем применившемся переобновлении.
        /// </summary>
        public static void RegisterLastRepeatedTrialUpdate(int updNum, int subID, int updID, DateTime appliedDate, int updHistID)
        {
            // Registration depends on ApplicableAsRepeatedTrialUpdate; nothing changes when that
            // returns false.
            if (ApplicableAsRepeatedTrialUpdate(updNum, subID) == false)
                throw new Exception("Error: can't register last applied update");

            // Writes the five repeated trial fields together and marks the data changed.
            SettingsData sdt = data;
            sdt._lstTReUpdNo = updNum;
            sdt._lstTReSubId = subID;
            sdt._lstTReUpdId = updID;
            sdt._lstTReApplied = appliedDate;
            sdt._lstTReUHistId = updHistID;
            SettingsDataChanged();
        }
        #endregion
        #region метод GetNextRepeatedTrialUpdateNumbers(). Получить массив номеров возможных переобновлений
        /// <summary>
        /// Метод GetNextRepeatedTrialUpdateNumbers(). 
        /// Получить массив номеров возможных переобновлений.
        /// </summary>
        public static List<int> GetNextRepeatedTrialUpdateNumbers()
        {
            if (!DbWorkInTrialMode)
                return null;
            return null;
        }
        #endregion
        #region метод ApplicableAsRepeatedTrialUpdate(). Проверить применимость переобновления для номера обновления и подписчика
        /// <summary>
        /// Метод ApplicableAsRepeatedTrialUpdate(). 
        /// Проверить применимость переобновления для номера обновления и подписчика.
        /// </summary>
        public static bool ApplicableAsRepeatedTrialUpdate(int updNum, int subID)
        {
            if (!DbWorkInTrialMode || TrialSubscriberID != subID)
                return false;
            return false;
        }
        #endregion

        //-===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===-

        #region метод ExtractUpdateNumsList(). Распаковать список номеров обновлений
        /// <summary>
        /// Метод ExtractUpdateNumsList(). 
        /// Распаковать список номеров обновлений.
        /// </summary>
        private static List<int> ExtractUpdateNumsList(int[] packedNumsList)
        {
            // Decodes the form written by PackUpdateNumsList: a strictly increasing list in which
            // a 0 after the first entry means every number up to the next entry. For example,
            // {3,0,7,9} gives 3,4,5,6,7,9. Null or empty input gives null. A negative first entry,
            // a non-increasing value, or a 0 with nothing after it throws.
            if (packedNumsList == null || packedNumsList.Length == 0)
                return null;

            List<int> numsList = new List<int>();

            // The first entry is taken literally even when it is 0, so a leading 0 is a number,
            // not a range marker.
            int crrupdn = packedNumsList[0];
            bool error = (crrupdn < 0);

            if (!error)
            {
                numsList.Add(crrupdn);

                for (int i = 1; i < packedNumsList.Length; ++i)
                {
                    int num = packedNumsList[i];

                    // A 0 after the first entry starts a range, and the entry after it is the
                    // range's end.
                    if (num == 0)
                    {
                        int j = i + 1;
                        if (j < packedNumsList.Length)
                        {
                            num = packedNumsList[j];
                            // The end must be above the current number, so {5,0,5} throws.
                            if (crrupdn >= num)
                            {
                                error = true;
                                break;
                            }

                            // Fills the gap strictly between the current number and the end;
                            // crrupdn ends equal to num, which is added next. From 3 to 7 this
                            // adds 4, 5 and 6.
                            while (++crrupdn < num)
                                numsList.Add(crrupdn);

                            numsList.Add(num);

                            // Marks the end entry as consumed; the loop's ++i then moves past it.
                            i = j;
                            continue;
                        }

                        // A 0 as the last entry has no end, which is an error.
                        error = true;
                        break;
                    }

                    // Ordinary entries must be strictly increasing and not negative.
                    if (crrupdn >= num || num < 0)
                    {
                        error = true;
                        break;
                    }

                    crrupdn = num;
                    numsList.Add(crrupdn);
                }
            }

            if (error)
                throw new Exception("Error: can't extract update numbers list");

            return numsList;
        }
        #endregion
        #region метод PackUpdateNumsList(). Упаковать список номеров обновлений
        /// <summary>
        /// Метод PackUpdateNumsList(). 
        /// Упаковать список номеров обновлений.
        /// </summary>
        private static int[] PackUpdateNumsList(List<int> numsList)
        {
            // Encodes a strictly increasing, non-negative list. A run of four or more consecutive
            // numbers becomes its first number, 0 and its last number; shorter runs are written in
            // full. For example, 3,4,5,6,7,9 gives {3,0,7,9}, while 3,4,5 stays {3,4,5}. Null or
            // empty input gives null, and an out-of-order, repeated or negative number throws.
            if (numsList == null || numsList.Count == 0)
                return null;

            List<int> packedNumsList = new List<int>(numsList.Count);

            // rng holds the start and current end of an open run; count is 1 while a run is open
            // and -1 otherwise.
            int[] rng = new int[2];
            int count = -1;

            // -2 makes lstupdn + 1 equal -1, which no valid number matches, so the first number
            // never continues a run; the check below still lets 0 through.
            int lstupdn = -2;

            foreach (int num in numsList)
            {
                if (lstupdn >= num || num < 0)
                    throw new Exception("Error: can't pack update numbers list");

                // A consecutive number opens a run starting at the previous number, which is
                // already written, or extends the open run; nothing is written yet.
                if (lstupdn + 1 == num)
                {
                    if (count == 1)
                    {
                        rng[1] = num;
                    }
                    else
                    {
                        count = 1;
                        rng[0] = lstupdn;
                        rng[1] = num;
                    }

                    lstupdn = num;
                    continue;
                }

                // A gap closes the open run. Its start is already written, so only what follows it
                // is added: 0 and the end when the run spans more than 2 steps, otherwise the
                // remaining numbers one by one. For example, from start 3 to end 5 this adds 4 and
                // 5.
                if (count == 1)
                {
                    if (rng[1] - rng[0] > 2)
                    {
                        packedNumsList.Add(0);
                        packedNumsList.Add(rng[1]);
                    }
                    else
                    {
                        for (int updn = rng[0]; updn < rng[1]; )
                            packedNumsList.Add(++updn);
                    }

                    count = -1;
                }

                // The number after a gap is always written literally and may start the next run.
                packedNumsList.Add(num);
                lstupdn = num;
            }

            // The same closing step for a run still open at the end of the list.
            if (count == 1)
            {
                if (rng[1] - rng[0] > 2)
                {
                    packedNumsList.Add(0);
                    packedNumsList.Add(rng[1]);
                }
                else
                {
                    for (int updn = rng[0]; updn < rng[1]; )
                        packedNumsList.Add(++updn);
                }

                count = -1;
            }

            return packedNumsList.ToArray();
        }
        #endregion

        //-===/ === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / === / ===-

        #region свойство SubscriberID(). Получить идентификатор активного подписчика
        /// <summary>
        /// Свойство SubscriberID(). 
        /// Получить идентификатор активного подписчика.
        /// </summary>
        public static int SubscriberID
        {
            get
            {
                // 0 when neither subscriber ID is set; otherwise the trial ID in trial mode and
                // the normal ID in every other case.
                if (!DbSubscriberInitialized)
                    return 0;

                if (DbWorkInTrialMode)
                    return TrialSubscriberID;
                else
                    return NormalSubscriberID;
            }
        }
        #endregion
        #region свойство TrialSubscriberID(). Получить идентификатор пробного подписчика
        /// <summary>
        /// Свойство TrialSubscriberID(). 
        /// Получить идентификатор пробного подписчика.
        /// </summary>
        public static int TrialSubscriberID
        {
            get
            {
                // Fixed at 0, so TrialSubscriberInitialized and DbWorkInTrialMode are false, and
                // the trial methods take their out-of-mode paths.
                int subid = 0;

                // не используется в демо версии
                subid = 0;

                return (subid);
            }
        }
        #endregion
        #region свойство NormalSubscriberID(). Получить идентификатор нормального подписчика
        /// <summary>
        /// Свойство NormalSubscriberID(). 
        /// Получить идентификатор нормального подписчика.
        /// </summary>
        public static int NormalSubscriberID
        {
            get
            {
                // Also fixed at 0, so DbWorkInNormalMode is false too and SubscriberID returns 0.
                int subid = 0;

                // не используется в демо версии
                subid = 0;

                return (subid);
            }
        }
        #endregion

        #region свойство TrialSubscriptionType(). Получить тип пробного пользователя
        /// <summary>
        /// Свойство TrialSubscriptionType(). 
        /// Получить тип пробного пользователя.
        /// </summary>
        public static int TrialSubscriptionType
        {
            get
            {
                int subtype = 0;

                // не используется в демо версии
                subtype = 0;

                return (subtype);
            }
        }
        #endregion
        #region свойство TrialPeriodStartDate(). Получить дату начала пробного подписочного периода
        /// <summary>
        /// Свойство TrialPeriodStartDate(). 
        /// Получить дату начала пробного подписочного периода.
        /// </summary>
        public static DateTime TrialPeriodStartDate
        {
            get
            {
                // Returns the current time on each read, not a stored date.
                DateTime stdt = new DateTime();

                // не используется в демо версии
                stdt = DateTime.Now;

                return stdt;
            }
        }
        #endregion
        #region свойство NormalSubscriptionType(). Получить тип нормального пользователя
        /// <summary>
        /// Свойство NormalSubscriptionType(). 
        /// Получить тип нормального пользователя.
        /// </summary>
        public static int NormalSubscriptionType
        {
            get
            {
                // A fixed constant rather than a value read from the settings.
                int subtype = 0;

                // нормальная подписка для демо версии
                subtype = 0x00000100;

                return (subtype);
            }
        }
        #endregion
        #region свойство NormalSubscriptionActivationDate(). Получить дату активации нормального подписочного периода
        /// <summary>
        /// Свойство NormalSubscriptionActivationDate(). 
        /// Получить дату активации нормального подписочного периода.
        /// </summary>
        public static DateTime NormalSubscriptionActivationDate
        {
            get
            {
                // Returns the current time on each read, not a stored date.
                DateTime stdt = new DateTime();

                // нормальная подписка для демо версии
                stdt = DateTime.Now;

                return stdt;
            }
        }
        #endregion

        #region свойство DbWorkInTrialMode(). Работа в пробном режиме
        /// <summary>
        /// Свойство DbWorkInTrialMode(). 
        /// Работа в пробном режиме.
        /// </summary>
        public static bool DbWorkInTrialMode
        {
            // Trial mode needs a trial ID and no normal ID. A normal ID always wins, so the two
            // modes never hold at the same time.
            get
            {
                // работа в пробном режиме включена
                if (TrialSubscriberInitialized && !NormalSubscriberInitialized)
                    return true;

                return false;
            }
        }
        #endregion
        #region свойство DbWorkInNormalMode(). Работа в обычном режиме
        /// <summary>
        /// Свойство DbWorkInNormalMode(). 
        /// Работа в обычном режиме.
        /// </summary>
        public static bool DbWorkInNormalMode
        {
            get
            {
                // Any nonzero normal subscriber ID selects normal mode, whatever the trial ID is.
                if (NormalSubscriberInitialized)
                    return true;

                return false;
            }
        }

        #endregion
        #region свойство DbSubscriberInitialized(). Получить состояние подписчика
        /// <summary>
        /// Свойство DbSubscriberInitialized(). 
        /// Получить состояние подписчика.
        /// </summary>
        public static bool DbSubscriberInitialized
        {
            get
            {
                // True if either ID is nonzero; SubscriberID checks this before choosing between
                // them.
                if (TrialSubscriberInitialized || NormalSubscriberInitialized)
                    return true;

                return false;
            }
        }
        #endregion
        #region свойство TrialSubscriberInitialized(). Получить состояние пробного подписчика
        /// <summary>
        /// Свойство TrialSubscriberInitialized(). 
        /// Получить состояние пробного подписчика.
        /// </summary>
        public static bool TrialSubscriberInitialized
        {
            get
            {
                // 0 is the not-set value for subscriber IDs.
                if (TrialSubscriberID != 0)
                    return true;

                return false;
            }
        }
        #endregion
        #region свойство NormalSubscriberInitialized(). Получить состояние нормального подписчика
        /// <summary>
        /// Свойство NormalSubscriberInitialized(). 
        /// Получить состояние нормального подписчика.
        /// </summary>
        public static bool NormalSubscriberInitialized
        {
            get
            {
                if (NormalSubscriberID != 0)
                    return true;

                return false;
            }
        }
        #endregion

        #region свойство DbInReadonlyMode(). Получить состояние сохранения настроек для readonly db
        /// <summary>
        /// Свойство DbInReadonlyMode(). 
        /// Получить состояние сохранения настроек для readonly db.
        /// </summary>
        public static bool DbInReadonlyMode
        {
            get
            {
                return _dbInReadonlyMode;
            }
        }
        #endregion

        #region свойство SettingsErrorStatus(). Получить статус ошибки записи в журнал при отсутствии таблицы updatehistory
        /// <summary>
        /// Свойство SettingsErrorStatus(). 
        /// Получить статус ошибки записи в журнал при отсутствии таблицы updatehistory.
        /// </summary>
        public static int SettingsErrorStatus
        {
            get
            {
                return _settingsErrorStatus;
            }
        }
        #endregion
        #region свойство SettingsErrorDescription(). Получить описание статуса ошибки записи в журнал при отсутствии таблицы updatehistory
        /// <summary>
        /// Свойство SettingsErrorDescription(). 
        /// Получить описание статуса ошибки записи в журнал при отсутствии таблицы updatehistory.
        /// </summary>
        public static string SettingsErrorDescription
        {
            get
            {
                // A nonzero status gives "Error: " plus the number, for example "Error: 5"; zero
                // gives an empty string.
                if (SettingsErrorStatus != 0)
                    return "Error: " + SettingsErrorStatus.ToString();

                return "";
            }
        }
        #endregion

        #region метод Test(). Выполнить проверку работоспособности модуля
        /// <summary>
        /// Метод Test(). 
        /// Выполнить проверку работоспособности модуля.
        /// </summary>
        public static bool Test()
        {
            return true;
        }
        #endregion
        #endregion
    }
}

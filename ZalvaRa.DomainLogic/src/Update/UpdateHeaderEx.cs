/*
 * Holds the header of an update package: number, file version and date, client version,
 * subscriber, update and issue identifiers with their dates, update type, opaque attribute bytes
 * and per-entity counts, all exposed read-only. Every data field is written into one
 * semicolon-separated string, and the five _val fields keep the SecurityKey CRC20 of that string;
 * CheckHeaderIntegrity recomputes the CRC and compares. Headers are built either by the explicit
 * conversion from UpdateHeader, which copies the number and counts, or by Create, which builds on
 * that conversion and adds subscriber, type, issue and current dates. Both paths recompute the
 * checksum after their last field write, so any later field change makes the integrity check fail.
 */
using System;
using System.Globalization;
using System.Text;

using ZalvaRa.DomainLogic.Utils;

using ZalvaRa.PelrinorKeys;

namespace ZalvaRa.DomainLogic.Update
{
    #region UpdateHeader
    [Serializable]
    public class UpdateHeaderEx
    {
        #region Версия формата

        /// <summary>
        /// Current format number. As a const it belongs to the type rather than to any stored
        /// instance, so HeaderVersion returns it for every header, including deserialised ones.
        /// </summary>
        [NonSerialized]
        private const int _headerVersion = 2;

        #endregion

        #region Поля, содержащие информацию об обновлении

        /// <summary>
        /// Neither the conversion nor Create writes the file version, client version, update ID,
        /// issue ID or attributes, so in headers built in code these keep the defaults declared
        /// here.
        /// </summary>
        private int _updateNumber = 0;
        private int _updateFileVersion = 0;
        /// <summary>
        /// new DateTime() is DateTime.MinValue, which the checksum string writes as 00010101000000.
        /// </summary>
        private DateTime _updateFileDate = new DateTime();

        private byte _clientVersionMajor = 0;
        private byte _clientVersionMinor = 0;

        private int _subscriberID = 0;
        private int _updateID = 0;
        private DateTime _updateDate = new DateTime();

        private int _issueID = 0;
        private int _issueEditionID = 0;
        private DateTime _issueDate = new DateTime();

        private int _updateType = 0;
        /// <summary>
        /// UpdateAttrs and the checksum string treat null and an empty array the same way, as no
        /// attributes. ToString prints &lt;null&gt; only for a real null.
        /// </summary>
        private byte[] _updateAttrs = null;

        #endregion
        #region Контрольные суммы

        /// <summary>
        /// These hold the five ints that ComputeCheckSum gets from the CRC20 bytes, in the order
        /// ByteArrayToIntArray returns them. They are not part of the checksummed string, so
        /// recomputing the CRC never depends on their earlier values.
        /// </summary>
        private int _val0 = 0;
        private int _val1 = 0;
        private int _val2 = 0;
        private int _val3 = 0;
        private int _val4 = 0;
        #endregion
        #region Поля, содержащие информацию о данных в сценарии

        /// <summary>
        /// Entity counts for the package's script. Only the conversion from UpdateHeader sets them.
        /// </summary>
        private int _editions = 0;
        private int _issues = 0;
        private int _rubrics = 0;
        private int _types = 0;
        private int _publishers = 0;
        private int _superTopics = 0;
        private int _topics = 0;
        private int _documents = 0;
        private int _documentTopics = 0;
        private int _links = 0;
        private int _attachments = 0;
        private int _files = 0;
        private int _images = 0;

        #endregion

        #region Актуальные свойства

        public int UpdateNumber
        {
            get { return _updateNumber; }
        }

        public int UpdateFileVersion
        {
            get { return _updateFileVersion; }
        }

        public DateTime UpdateFileDate
        {
            get { return _updateFileDate; }
        }

        /// <summary>
        /// Widens the stored byte, so the value is always in the range 0 to 255.
        /// </summary>
        public int ClientVersionMajor
        {
            get { return _clientVersionMajor; }
        }

        public int ClientVersionMinor
        {
            get { return _clientVersionMinor; }
        }

        public int SubscriberID
        {
            get { return _subscriberID; }
        }

        public int UpdateID
        {
            get { return _updateID; }
        }

        public DateTime UpdateDate
        {
            get { return _updateDate; }
        }

        public int IssueID
        {
            get { return _issueID; }
        }

        public int IssueEditionID
        {
            get { return _issueEditionID; }
        }

        public DateTime IssueDate
        {
            get { return _issueDate; }
        }

        public int UpdateType
        {
            get { return _updateType; }
        }

        public byte[] UpdateAttrs
        {
            get
            {
                // Returns a fresh copy, so callers cannot change the bytes covered by the
                // checksum. Both a null and an empty array give null.
                if (_updateAttrs != null && _updateAttrs.Length > 0)
                {
                    byte[] res = new byte[_updateAttrs.Length];
                    Array.Copy(_updateAttrs, res, _updateAttrs.Length);
                    return res;
                }
                else return null;
            }
        }

        public int Editions
        {
            get { return _editions; }
        }

        public int Issues
        {
            get { return _issues; }
        }

        public int Rubrics
        {
            get { return _rubrics; }
        }

        public int Types
        {
            get { return _types; }
        }

        public int Publishers
        {
            get { return _publishers; }
        }

        public int SuperTopics
        {
            get { return _superTopics; }
        }

        public int Topics
        {
            get { return _topics; }
        }

        public int Documents
        {
            get { return _documents; }
        }

        public int DocumentTopics
        {
            get { return _documentTopics; }
        }

        public int Links
        {
            get { return _links; }
        }

        public int Attachments
        {
            get { return _attachments; }
        }

        public int Files
        {
            get { return _files; }
        }

        public int Images
        {
            get { return _images; }
        }

        /// <summary>
        ///  Версия формата UpdateHeader*
        /// </summary>
        public int HeaderVersion
        {
            get { return _headerVersion; }
        }

        /// <summary>
        /// Реальная версия формата UpdateHeader*
        /// </summary>
        public int RealHeaderVersion
        {
            get
            {
                // Only the conversion operator sets this field; a deserialised header has 0 in it
                // (BinaryFormatter leaves non-serialised fields at their default) and, like a new
                // one, reports the current format.
                if (_realHeaderVersion > 0)
                {
                    return _realHeaderVersion;
                }

                return _headerVersion;
            }
        }

        /// <summary>
        /// Not serialised: 0 after deserialisation, -1 in a new header, 1 after a conversion.
        /// </summary>
        [NonSerialized]
        private int _realHeaderVersion = -1;

        /// <summary>
        /// True only for headers made by the conversion operator, where the real version is 1 and
        /// HeaderVersion is 2. Create resets the marker to -1, and deserialised headers report the
        /// current format, so both of those give false.
        /// </summary>
        public bool ConvertedFromOldVersion
        {
            get { return this.RealHeaderVersion < this.HeaderVersion; }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Rebuilds the data string from the current fields and checks it against the stored _val
        /// fields. It is true only when nothing has changed since the last ComputeCheckSum.
        /// </summary>
        public bool CheckHeaderIntegrity()
        {
            return SecurityKey.CheckCRC20(this.getHeaderCheckIntegrityDataArray(), SecurityKey.IntArrayToByteArray(new int[] { _val0, _val1, _val2, _val3, _val4 }));
        }

        /// <summary>
        /// Must run after the last field assignment. Any field written after this call leaves the
        /// stored CRC stale.
        /// </summary>
        private void ComputeCheckSum()
        {
            int[] crcarr = SecurityKey.ByteArrayToIntArray(SecurityKey.ComputeCRC20(this.getHeaderCheckIntegrityDataArray()));
            _val0 = crcarr[0];
            _val1 = crcarr[1];
            _val2 = crcarr[2];
            _val3 = crcarr[3];
            _val4 = crcarr[4];
        }

        #endregion

        #region Операторы преобразования типов

        /// <summary>
        /// Copies only the update number and the counts. All other fields keep their defaults, and
        /// the checksum is computed over that partial state.
        /// </summary>
        public static explicit operator UpdateHeaderEx(UpdateHeader uh)
        {
            UpdateHeaderEx self = new UpdateHeaderEx();

            // Marks the header as coming from the older format, which makes
            // ConvertedFromOldVersion true.
            self._realHeaderVersion = 1;

            self._updateNumber = uh.UpdateNumber;
            self._editions = uh.Editions;
            self._issues = uh.Issues;
            self._rubrics = uh.Rubrics;
            self._types = uh.Types;
            self._publishers = uh.Publishers;
            self._superTopics = uh.SuperTopics;
            self._topics = uh.Topics;
            self._documents = uh.Documents;
            self._documentTopics = uh.DocumentTopics;
            self._links = uh.Links;
            self._attachments = uh.Attachments;
            self._files = uh.Files;
            self._images = uh.Images;
            self.ComputeCheckSum();

            return self;
        }

        /// <summary>
        /// Header of a package being written: the counts and number of uh, the subscriber, type and
        /// issue its file name carries, dated now.
        /// </summary>
        internal static UpdateHeaderEx Create(UpdateHeader uh, UpdateInfo ui)
        {
            // Reuses the conversion for the number and counts, then clears the old-format marker
            // so the package header counts as current format.
            UpdateHeaderEx self = (UpdateHeaderEx)uh;
            self._realHeaderVersion = -1;
            self._subscriberID = ui.SubscriberId;
            self._updateType = (int)ui.UpdateType;
            self._issueEditionID = ui.IssueEditionId;
            self._issueDate = ui.IssueDate;
            // Both dates get the same DateTime.Now value in local time. The checksum string keeps
            // only whole seconds.
            self._updateDate = self._updateFileDate = DateTime.Now;
            // Required because the conversion computed its checksum before these fields were set.
            self.ComputeCheckSum();
            return self;
        }

        #endregion

        #region Методы: представление в строковом виде

        /// <summary>
        /// Starts with OK or ERROR from a live integrity check, then lists every data field. The
        /// _val checksum fields are not printed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder code = new StringBuilder();

            code.Append(CheckHeaderIntegrity() ? "OK" : "ERROR");
            code.Append(", UpdateNumber: ").Append(_updateNumber);
            code.Append(", UpdateFileVersion: ").Append(_updateFileVersion);
            code.Append(", UpdateFileDate: ").Append(_updateFileDate);
            code.Append(", ClientVersionMajor: ").Append(_clientVersionMajor);
            code.Append(", ClientVersionMinor: ").Append(_clientVersionMinor);
            code.Append(", SubscriberID: ").Append(_subscriberID);
            code.Append(", UpdateID: ").Append(_updateID);
            code.Append(", UpdateDate: ").Append(_updateDate);
            code.Append(", IssueID: ").Append(_issueID);
            code.Append(", IssueEditionID: ").Append(_issueEditionID);
            code.Append(", IssueDate: ").Append(_issueDate);
            code.Append(", UpdateType: ").Append(_updateType);
            code.Append(", UpdateAttr: ").Append(this.getUpdateAttrsAsString());
            code.Append(", Editions: ").Append(_editions);
            code.Append(", Issues: ").Append(_issues);
            code.Append(", Rubrics: ").Append(_rubrics);
            code.Append(", Types: ").Append(_types);
            code.Append(", Publishers: ").Append(_publishers);
            code.Append(", SuperTopics: ").Append(_superTopics);
            code.Append(", Topics: ").Append(_topics);
            code.Append(", Documents: ").Append(_documents);
            code.Append(", Doc-Topics: ").Append(_documentTopics);
            code.Append(", Links: ").Append(_links);
            code.Append(", Attachments: ").Append(_attachments);
            code.Append(", Files: ").Append(_files);
            code.Append(", Images: ").Append(_images);

            return code.ToString();
        }

        /// <summary>
        /// Logs only the update number, without running the integrity check.
        /// </summary>
        public string ToLogString()
        {
            StringBuilder code = new StringBuilder();

            code.Append(" UpdateNumber: ").Append(_updateNumber);

            return code.ToString();
        }

        /// <summary>
        /// Представляет значение атрибутов обновления UpdateAttrs в текстовом виде
        /// </summary>
        /// <returns></returns>
        private string getUpdateAttrsAsString()
        {
            // Only null gives <null>. An empty array still goes to BytesToBase64.
            if (_updateAttrs == null)
            {
                return "<null>";
            }

            return ByteArray.BytesToBase64(_updateAttrs);
        }

        #endregion

        /// <summary>
        /// Получить массив байтов, состоящий из значимых данных записи, необходимый для контроля целостности записи при помощи ControlSum
        /// </summary>
        /// <returns></returns>
        private byte[] getHeaderCheckIntegrityDataArray()
        {
            // The field order, the separators and the formats below define the checksummed bytes.
            // Reordering, reformatting or adding a field changes the CRC for the same data, so
            // headers stored earlier would fail CheckHeaderIntegrity. Example: a header with
            // number 5 and everything else at defaults begins
            // "5;0;00010101000000;0;0;0;0;00010101000000;".
            StringBuilder sb = new StringBuilder();

            sb.Append(_updateNumber).Append(";");
            sb.Append(_updateFileVersion).Append(";");
            // The fixed pattern and the invariant culture make a date produce the same text
            // whatever the machine's locale.
            sb.Append(_updateFileDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)).Append(";");
            sb.Append(_clientVersionMajor).Append(";");
            sb.Append(_clientVersionMinor).Append(";");
            sb.Append(_subscriberID).Append(";");
            sb.Append(_updateID).Append(";");
            sb.Append(_updateDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)).Append(";");
            sb.Append(_issueID).Append(";");
            sb.Append(_issueEditionID).Append(";");
            sb.Append(_issueDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)).Append(";");
            sb.Append(_updateType).Append(";");
            // Null and empty attributes both give an empty field, so the string still has the same
            // number of separators.
            sb.Append(_updateAttrs != null && _updateAttrs.Length > 0 ? ByteArray.BytesToBase64(_updateAttrs) : "").Append(";");
            sb.Append(_editions).Append(";");
            sb.Append(_issues).Append(";");
            sb.Append(_rubrics).Append(";");
            sb.Append(_types).Append(";");
            sb.Append(_publishers).Append(";");
            sb.Append(_superTopics).Append(";");
            sb.Append(_topics).Append(";");
            sb.Append(_documents).Append(";");
            sb.Append(_documentTopics).Append(";");
            sb.Append(_links).Append(";");
            sb.Append(_attachments).Append(";");
            sb.Append(_files).Append(";");
            sb.Append(_images).Append(";");

            return ByteArray.StringToBytes(sb.ToString());
        }
    }

    #endregion
}

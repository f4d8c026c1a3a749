/*
 * Keeps a process-wide, lazily loaded list of update-history records read through SearchArtifact,
 * and reports checks on it to SecurityKey. Loading walks the records in the order they are
 * returned and checks each one: its own integrity, that its subscriber is authorised, that record
 * IDs run 1, 2, 3 and so on, that a chained checksum continues, and that trial-subscriber records
 * come before all others. Each failure increments an error counter and calls
 * SecurityKey.DataControl. The final chained checksum, together with the last record's subscriber
 * and update number, initialises SecurityKey. CalculateStatistics_13 then derives the last trial
 * update number. Init must run first, because most entry points throw until it has.
 * RegisterAppliedUpdate appends a record, advances the chain, saves and reloads.
 */
using System;
using System.Collections.Generic;

using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

using ZalvaRa.PelrinorKeys;

namespace ZalvaRa.DomainLogic.Update
{
    /// <summary>
    /// История обновлений
    /// </summary>
    public static class UpdateHistory
    {
        /// <summary>
        /// Hands out a copy under its own lock, so callers never hold the live chained checksum.
        /// </summary>
        private static byte[] getCommonDataChecksum()
        {
            lock (_commonDataChecksum_locker)
            {
                return _commonDataChecksum == null ? null : ByteArray.Copy(_commonDataChecksum);
            }
        }

        private static void setCommonDataChecksum(byte[] chksum)
        {
            lock (_commonDataChecksum_locker)
            {
                _commonDataChecksum = ByteArray.Copy(chksum);
            }
        }

        /// <summary>
        /// Every read loads the list if it is null. After Init or Unload, the next access therefore
        /// re-reads the artifacts and re-runs every check.
        /// </summary>
        private static List<UpdateHistoryItem> updateHistoryList
        {
            get
            {
                LoadUpdateHistoryList();
                return _updateHistoryList;
            }
        }

        /// <summary>
        /// Takes no lock itself. Callers in this class reach it while holding
        /// _updateHistoryList_locker, which is what keeps two loads from interleaving.
        /// </summary>
        private static void LoadUpdateHistoryList()
        {
            if (_updateHistoryList != null) return;
            // Forces the artifact query to reload, then loads it synchronously so the whole
            // history is present before the scan.
            SearchArtifact.SetAllUpdateHistoryReload();
            SearchArtifact.GetAllUpdateHistory.Result.StartLoadingSync();
            _updateHistoryList = new List<UpdateHistoryItem>(SearchArtifact.GetAllUpdateHistory.Result.Artifacts.Count);
            int expectedRecordId = 0;
            bool haveNotTrial = false;
            List<UpdateHistoryItem> trialList = null;
            List<UpdateHistoryItem> notTrialList = null;
            byte[] ccs = null;
            int lastUpdateNum = 0;
            int subscriberID = -1;

            foreach (UpdateHistoryArtifact uha in SearchArtifact.GetAllUpdateHistory.Result.Artifacts)
            {
                // Integrity is checked first, then authorisation. Both checks only count and
                // report, so the item is added even when it fails.
                UpdateHistoryItem updateHistoryItem = CheckHistoryItemAuthorizedUpdate(CheckHistoryItemIntegrity(UpdateHistoryItem.CreateItem(uha)));

                _updateHistoryList.Add(updateHistoryItem);

                lastUpdateNum = updateHistoryItem.UpdateNumber;
                subscriberID = updateHistoryItem.SubscriberID;

                // IDs must be 1, 2, 3 in list order. Because the expected value follows position,
                // the IDs 1, 2, 4, 5 give two errors: 4 is compared with 3, and 5 with 4.
                if (++expectedRecordId != updateHistoryItem.RecordID)
                {
                    _historyItemRecordSequenceError++;
                    SecurityKey.DataControl(14);
                }

                // Each item extends the chain from the previous result, and the first item extends
                // it from null. A null result counts as an error, and the next item is then
                // chained from null.
                if ((ccs = updateHistoryItem.CalcNextCheckSum(ccs)) == null)
                {
                    _historyCommonDataIntegrityError++;
                    SecurityKey.DataControl(15);
                }

                // Once any non-trial record has been seen, each later trial record counts as a
                // sequence error. Trial records must form a leading block.
                if (SecurityKey.IsTrialSubscriber(subscriberID))
                {
                    if (trialList == null)
                    {
                        trialList = new List<UpdateHistoryItem>(_updateHistoryList.Capacity);
                    }
                    trialList.Add(updateHistoryItem);

                    if (haveNotTrial)
                    {
                        _historyItemRecordSequenceError++;
                        SecurityKey.DataControl(11);
                    }
                }
                else
                {
                    haveNotTrial = true;
                    if (notTrialList == null)
                    {
                        notTrialList = new List<UpdateHistoryItem>(_updateHistoryList.Capacity - (expectedRecordId - 1));
                    }
                    notTrialList.Add(updateHistoryItem);
                }
            }

            // Either an empty history or a null result on the last item leaves the chain null. In
            // both cases the stored checksum and SecurityKey receive a 16-byte array instead.
            if (ccs == null)
            {
                ccs = new byte[16];
            }
            setCommonDataChecksum(ccs);

            // Resets the artifact query again, so the next load reads fresh data.
            SearchArtifact.SetAllUpdateHistoryReload();

            // Uses the last record's subscriber and number. With an empty history these are -1 and
            // 0.
            SecurityKey.Initialize(subscriberID, lastUpdateNum, ccs);

            CalculateStatistics_13();

        }

        /// <summary>
        /// Returns its argument, so this check and the authorisation check can be nested in a
        /// single expression.
        /// </summary>
        private static UpdateHistoryItem CheckHistoryItemIntegrity(UpdateHistoryItem historyItem)
        {
            if (!historyItem.GetIntegrityTestResult())
            {
                _historyItemRecordIntegrityError++;
                SecurityKey.DataControl(12);
            }
            return historyItem;
        }
        private static UpdateHistoryItem CheckHistoryItemAuthorizedUpdate(UpdateHistoryItem historyItem)
        {
            if (!SecurityKey.IsAuthorizedSubscriber(historyItem.SubscriberID))
            {
                _unauthorizedUpdateError++;
                SecurityKey.DataControl(13);
            }
            return historyItem;
        }

        /// <summary>
        /// True only when the sequence, chain and per-record integrity counters are all zero.
        /// Authorisation failures are counted separately.
        /// </summary>
        internal static bool DataIntegrityStatus()
        {
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                return (_historyItemRecordSequenceError + _historyCommonDataIntegrityError + _historyItemRecordIntegrityError) == 0;
            }
        }
        internal static bool DataAuthorizedStatus()
        {
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                return (_unauthorizedUpdateError == 0);
            }
        }
        /// <summary>
        /// True when either status reports a problem. It throws before Init, as both of those
        /// methods do.
        /// </summary>
        internal static bool DataErrorState
        {
            get
            {
                return !DataIntegrityStatus() || !DataAuthorizedStatus();
            }
        }

        /// <summary>
        /// Counters only grow. Reload re-runs every check, so a fault that is still present is
        /// counted again.
        /// </summary>
        private static int _historyItemRecordSequenceError = 0;
        private static int _historyItemRecordIntegrityError = 0;
        private static int _historyCommonDataIntegrityError = 0;
        private static int _unauthorizedUpdateError = 0;


        // ##############################################################
        // ############# Загрузка статистики для версии 1.3 ##############
        // ##############################################################
        private static bool _statisticsLoaded = false;
        private static bool _initialized = false;

        /// <summary>
        /// Reports unauthorised subscribers again without touching any counter. Sets the result to
        /// the highest update number among trial-subscriber records only, for example 7 for trial
        /// numbers 3, 7, 5, and to 0 when there are none.
        /// </summary>
        private static void CalculateStatistics_13()
        {
            List<UpdateHistoryItem> updateHistoryList = _updateHistoryList;
            int lastUpdateNumber = 0;

            int upsid = 0;
            foreach (UpdateHistoryItem uhi in updateHistoryList)
            {
                upsid = uhi.SubscriberID;
                // Для безопасности дополнительно проверим сами идентификаторы
                if (!SecurityKey.IsAuthorizedSubscriber(upsid))
                {
                    SecurityKey.DataControl(16);
                }
                if (SecurityKey.IsTrialSubscriber(upsid) && uhi.UpdateNumber > lastUpdateNumber)
                {
                    lastUpdateNumber = uhi.UpdateNumber;
                }

            }
            _lastAppliedUpdateNumber = lastUpdateNumber;
        }

        /// <summary>
        /// Вычисление статистики, которая была нужна в версиях до 1.3
        /// </summary>
        private static void CalculateStatistics()
        {
            List<UpdateHistoryItem> updateHistoryList = _updateHistoryList;
            int currsid = SecurityKey.SubscriberId;

            int cntED = 0;
            int cntJq = 0;
            int cntJt = 0;
            int cntJf = 0;

            DateTime maxDateED = new DateTime(2020, 1, 1);
            DateTime maxDateJq = new DateTime(2020, 1, 1);
            DateTime maxDateJt = new DateTime(2020, 1, 1);

            DateTime minDate = new DateTime();
            DateTime maxDate = new DateTime();

            int lastUpdateNumber = 0;

            bool trialStateInitialized = false;

            foreach (UpdateHistoryItem uhi in updateHistoryList)
            {
                if (currsid != 0 && currsid == uhi.SubscriberID)
                {
                    if (lastUpdateNumber < uhi.UpdateNumber)
                    {
                        lastUpdateNumber = uhi.UpdateNumber;
                    }

                    UpdateInfo ui = new UpdateInfo(uhi.FileName + ".7Z");
                    if (ui.IssueEditionId > 0 && ui.IssueDate > new DateTime(2299, 5, 1))
                    {
                        SecurityKey.DataControl();
                    }
                }

                if (SecurityKey.TrialSubscription)
                {
                    UpdateInfo ui = new UpdateInfo(uhi.FileName + ".7Z");
                    if (ui.IssueEditionId > 0)
                    {
                        if (ui.IssueEditionId == 1)
                        {
                            cntED++;
                            if (maxDateED > ui.IssueDate) maxDateED = ui.IssueDate;
                        }

                        if (ui.IssueEditionId == 2)
                        {
                            cntJq++;
                            if (maxDateJq > ui.IssueDate) maxDateJq = ui.IssueDate;
                        }

                        if (ui.IssueEditionId == 3)
                        {
                            cntJt++;
                            if (maxDateJt > ui.IssueDate) maxDateJt = ui.IssueDate;
                        }

                        if (ui.IssueEditionId == 4) cntJf++;

                        if (maxDate < ui.IssueDate) maxDate = ui.IssueDate;
                    }
                }
            }

            trialStateInitialized = SecurityKey.TrialSubscription && cntED + cntJq + cntJt + cntJf > 0;

            if (SecurityKey.TrialSubscription && lastUpdateNumber > 0)
            {
                if (cntED > 0 && minDate < maxDateED) minDate = maxDateED;
                if (cntJq > 0 && minDate < maxDateJq) minDate = maxDateJq;
                if (cntJt > 0 && minDate < maxDateJt) minDate = maxDateJt;

                bool withinTrial = cntJf == 0;
                if (withinTrial)
                {
                    // ED - 1, JQ - 2, JT - 3 
                    if (SecurityKey.GetTrialSubscriptionType() == 1) withinTrial = cntJq == 0 && cntJt == 0;
                    if (SecurityKey.GetTrialSubscriptionType() == 2) withinTrial = cntED == 0 && cntJt == 0;
                    if (SecurityKey.GetTrialSubscriptionType() == 3) withinTrial = cntED == 0 && cntJq == 0;
                }

                if (withinTrial)
                {
                    int days = (int)(maxDate - minDate).Days;
                    if (days > 30)
                    {
                        SecurityKey.SetExpirationDate(minDate);
                        SecurityKey.IsExpired(maxDate);
                    }
                    else if (trialStateInitialized) SecurityKey.SetExpirationDate(minDate.AddDays(31));

                }
                else
                {
                    SecurityKey.SetExpirationDate(DateTime.Now);
                    SecurityKey.IsExpired(DateTime.Now.AddDays(10));
                }
            }

            _lastAppliedUpdateNumber = lastUpdateNumber;
            _lastAppliedUpdateDate = maxDate;
            _startAppliedUpdateDate = minDate;
            _trialStateInitialized = trialStateInitialized;
            _statisticsLoaded = true;
        }

        private static DateTime _lastAppliedUpdateDate = new DateTime();

        private static DateTime _startAppliedUpdateDate = new DateTime();

        #region Методы, для внутреннего использования в классе UpdateHistoryItem

        /// <summary>
        /// Returns the highest RecordID plus one: 6 for IDs 1 to 5, and 1 for an empty history. It
        /// loads the list if it is unloaded. The nested lock taken through Initialized is safe
        /// because Monitor locks are re-entrant.
        /// </summary>
        internal static int GetNewHistoryItemRecordId()
        {
            int res;
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                int maxnum = 0;
                foreach (UpdateHistoryItem uhi in updateHistoryList)
                {
                    if (uhi.RecordID > maxnum)
                    {
                        maxnum = uhi.RecordID;
                    }
                }
                res = maxnum + 1;
            }
            return res;
        }

        #endregion

        #region Методы для внешнего использования

        /// <summary>
        /// Loads once so that the checks, the chain and SecurityKey.Initialize all run, then drops
        /// the list. Only the counters and SecurityKey state remain. The load works because
        /// _initialized is set only after it, and LoadUpdateHistoryList does not check it.
        /// </summary>
        public static void Init()
        {
            lock (_updateHistoryList_locker)
            {
                if (Initialized) return;
                LoadUpdateHistoryList();
                _updateHistoryList = null;

                _initialized = true;
            }
        }

        public static bool Initialized
        {
            get
            {
                bool res;
                lock (_updateHistoryList_locker)
                {
                    res = _initialized;
                }
                return res;
            }
        }

        /// <summary>
        /// True only while the list is held, that is after a load and before Unload or Init drops
        /// it.
        /// </summary>
        public static bool Loaded
        {
            get
            {
                bool res;
                lock (_updateHistoryList_locker)
                {
                    if (!Initialized) throw new Exception("Error: internal error");
                    res = _updateHistoryList != null;
                }
                return res;
            }
        }

        public static bool StatisticsLoaded
        {
            get
            {
                bool res;
                lock (_updateHistoryList_locker)
                {
                    if (!Initialized) throw new Exception("Error: internal error");
                    res = _statisticsLoaded;
                }
                return res;
            }
        }

        /// <summary>
        /// Does nothing if the list is already loaded.
        /// </summary>
        public static void Load()
        {
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                LoadUpdateHistoryList();
            }
        }

        /// <summary>
        /// Discards the list and re-reads it, which repeats every check, the counter increments and
        /// SecurityKey.Initialize.
        /// </summary>
        internal static void Reload()
        {
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                _updateHistoryList = null;
                LoadUpdateHistoryList();
            }
        }

        /// <summary>
        /// Frees the list. The next read through updateHistoryList loads it again.
        /// </summary>
        public static void Unload()
        {
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                _updateHistoryList = null;
            }
        }

        /// <summary>
        /// For trial subscriptions the value comes from the history scan. For all others it comes
        /// from SecurityKey. This method takes no lock and does not require Init.
        /// </summary>
        public static int GetLastAppliedUpdateNumber()
        {
            if (SecurityKey.TrialSubscription)
            {
                return _lastAppliedUpdateNumber;
            }
            else return SecurityKey.LastInstalledUpdate;
        }

        private static int _lastAppliedUpdateNumber = 0;

        /// <summary>
        /// Comes from SecurityKey, not from the history records.
        /// </summary>
        public static DateTime StartAppliedUpdateDate
        {
            get
            {
                return SecurityKey.GetTrialSubscriptionStartDate();
            }
        }

        private static bool _trialStateInitialized = false;

        #endregion

        #region РЕГИСТРАЦИЯ ИНФОРМАЦИИ ОБ ОБНОВЛЕНИИ

        /// <summary>
        /// Guarded by its own lock, separate from the list lock, so the getter and setter can run
        /// inside or outside the list lock.
        /// </summary>
        private static byte[] _commonDataChecksum = null;
        private static Object _commonDataChecksum_locker = new Object();

        private static List<UpdateHistoryItem> _updateHistoryList = null;
        private static Object _updateHistoryList_locker = new Object();

        /// <summary>
        /// Регистрирует обновление в истории UpdateHistory после того, как попытка скачать обновление была завершена успешно!
        /// </summary>
        public static void RegisterDownloadedUpdate(int updateNum, string fileName, int fileSize, string fileCRC,
                                                    DateTime publishedDate)
        {
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                throw new Exception("Error: RegisterDownloadedUpdate() is not implemented");
            }
        }

        /// <summary>
        /// Регистрирует обновление в истории UpdateHistory после того, как обновление было успешно установлено!
        /// </summary>
        /// <param name="ui"></param>
        public static void RegisterAppliedUpdate(UpdateInfo ui)
        {
            // The order matters. The item joins the list (which loads it first if needed), the
            // chain advances from the stored checksum, and SecurityKey is updated. The record is
            // then saved, SecurityKey gets the number, and Reload re-derives everything from
            // storage. If SaveSync throws, the in-memory list and chained checksum already include
            // the item and no reload happens.
            lock (_updateHistoryList_locker)
            {
                if (!Initialized) throw new Exception("Error: internal error");
                UpdateHistoryItem uh = UpdateHistoryItem.CreateNewItem(ui);
                // A null item stops the method before any list, checksum or SecurityKey state
                // changes.
                if (uh == null) throw new Exception("Error: internal error");
                updateHistoryList.Add(uh);
                setCommonDataChecksum(uh.CalcNextCheckSum(getCommonDataChecksum()));
                SecurityKey.SetLastInstalledUpdate(getCommonDataChecksum());
                uh.SaveSync();
                SecurityKey.SetLastInstalledUpdate(ui.UpdateNumber, getCommonDataChecksum());
                Reload();
            }
        }

        #endregion
    }
}

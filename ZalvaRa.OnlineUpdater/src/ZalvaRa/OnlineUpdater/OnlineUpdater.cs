/*
 * Checks for and downloads update packages on a background thread. CheckForUpdates starts
 * UpdThreadFunc, which fetches an info.xml list from the first usable server in a fallback list.
 * It filters that list by the last applied update number and, for trial subscriptions, by edition
 * and issue-date windows, then downloads and hash-checks each file into the target folder. State
 * changes live in _state under lockerObject and are posted to a subscribed form with BeginInvoke.
 * The chosen directory and file list stay in _dbUrlDir and _dbUrlList until a caller takes them,
 * and UpdatesWereDownloaded fires on the worker thread.
 */
namespace ZalvaRa.OnlineUpdater
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using ZalvaRa.PelrinorKeys;
    using ZalvaRa.DomainLogic;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.FileUtility;
    using ZalvaRa.DomainLogic.Logging;
    using ZalvaRa.DomainLogic.Update;
    using ZalvaRa.DomainLogic.UpdateXml;
    using ZalvaRa.DomainLogic.Utils;
    using ZalvaRa.Options;

    /// <summary>
    /// One shared instance, reached through Instance, drives all update work; only one worker
    /// thread runs at a time, and UpdateInProgress reports whether it is still running.
    /// </summary>
    public class OnlineUpdater
    {
        /// <summary>
        /// Holds the update directory chosen by CheckForUpdates, not a server address; null means
        /// no task is pending or a caller has already taken the value.
        /// </summary>
        private string _dbUrlDir;
        /// <summary>
        /// File names that ended up in the final download list; null until ProcessDBTasks stores a
        /// result, and reset to null when a caller takes it with clear set.
        /// </summary>
        private List<string> _dbUrlList;
        /// <summary>
        /// Built by the static initializer, so the target folder is whatever
        /// FileUtility.BalanceUpdatesDirectory returns when the class is first touched.
        /// </summary>
        private static OnlineUpdater _instance = new OnlineUpdater(BalanceUpdatesDirectory);
        /// <summary>
        /// Ordered list of candidate server base URLs; GetDBUpdateXml tries them front to back, and
        /// ResetDBUrlList moves the current server to the front.
        /// </summary>
        private List<string> _memUpgradeList;
        /// <summary>
        /// Starts in the initial state; it is replaced only through SetState or by the abort
        /// handler in UpdThreadFunc, always under lockerObject.
        /// </summary>
        private IUpdaterState _state = new UpdaterStateInit(DateTime.Now, DateTime.MinValue);
        private string _strDBUrl = CommonOptions.OnlineUpdateDbUri;
        private EventHandler _updatesWereDownloaded;
        /// <summary>
        /// Non-null exactly while a check is running; it is cleared in the finally block of
        /// UpdThreadFunc, and CheckForUpdates refuses to start a second thread while it is set.
        /// </summary>
        private Thread _updThread;
        /// <summary>
        /// Cursor into _memUpgradeList; -1 means the next call to GetNextDbUrlListItem returns the
        /// first entry.
        /// </summary>
        private int _urlIdx = -1;
        private string _userBalanceFolderName = "UnregBalance"; // default value
        /// <summary>
        /// These three statics carry trial download data from the list filters to
        /// HandleTrialSubscriber; the default DateTime and -1 mean "not set", and the accessors
        /// reject those values.
        /// </summary>
        private static DateTime downloadTrialStartDate = new DateTime();
        private static DateTime downloadTrialFinishDate = new DateTime();
        private static int downloadTrialLastUpdate = -1;
        private Form fMessageWindow;
        private string fTargetDir = string.Empty;
        /// <summary>
        /// Guards _state, the pending directory and list, the thread reference and the UI
        /// subscription; it is taken again inside methods that already hold it, which works because
        /// Monitor locks are reentrant.
        /// </summary>
        private object lockerObject = new object();
        /// <summary>
        /// 0, 1 or 2, as checked by SetDBTasks: 1 downloads the files, other values only fetch and
        /// filter the list, and 2 raises UpdatesWereDownloaded even when the list is empty.
        /// </summary>
        private int m_UpdateModeId;
        private bool m_bActivateMode;
        private bool m_bCancelUpdate;
        /// <summary>
        /// Last status code recorded from HttpDownloader, kept in the range -1 to 7 by
        /// SetLastHttpErrorCode.
        /// </summary>
        private int m_nLastHttpError;
        /// <summary>
        /// Called without a null check from the worker thread, so InitUpdater(ResetUI) must run
        /// before any check starts.
        /// </summary>
        private ResetUI OnUIReset;
        private OnUpdaterEvent OnUpdaterProgressChanged;
        private OnUpdaterEvent OnUpdaterStateChanged;
        /// <summary>
        /// Not used inside this class; it is exposed through DoUpdateFromDiskThreadLocker so that
        /// other code can serialize work against it.
        /// </summary>
        private object updThreadLocker = new object();

        /// <summary>
        /// The order matters: SetDBUrl adds the trailing slash before InitDBUrlList compares the
        /// configured URL with the built-in ones. Hooking ApplicationExit makes the worker thread
        /// stop when the application closes.
        /// </summary>
        public OnlineUpdater(string updateFolder)
        {
            fTargetDir = updateFolder;
            SetDBUrl(CommonOptions.OnlineUpdateDbUri);
            InitDBUrlList();
            Application.ApplicationExit += this.OnApplicationExit;
        }

        public static OnlineUpdater Instance
        {
            get
            {
                return _instance;
            }
        }

        public static string BalanceUpdatesDirectory
        {
            get
            {
                return FileUtility.BalanceUpdatesDirectory;
            }
        }

        /// <summary>
        /// Records the pending task. It requires that no directory or list is left over from an
        /// earlier run, which CheckForUpdates ensures by calling ResetAllProperties first.
        /// </summary>
        private void SetDBTasks(string strDBUrl, int operationModeId, bool bActivateMode)
        {
            if (strDBUrl == null)
            {
                throw new Exception("Ôxèáêà â ìåòîäå SetDBTasks êëàññà CDBUpdater. Ïàðàìåòð strDBUrl íå äîëæåí áûòü ðàâåí null.");
            }
            if ((operationModeId < 0) || (operationModeId > 2))
            {
                throw new Exception("Ôxèáêà â ìåòîäå SetDBTasks êëàññà CDBUpdater. Ïàðàìåòð operationModeId äîëæåí ïðèíèìàòü îäíî èç çíàíèé 0, 1, 2.");
            }
            if ((_dbUrlDir != null) || (_dbUrlList != null))
            {
                throw new Exception("Ôxèáêà â ìåòîäå SetDBTasks êëàññà CDBUpdater. Ïàðàìåòðû _dbUrlDir è _dbUrlList ïåðåä âûçîâîì ìåòîäà SetDBTasks äîëæíû áûòü îáÿçàòåëüíî ðîâíû null.");
            }
            _dbUrlDir = strDBUrl;
            _dbUrlList = null;
            m_UpdateModeId = operationModeId;
            m_bActivateMode = bActivateMode;
        }

        public string GetUpdatesToInstallDirectory()
        {
            return GetUpdatesToInstallDirectory(true);
        }

        /// <summary>
        /// Hands out the pending update directory. With clear set, the value is consumed, so a
        /// second call returns null until a new check runs SetDBTasks again.
        /// </summary>
        public string GetUpdatesToInstallDirectory(bool clear)
        {
            lock (lockerObject)
            {
                if (_dbUrlDir == null)
                {
                    return null;
                }
                string dbUrlDirGlob = _dbUrlDir;
                if (clear)
                {
                    _dbUrlDir = null;
                }
                return dbUrlDirGlob;
            }
        }

        /// <summary>
        /// Requires that a directory is pending and no list has been stored yet. A null argument
        /// leaves _dbUrlList null, which consumers read as "no result", while an empty list yields
        /// an empty result.
        /// </summary>
        private void SetUpdatesToInstallList(List<UpdateItem> dlds)
        {
            if ((_dbUrlDir == null) || (_dbUrlList != null))
            {
                throw new Exception("Ôxèáêà â ìåòîäå SetUpdatesToInstallList êëàññà CDBUpdater. Ïàðàìåòð _dbUrlDir íå ðàâåí null, à ïàðàìåòð _dbUrlList ðàâåí íå ðàâåí null.");
            }
            if (dlds != null)
            {
                List<string> list = new List<string>(dlds.Count);
                foreach (UpdateItem item in dlds)
                {
                    list.Add(item.File);
                }
                _dbUrlList = list;
            }
        }

        public List<string> GetUpdatesToInstallList()
        {
            return GetUpdatesToInstallList(true);
        }

        /// <summary>
        /// Returns a copy so the caller can change it freely; with clear set, the stored list is
        /// dropped, so the next call returns null.
        /// </summary>
        public List<string> GetUpdatesToInstallList(bool clear)
        {
            lock (lockerObject)
            {
                if (_dbUrlList == null)
                {
                    return null;
                }
                List<string> list = new List<string>(_dbUrlList);
                if (clear)
                {
                    _dbUrlList = null;
                }
                return list;
            }
        }

        public bool GetUpdatesToInstallDirAndList(out string upds_dir, out List<string> upds_list)
        {
            return GetUpdatesToInstallDirAndList(out upds_dir, out upds_list, true);
        }

        /// <summary>
        /// Both values are read under one lock so that they belong to the same run. The result is
        /// true only when both exist, but with clear set both are consumed even when one of them is
        /// null.
        /// </summary>
        public bool GetUpdatesToInstallDirAndList(out string upds_dir, out List<string> upds_list, bool clear)
        {
            bool flag;
            lock (lockerObject)
            {
                string updatesToInstallDirectory = GetUpdatesToInstallDirectory(clear);
                List<string> updatesToInstallList = GetUpdatesToInstallList(clear);
                upds_dir = updatesToInstallDirectory;
                upds_list = updatesToInstallList;
                flag = (updatesToInstallDirectory != null) && (updatesToInstallList != null);
            }
            return flag;
        }

        /// <summary>
        /// Read under the lock so that a reader never sees a state in the middle of being swapped
        /// by the worker thread.
        /// </summary>
        public IUpdaterState State
        {
            get
            {
                lock (lockerObject)
                {
                    return _state;
                }
            }
        }

        /// <summary>
        /// Puts the configured server first and appends each built-in base URL not already present.
        /// The match is against the trimmed, lower-cased configured URL, so if that URL equals a
        /// built-in one apart from case, the built-in spelling is the one stored first.
        /// </summary>
        private void InitDBUrlList()
        {
            List<string> list = new List<string>(2);
            list.Add("http://localhost/balupd/");
            list.Add("http://updates.example/");
            _memUpgradeList = new List<string>();
            // GetDBUrl already ends with a slash here, so a configured URL that lacks only the
            // trailing slash still matches a built-in entry.
            int index = list.IndexOf(GetDBUrl().Trim().ToLower());
            if (index >= 0)
            {
                _memUpgradeList.Add(list[index]);
            }
            else
            {
                _memUpgradeList.Add(GetDBUrl());
            }
            foreach (string item in list)
            {
                if (!_memUpgradeList.Contains(item))
                {
                    _memUpgradeList.Add(item);
                }
            }
        }

        private string GetDBUrl()
        {
            return _strDBUrl;
        }

        /// <summary>
        /// Always stores a value ending in "/", so callers can append a file name directly; a null
        /// argument throws at EndsWith.
        /// </summary>
        private void SetDBUrl(string strDBUrl)
        {
            _strDBUrl = strDBUrl;
            if (!_strDBUrl.EndsWith("/"))
            {
                _strDBUrl = _strDBUrl + "/";
            }
        }

        /// <summary>
        /// Returns the current base URL with a trailing slash; it is used to build file download
        /// URLs after GetDBUpdateXml has settled on a server.
        /// </summary>
        private string GetNextDBUrl()
        {
            return NormalizeUrl(GetDBUrl());
        }

        /// <summary>
        /// Appends "/" only when it is missing: "abc" becomes "abc/", and "abc/" is unchanged.
        /// </summary>
        private string NormalizeUrl(string uri)
        {
            string str = uri;
            if (!str.EndsWith("/"))
            {
                str = str + '/';
            }
            return str;
        }

        /// <summary>
        /// Rewinds the cursor and moves the current server to the front while keeping the order of
        /// the others. For example, a list [A, B, C] with current URL B becomes [B, A, C]. It
        /// throws if the current URL is not in the list.
        /// </summary>
        private void ResetDBUrlList()
        {
            _urlIdx = -1;
            if ((_memUpgradeList == null) || (_memUpgradeList.Count == 0))
            {
                return;
            }
            int index = _memUpgradeList.IndexOf(GetDBUrl());
            if (index < 0)
            {
                throw new Exception("Ôxèáêà â ìåòîäå ResetDBUrlList êëàññà CDBUpdater. Ïàðàìåòð _dbUrl<" + GetDBUrl() + "> íå ïðèíàäëåæèò ñïèñêó _dbUPDList êëàññà CDBUpdater.");
            }
            List<string> list = new List<string>(_memUpgradeList.Count);
            list.Add(_memUpgradeList[index]);
            foreach (string str in _memUpgradeList)
            {
                if (!list.Contains(str))
                {
                    list.Add(str);
                }
            }
            _memUpgradeList = list;
        }

        /// <summary>
        /// Advances the cursor before reading, so the first call after ResetDBUrlList returns entry
        /// 0, and once the list is used up it returns null on every call.
        /// </summary>
        private string GetNextDbUrlListItem()
        {
            if (_memUpgradeList == null)
            {
                return null;
            }
            _urlIdx++;
            if (_urlIdx >= _memUpgradeList.Count)
            {
                return null;
            }
            return _memUpgradeList[_urlIdx];
        }

        public string UserFolderName
        {
            get
            {
                return _userBalanceFolderName;
            }
            set
            {
                _userBalanceFolderName = value;
            }
        }

        /// <summary>
        /// The add and remove accessors are synchronized on the instance, so subscribers can attach
        /// or detach from any thread.
        /// </summary>
        public event EventHandler UpdatesWereDownloaded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add 
            {
                this._updatesWereDownloaded += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove 
            {
                this._updatesWereDownloaded -= value;
            }
        }

        /// <summary>
        /// Exposes the internal lock so that callers can hold it across several reads, such as
        /// State together with GetUpdatesToInstallDirAndList.
        /// </summary>
        public object GetLockObject()
        {
            return lockerObject;
        }

        private string GetTargetDir()
        {
            return fTargetDir;
        }

        private Form GetForm1()
        {
            return fMessageWindow;
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke. The handler is read at that point, so an
        /// Unsubscribe made after the post turns the call into a no-op.
        /// </summary>
        private void RaiseUpdaterStateChanged()
        {
            if (OnUpdaterStateChanged != null)
            {
                OnUpdaterStateChanged(this);
            }
        }

        private void RaiseUpdaterProgressChanged()
        {
            if (OnUpdaterProgressChanged != null)
            {
                OnUpdaterProgressChanged(this);
            }
        }

        /// <summary>
        /// Called from SetState with the lock held. It returns without notifying anything if no
        /// form is subscribed, logs exceptions that are not WebException (noting separately an
        /// abort after a cancel), and then posts RaiseUpdaterStateChanged to the form's thread.
        /// </summary>
        private void StateChangedThreadFunc()
        {
            lock (lockerObject)
            {
                if (GetForm1() == null)
                {
                    return;
                }
                if ((State.UpdaterException != null) && !(State.UpdaterException is WebException))
                {
                    if ((State.UpdaterException is ThreadAbortException) && m_bCancelUpdate)
                    {
                        Logger.Error("Ïîòîê çàãðóçêè äåçàêòóàëèçèðîâàí ïî íàæàòèþ êíîïêè Îòìåíà.");
                    }
                    else
                    {
                        Logger.Error(State.UpdaterException, "Âûðîæäåííàÿ ñèòóàöèÿ!");
                    }
                }
                UpdateCallback method = new UpdateCallback(this.RaiseUpdaterStateChanged);
                GetForm1().BeginInvoke(method);
            }
        }

        /// <summary>
        /// Called by HttpDownloader during file downloads. It stores position/length as a fraction,
        /// for example 512 of 2048 bytes gives 0.25, and posts a UI notification if a form is
        /// subscribed. A zero length yields NaN or infinity instead of an exception, because this
        /// is double division.
        /// </summary>
        private void ProgressChangedThreadFunc(object sender, long position, long length)
        {
            lock (lockerObject)
            {
                UpdaterStateDownloadingUpdate state = State as UpdaterStateDownloadingUpdate;
                if (state != null)
                {
                    state.Progress = ((double)position) / ((double)length);
                }
                if (GetForm1() == null)
                {
                    return;
                }
                UpdateCallback method = new UpdateCallback(this.RaiseUpdaterProgressChanged);
                GetForm1().BeginInvoke(method);
            }
        }

        private void DownloadCompleted(object sender)
        {
        }

        /// <summary>
        /// These three setters configure the worker before a check: the user folder name, either
        /// from the key hash or given directly, and the UI reset callback that UpdThreadFunc
        /// requires.
        /// </summary>
        public void InitUpdater(UserKey key)
        {
            _userBalanceFolderName = key.GetUserHash();
        }

        public void InitUpdater(ResetUI reset)
        {
            OnUIReset = reset;
        }

        public void InitUpdaterDirectly(string userUpdateFolder)
        {
            _userBalanceFolderName = userUpdateFolder;
        }

        /// <summary>
        /// Default check: mode 1 downloads the files into BalanceUpdatesDirectory.
        /// </summary>
        public void CheckForUpdates()
        {
            CheckForUpdates(null, 1);
        }

        public int GetUpdateModeId()
        {
            return m_UpdateModeId;
        }

        public void CheckForUpdates(string upds_dir, int mode)
        {
            CheckForUpdates(upds_dir, mode, false);
        }

        /// <summary>
        /// Does nothing while a worker thread exists. Otherwise it clears the previous run and
        /// skips an expired trial subscription unless act is set. It uses upds_dir only when that
        /// is non-null and mode is not 1, and then starts UpdThreadFunc. All of this happens under
        /// the lock, so two callers cannot start two threads.
        /// </summary>
        public void CheckForUpdates(string upds_dir, int mode, bool act)
        {
            lock (lockerObject)
            {
                if (!UpdateInProgress())
                {
                    ResetAllProperties();
                    if (!act && TrialSubscriptionAndIsExpired())
                    {
                        return;
                    }
                    string strDBUrl = ((upds_dir != null) && (mode != 1)) ? upds_dir : BalanceUpdatesDirectory;
                    SetDBTasks(strDBUrl, mode, act);
                    ThreadStart start = new ThreadStart(this.UpdThreadFunc);
                    _updThread = new Thread(start);
                    _updThread.Start();
                }
            }
        }

        public bool UpdateInProgress()
        {
            bool flag;
            lock (lockerObject)
            {
                flag = _updThread != null;
            }
            return flag;
        }

        public bool UpdateIsCanceled()
        {
            bool flag;
            lock (lockerObject)
            {
                flag = m_bCancelUpdate;
            }
            return flag;
        }

        /// <summary>
        /// Clears everything SetDBTasks and SetUpdatesToInstallList later require to be null, so a
        /// result that was never collected is dropped when a new check starts.
        /// </summary>
        private void ResetAllProperties()
        {
            m_UpdateModeId = 0;
            m_bActivateMode = false;
            m_bCancelUpdate = false;
            _dbUrlDir = null;
            _dbUrlList = null;
        }

        private static bool TrialSubscriptionAndIsExpired()
        {
            return (SecurityKey.TrialSubscription && SecurityKey.IsExpired());
        }

        /// <summary>
        /// Sets the form that is used to marshal notifications and the two handlers; a later call
        /// replaces an earlier subscription instead of adding to it.
        /// </summary>
        public void Subscribe(Form form, OnUpdaterEvent stateChangedHandler, OnUpdaterEvent progressChangedHandler)
        {
            lock (lockerObject)
            {
                fMessageWindow = form;
                OnUpdaterStateChanged = stateChangedHandler;
                OnUpdaterProgressChanged = progressChangedHandler;
            }
        }

        /// <summary>
        /// Sets the cancel flag first, so that StateChangedThreadFunc can tell a user cancel from
        /// other aborts, and then aborts the worker thread if it is still running.
        /// </summary>
        public void StopAllTasks()
        {
            lock (lockerObject)
            {
                if (_updThread != null)
                {
                    m_bCancelUpdate = true;
                }
                if ((_updThread != null) && _updThread.IsAlive)
                {
                    _updThread.Abort();
                }
            }
        }

        public void Unsubscribe()
        {
            lock (lockerObject)
            {
                fMessageWindow = null;
                OnUpdaterStateChanged = null;
                OnUpdaterProgressChanged = null;
            }
        }

        /// <summary>
        /// Raised from the worker thread, so handlers that touch UI controls must marshal to the UI
        /// thread themselves.
        /// </summary>
        protected virtual void OnUpdatesWereDownloaded()
        {
            if (_updatesWereDownloaded != null)
            {
                _updatesWereDownloaded(this, new EventArgs());
            }
        }

        private void OnApplicationExit(object sender, EventArgs e)
        {
            StopAllTasks();
        }

        /// <summary>
        /// Switches to the downloading-info state unless a download is already under way, in which
        /// case it returns null at once. Any failure from GetDBUpdateXml becomes an error state and
        /// a null result instead of an exception.
        /// </summary>
        private List<UpdateItem> DownloadInfoPhase()
        {
            List<UpdateItem> list;
            lock (lockerObject)
            {
                if (!(State is UpdaterStateDownloadingInfo) && !(State is UpdaterStateDownloadingUpdate))
                {
                    SetState(new UpdaterStateDownloadingInfo(DateTime.Now));
                }
                else
                {
                    return null;
                }
            }
            List<UpdateItem> dbUpdateXml = null;
            try
            {
                dbUpdateXml = GetDBUpdateXml();
            }
            catch (Exception exception)
            {
                SetState(new UpdaterStateError(DateTime.Now, exception));
            }
            return dbUpdateXml;
        }

        /// <summary>
        /// Returns the local path of a verified file. An existing file whose hash matches is reused
        /// without downloading; a mismatching one is deleted and downloaded again. The path check
        /// runs first, so a file name from the server cannot place a file outside the target
        /// folder.
        /// </summary>
        private string UpdateFileDownloadURL(UpdateItem itemToInstall)
        {
            string str = Path.Combine(GetTargetDir(), itemToInstall.File);
            if (!IsInsideTargetDir(str))
            {
                throw new Exception("Update file name " + itemToInstall.File + " does not refer to a file in the update folder.");
            }
            if (File.Exists(str))
            {
                if (CRCCheckUtils.CheckDownloadIntegrity(str, itemToInstall.Hash))
                {
                    return str;
                }
                try
                {
                    File.Delete(str);
                }
                catch (Exception exception)
                {
                    throw exception;
                }
            }
            try
            {
                GetDBUpdateFile(itemToInstall);
                // A second integrity check runs after the download, so a file that arrived but
                // fails the hash stops the item with an exception.
                if (!CRCCheckUtils.CheckDownloadIntegrity(str, itemToInstall.Hash))
                {
                    throw new Exception("Ñêà÷àííûé ôàéë " + str + " íå ñîîòâåòñòâóåò êîíòðîëüíîé C.R.C. Íåîáõîäèìàÿ êîíòðîëüíàÿ CRC îáíîâëåíèÿ " + itemToInstall.Hash);
                }
                return str;
            }
            catch (Exception exception2)
            {
                throw exception2;
            }
        }

        /// <summary>
        /// Compares full paths after ".." segments are resolved. The base gets a trailing separator
        /// so that a sibling folder sharing the prefix, such as "upd2" next to "upd", is not
        /// accepted. An empty target folder means the current directory, and the comparison ignores
        /// case.
        /// </summary>
        private bool IsInsideTargetDir(string path)
        {
            string targetDir = GetTargetDir();
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(targetDir) ? "." : targetDir);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir = baseDir + Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        public object DoUpdateFromDiskThreadLocker
        {
            get
            {
                return updThreadLocker;
            }
        }

        /// <summary>
        /// Worker entry point. It loads the history, runs ProcessDBTasks, and always resets the UI
        /// and unloads the history. It raises UpdatesWereDownloaded when mode is above 0 and a list
        /// was stored that is non-empty or in mode 2. It clears _updThread only at the very end, so
        /// UpdateInProgress stays true during the pause before exit.
        /// </summary>
        private void UpdThreadFunc()
        {
            try
            {
                Logger.Info("Ïðèñòóïàåì ê ÷òåíèþ èñòîðèè ñäåëàííûõ îáíîâëåíèé.");
                try
                {
                    UpdateHistory.Load();
                    ProcessDBTasks();
                }
                catch (ThreadAbortException)
                {
                    lock (lockerObject)
                    {
                        _updThread = null;
                        _state = new UpdaterStateInit(DateTime.Now, DateTime.MinValue);
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error(exception, "Âûðîæäåííàÿ ñèòóàöèÿ! Ìåòîä UpdThreadFunc íå äîëæåí ãåíåðèðîâàòü èñêëþ÷åíèÿ!");
                    SetState(new UpdaterStateError(DateTime.Now, exception));
                }
                finally
                {
                    OnUIReset();
                    UpdateHistory.Unload();
                }
                if ((m_UpdateModeId > 0) && (_dbUrlList != null))
                {
                    if ((_dbUrlList.Count > 0) || (m_UpdateModeId == 2))
                    {
                        OnUpdatesWereDownloaded();
                    }
                }
                // Pauses 0x3e8 milliseconds before the thread reference is cleared.
                Thread.Sleep(0x3e8);
            }
            finally
            {
                lock (lockerObject)
                {
                    _updThread = null;
                }
            }
        }

        /// <summary>
        /// Writes one downloaded item's Id, file name, size, hash and date to UpdateHistory.
        /// </summary>
        private void RegisterUpdateInHistory(UpdateItem itemToInstall)
        {
            UpdateHistory.RegisterDownloadedUpdate(itemToInstall.Id, itemToInstall.File, itemToInstall.Size, itemToInstall.Hash, itemToInstall.Date);
        }

        /// <summary>
        /// Each getter throws while its value is still the default DateTime, and each setter
        /// rejects the default DateTime, so a date is readable only after a filter pass has stored
        /// a real one.
        /// </summary>
        private static void DownloadTrialResetStartDate()
        {
            downloadTrialStartDate = new DateTime();
        }

        private static DateTime DownloadTrialStartDate()
        {
            if (downloadTrialStartDate == new DateTime())
            {
                throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
            }
            return downloadTrialStartDate;
        }

        private static void DownloadTrialStartDate(DateTime val)
        {
            if (val == new DateTime())
            {
                throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
            }
            downloadTrialStartDate = val;
        }

        private static DateTime DownloadTrialFinishDate()
        {
            if (downloadTrialFinishDate == new DateTime())
            {
                throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
            }
            return downloadTrialFinishDate;
        }

        private static void DownloadTrialFinishDate(DateTime val)
        {
            if (val == new DateTime())
            {
                throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
            }
            downloadTrialFinishDate = val;
        }

        /// <summary>
        /// -1 marks "no last administrative number recorded"; the setter accepts only values of 0
        /// or more, and HandleTrialSubscriber passes whatever is stored, including -1.
        /// </summary>
        private static void DownloadTrialResetLastAdmin()
        {
            downloadTrialLastUpdate = -1;
        }

        private static int DownloadTrialLastAdmin()
        {
            if (downloadTrialLastUpdate < -1)
            {
                throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
            }
            return downloadTrialLastUpdate;
        }

        private static void DownloadTrialLastAdmin(int val)
        {
            if (val < 0)
            {
                throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
            }
            downloadTrialLastUpdate = val;
        }

        /// <summary>
        /// Two passes. The first, with a default date, finds the newest issue per edition and
        /// reports its date. If FilterDateV1 accepts that date, it becomes the start date.
        /// Otherwise the date is replaced by the base date and the list is rebuilt from issues
        /// dated before that base date plus one day.
        /// </summary>
        private static List<int> UpdatesListToInstallOnTrialSubscriptionV1(List<UpdateItem> allUpds, int last_installed_update)
        {
            DownloadTrialResetStartDate();
            DateTime date = new DateTime();
            List<int> upds_to_download = UpdatesListToInstallOnTrialSubscriptionFilterV1(allUpds, last_installed_update, ref date);
            if (upds_to_download == null)
            {
                return null;
            }
            if (UpdatesListToInstallOnTrialSubscriptionFilterDateV1(ref date))
            {
                DownloadTrialStartDate(date);
                return upds_to_download;
            }
            upds_to_download = UpdatesListToInstallOnTrialSubscriptionFilterV1(allUpds, last_installed_update, ref date);
            DownloadTrialStartDate(date);
            return upds_to_download;
        }

        /// <summary>
        /// The base time is the default DateTime unless a debug parameter is present; then it is a
        /// fixed date plus that many days, with an unparsable parameter counting as 0. A candidate
        /// later than the base but by fewer than 0xb8 days is moved to the base and the method
        /// returns false; any other candidate returns true.
        /// </summary>
        private static bool UpdatesListToInstallOnTrialSubscriptionFilterDateV1(ref DateTime dateNew)
        {
            DateTime time;
            time = new DateTime();
            string debugParam = CommonOptions.GetDebugParam();
            if (debugParam != null)
            {
                int result = 0;
                int.TryParse(debugParam, out result);
                TimeSpan span = new TimeSpan(result, 0, 0, 0);
                time = new DateTime(0x7da, 2, 6) + span;
            }
            if (dateNew > time)
            {
                TimeSpan span2 = dateNew - time;
                if (span2.Duration().Days < 0xb8)
                {
                    dateNew = time;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null whenever an item belongs to another subscriber, is neither issue-based nor
        /// administrative, or has an edition the trial type does not allow. Type 100 allows every
        /// edition but requires all three to be present. The chosen issue per edition, the
        /// administrative updates above last_installed_update, and further edition issues in a
        /// window after the newest chosen date make up the number list.
        /// </summary>
        private static List<int> UpdatesListToInstallOnTrialSubscriptionFilterV1(List<UpdateItem> allUpds, int last_installed_update, ref DateTime dateNew)
        {
            int trialSubscriberId = SecurityKey.SubscriberId;
            DateTime date = dateNew + new TimeSpan(1, 0, 0, 0);
            UpdateInfo info = null;
            UpdateInfo info2 = null;
            UpdateInfo info3 = null;
            List<int> list = new List<int>();
            // The flag is set when no date was given. In that case the newest issue of each
            // edition is kept, and the reported date moves forward to the latest of them, starting
            // from the default date plus one day.
            bool flag = dateNew == new DateTime();
            foreach (UpdateItem item in allUpds)
            {
                UpdateInfo info4 = new UpdateInfo(item.File);
                if (info4.SubscriberId != trialSubscriberId)
                {
                    return null;
                }
                if (!info4.IsIssueBasedUpdate() && !info4.IsAdministrativeUpdate())
                {
                    return null;
                }
                if (info4.IssueEditionId == 1)
                {
                    if ((SecurityKey.GetTrialSubscriptionType() != 1) && (SecurityKey.GetTrialSubscriptionType() != 100))
                    {
                        return null;
                    }
                    if (flag)
                    {
                        if (info == null)
                        {
                            info = info4;
                            if (info.IssueDate > date)
                            {
                                date = info.IssueDate;
                            }
                        }
                        if (info.IssueDate < info4.IssueDate)
                        {
                            info = info4;
                            if (info.IssueDate > date)
                            {
                                date = info.IssueDate;
                            }
                        }
                    }
                    else
                    {
                        // With a given date, the first issue of the edition is kept whatever its
                        // date, and it is then replaced by any later issue that is still strictly
                        // before the date plus one day.
                        if (info == null)
                        {
                            info = info4;
                        }
                        if ((info4.IssueDate < date) && (info.IssueDate < info4.IssueDate))
                        {
                            info = info4;
                        }
                    }
                    continue;
                }
                if (info4.IssueEditionId == 2)
                {
                    if ((SecurityKey.GetTrialSubscriptionType() != 2) && (SecurityKey.GetTrialSubscriptionType() != 100))
                    {
                        return null;
                    }
                    if (flag)
                    {
                        if (info2 == null)
                        {
                            info2 = info4;
                            if (info2.IssueDate > date)
                            {
                                date = info2.IssueDate;
                            }
                        }
                        if (info2.IssueDate < info4.IssueDate)
                        {
                            info2 = info4;
                            if (info2.IssueDate > date)
                            {
                                date = info2.IssueDate;
                            }
                        }
                    }
                    else
                    {
                        if (info2 == null)
                        {
                            info2 = info4;
                        }
                        if ((info4.IssueDate < date) && (info2.IssueDate < info4.IssueDate))
                        {
                            info2 = info4;
                        }
                    }
                    continue;
                }
                if (info4.IssueEditionId == 3)
                {
                    if ((SecurityKey.GetTrialSubscriptionType() != 3) && (SecurityKey.GetTrialSubscriptionType() != 100))
                    {
                        return null;
                    }
                    if (flag)
                    {
                        if (info3 == null)
                        {
                            info3 = info4;
                            if (info3.IssueDate > date)
                            {
                                date = info3.IssueDate;
                            }
                        }
                        if (info3.IssueDate < info4.IssueDate)
                        {
                            info3 = info4;
                            if (info3.IssueDate > date)
                            {
                                date = info3.IssueDate;
                            }
                        }
                    }
                    else
                    {
                        if (info3 == null)
                        {
                            info3 = info4;
                        }
                        if ((info4.IssueDate < date) && (info3.IssueDate < info4.IssueDate))
                        {
                            info3 = info4;
                        }
                    }
                    continue;
                }
                if (!info4.IsAdministrativeUpdate())
                {
                    return null;
                }
                // Administrative updates at or below the last installed number are skipped, except
                // number 0, which is always listed.
                if ((info4.UpdateNumber <= last_installed_update) && (info4.UpdateNumber != 0))
                {
                    continue;
                }
                list.Add(info4.UpdateNumber);
            }
            if (flag)
            {
                dateNew = date;
            }
            if (SecurityKey.GetTrialSubscriptionType() == 100)
            {
                if ((info == null) || (info2 == null))
                {
                    return null;
                }
                if (info3 == null)
                {
                    return null;
                }
            }
            // The latest date among the chosen edition issues anchors the window. For example,
            // with a chosen issue at day D, other edition issues from D to D+31 days are also
            // listed. If no edition issue was chosen, time stays default and
            // DownloadTrialFinishDate throws.
            DateTime time = new DateTime();
            if (info != null)
            {
                list.Add(info.UpdateNumber);
                if (info.IssueDate > time)
                {
                    time = info.IssueDate;
                }
            }
            if (info2 != null)
            {
                list.Add(info2.UpdateNumber);
                if (info2.IssueDate > time)
                {
                    time = info2.IssueDate;
                }
            }
            if (info3 != null)
            {
                list.Add(info3.UpdateNumber);
                if (info3.IssueDate > time)
                {
                    time = info3.IssueDate;
                }
            }
            DateTime time2 = time + new TimeSpan(0x1f, 0, 0, 0);
            // The second pass adds only numbers not yet in the list. Administrative entries are
            // compared against last_installed_update without the number-0 exception used in the
            // first pass.
            foreach (UpdateItem item2 in allUpds)
            {
                UpdateInfo info5 = new UpdateInfo(item2.File);
                if (!list.Contains(info5.UpdateNumber))
                {
                    if (((info5.IssueEditionId == 1) || (info5.IssueEditionId == 2)) || (info5.IssueEditionId == 3))
                    {
                        if ((info5.IssueDate >= time) && (info5.IssueDate <= time2))
                        {
                            list.Add(info5.UpdateNumber);
                        }
                    }
                    else
                    {
                        if (!info5.IsAdministrativeUpdate())
                        {
                            return null;
                        }
                        if (info5.UpdateNumber > last_installed_update)
                        {
                            list.Add(info5.UpdateNumber);
                        }
                    }
                }
            }
            DownloadTrialFinishDate(time);
            return list;
        }

        /// <summary>
        /// Keeps newer issues dated from the trial start to start+31 days and the administrative
        /// updates numbered between last_installed_update and the highest issue kept. Example: with
        /// last 100, issues #101 at start+3, #105 at start+20 and #110 at start+40 give 101 and
        /// 105, admin #103 is added and #107 is not, and because #110 lies beyond start+36, 105 is
        /// recorded as the last administrative number.
        /// </summary>
        private static List<int> UpdatesListToInstallOnTrialSubscriptionV2(List<UpdateItem> allUpds, int last_installed_update)
        {
            DownloadTrialResetLastAdmin();
            int trialSubscriberId = SecurityKey.SubscriberId;
            List<UpdateInfo> list = new List<UpdateInfo>(allUpds.Count);
            foreach (UpdateItem item in allUpds)
            {
                UpdateInfo item2 = new UpdateInfo(item.File);
                if ((item2.SubscriberId == trialSubscriberId) && ((item2.IsIssueBasedUpdate() && ((item2.IssueEditionId == 1) || (item2.IssueEditionId == 2) || (item2.IssueEditionId == 3))) || item2.IsAdministrativeUpdate()))
                {
                    list.Add(item2);
                    continue;
                }
                return null;
            }
            bool flag = true;
            int val = 0;
            // When the trial subscription is not yet initialized, the start comes from the finish
            // date stored by V1, so V1 must have run earlier in the same check.
            DateTime date2 = SecurityKey.TrialSubscriptionInitialized() ? SecurityKey.GetTrialSubscriptionStartDate() : DownloadTrialFinishDate();
            DateTime time2 = date2 + new TimeSpan(0x1f, 0, 0, 0);
            DateTime time3 = time2 + new TimeSpan(5, 0, 0, 0);
            List<int> list3 = new List<int>(list.Count);
            foreach (UpdateInfo info2 in list)
            {
                if (info2.IsIssueBasedUpdate())
                {
                    if (((info2.IssueEditionId == 1) && (SecurityKey.GetTrialSubscriptionType() != 1)) && (SecurityKey.GetTrialSubscriptionType() != 100))
                    {
                        return null;
                    }
                    if (((info2.IssueEditionId == 2) && (SecurityKey.GetTrialSubscriptionType() != 2)) && (SecurityKey.GetTrialSubscriptionType() != 100))
                    {
                        return null;
                    }
                    if (((info2.IssueEditionId == 3) && (SecurityKey.GetTrialSubscriptionType() != 3)) && (SecurityKey.GetTrialSubscriptionType() != 100))
                    {
                        return null;
                    }
                    // The flag drops when any newer issue lies more than 5 days past the window
                    // end; only then is the highest included number recorded.
                    if (flag && ((info2.UpdateNumber > last_installed_update) && (info2.IssueDate > time3)))
                    {
                        flag = false;
                    }
                    if (((info2.UpdateNumber > last_installed_update) && (info2.IssueDate >= date2)) && (info2.IssueDate <= time2))
                    {
                        list3.Add(info2.UpdateNumber);
                        if (info2.UpdateNumber > val)
                        {
                            val = info2.UpdateNumber;
                        }
                    }
                }
            }
            foreach (UpdateInfo info3 in list)
            {
                if (info3.IsAdministrativeUpdate() && ((info3.UpdateNumber > last_installed_update) && (info3.UpdateNumber < val)))
                {
                    list3.Add(info3.UpdateNumber);
                }
            }
            if (!flag)
            {
                DownloadTrialLastAdmin(val);
            }
            return list3;
        }

        /// <summary>
        /// Runs V1 only for a trial subscription that is not yet initialized; every other case
        /// passes the list through unchanged. A null result from V1 becomes an empty list, so
        /// nothing is downloaded.
        /// </summary>
        private List<UpdateItem> FilterUpdListForTrialSubscriptionIfNeeded(List<UpdateItem> allUpds, int last_installed_update)
        {
            if (!SecurityKey.TrialSubscription)
            {
                return allUpds;
            }
            if (SecurityKey.TrialSubscriptionInitialized())
            {
                return allUpds;
            }
            List<UpdateItem> list = new List<UpdateItem>();
            List<int> list2 = UpdatesListToInstallOnTrialSubscriptionV1(allUpds, last_installed_update);
            if (list2 == null)
            {
                return list;
            }
            foreach (UpdateItem item in allUpds)
            {
                // Items are matched by Id against the numbers V1 returns.
                if (list2.Contains(item.Id))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike the first filter, this one runs V2 for every trial subscription, initialized or
        /// not; a null result again empties the list.
        /// </summary>
        private List<UpdateItem> ExtraFilterUpdListForTrialSubscriptionIfNeeded(List<UpdateItem> allUpds, int last_installed_update)
        {
            if (!SecurityKey.TrialSubscription)
            {
                return allUpds;
            }
            List<UpdateItem> list = new List<UpdateItem>();
            List<int> list2 = UpdatesListToInstallOnTrialSubscriptionV2(allUpds, last_installed_update);
            if (list2 == null)
            {
                return list;
            }
            foreach (UpdateItem item in allUpds)
            {
                if (list2.Contains(item.Id))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Applies both trial filters in order. Then, except for a trial that is not yet
        /// initialized, it drops items at or below the last applied number. For example, with last
        /// 5, Id 5 is dropped and Id 6 kept; with last 0, Id 0 is kept, because the drop needs the
        /// two numbers to differ or to be non-zero.
        /// </summary>
        private List<UpdateItem> FilterUpdListForUserRegistration(List<UpdateItem> tmpAllUpds, int last_installed_update)
        {
            List<UpdateItem> list = new List<UpdateItem>();
            List<UpdateItem> udlds = FilterUpdListForTrialSubscriptionIfNeeded(tmpAllUpds, last_installed_update);
            udlds = ExtraFilterUpdListForTrialSubscriptionIfNeeded(udlds, last_installed_update);
            if (SecurityKey.TrialSubscription && !SecurityKey.TrialSubscriptionInitialized())
            {
                foreach (UpdateItem item in udlds)
                {
                    list.Add(item);
                }
                return list;
            }
            foreach (UpdateItem item2 in udlds)
            {
                if ((last_installed_update >= item2.Id) && ((last_installed_update != item2.Id) || (last_installed_update != 0)))
                {
                    Logger.Info("Îáíîâëåíèå ñ íîìåðîì " + item2.Id + " îòáðîøåíî ò.ê. íîìåð ïîñëåäíåãî óñòàíîâëåííîãî îáíîâëåíèÿ " + last_installed_update + ".");
                    continue;
                }
                list.Add(item2);
            }
            return list;
        }

        /// <summary>
        /// Returns false for non-trial users. Otherwise it registers the subscriber with the last
        /// administrative number recorded by V2. In partial trial mode with items present, it also
        /// registers the start and finish dates and the first item's number minus one, for example
        /// 41 for number 42, and then returns true. The date getters throw if V1 did not store them
        /// during this check.
        /// </summary>
        private bool HandleTrialSubscriber(List<UpdateItem> udlds)
        {
            if (!SecurityKey.TrialSubscription)
            {
                return false;
            }
            bool flag = SecurityKey.RegisterTrialSubscriptionData(SecurityKey.SubscriberId, DownloadTrialLastAdmin());
            if ((udlds == null) || (udlds.Count == 0))
            {
                return flag;
            }
            if (!SecurityKey.PartialTrialMode())
            {
                return flag;
            }
            foreach (UpdateItem item in udlds)
            {
                UpdateInfo info = new UpdateInfo(item.File);
                SecurityKey.RegisterTrialSubscriptionData(DownloadTrialStartDate(), DownloadTrialFinishDate(), info.UpdateNumber - 1);
                return true;
            }
            return flag;
        }

        /// <summary>
        /// Runs on the worker thread: it fetches the list, filters it, stores it, and downloads
        /// only in mode 1. A null list means the fetch failed and the error state is already set.
        /// An empty list sets the finished state with zero counts. Other modes store the filtered
        /// list and return to the initial state without downloading.
        /// </summary>
        private void ProcessDBTasks()
        {
            if (m_bActivateMode)
            {
                SecurityKey.SetActivateMode(m_bActivateMode);
            }
            Logger.Info("Ïîëó÷åíèå ìåòîäîì DownloadInfoPhase ñïèñêà ôàéëîâ, çàÿâëåííûõ íà îáíîâëåíèå.");
            List<UpdateItem> udlds = DownloadInfoPhase();
            // The UI reset runs right after the info phase, before any filtering or download
            // starts.
            OnUIReset();
            if (udlds == null)
            {
                SetUpdatesToInstallList(null);
            }
            else
            {
                if (udlds.Count == 0)
                {
                    Logger.Info("Ôàéëû îáíîâëåíèÿ íå îáíàðóæåíû. Ïðîöåññ îáíîâëåíèÿ áîëåå íå ïðåäñòàâëÿåòñÿ âîçìîæíûì.");
                    SetState(new UpdaterStateFinished(DateTime.Now, DateTime.MinValue, 0, 0, 0));
                    SetUpdatesToInstallList(udlds);
                }
                else
                {
                    int lastAppliedUpdateNumber = SettingsArtifact.GetLastAppliedUpdateNumber();
                    udlds = FilterUpdListForUserRegistration(udlds, lastAppliedUpdateNumber);
                    if (HandleTrialSubscriber(udlds))
                    {
                        OnUIReset();
                    }
                    SetUpdatesToInstallList(udlds);
                    if (m_UpdateModeId != 1)
                    {
                        SetState(new UpdaterStateInit(DateTime.Now, DateTime.MinValue));
                    }
                    else
                    {
                        // num2 counts files handled, num3 stays 0, and count is the total. For a
                        // trial item that may be skipped, a failure decrements both num2 and
                        // count, and the num2++ below restores num2. For example, with 3 items and
                        // the second failing, the final counts are 2 downloaded of 2.
                        int num2 = 0;
                        int num3 = 0;
                        int count = udlds.Count;
                        // Stale package files are deleted before downloading, so the target folder
                        // ends up holding only files named in this list.
                        MessUpdateHistory(udlds);
                        Logger.Info("Ïðèñòóïàåì ê çàãðóçêå ôàéëîâ îáíîâëåíèÿ.");
                        foreach (UpdateItem item in udlds)
                        {
                            SetState(new UpdaterStateDownloadingUpdate(DateTime.Now, item.Size, item.File, ((count - num2) - num3), num2, count));
                            try
                            {
                                Logger.Info("Ïðèñòóïàåì ê çàãðóçêå ôàéëà îáíîâëåíèÿ c íîìåðîì " + item.Id + ".");
                                UpdateFileDownloadURL(item);
                            }
                            catch (Exception exception)
                            {
                                if (SecurityKey.TrialSubscription && !UpdateIsRequiredDuringTrialSubscription(item))
                                {
                                    num2--;
                                    count--;
                                }
                                else
                                {
                                    // Any other failure ends the run with an error state; files
                                    // already downloaded stay on disk.
                                    SetState(new UpdaterStateError(DateTime.Now, exception));
                                    Logger.Info("Â èòîãå îáíîâëåíèÿ ïîëó÷åíî " + num2.ToString() + " ôàéëîâ ïàêåòîâ îáíîâëåíèé.");
                                    return;
                                }
                            }
                            num2++;
                        }
                        Logger.Info("Â èòîãå îáíîâëåíèÿ ïîëó÷åíî " + num2.ToString() + " ôàéëîâ ïàêåòîâ îáíîâëåíèé.");
                        SetState(new UpdaterStateFinished(DateTime.Now, DateTime.MinValue, 0, num2, count));
                    }
                }
            }
        }

        private bool UpdateIsRequiredDuringTrialSubscription(UpdateItem itemToInstall)
        {
            UpdateInfo info = new UpdateInfo(itemToInstall.File);
            return info.IsTrialBasedRequiredUpdate();
        }

        /// <summary>
        /// Every state change goes through here so that the form is notified. Holding the lock
        /// during the notification keeps the posted state consistent with _state.
        /// </summary>
        private void SetState(IUpdaterState val)
        {
            lock (lockerObject)
            {
                _state = val;
                StateChangedThreadFunc();
            }
        }

        /// <summary>
        /// Deletes files in the target folder whose upper-cased names match either package pattern
        /// starting at the first character but are not named in the list; the comparison ignores
        /// case. The patterns are not anchored at the end, so a name such as "balance1234.7z.old"
        /// also matches and is deleted.
        /// </summary>
        private void MessUpdateHistory(List<UpdateItem> udlds)
        {
            List<string> list = new List<string>(udlds.Count);
            foreach (UpdateItem item in udlds)
            {
                string item2 = item.File.Trim();
                list.Add(item2.ToLower());
            }
            foreach (string str2 in Directory.GetFiles(GetTargetDir()))
            {
                string fileName = Path.GetFileName(str2);
                Match match = Regex.Match(fileName.ToUpper(), @"BALANCE\d{4}\.7Z");
                if (match.Success && (match.Index == 0))
                {
                    if (!list.Contains(fileName.ToLower()))
                    {
                        File.Delete(Path.Combine(GetTargetDir(), fileName));
                    }
                    continue;
                }
                match = Regex.Match(fileName.ToUpper(), @"VERSION\d{8}\.TXT");
                if (match.Success && (match.Index == 0))
                {
                    if (!list.Contains(fileName.ToLower()))
                    {
                        File.Delete(Path.Combine(GetTargetDir(), fileName));
                    }
                }
            }
        }

        public int GetLastHttpErrorCode()
        {
            return m_nLastHttpError;
        }

        /// <summary>
        /// Only -1 to 7 are accepted; any other status from the downloader makes this throw, and
        /// that exception ends the current server attempt.
        /// </summary>
        private void SetLastHttpErrorCode(int nval)
        {
            if ((nval < -1) || (nval > 7))
            {
                throw new Exception("Íåèçâåñòíûé êîä îøèáêè. Ïðîâåðüòå êîððåêòíîñòü âûçîâà.");
            }
            m_nLastHttpError = nval;
        }

        private void ResetLastHttpErrorCode()
        {
            SetLastHttpErrorCode(0);
        }

        /// <summary>
        /// Tries servers in list order. The first one that yields a list becomes the current URL
        /// for file downloads, and its list goes through CheckSubscriberGuid. After a failure with
        /// status 2, 3, 5, 6 or 7, no further server is tried and that server is still kept as
        /// current. Otherwise the next entry, passed through SecurityKey.ResetMode, is tried. The
        /// last non-abort exception is rethrown, or a generic one if none was caught.
        /// </summary>
        private List<UpdateItem> GetDBUpdateXml()
        {
            Exception exception = null;
            ResetDBUrlList();
            for (string str = GetNextDbUrlListItem(); str != null; str = SecurityKey.ResetMode(GetNextDbUrlListItem()))
            {
                try
                {
                    List<UpdateItem> list = this.GetDBUpdateXml(NormalizeUrl(str));
                    SetDBUrl(str);
                    SecurityKey.ResetMode(null);
                    return CheckSubscriberGuid(list);
                }
                catch (Exception exception2)
                {
                    if (!(exception2 is ThreadAbortException))
                    {
                        exception = exception2;
                    }
                }
                int lastHttpErrorCode = GetLastHttpErrorCode();
                if (((((lastHttpErrorCode == 2) || (lastHttpErrorCode == 3)) || (lastHttpErrorCode == 5)) || (lastHttpErrorCode == 6)) || (lastHttpErrorCode == 7))
                {
                    SetDBUrl(str);
                    SecurityKey.ResetMode(null);
                    break;
                }
            }
            if (exception != null)
            {
                throw exception;
            }
            throw new Exception("Ôxèáêà â ìåòîäå GetDBUpdateXml êëàññà COnlineUpdater. Ãåíåðàöèÿ èñêëþ÷åíèÿ ñ íåèäåíòèôèöèðîâàííîé ïðè÷èíîé.");
        }

        /// <summary>
        /// Applies only when the key has no subscriber id yet. Every item must then carry the same
        /// subscriber id of at least 1, which is registered. For example, ids 5, 5, 5 register 5,
        /// while 5 and 7, or any id of 0, throw.
        /// </summary>
        private List<UpdateItem> CheckSubscriberGuid(List<UpdateItem> udlds)
        {
            if ((udlds == null) || (udlds.Count == 0))
            {
                return udlds;
            }
            if (SecurityKey.SubscriberId != 0)
            {
                return udlds;
            }
            int num = 0;
            foreach (UpdateItem item in udlds)
            {
                UpdateInfo info = new UpdateInfo(item.File);
                if (info.SubscriberId < 1)
                {
                    throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
                }
                if (num != info.SubscriberId)
                {
                    if (num > 0)
                    {
                        throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
                    }
                    num = info.SubscriberId;
                }
            }
            if (!SecurityKey.RegisterTrialSubscriptionData(num))
            {
                throw new Exception("Íåäîïóñòèìîå çíà÷åíèå ðåãèñòðàöèîííûõ äàííûõ äåìîðåæèìà êëàññà OnlineUpdater.");
            }
            return udlds;
        }

        /// <summary>
        /// Downloads info.xml from the given base URL into the target folder, records the status
        /// code, and parses the local copy; a failed download is logged and its exception rethrown.
        /// </summary>
        private List<UpdateItem> GetDBUpdateXml(string url)
        {
            string path = Path.Combine(GetTargetDir(), "info.xml");
            HttpDownloader downloader = new HttpDownloader();
            Uri uri = new Uri(url + "info.xml");
            Logger.Info("Îòîáðàæåíèå à÷åèâîâ çàÿâëåííûõ íà îáíîâëåíèå â êàòàëîã " + GetTargetDir());
            downloader.Download(uri, GetTargetDir());
            SetLastHttpErrorCode(downloader.GetStatusCode());
            if (!downloader.IsComplete)
            {
                LogErrorForNetDownload(downloader.Exception, GetLastHttpErrorCode(), "Çàãðóçêà ôàéëà " + uri.ToString());
                throw downloader.Exception;
            }
            return UpdateItem.LoadFromXml(path);
        }

        /// <summary>
        /// Downloads one package from the current server into the target folder with the expected
        /// hash and a progress callback, and throws the downloader's exception if it did not
        /// complete.
        /// </summary>
        private void GetDBUpdateFile(UpdateItem itemToInstall)
        {
            HttpDownloader.OnDownloadProgressEventHandler onDownloadProgress = new HttpDownloader.OnDownloadProgressEventHandler(this.ProgressChangedThreadFunc);
            HttpDownloader downloader = new HttpDownloader(onDownloadProgress, null, null);
            Logger.Info("Çàãðóçêà à÷åèâà " + new Uri(GetNextDBUrl() + itemToInstall.File).ToString());
            downloader.Download(new Uri(GetNextDBUrl() + itemToInstall.File), GetTargetDir(), itemToInstall.Hash);
            SetLastHttpErrorCode(downloader.GetStatusCode());
            if (!downloader.IsComplete)
            {
                LogErrorForNetDownload(downloader.Exception, GetLastHttpErrorCode(), "Çàãðóçêà ôàéëà " + new Uri(GetNextDBUrl() + itemToInstall.File).ToString());
                throw downloader.Exception;
            }
        }

        /// <summary>
        /// A positive code is logged with its fixed message; zero or -1 logs the exception itself.
        /// </summary>
        private void LogErrorForNetDownload(Exception x, int hasError, string strName)
        {
            if (hasError > 0)
            {
                Logger.Error("Çàãðóçêà ôàéëà " + strName + " íå çàâåðøåíà - " + GetHttpDownloaderErrorMessageByCode(hasError) + ".");
            }
            else
            {
                Logger.Error(x, "Çàãðóçêà ôàéëà " + strName);
            }
        }

        /// <summary>
        /// Maps status codes 1 to 7 to fixed messages; any other code gets the fallback message.
        /// </summary>
        private string GetHttpDownloaderErrorMessageByCode(int nval)
        {
            if (nval == 1)
            {
                return "Ôàéë íå îáíàðóæåí ïî óêàçàííîìó àäðåñó";
            }
            if (nval == 2)
            {
                return "Ñåðâåð íå îòâå÷àåò íà çàïðîñû";
            }
            if (nval == 3)
            {
                return "Ïðåâûøåíî ìàêñèìàëüíîå âðåìÿ îæèäàíèÿ îòâåòà";
            }
            if (nval == 4)
            {
                return "Ñåðâåð îòêàçûâàåò â äîñòóïå ïîñëå ïðåâûøåíèÿ ìàêñèìàëüíîãî êîëè÷åñòâà çàïðîñîâ";
            }
            if (nval == 5)
            {
                return "Ãåíåðàëüíàÿ îøèáêà ïðîòîêîëà ";
            }
            if (nval == 6)
            {
                return "Îáðûâ ñîåäèíåíèÿ ïî ïðè÷èíå íåèçâåñòíîé îøèáêè";
            }
            if (nval == 7)
            {
                return "Íåèçâåñòíûé õîñò";
            }
            return "Îøèáêà íåèçâåñòíîãî òèïà";
        }

        /// <summary>
        /// Parameterless callback posted with BeginInvoke so that state and progress handlers run
        /// on the form's thread.
        /// </summary>
        private delegate void UpdateCallback();

        public delegate void OnUpdaterEvent(object sender);

        public delegate void ResetUI();
    }
}

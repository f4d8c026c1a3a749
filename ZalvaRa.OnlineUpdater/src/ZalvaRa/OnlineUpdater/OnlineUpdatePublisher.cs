/*
 * Builds update packages for subscribers and publishes them into per-subscriber folders under a
 * server base folder, each folder holding an XML list of the published updates. Publish passes
 * each subscriber to DoPublish. DoPublish checks free space, creates a random temporary work
 * folder and loads the existing list through FormatSubscriberFolder. For each update it then
 * either reuses the listed entry or packs a new file with a subscriber-specific MasterKey and
 * copies that file to the target folder. After the loop the list is rewritten from scratch with
 * the entries gathered in this run, and the work folder is removed. Failures are logged, not
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.DomainLogic.UpdateXml;
using ZalvaRa.DomainLogic.Utils;

namespace ZalvaRa.OnlineUpdater
{
    public static class OnlineUpdatePublisher
    {
        private static readonly string SERVER_BASE_FOLDER = StringTable.Get(1134693160);
        private static readonly string URI_BACK_SLASH = StringTable.Get(1134694261);
        private static readonly string LOG_ERROR_FAILED_UPDATE_COMPLETELY = StringTable.Get(1134694269);
        private static readonly string LOG_INFO_PUBLISH_FOR_SUBSCRIBER_ID = StringTable.Get(1134693556);
        private static readonly string LOG_ERROR_LITTLE_SPACE_AVAILABLE = StringTable.Get(1134693597);
        private static readonly string LOG_ERROR_UNCORRECT_PUBLISH_PATH = StringTable.Get(1134693421);
        private static readonly string LOG_INFO_PUBLIC_TO_FOLDER = StringTable.Get(1134693491);
        private static readonly string KEY_UPDATES = StringTable.Get(1134693775);
        private static readonly string KEY_RELEASE = StringTable.Get(1134693785);
        private static readonly string LOG_INFO_PROCESS_UPDATA_RELEASE = StringTable.Get(1134693804);
        private static readonly string LOG_INFO_UPDATE = StringTable.Get(1134693834);
        private static readonly string LOG_INFO_EXISTS = StringTable.Get(1134693849);
        private static readonly string KEY_DATE = StringTable.Get(1134693632);
        private static readonly string KEY_PACKAGES = StringTable.Get(1134693704);
        private static readonly string LOG_ERROR_FAILED_PROCESS_SUBSCR_AS = StringTable.Get(1134693720);
        private static readonly string LOG_ERROR_UPDATE_AS = StringTable.Get(1134693031);
        private static readonly string LOG_INFO_SUCCEED_SAVE = StringTable.Get(1134693044);
        private static readonly string LOG_INFO_FAILED_PROCESS_SUBSCRIBER_ID = StringTable.Get(1134693073);
        private static readonly string LOG_ERROR_FAILED_DEL_TEMP = StringTable.Get(1134692883);
        private static readonly string LOG_INFO_SUCCEED_PROCESS_SUBSCRIBER = StringTable.Get(1134692937);
        private static readonly string LOG_ERROR_FAILED_PROCESS_SUBSCRIBER_ID = StringTable.Get(1134692991);
        private static readonly string UPDATE_ITEM_FILE_NAME = StringTable.Get(1134693308);
        private static readonly string EMPTY_FORM_XML = StringTable.Get(1134693325);
        private static readonly string KEY_SERVERS = StringTable.Get(1134693120);
        private static readonly string SERVER_UPDATE_TEMP_BASE_FOLDER = StringTable.Get(1134693140);

        /// <summary>
        /// Starts from the constant as it is; only values assigned through the setter get the
        /// trailing separator.
        /// </summary>
        private static string _serverBaseFolder = SERVER_BASE_FOLDER;
        public static string ServerBaseFolder
        {
            get
            {
                return _serverBaseFolder;
            }
            // Appends URI_BACK_SLASH when the value does not already end with it. A null value
            // throws at EndsWith.
            set
            {
                _serverBaseFolder = value;
                if (!_serverBaseFolder.EndsWith(URI_BACK_SLASH))
                {
                    _serverBaseFolder += URI_BACK_SLASH;
                }
            }
        }

        /// <summary>
        /// DoPublish catches its own errors, so one failing subscriber does not stop the rest. This
        /// catch covers only failures of the loop itself, such as a null list.
        /// </summary>
        public static void Publish(List<SubscriberArtifact> subscribers)
        {
            try
            {
                foreach (SubscriberArtifact subscriber in subscribers)
                {
                    DoPublish(subscriber);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, LOG_ERROR_FAILED_UPDATE_COMPLETELY);
            }
        }

        private static void DoPublish(SubscriberArtifact subscriber)
        {
            try
            {
                Logger.Info(LOG_INFO_PUBLISH_FOR_SUBSCRIBER_ID + subscriber.ID);
                try
                {
                    // If less than 500 MiB (524,288,000 bytes) is free on the base folder's drive,
                    // this subscriber is skipped. If the drive cannot be examined, the error is
                    // logged and publishing continues anyway.
                    string rootAdress = Directory.GetDirectoryRoot(ServerBaseFolder);
                    DriveInfo d = new DriveInfo(rootAdress);
                    if (d.AvailableFreeSpace < 1024 * 1024 * 500)
                    {
                        Logger.Error(string.Format(LOG_ERROR_LITTLE_SPACE_AVAILABLE, rootAdress));
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, string.Format(LOG_ERROR_UNCORRECT_PUBLISH_PATH, ServerBaseFolder));
                }
                // Each subscriber gets a fresh, randomly named temporary folder, which is deleted
                // at the end.
                string tmpDir = SaveUpdatesToTemporaryDirectory();
                // Passing false keeps an existing list so its entries can be reused; a missing
                // list is first created empty.
                string targetConfigPath = FormatSubscriberFolder(subscriber, false);
                string targetPath = Path.GetDirectoryName(targetConfigPath);
                Logger.Info(LOG_INFO_PUBLIC_TO_FOLDER + targetPath);
                List<UpdateItem> oldItems = UpdateItem.LoadFromXml(targetConfigPath);
                List<UpdateItem> items = new List<UpdateItem>(oldItems.Count);
                // The subscriber's updates are loaded synchronously before they are enumerated.
                UpdateCollection updates = (UpdateCollection)subscriber[KEY_UPDATES];
                updates.StartLoadingSync();
                foreach (UpdateArtifact update in updates.Artifacts)
                {
                    try
                    {
                        int release = int.Parse(update[KEY_RELEASE].ToString());
                        Logger.Info(LOG_INFO_PROCESS_UPDATA_RELEASE + release);
                        // An update whose release id is already in the old list is kept as it is
                        // and not rebuilt.
                        UpdateItem updateItem = oldItems.Find(delegate (UpdateItem upd) { return upd.Id == release; });
                        if (updateItem != null)
                        {
                            items.Add(updateItem);
                            Logger.Info(LOG_INFO_UPDATE + updateItem.File + LOG_INFO_EXISTS);
                            continue;
                        }
                        DateTime creationTime = DateTimeParser.Parse(update[KEY_DATE].ToString());
                        ArtifactCollection packages = (ArtifactCollection)update[KEY_PACKAGES];
                        packages.StartLoadingSync();
                        // finalRelease is passed by ref to GenerateSimpleUpdateName and may change
                        // there, while the list entry keeps the original release.
                        int finalRelease = int.Parse(update[KEY_RELEASE].ToString());
                        UpdateFormatter formatter = null;
                        string[] updatePackageCollection = null;
                        // The key is created for the subscriber's id and trial flag, and it is
                        // disposed as soon as packing ends.
                        using (MasterKey masterKey = new MasterKey(false))
                        {
                            masterKey.CreateUserKey((uint)subscriber.ID, subscriber.IsTrial());
                            string packageFileName = UpdateFormatter.GenerateSimpleUpdateName(subscriber, ref finalRelease, packages.Artifacts);
                            // Packages are built under tmpDir, in a subfolder named by the
                            // subscriber id.
                            updatePackageCollection = UpdateFormatter.CreatePackedUpdate(
                                    Path.Combine(Path.Combine(tmpDir, subscriber.ID.ToString()), packageFileName),
                                    packages.Artifacts,
                                    finalRelease,
                                    masterKey,
                                    0u,
                                    false,
                                    ref formatter);
                        }
                        // Any result other than exactly one output file is logged, and the update
                        // is skipped.
                        if (updatePackageCollection.Length != 1)
                        {
                            Logger.Error(LOG_ERROR_FAILED_PROCESS_SUBSCR_AS + subscriber.ID.ToString() + LOG_ERROR_UPDATE_AS + release);
                            continue;
                        }
                        string targetFilePath = Path.Combine(targetPath, Path.GetFileName(updatePackageCollection[0]));
                        // The entry records the release, file name, current time, size (cast to
                        // int) and a hash that CRCCheckUtils computes from the built file. The
                        // copy overwrites any file of the same name in the target folder.
                        updateItem = new UpdateItem(release, Path.GetFileName(updatePackageCollection[0]), DateTime.Now, (int)(new FileInfo(updatePackageCollection[0]).Length), CRCCheckUtils.GetHashFromFile(updatePackageCollection[0]));
                        File.Copy(updatePackageCollection[0], targetFilePath, true);
                        Logger.Info(LOG_INFO_SUCCEED_SAVE);
                        items.Add(updateItem);
                        // After each new package, every entry gathered so far is added to the
                        // current list without renewing it. This puts the entries on disk before
                        // the later updates are attempted.
                        targetConfigPath = FormatSubscriberFolder(subscriber, false);
                        foreach (UpdateItem it in items)
                        {
                            UpdateItem.AddUpdate(targetConfigPath, it);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, LOG_INFO_FAILED_PROCESS_SUBSCRIBER_ID + subscriber.ID.ToString());
                    }
                }
                // The list is then reset to empty and refilled with this run's entries only. Older
                // entries whose release is no longer among the subscriber's updates drop out of
                // the list, but their files are not deleted here.
                targetConfigPath = FormatSubscriberFolder(subscriber, true);
                foreach (UpdateItem it in items)
                {
                    UpdateItem.AddUpdate(targetConfigPath, it);
                }
                try
                {
                    // A failed cleanup is only logged; the subscriber is still reported as
                    // processed successfully.
                    Directory.Delete(tmpDir, true);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, LOG_ERROR_FAILED_DEL_TEMP + tmpDir);
                }
                Logger.Info(LOG_INFO_SUCCEED_PROCESS_SUBSCRIBER);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, LOG_ERROR_FAILED_PROCESS_SUBSCRIBER_ID + subscriber.ID.ToString());
            }
        }

        /// <summary>
        /// The target folder is the base folder plus a per-subscriber name from
        /// MasterKey.GetUserHash for the id and trial flag, and it is created if missing. The
        /// update list inside is written with the empty form when it does not exist, and always
        /// when reNew is true, which discards its entries.
        /// </summary>
        private static string FormatSubscriberFolder(SubscriberArtifact subscriber, bool reNew)
        {
            string targetFolder = string.Empty;
            using (MasterKey masterKey = new MasterKey(false))
            {
                targetFolder = Path.Combine(ServerBaseFolder, masterKey.GetUserHash(subscriber.ID, subscriber.IsTrial()));
            }
            if (!Directory.Exists(targetFolder))
            {
                Directory.CreateDirectory(targetFolder);
            }
            string targetConfigPath = Path.Combine(targetFolder, UPDATE_ITEM_FILE_NAME);
            if (!File.Exists(targetConfigPath) || reNew)
            {
                File.WriteAllText(targetConfigPath, EMPTY_FORM_XML);
            }
            return targetConfigPath;
        }

        /// <summary>
        /// Makes sure the subscriber search result and each subscriber's server collection are
        /// loaded before returning them. An artifact that is not a SubscriberArtifact makes the
        /// cast throw.
        /// </summary>
        private static List<SubscriberArtifact> GetAllSubscribers()
        {
            List<SubscriberArtifact> result = new List<SubscriberArtifact>();
            if (!SearchArtifact.GetAllSubscribers.Result.IsLoaded)
            {
                SearchArtifact.GetAllSubscribers.Result.StartLoadingSync();
            }
            foreach (Artifact artifact in SearchArtifact.GetAllSubscribers.Result.Artifacts)
            {
                ArtifactCollection serverCollection = (ArtifactCollection)artifact[KEY_SERVERS];
                if (!serverCollection.IsLoaded)
                {
                    serverCollection.StartLoadingSync();
                }
                result.Add((SubscriberArtifact)artifact);
            }
            return result;
        }

        /// <summary>
        /// Creates the shared temporary base folder if needed, then a new subfolder named by
        /// Path.GetRandomFileName, so each run works in its own folder. Nothing is saved into the
        /// folder here.
        /// </summary>
        private static string SaveUpdatesToTemporaryDirectory()
        {
            string tempPath = Path.Combine(FileUtility.BalanceTemporaryFolder, SERVER_UPDATE_TEMP_BASE_FOLDER);
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            string tmpDir = Path.Combine(tempPath, Path.GetRandomFileName());
            Directory.CreateDirectory(tmpDir);
            return tmpDir;
        }
    }
}

/*
 * Resolves, creates and caches the folders the application works in. These are a per-user data
 * folder, a shared data folder with extra access rules, a database folder taken from the options
 * or a fallback, an updates folder beneath it, two temporary folders, and a mailing-service folder
 * with its settings file. Each folder property caches its path in a static field and re-resolves
 * it whenever the cached folder no longer exists, creating it on demand. The short-lived temporary
 * folder is emptied the first time it is resolved and deleted when the application domain unloads.
 */
using System;
using System.IO;
using System.Reflection;

using System.Security.Principal;
using System.Security.AccessControl;

using ZalvaRa.DomainLogic.Logging;
using CommonOptions = ZalvaRa.Options.CommonOptions;


namespace ZalvaRa.DomainLogic.FileUtility
{
    public static class FileUtility
    {
        /// <summary>
        /// Appended to the folder names below, for example "BalanceLocal" and "BII_Temp_Local".
        /// </summary>
        private static readonly string version = "Local";

        static FileUtility()
        {
            // Registered once, when the class is first used; the handler deletes the short-lived
            // temporary folder.
            AppDomain.CurrentDomain.DomainUnload += new EventHandler(CurrentDomain_DomainUnload);
        }

        private static void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            // Failures are ignored so unloading is not interrupted. Reading BalanceTemporaryFolder
            // here recreates the folder if it is already gone, and it is then deleted.
            try
            {
                Directory.Delete(BalanceTemporaryFolder, true);
            }
            catch { }
        }

        public static string GetAppdataPath()
        {
            string appdata;

            // Falls back first to USERPROFILE and then to the temp folder whenever a candidate
            // does not exist.
            appdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!Directory.Exists(appdata))
            {
                appdata = Environment.GetEnvironmentVariable("USERPROFILE");
            }
            if (!Directory.Exists(appdata))
            {
                appdata = Path.GetTempPath();
            }

            var subpath = "Balance" + version;
            // For example, "<local app data>\BalanceLocal". The folder is created if missing, and
            // the full path is returned.
            appdata = Path.Combine(appdata, subpath);

            if (!Directory.Exists(appdata))
            {
                Directory.CreateDirectory(appdata);
            }

            appdata = Path.GetFullPath(appdata);

            return appdata;
        }

        public static string GetCommonData()
        {
            string appdata;


            appdata = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // On Unix that is /usr/share, which only root may write: the user's data folder is
            // used instead.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                appdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var subpath = "BalanceCommon" + version;
            var directoryPath = Path.Combine(appdata, subpath);


            // On every platform except Win32Windows, the folder is created with two inherit-only
            // rules added to a copy of the parent folder's access list: Modify for the current
            // user and FullControl for LocalService. Inherit-only means the rules apply to files
            // and subfolders created inside, not to the folder itself. The rules are applied only
            // when the folder is new.
            if (Environment.OSVersion.Platform != PlatformID.Win32Windows)
            {
                try
                {
                    DirectorySecurity sec = new DirectorySecurity(appdata, AccessControlSections.Access);

                    sec.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User,
                        FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.InheritOnly,
                        AccessControlType.Allow));

                    sec.AddAccessRule(new FileSystemAccessRule("LocalService",
                       FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                       PropagationFlags.InheritOnly,
                       AccessControlType.Allow));

                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath, sec);
                    }
                }
                catch (Exception)
                {
                    // Any failure while building the rules or creating the folder with them falls
                    // back to creating the folder without them.
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                }
            }
            else
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
            }


            directoryPath = Path.GetFullPath(directoryPath);

            return directoryPath;
        }

        private static string _balanceDatabaseDirectory = null;
        public static string BalanceDatabaseDirectory
        {
            get
            {
                // The cached path is re-resolved if the folder was deleted since the last call,
                // and that also re-reads the options value.
                if (_balanceDatabaseDirectory == null || !Directory.Exists(_balanceDatabaseDirectory))
                {

                    _balanceDatabaseDirectory = CommonOptions.BalanceDatabaseFolder;

                    // Fallback is BalanceTemp at the root of the drive holding this assembly, e.g.
                    // "C:\BalanceTemp"; on Unix, where the root is "/", under the app data folder.
                    if (String.IsNullOrEmpty(_balanceDatabaseDirectory))
                    {
                        // get the root of the file
                        _balanceDatabaseDirectory = Path.Combine(Environment.OSVersion.Platform == PlatformID.Unix ? GetAppdataPath() : Path.GetPathRoot(
                            Assembly.GetExecutingAssembly().Location), "BalanceTemp");


                    }

                    if (!Directory.Exists(_balanceDatabaseDirectory))
                    {
                        Directory.CreateDirectory(_balanceDatabaseDirectory);
                    }
                }

                return _balanceDatabaseDirectory;
            }
        }

        private static string _balanceUpdatesDirectory = null;

        public static string BalanceUpdatesDirectory
        {
            get
            {
                if (_balanceUpdatesDirectory == null || !Directory.Exists(_balanceUpdatesDirectory))
                {
                    // For example, "C:\BalanceTemp\BalanceUpdates" when the fallback database
                    // folder is in use.
                    _balanceUpdatesDirectory = Path.Combine(BalanceDatabaseDirectory, "BalanceUpdates");

                    if (!Directory.Exists(_balanceUpdatesDirectory))
                    {
                        Directory.CreateDirectory(_balanceUpdatesDirectory);
                    }
                }

                return _balanceUpdatesDirectory;
            }
        }

        private static string _balanceTemp = null;

        public static string BalanceTemporaryFolder
        {
            get
            {
                // Each fresh resolution starts from an empty folder: leftovers from an earlier run
                // are deleted before the folder is created again.
                if (_balanceTemp == null || !Directory.Exists(_balanceTemp))
                {
                    _balanceTemp = Path.Combine(Path.GetTempPath(), "BII_Temp_" + version);

                    if (Directory.Exists(_balanceTemp))
                    {
                        try
                        {
                            if (Directory.Exists(_balanceTemp))
                            {
                                Directory.Delete(_balanceTemp, true);
                            }
                        }
                        catch (IOException exc)
                        {
                            // Only an IOException is logged and passed over; the folder may then
                            // keep old content, and CreateDirectory on an existing folder
                            // succeeds. Other exceptions, such as access denial, propagate to the
                            // caller.
                            Logger.Error(exc, "[Shutdown]Failed to clear BalanceTemporaryFolder");
                        }
                    }

                    Directory.CreateDirectory(_balanceTemp);
                }

                return _balanceTemp;
            }
        }

        private static string _balanceLongTemp = null;

        public static string BalanceLongTemporaryFolder
        {
            get
            {
                if (_balanceLongTemp == null || !Directory.Exists(_balanceLongTemp))
                {
                    // Unlike BalanceTemporaryFolder, existing content here is kept, and the folder
                    // is not removed on unload.
                    _balanceLongTemp = Path.Combine(Path.GetTempPath(), "BII_Long_Temp_" + version);

                    if (!Directory.Exists(_balanceLongTemp))
                    {
                        Directory.CreateDirectory(_balanceLongTemp);
                    }
                }

                return _balanceLongTemp;
            }
        }

        private static string _balanceMailingService = null;

        public static string BalanceMailingServiceFolder
        {
            get
            {
                if (_balanceMailingService == null || !Directory.Exists(_balanceMailingService))
                {
                    // Lives under the shared data folder, so if GetCommonData created that folder
                    // with its inherit-only rules, those rules apply here too.
                    _balanceMailingService = Path.Combine(GetCommonData(), "MailingService");

                    if (!Directory.Exists(_balanceMailingService))
                    {
                        Directory.CreateDirectory(_balanceMailingService);
                    }
                }

                return _balanceMailingService;
            }
        }

        private static string _balanceMailingServiceSettingsFile = null;

        public static string BalanceMailingServiceSettingsFile
        {
            get
            {
                // Cached once and never re-checked. Reading it resolves, and if needed creates,
                // the mailing-service folder, but not the file itself.
                if (_balanceMailingServiceSettingsFile == null)
                {
                    _balanceMailingServiceSettingsFile = Path.Combine(BalanceMailingServiceFolder, "settings.xml");
                }
                return _balanceMailingServiceSettingsFile;
            }
        }


    }
}

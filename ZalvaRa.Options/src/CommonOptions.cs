/*
 * Keeps the application's per-user and machine-wide settings in the Windows registry and exposes
 * them as static properties that read or write the registry on every access. Per-user values live
 * under HKEY_CURRENT_USER and machine values under HKEY_LOCAL_MACHINE, both below the key chain
 * built from GetUserDataKeyName, while the debug parameter uses a separate ZalvaRaData key. The
 * static constructor first seeds empty user values from machine values, then writes default update
 * URIs, then installs the process-wide web proxy. Every proxy setter reinstalls that proxy, and
 * some getters write back a corrected value.
 */
using System;
using System.Collections.Generic;
using System.Net;

using Microsoft.Win32;

using ZalvaRa.Options.Properties;

namespace ZalvaRa.Options
{
	public static class CommonOptions
	{
		#region fields

		/// <summary>
		/// Cache for DatabaseServerAddress. It is refilled from the registry only while it is null
		/// or empty, and the setter updates it together with the registry.
		/// </summary>
		private static string m_strDatabaseServerAddress;

		#endregion

		/// <summary>
		/// Runs on first use of any member, and the order matters. Seeding from machine values
		/// comes first so that machine-wide update URIs and proxy values win over the built-in
		/// defaults, because those defaults are only written while the user value is still empty.
		/// The proxy is applied last so that it sees the copied values.
		/// </summary>
		static CommonOptions()
		{
			InitRegistryValues();
			InitOnlineUpdateValues();
			SetProxySettings();
		}

        public static string BalanceConfigurationName
        {
            get
            {
                return "Watcher";
            }
        }

		#region config and user switch

        private static string GetUserDataKeyName()
        {
            return @"Software\SolroLia\" + BalanceConfigurationName;
        }

        /// <summary>
        /// Creates the key chain in HKEY_CURRENT_USER if it is missing, then writes a string value,
        /// storing null as an empty string. The getter below opens the same chain, so the two must
        /// change together.
        /// </summary>
        private static void SetUserDataValue(string keyName, string strValue)
        {
            var rKey1 = Registry.CurrentUser.CreateSubKey(@"Software\SolroLia", RegistryKeyPermissionCheck.ReadWriteSubTree);
            var rKey2 = rKey1.CreateSubKey(GetUserDataKeyName(), RegistryKeyPermissionCheck.ReadWriteSubTree);
            rKey2.SetValue(keyName, strValue ??String.Empty);
            rKey2.Close();
            rKey1.Close();
        }

        /// <summary>
        /// Returns String.Empty when either key or the value is missing, so callers never get null.
        /// A non-string registry value comes back as its ToString text.
        /// </summary>
        private static string GetUserDataValue(string keyName)
        {
            var rKey1 = Registry.CurrentUser.OpenSubKey(@"Software\SolroLia", RegistryKeyPermissionCheck.ReadSubTree);
            if (rKey1 == null)
                return String.Empty;
            var rKey2 = rKey1.OpenSubKey(GetUserDataKeyName(), RegistryKeyPermissionCheck.ReadSubTree);

            if(rKey2 == null)
            {
                rKey1.Close();
                return String.Empty;
            }
            
            var strValue = rKey2.GetValue(keyName, String.Empty).ToString();
            rKey2.Close();
            rKey1.Close();
            return strValue;
        }

        /// <summary>
        /// Same steps as SetUserDataValue, but under HKEY_LOCAL_MACHINE. Without write access
        /// there, CreateSubKey throws and the exception reaches the caller.
        /// </summary>
        private static void SetSettingsDataValue(string keyName, string strValue)
        {
            var rKey = Registry.LocalMachine.CreateSubKey(@"Software\SolroLia", RegistryKeyPermissionCheck.ReadWriteSubTree);
            var rKey2 = rKey.CreateSubKey(GetUserDataKeyName(), RegistryKeyPermissionCheck.ReadWriteSubTree);
            rKey2.SetValue(keyName, strValue ?? String.Empty);
            rKey2.Close();
            rKey.Close();
        }

        private static string GetSettingsDataValue(string keyName)
        {
            var rKey = Registry.LocalMachine.OpenSubKey(@"Software\SolroLia", RegistryKeyPermissionCheck.ReadSubTree);
            if (rKey == null)
                return String.Empty;
            var rKey2 = rKey.OpenSubKey(GetUserDataKeyName(), RegistryKeyPermissionCheck.ReadSubTree);

            if (rKey2 == null)
            {
                rKey.Close();
                return String.Empty;
            }

            var value = rKey2.GetValue(keyName, String.Empty).ToString();
            rKey2.Close();
            rKey.Close();
            return value;
        }

        /// <summary>
        /// Writes only to an existing ZalvaRaData key and never creates it. Any failure, including
        /// a missing parent or data key, is caught and reported as false. The finally block closes
        /// whichever keys were opened.
        /// </summary>
        private static bool SetDataKeyValue(string keyName, string strValue)
        {
            RegistryKey rKeyCu = null;
            RegistryKey rKeyData = null;
            try
            {
                rKeyCu = Registry.CurrentUser.OpenSubKey(@"Software\SolroLia", RegistryKeyPermissionCheck.ReadWriteSubTree);
                rKeyData = rKeyCu.OpenSubKey("ZalvaRaData", RegistryKeyPermissionCheck.ReadWriteSubTree);
                if(rKeyData == null)
                    throw new Exception("Ошибка класса CommonOptions: ключ ZalvaRaData clp hjccrf 	 реестре");

                rKeyData.SetValue(keyName, strValue ?? String.Empty);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
            finally
            {
                if(rKeyData != null)
                    rKeyData.Close();
                if(rKeyCu != null)
                    rKeyCu.Close(); 
            }
        }

        /// <summary>
        /// Returns null when a key or the value is missing, when the value is not a string (the
        /// cast throws), or on any other error.
        /// </summary>
        private static string GetDataKeyValue(string keyName)
        {
            RegistryKey rKeyHklm = null;
            RegistryKey rKeyData = null;
            try
            {
                rKeyHklm = Registry.CurrentUser.OpenSubKey(@"Software\SolroLia", RegistryKeyPermissionCheck.ReadSubTree);
                rKeyData = rKeyHklm.OpenSubKey("ZalvaRaData", RegistryKeyPermissionCheck.ReadSubTree);
                if(rKeyData == null)
                    throw new Exception("Ошибка класса CommonOptions: ключ ZalvaRaData clp hjccrf 	 реестре");

                return (string)rKeyData.GetValue(keyName);
            }
            catch(Exception)
            {
                return null;
            }
            finally
            {
                if(rKeyData != null)
                    rKeyData.Close();
                if(rKeyHklm != null)
                    rKeyHklm.Close();
            }
        }

       
        /// <summary>
        /// A null result here means absent or unreadable, unlike the user settings, which read as
        /// an empty string.
        /// </summary>
        public static string GetDebugParam()
		{
			return GetDataKeyValue("DebugParam");
		}

		public static bool SetDebugParam(string value)
		{
			return SetDataKeyValue("DebugParam", value);
		}

        private static void InitRegistryValues()
        {
            // Names of the user values that may be seeded from machine-wide values when the user
            // has none.
            var registrySections = new[]
            {
                "IsProxyUsed",
                "ProxyUser",
                "ProxyPassword",
                "ProxyServer",
                "ProxyPort",
                "UpdateSaveFolder",
                "OnlineUpdateBinaryUri",
                "OnlineUpdateDbUri"
            };
            Array.ForEach(registrySections, FillUserEmptyValueFromSystem);
        }

        /// <summary>
        /// Copies the value only when the machine value is non-empty and the user value is empty,
        /// so a user's own setting is never overwritten. Both getters return String.Empty rather
        /// than null, so the Length checks never see null.
        /// </summary>
        private static void FillUserEmptyValueFromSystem(string name)
        {
            var sysData = GetSettingsDataValue(name);
            var userData = GetUserDataValue(name);

            if (sysData.Length > 0 && userData.Length == 0)
                SetUserDataValue(name, sysData);
        }

		public static string UserData
		{
			get
			{
			    return GetUserDataValue("UserData");
			}
			set
			{
                SetUserDataValue("UserData", value);
			}
		}

	    public static string SettinsData
		{
			get
			{
				return GetUserDataValue("SettinsData");
			}
			set
			{
				SetUserDataValue("SettinsData", value);
			}
		}

	    /// <summary>
	    /// The getter returns only "ru" or "en" and falls back to "ru" for a missing or other
	    /// value. The setter lowercases its argument, so "EN" is stored as "en", and it throws for
	    /// any other language. A null argument throws from ToLower.
	    /// </summary>
	    public static string CurrentLanguage
		{
			get
			{
			    var lng = GetUserDataValue("CurrentLanguage");
                return (lng == "ru" || lng == "en") ? lng : "ru";
			}
			set
			{
				var lower = value.ToLower();
                if (lower != "ru" && lower != "en")
				{
					Exception ex = new Exception("Ошибка класса CommonOptions: value должен быть либо ru либо en");
					throw ex;
				}
				
                SetUserDataValue("CurrentLanguage", lower);
			}
		}

        /// <summary>
        /// A missing value yields 1. A stored value that is not an integer makes int.Parse throw
        /// FormatException.
        /// </summary>
        public static int ActiveEdition
		{
		    get
		    {
		        var activeEdition = GetUserDataValue("ActiveEdition");

		        return String.IsNullOrEmpty(activeEdition) ? 1 : int.Parse(activeEdition);
		    }
		    set
			{
                SetUserDataValue("ActiveEdition", value.ToString());
			}
		}

		public static string ActiveSkinName
		{
			get
			{
				return GetUserDataValue("SkinName");
			}
			set
			{
				SetUserDataValue("SkinName", value ?? String.Empty);
			}
		}

		/// <summary>
		/// The cache is refreshed only while it is empty. After the first non-empty read, a
		/// registry change made elsewhere is not seen by this process.
		/// </summary>
		public static string DatabaseServerAddress
		{
			get
			{
				if (String.IsNullOrEmpty(m_strDatabaseServerAddress))
					m_strDatabaseServerAddress = GetUserDataValue("DatabaseServerAddress");
				return m_strDatabaseServerAddress;
			}
			set
			{
				m_strDatabaseServerAddress = value;
				SetUserDataValue("DatabaseServerAddress", value);
			}
		}

		/// <summary>
		/// Read-only. A missing value gives the default 26661, and a non-numeric one throws
		/// FormatException.
		/// </summary>
		public static int DatabaseServerPort
		{
			get
			{
				var port = GetUserDataValue("DatabaseServerPort");
				return String.IsNullOrEmpty(port) ? 26661 : int.Parse(port);
			}
		}

		public static string UserLogin
		{
			get { return GetUserDataValue("UserLogin"); }
			set { SetUserDataValue("UserLogin", value ?? String.Empty); }
		}

		/// <summary>
		/// The setter stores the MD5 hex digest from Md5Wrapper rather than the text, so the getter
		/// returns that digest. A null value throws inside GetMd5Hash.
		/// </summary>
		public static string UserPassword
		{
			get { return GetUserDataValue("UserPassword"); }
			set { SetUserDataValue("UserPassword", Md5Wrapper.GetMd5Hash(value)); }
		}

        /// <summary>
        /// Clears the stored value directly. Passing an empty string to the UserPassword setter
        /// would store the digest of the empty string instead.
        /// </summary>
        public static void KillUserPassword()
        {
            SetUserDataValue("UserPassword", String.Empty);    
        }

	    /// <summary>
	    /// Only an exact CommonConstants.REG_TRUE reads as true. The setter also reapplies the
	    /// process-wide proxy.
	    /// </summary>
	    public static bool IsSavedPassword
		{
			get
			{
				var cIsSavedPassword = GetUserDataValue("IsSavedPassword");
			    return (cIsSavedPassword == CommonConstants.REG_TRUE);
			}
			set
			{
				SetUserDataValue("IsSavedPassword", value ? CommonConstants.REG_TRUE : CommonConstants.REG_FALSE);

                SetProxySettings();
			}
		}

        public static string UpdateSaveFolder
        {
            get
            {
                return GetUserDataValue("UpdateSaveFolder");
            }
            set
            {
                SetUserDataValue("UpdateSaveFolder", value ?? String.Empty);
            }
        }

		#endregion

		#region update

		/// <summary>
		/// Reading goes through GetUpdateBinaryUri, which may rewrite the stored value. The setter
		/// stores the text as given.
		/// </summary>
		public static string OnlineUpdateBinaryUri
		{
			get { return GetUpdateBinaryUri(); }
			set
			{
				SetUserDataValue("OnlineUpdateBinaryUri", value ?? String.Empty);
			}
		}

		public static string OnlineUpdateDbUri
		{
			get { return GetUpdateDbUri(); }
			set
			{
				SetUserDataValue("OnlineUpdateDbUri", value ?? String.Empty);
			}
		}

		public static bool IsAutoUpdateEnabled
		{
			get
			{
				var cIsAutoUpdateEnabled = GetUserDataValue("IsAutoUpdateEnabled") ?? String.Empty;
				return cIsAutoUpdateEnabled == CommonConstants.REG_TRUE;
			}
			set
			{
				SetUserDataValue("IsAutoUpdateEnabled", value ? CommonConstants.REG_TRUE : CommonConstants.REG_FALSE);

                SetProxySettings();
			}
		}

		/// <summary>
		/// Writes the built-in default URIs only when the stored value is empty. Reading through
		/// the getters also corrects and rewrites a non-empty stored value.
		/// </summary>
		private static void InitOnlineUpdateValues()
		{
			if (String.IsNullOrEmpty(OnlineUpdateBinaryUri))
				OnlineUpdateBinaryUri = "http://update.example/binary/";

			if (String.IsNullOrEmpty(OnlineUpdateDbUri))
				OnlineUpdateDbUri = "http://update.example/db/";
		}

		/// <summary>
		/// Returns String.Empty when the value is unset. Otherwise it normalizes the text with
		/// MakeUrlCorrect and saves the corrected form when that changed it, so a plain read can
		/// write to the registry.
		/// </summary>
		private static string GetUpdateBinaryUri()
		{                   
			var strValue = GetUserDataValue("OnlineUpdateBinaryUri");

			if (String.IsNullOrEmpty(strValue))
				return String.Empty;

			var corrected = MakeUrlCorrect(strValue);

			if(corrected != strValue)
				OnlineUpdateBinaryUri = corrected;

            return corrected;
		}

		private static string GetUpdateDbUri()
		{
			var strValue = GetUserDataValue("OnlineUpdateDbUri");

			if (String.IsNullOrEmpty(strValue))
				return String.Empty;

			var corrected = MakeUrlCorrect(strValue);

			if (corrected != strValue)
				OnlineUpdateDbUri = corrected;

		    return corrected;
		}

        private static List<string> GetOfficialUpdateSources()
        {
            var res = new List<string>();
            res.Add("balanceupdate-dob.rhcloud.com");
            res.Add("balance-monitoring.ru");
            return res;
        }

		private static string MakeUrlCorrect(string uri)
		{
			if (!uri.EndsWith("/"))
				uri += "/";

		    var officalUpdateSources = GetOfficialUpdateSources();

            foreach (var source in officalUpdateSources)
            {
                var purePrefix = "http://" + source + "/";
                if (purePrefix.Length < uri.Length && uri.Substring(0, purePrefix.Length).ToLower() == purePrefix)
                    uri = uri.Substring(0, 7) + source + uri.Substring(purePrefix.Length - 1);

                purePrefix = "http://" + source + "/update";
                if (uri.ToLower() == purePrefix)
                    uri = "http://" + source + "/binary/";

                purePrefix = "http://" + source + "/";
                if (purePrefix.Length <= uri.Length && uri.Substring(0, purePrefix.Length).ToLower() == purePrefix)
                    break;
            }

		    return uri;
		}

		#endregion

		#region proxy

		/// <summary>
		/// Each proxy setter saves its value and then calls SetProxySettings, so the process-wide
		/// proxy follows the stored values.
		/// </summary>
		public static bool IsProxyUsed
		{
			get
			{
				return GetUserDataValue("IsProxyUsed") == CommonConstants.REG_TRUE;
			}
			set
			{
				SetUserDataValue("IsProxyUsed", value ? CommonConstants.REG_TRUE : CommonConstants.REG_FALSE);

                SetProxySettings();
			}
		}

		public static string ProxyUser
		{
			get
			{
				return GetUserDataValue("ProxyUser");
			}
			set
			{
                SetUserDataValue("ProxyUser", value);

                SetProxySettings();
			}
		}

		public static string ProxyPassword
		{
			get
			{
				return GetUserDataValue("ProxyPassword");
			}
			set
			{
                SetUserDataValue("ProxyPassword", value);

                SetProxySettings();
			}
		}

		public static string ProxyServer
		{
			get
			{
                return GetUserDataValue("ProxyServer");
			}
			set
			{
                SetUserDataValue("ProxyServer", value);
				
                SetProxySettings();
                SetProxySettings();
            }
		}

		/// <summary>
		/// A missing value gives 8080. When the stored text differs from the parsed number's text,
		/// the canonical form is written back; for example, "08080" is read as 8080 and rewritten
		/// as "8080". A non-numeric value throws FormatException.
		/// </summary>
		public static int ProxyPort
		{
			get
			{
                var proxyPort = GetUserDataValue("ProxyPort");
                var corrected = String.IsNullOrEmpty(proxyPort) ? 8080 : int.Parse(proxyPort);

				if (proxyPort != corrected.ToString())
					SetUserDataValue("ProxyPort", corrected.ToString());

				return corrected;
			}
			set
			{
                SetUserDataValue("ProxyPort", value.ToString());

                SetProxySettings();
            }
		}

	    /// <summary>
	    /// When the proxy is enabled and a server is set, installs a WebProxy built from the stored
	    /// server, port and credentials as the process-wide default. Otherwise it installs the
	    /// empty proxy, so requests go direct. Each property is read from the registry, and
	    /// ProxyPort may write back.
	    /// </summary>
	    private static void SetProxySettings()
		{
			if (IsProxyUsed && !String.IsNullOrEmpty(ProxyServer))
			{
				var netCredential = new NetworkCredential(ProxyUser, ProxyPassword);
				var proxy = new WebProxy(ProxyServer, ProxyPort);
				proxy.Credentials = netCredential;
				GlobalProxySelection.Select = proxy;
				return;
			}
			
            GlobalProxySelection.Select = GlobalProxySelection.GetEmptyWebProxy();
		}

		/// <summary>
		/// IsProxyUsed is cleared first. Each following setter's SetProxySettings call then keeps
		/// the empty proxy instead of installing one built from partly reset values.
		/// </summary>
		public static void ResetProxySettingToDefault()
		{
			IsProxyUsed = false;
			ProxyPort = 8080;
			ProxyServer = String.Empty;
			ProxyUser = String.Empty;
			ProxyPassword = String.Empty;
		}

		#endregion

        #region HKEY_LOCAL_MACHINE values
        
        /// <summary>
        /// These values are read and written under HKEY_LOCAL_MACHINE, so the setters need write
        /// access there.
        /// </summary>
        public static string MySqlService
        {
            get { return GetSettingsDataValue("MySqlService"); }
            set { SetSettingsDataValue("MySqlService", value); }
        }

        public static string BalanceDatabaseFolder
        {
            get { return GetSettingsDataValue("BalanceDatabaseFolder"); }
            set { SetSettingsDataValue("BalanceDatabaseFolder", value); }
        }

	    #endregion
    }
}

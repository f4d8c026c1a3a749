/*
 * Holds updater settings that are written to and read from an XML file with XmlSerializer.
 * DummySettings gives a starting object with the proxy and update fields cleared, DumpToXML saves
 * an object, and LoadFromXML reads it back.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ZalvaRa.Options
{
	/// <summary>
	/// настройки апдейтера
	/// </summary>
	[Serializable, XmlRoot("UpdaterSettings")]
	public class UpdaterSettings
	{
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build objects while
        /// reading.
        /// </summary>
        public UpdaterSettings()
		{
		}

        public static string UpdaterSettingsFileName
        {
            get { return "Settings.xml"; }  
        }

		/// <summary>
		/// Serialized under the element name IsUpdateEnabled rather than the property name.
		/// Changing the element name stops existing files from loading this value.
		/// </summary>
		[XmlElement("IsUpdateEnabled")]
		public bool IsAutoUpdateEnabled
		{
			get;
			set;
		}

        [XmlElement("IsScheduledAutoUpdateEnabled")]
        public bool IsScheduledAutoUpdateEnabled
        {
            get;
            set;
        }
        
        [XmlElement("ScheduledTime")]
        public DateTime ScheduledTime
        {
            get;
            set;
        }

        [XmlElement("LastUpdateTime")]
        public DateTime LastUpdateTime
        {
            get;
            set;
        }

		[XmlElement("LogFile")]
		public string LogFile
		{
			get;
			set;
		}

		[XmlElement("UserHash")]
		public string UserHash
		{
			get;
			set;
		}

		[XmlElement("IsProxyUsed")]
		public bool IsProxyUsed
		{
			get;
			set;
		}

		[XmlElement("ProxyUser")]
		public string ProxyUser
		{
			get; set;
		}

		[XmlElement("ProxyPassword")]
		public string ProxyPassword
		{
			get; set;
		}

		[XmlElement("ProxyServer")]
		public string ProxyServer
		{
			get;
			set;
		}

		[XmlElement("ProxyPort")]
		public int ProxyPort
		{
			get;
			set;
		}

		[XmlElement("OnlineUpdateBinaryUri")]
		public string OnlineUpdateBinaryUri
		{
			get;
			set;
		}

		[XmlElement("OnlineUpdateDbUri")]
		public string OnlineUpdateDbUri
		{
			get;
			set;
		}

		/// <summary>
		/// Leaves OnlineUpdateBinaryUri and OnlineUpdateDbUri null and IsScheduledAutoUpdateEnabled
		/// false. XmlSerializer omits null strings from the output, so those URIs load back as
		/// null. Both times are set to DateTime.MinValue.
		/// </summary>
		public static UpdaterSettings DummySettings()
		{
			var settings = new UpdaterSettings();
			settings.IsAutoUpdateEnabled = false;
			settings.LogFile = String.Empty;
			settings.UserHash = String.Empty;
			settings.ScheduledTime = DateTime.MinValue;
			settings.LastUpdateTime = DateTime.MinValue;
			settings.IsProxyUsed = false;
			settings.ProxyUser = String.Empty;
			settings.ProxyPassword = String.Empty;
			settings.ProxyServer = String.Empty;
        	settings.ProxyPort = 8080;
			return settings;
		}

		/// <summary>
		/// Creates missing directories first. FileMode.Create overwrites an existing file.
		/// </summary>
		public void DumpToXML(string file)
		{           
            if (!Directory.Exists(Path.GetDirectoryName(file)))
                Directory.CreateDirectory(Path.GetDirectoryName(file));

			using (FileStream Stream = new FileStream(file, FileMode.Create))
    		{
    			XmlSerializer xs = new XmlSerializer(typeof(UpdaterSettings));
    			xs.Serialize(Stream, this);
    		}
		}

		/// <summary>
		/// Throws if the file is missing or malformed. Elements absent from the file keep their
		/// default values.
		/// </summary>
		public static UpdaterSettings LoadFromXML(string file)
		{
			using (FileStream Stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				XmlSerializer xs = new XmlSerializer(typeof(UpdaterSettings));
				return (UpdaterSettings)xs.Deserialize(Stream);
			}
		}
	}
}

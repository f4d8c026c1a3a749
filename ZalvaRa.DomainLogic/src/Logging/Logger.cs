using System;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Xml;
using System.IO;
using log4net;
using log4net.Repository.Hierarchy;
using log4net.Config;
using log4net.Appender;

namespace ZalvaRa.DomainLogic.Logging
{
	public class Logger
	{
        public static string LogFile
        {
            get;
            set;
        }

        public static void Initialize()
        {
            // From the lazy paths inside this class, the caller is this class's own assembly, so
            // the file read is "<that assembly's path>.log4net".
            var assembly = Assembly.GetCallingAssembly();
            var xmlFile = assembly.Location + ".log4net";

            var doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(xmlFile);

            foreach (XmlElement elem in doc.GetElementsByTagName("file"))
            {
                if (elem.HasAttribute("value"))
                {
                    string logFile = elem.GetAttribute("value");
                    logFile = Path.Combine(Path.Combine(FileUtility.FileUtility.GetAppdataPath(), "logs"), Path.GetFileName(logFile));
                    LogFile = logFile;

                    if (File.Exists(logFile))
                    {
                        File.Delete(logFile);
                    }

                    elem.SetAttribute("value", logFile);
                }
            }

           XmlConfigurator.Configure(doc.DocumentElement);

        }

        private static bool init = false;
        private static bool _enabled = true;

        private static bool enabled
        {
            get
            {
                // Runs once: init becomes true even on failure, so a broken configuration disables
                // logging instead of retrying on every call. Setting Enabled to false before the
                // first read skips configuration until it is set to true again.
                if (!init && _enabled)
                {
                    try
                    {
                        Initialize();
                        logInternal = log4net.LogManager.GetLogger(typeof(Logger));
                        _enabled = true;
                    }
                    catch
                    {
                        _enabled = false;
                    }

                    init = true;
                }

                return _enabled;
            }

            set
            {
                _enabled = value;
            }
        }

        public static bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        #region Wrappers
        
        private static ILog logInternal;

        private static ILog log
        {
            get
            {
                // Configures here only if no logger exists yet, for example when Enabled was set
                // back to true after a failed start. Exceptions from Initialize are not caught on
                // this path.
                if (logInternal == null)
                {
                    Initialize();
                    logInternal = LogManager.GetLogger(typeof(Logger));
                }

                return logInternal;
            }
        }

        // Fatal ошибки
		public static void Fatal( Exception e )
		{
            if (!Enabled) return;
			log.Fatal("Exception", e );
		}
 
		public static void Fatal( Exception e, string Message )
		{
            if (!Enabled) return;
			log.Fatal( Message, e);
		}

        // Errors
        public static void Error(Exception e)
        {
            if (!Enabled) return;
			log.Error( "Exception", e );
		}
 
		public static void Error( Exception e, string Message )
		{
            if (!Enabled) return;
            // Only this overload consults NoLogThisError.
            if (NoLogThisError(e, Message)) return;
			log.Error( Message, e);

		}

        public static void Error(string Message)
        {
            if (!Enabled) return;
            log.Error(Message);
        }

        // Ошибки которые можно проигнорировать
        private static bool NoLogThisError(Exception e, string msg)
        {
            // Suppresses exactly one known error, and every check must match: this message text, a
            // MySql.Data source, and a foreign key failure on documentlinks that names FK_2Target
            // and DocIDTarget. Any other message returns false before e is touched.
            if (msg != "Error while saving the artifact") return false;
            if (e.Source != "MySql.Data") return false;
            if (e.Message.IndexOf("a foreign key constraint fails") == -1) return false;
            if (e.Message.IndexOf("balance2/documentlinks") == -1) return false;
            if (e.Message.IndexOf("FK_2Target") == -1) return false;
            if (e.Message.IndexOf("DocIDTarget") == -1) return false;
            return true;
        }

        // Warnings
		public static void Warning( Exception e )
		{
            if (!Enabled) return;
			log.Warn( "Exception", e );
		}
 
		public static void Warning( Exception e, string Message )
		{
            if (!Enabled) return;
			log.Warn( Message, e);

		}

        public static void Warning(string Message)
        {
            if (!Enabled) return;
            log.Warn(Message);
        }

        // Debugs
		public static void Debug( Exception e )
		{
            if (!Enabled) return;
			log.Debug( "Exception", e );
		}
 
		public static void Debug( Exception e, string Message )
		{
            if (!Enabled) return;
			log.Debug( Message, e);

		}

        public static void Debug(string Message)
        {
            if (!Enabled) return;
            log.Debug(Message);
        }

        // Infos
        public static void Info(Exception e)
        {
            if (!Enabled) return;
            log.Info("Exception", e);
        }

        public static void Info(Exception e, string Message)
        {
            if (!Enabled) return;
            log.Info(Message, e);

        }

        public static void Info(string Message)
        {
            if (!Enabled) return;
            log.Info(Message);
        }

        #endregion
	}
}

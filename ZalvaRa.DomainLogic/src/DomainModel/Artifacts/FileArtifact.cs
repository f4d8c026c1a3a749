/*
 * Holds the Russian and Ukrainian content of one row of the "Files" table, in both packed and
 * decrypted form. The FileArtifact is never read by its own finder. Loading and saving go through
 * core commands, and the decrypted bytes are produced lazily from the packed bytes on first
 * access. A static cache of packed-loaded files is capped near 4500 entries and trimmed by
 * OptimiseCache. Encrypt and RestoreFromEncryption work as a pair around temporary backup files,
 * and the finalizer deletes those files. Content and images can be written to disk, with a notice
 * page written in place of content under some subscription states.
 */
using System;
using System.IO;
using System.Data;

using ZalvaRa.DatabaseLayer.Gateways;
using System.Collections.Generic;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.CoreObjects.Commands;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.FileUtility;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
    public class FileArtifact : Artifact
    {
        
		#region static definitions
		/// <summary>
		/// FindDeleg returns this null finder, so file rows are loaded by LoadFileCommand rather
		/// than through a reader delegate.
		/// </summary>
		public static readonly Artifact.GetReaderDeleg Finder = null;
		public static readonly string SourceTable = "Files";
		public static readonly string PrimaryKey	= "FileID";
		#endregion

		#region instance members
		#region private methods and properties
		/// <summary>
		/// Each culture keeps either its decrypted bytes or its packed bytes with an encrypted
		/// flag. The getter turns the packed form into the decrypted form on first access and then
		/// drops the packed copy.
		/// </summary>
		private byte[] __decrFileRus	= null;
		private byte[] __encrFileRus	= null;
		private bool __encryptedRus		= false;
		private byte[] __decrFileUkr	= null;
		private byte[] __encrFileUkr	= null;
		private bool __encryptedUkr		= false;

		#region caching
		/// <summary>
		/// Upper bound that OptimiseCache tries to keep the total of cached and newly requested
		/// files below.
		/// </summary>
		private static readonly int __cacheCapacity = 4500;
		/// <summary>
		/// Shared by all instances and keyed by file ID. It is kept in step only through the
		/// LoadedPacked setter, so a second instance with the same ID is not added while the first
		/// is present.
		/// </summary>
		private static SortedList<int, FileArtifact> __cachedPackedFiles = new SortedList<int, FileArtifact>();
		#endregion


		private bool __loadedPacked = false;

		private bool _saveToDiskCall = false;

		/// <summary>
		/// Built once by SetImages and then cloned, so the "Images" property layout is generated a
		/// single time.
		/// </summary>
		private static ArtifactStub prototypeImage = null;

		/// <summary>
		/// New image stubs queued by SetImages; they are not saved by this class itself.
		/// </summary>
		internal List<ArtifactStub> imagesToSave = new List<ArtifactStub>();

		#endregion

		#region ctors
		/// <summary>
		/// Reads nothing from the database; the owner is the artifact that holds this file in its
		/// "file" link.
		/// </summary>
		public FileArtifact(Artifact owner, int ID)
		{
			this.ID			= ID;
			Owner			= owner;
		}

        ~FileArtifact()
        {
            // Deletes the temporary backup files written by Encrypt. Any error is swallowed,
            // because the finalizer must not throw.
            if (!string.IsNullOrEmpty(mFileRusBckpFile) && System.IO.File.Exists(mFileRusBckpFile))
            {
                try
                {
                    System.IO.File.Delete(mFileRusBckpFile);
                }
                catch { }
            }
            if (!string.IsNullOrEmpty(mFileUkrBckpFile) && System.IO.File.Exists(mFileUkrBckpFile))
            {
                try
                {
                    System.IO.File.Delete(mFileUkrBckpFile);
                }catch { }
            }
        }
		#endregion

		#region serialization
		public FileArtifact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
			base (info, context)
		{

		}
		#endregion

		#region object instance members
		#region overridden methods and properties
		public override string TableName			{ get { return SourceTable; } }
		public override string IDField				{ get { return PrimaryKey; } }
		public override GetReaderDeleg FindDeleg	{ get { return Finder; } }

		public override string ToString()
		{
			return "FileArtifact id = " + this.ID;
		}

		#endregion

		#region decrypted file content accessors
		/// <summary>
		/// Accepts either form. With decrFile set to null and encrFile given, decryption is
		/// deferred until DecrFileRus is read.
		/// </summary>
		public void SetDecrFileRus (byte[] decrFile, byte[] encrFile, bool encrypted)
		{
			__decrFileRus	= decrFile;
			__encrFileRus	= encrFile;
			__encryptedRus	= encrypted;
		}

		public byte[] DecrFileRus
		{
			get
			{
				// Runs only once per packed value. After a successful call the packed copy is
				// cleared, so the next read returns the cached result.
				if (__decrFileRus == null && __encrFileRus != null)
				{
					// Throws if the CRC check fails; in that case the packed fields are left
					// untouched.
					__decrFileRus = DecryptUncompressContent(__encrFileRus, __encryptedRus, _properties["crcrus"] as byte[]);
					__encrFileRus		= null;
					__encryptedRus		= false;
				}
				return __decrFileRus;
			}
			// Setting a value discards any pending packed content, so that content can no longer
			// override the new bytes.
			internal set
			{
				__decrFileRus	= value;
				__encrFileRus	= null;
				__encryptedRus	= false;
			}
		}

		public void SetDecrFileUkr (byte[] decrFile, byte[] encrFile, bool encrypted)
		{
			__decrFileUkr	= decrFile;
			__encrFileUkr	= encrFile;
			__encryptedUkr	= encrypted;
		}

		public byte[] DecrFileUkr
		{
			get
			{
				if (__decrFileUkr == null && __encrFileUkr != null)
				{
					__decrFileUkr = DecryptUncompressContent(__encrFileUkr, __encryptedUkr, _properties["crcukr"] as byte[]);
					__encrFileUkr		= null;
					__encryptedUkr		= false;
				}
				return __decrFileUkr;
			}
			internal set
			{
				__decrFileUkr	= value;
				__encrFileUkr	= null;
				__encryptedUkr	= false;
			}
		}

		/// <summary>
		/// The order is: decrypt with a key derived from this row's fileid, then decompress if the
		/// bytes carry a 7z signature, and only then raise a CRC mismatch. Content that is not
		/// encrypted and not compressed is returned unchanged.
		/// </summary>
		private byte[] DecryptUncompressContent (byte[] content, bool decrypt, byte[] crc)
		{
			bool crcCheck = true;
			if (decrypt)
			{
				ZalvaRa.PelrinorKeys.UserKey userkey = ZalvaRa.PelrinorKeys.Key.current;

				int fileID = int.Parse (_properties["fileid"].ToString());

				userkey.CreateEncryptionKey ((long)fileID);
				crcCheck = userkey.Decrypt (userkey.EncryptionKey, content, crc);
			}

			if (SevenZipWrapper.SZipWrapper.Is7zCompressed (content))
			{
				content = SevenZipWrapper.SZipWrapper.DecompressData (content);
			}

			if (!crcCheck)
				throw new PelrinorKeys.EncryptExeption("Decryption failed. CRC mismatch");

			return content;
		}

		/// <summary>
		/// Goes through the internal setters, so the pending packed content for both cultures is
		/// dropped as well.
		/// </summary>
		public void SetBinaryNull()
		{
			DecrFileRus = null;
			DecrFileUkr = null;
		}
		#endregion

        public Artifact Owner { get; internal set; }

        public List<ImageArtifact> Images { get; set; }
        
        public bool IsLoading { get; internal set; }

        #region caching
        public bool LoadedPacked
        {
            get
            {
                return this.__loadedPacked;
            }
            set
            {
                __loadedPacked = value;
                // Adds the file on true and removes it on false, so that the cache holds exactly
                // the instances currently marked as packed-loaded.
                if (__loadedPacked && !__cachedPackedFiles.ContainsKey(ID))
                {
                    __cachedPackedFiles[ID] = this;
                }
                else if (!__loadedPacked && __cachedPackedFiles.ContainsKey(ID))
                {
                    __cachedPackedFiles.Remove(ID);
                }
            }
        }

        public static void PurgeCache()
        {
            // IDs are collected first because UnloadPacked removes entries from the same list,
            // which would break a direct enumeration.
            List<int> toFree = new List<int>();
            foreach (FileArtifact fa in __cachedPackedFiles.Values)
            {
                toFree.Add(fa.ID);
            }

            foreach (int id in toFree)
            {
                __cachedPackedFiles[id].UnloadPacked();
            }
        }

        /// <summary>
        /// Clears the packed columns and removes the file from the cache. Clearing `_Initialized`
        /// lets a later Load fetch the file again.
        /// </summary>
        public void UnloadPacked()
        {
            if (!LoadedPacked)
                return;

            this["filerus"] = null;
            this["fileukr"] = null;
            this["crcrus"] = null;
            this["crcukr"] = null;

            LoadedPacked = false;

            this._Initialized = false;
        }

        public static void OptimiseCache(List<FileArtifact> desiredFiles)
        {
            Logger.Info("[File cache] Optimising...");
            SortedList<int, FileArtifact> toCache = new SortedList<int, FileArtifact>();
            SortedList<int, FileArtifact> staying = new SortedList<int, FileArtifact>();
            // Splits the requested files into those that still need loading and those already
            // cached, which must not be evicted.
            foreach (FileArtifact fa in desiredFiles)
            {
                if (!fa.LoadedPacked)
                    toCache[fa.ID] = fa;
                else
                    staying[fa.ID] = fa;
            }
            Logger.Info(string.Format("[File cache] Cached: {0}, New: {1}",__cachedPackedFiles.Count, toCache.Count));

            // For example, 4400 cached plus 200 new gives 4600, which is not below 4500, so
            // eviction goes ahead.
            if (__cachedPackedFiles.Count + toCache.Count < __cacheCapacity)
                return;
            List<int>  outOfBalance = new List<int>();
            foreach (FileArtifact fa in __cachedPackedFiles.Values)
            {
                if (!staying.ContainsKey(fa.ID))
                {
                    outOfBalance.Add(fa.ID);
                    // Eviction stops at the first count that fits. In the example above it evicts
                    // 101 files, because 4600 − 101 = 4499.
                    if (__cachedPackedFiles.Count + toCache.Count - outOfBalance.Count < __cacheCapacity)
                        break;
                }
            }
            foreach (int id in outOfBalance)
            {
                __cachedPackedFiles[id].UnloadPacked();
            }
            Logger.Info(string.Format("[File cache] Cache was optimised.", __cachedPackedFiles.Count));
            Logger.Info(string.Format("[File cache] Cached {0}", __cachedPackedFiles.Count));
        }
        #endregion

        #region IO

        public void Load(bool unpack)
        {
            // A packed-only request is skipped when the packed data is already there. Any request
            // is skipped when the file is initialised or an unpacking load is already running.
            if (!unpack && LoadedPacked)
                return;
            if (Initialized || IsLoading)
                return;
            // Only unpacking loads set IsLoading, so only those block further Load calls until the
            // command finishes.
            IsLoading = unpack;
            LoadFileArg arg = new LoadFileArg() { fileArt = this, unpack = unpack };
            // Queues the command and returns at once; LoadSync below executes the same command in
            // place.
            BalanceCore.Instance.PushCommand(LoadFileCommand.name,arg);
        }
        
        public void LoadSync(bool unpack)
        {
            if (!unpack && LoadedPacked)
                return;
            if (Initialized || IsLoading)
                return;
            IsLoading = unpack;
            LoadFileArg arg = new LoadFileArg() { fileArt = this, unpack = unpack } ;
            BalanceCore.Instance.ExecuteCommand(LoadFileCommand.name,arg, -1);
        }

        public override void Save ()
		{
			
            base.Save ();
		}

        public override void SaveSync()
        {
            base.SaveSync();
        }


		/// <summary>
		/// Saves the row, then discards the loaded state and reloads it unpacked so that the
		/// decrypted fields match what was saved.
		/// </summary>
		public override void Update ()
		{
			base.Update ();
            if (Initialized)
            {
                _Initialized = false;
                LoadSync(true);
            }
		}

		public void SaveAndCompress()
		{
			SaveFileArg arg = new SaveFileArg() { fileArt = this };
			BalanceCore.Instance.ExecuteCommand(SaveFileCommand.name, arg, -1);
		}
        
		#region file hooking stuff
		private const string k_strUnathorizedRusHTML = "Страница недоступна. Возможно Вы на нее не подписаны.";
		private const string k_strUnathorizedUkrHTML = "Сторінка недоступна. Можливо Ви на неї не підписані.";

		/// <summary>
		/// Callers name the Russian culture "ru" or "RUS"; anything else is Ukrainian.
		/// </summary>
		private static bool IsRus(string culture)
		{
			return culture != null && culture.StartsWith("ru", StringComparison.OrdinalIgnoreCase);
		}

		private byte[] getContent(string culture)
		{
			string text;
			if (IsRus(culture))
				text = k_strUnathorizedRusHTML;
			else
				text = k_strUnathorizedUkrHTML;

			System.Text.StringBuilder strHTMLUnathorizedRus	= new System.Text.StringBuilder();
			strHTMLUnathorizedRus.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\"> ");
			strHTMLUnathorizedRus.Append("<HTML><HEAD> <META http-equiv=Content-Type content=\"text/html; charset=utf-8\"> ");
			strHTMLUnathorizedRus.Append("<META content=\"MSHTML 6.00.3790.1830\" name=GENERATOR></HEAD> <BODY> <P><FONT color=#ff0000 size=5>");
			strHTMLUnathorizedRus.Append(text);
			strHTMLUnathorizedRus.Append("</FONT></P></BODY></HTML>");

			return System.Text.Encoding.GetEncoding("utf-8").GetBytes(strHTMLUnathorizedRus.ToString());
		}

		/// <summary>
		/// IDs above 21 count as restricted for the check in SaveToDisk.
		/// </summary>
		private bool resticted()
		{
			return (ID > 21);
		}

		public void SaveToDisk (string fileName, string culture)
		{
			// The flag is read and reset at once, so only the call made through the folder
			// overload counts as an authorised call.
			bool authCall = _saveToDiskCall;
			_saveToDiskCall = false;

            bool hooked = false;
            // For a non-trial subscriber who must register or has no authorisation data,
            // restricted files are not written with their content. Such a file gets the notice
            // page when the call came through the folder overload, and otherwise an empty file.
            if (PelrinorKeys.SecurityKey.SubscriberId > 0 && PelrinorKeys.SecurityKey.TrialSubscription == false)
            {
                if (PelrinorKeys.SecurityKey.MustRegisterSubscriber == true || PelrinorKeys.SecurityKey.SubscriberAuthorizationData == null)
                {
                    if (resticted())
                    {
                        File.WriteAllBytes(fileName, (authCall) ? getContent(culture) : new byte[0]);
                        hooked = true;
                    }
                }
            }

            if (!hooked)
                File.WriteAllBytes(fileName, IsRus(culture) ? this.DecrFileRus : this.DecrFileUkr);

			//------ Save Images
			foreach( ImageArtifact image in this.Images )
			{
				// Only images whose culture matches the requested one are written. They go next to
				// the HTML file, so relative image names resolve.
				if (IsRus((string)image["culture"]) == IsRus(culture))
				{
					image.SaveToDisk( Path.GetDirectoryName(fileName) );
				}
			}
		}

		public string SaveToDisk (string tempFolderPath, string culture, bool rewrite)
		{
			_saveToDiskCall = true;
			// Path pattern is {folder}/{id}{culture}.htm, e.g. 42 and "ru" give 42ru.htm; an
			// existing file is reused unless rewrite is set.
			string filePath = Path.Combine(tempFolderPath, ID.ToString() + culture + ".htm");
			if (!File.Exists(filePath) || rewrite)
			{
				SaveToDisk(filePath, culture);
			}
			return filePath;
		}
		#endregion

		public void SetText (string text, string wordIndex, string culture)
		{
			SetBytes (System.Text.Encoding.UTF8.GetBytes (text), wordIndex, culture);
		}
		
		/// <summary>
		/// The stored column is a separate copy, so later changes to either the column array or the
		/// decrypted array do not reach the other. A null value clears both.
		/// </summary>
		public void SetBytes (byte[] data, string wordIndex, string culture)
		{
			if (IsRus(culture))
			{
				DecrFileRus		= data;
                this["FileRus"] = (data == null) ? null : (byte[])data.Clone();
				this["TextRus"] = wordIndex;
			}
			else
			{
				DecrFileUkr		= data;
				this["FileUkr"] = (data == null) ? null : (byte[])data.Clone();
				this["TextUkr"] = wordIndex;
			}
		}
		
		public void SetImages (string[] images, string culture)
		{
			if (prototypeImage == null)
			{
				prototypeImage = new ArtifactStub();
				prototypeImage.GeneratePropertiesStub ("Images", "ImageID", typeof(ImageArtifact));
			}

			//Delete old images
			int i = 0;
			// The index advances only when no item is removed, because RemoveAt shifts the next
			// item into slot i.
			while (i < Images.Count )
			{
				if (IsRus(Images[i]["culture"].ToString()) == IsRus(culture))
				{
					Images[i].Delete();
					Images.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		
			//Create new images
			foreach( string img in images )
			{
				if (!File.Exists (img))
				{
					Logger.Warning ("Image file not found");
					continue;
				}

				// Each new image is a stub cloned from the prototype and filled with this file's
				// ID, the culture, the bare file name and the file bytes.
				ArtifactStub image = new ArtifactStub();
				image.ClonePropertiesStub (prototypeImage);
				image["fileid"]	= ID;
				image["culture"]= culture;
				image["name"]	= Path.GetFileName (img);
				image["image"]	= File.ReadAllBytes (img);

				imagesToSave.Add (image);
			}
		}

        #region encryption stuff
        /// <summary>
        /// Backup file paths are created once and reused by later Encrypt calls. The finalizer
        /// deletes the files.
        /// </summary>
        private string mFileRusBckpFile = null;
        private string mFileUkrBckpFile = null;
		/// <summary>
		/// Builds the encryption key for this file's ID and backs up the raw bytes of each culture
		/// to temporary files. It then stores CRCs of the raw bytes and encrypts both arrays.
		/// RestoreFromEncryption reads the backups back.
		/// </summary>
		public void Encrypt (PelrinorKeys.MasterKey master)
		{
			//encrypt primary file of the artifact
			master.CreateEncryptionKey ( master.LastUserKey, (long)this.ID );

			byte[] rusRaw	= (byte[])this["filerus"];
			byte[] ukrRaw	= (byte[])this["fileukr"];
			byte[] rusCRC	= (byte[])this["crcrus"];
			byte[] ukrCRC	= (byte[])this["crcukr"];
            
            if (rusRaw == null)
                Logger.Warning("File rus is null, in file: " + this.ID);
            else
            {
                if (string.IsNullOrEmpty(mFileRusBckpFile))
                    mFileRusBckpFile = System.IO.Path.Combine(FileUtility.FileUtility.BalanceTemporaryFolder,
                                                              System.IO.Path.GetRandomFileName());

                System.IO.File.WriteAllBytes(mFileRusBckpFile, rusRaw);
            }
            
            if (ukrRaw == null)
                Logger.Warning("File ukr is null, in file: " + this.ID);
            else
            {
                if (string.IsNullOrEmpty(mFileUkrBckpFile))
                    mFileUkrBckpFile = Path.Combine(FileUtility.FileUtility.BalanceTemporaryFolder,
                                                              Path.GetRandomFileName());
                System.IO.File.WriteAllBytes(mFileUkrBckpFile, ukrRaw);
            }

            if (ukrRaw == null || ukrRaw.Length == 0 || rusRaw == null || rusRaw.Length == 0)
                Logger.Warning("Trying to encrypt empty file: " + this.ID);

			// The CRCs are taken before encryption, so they describe the plain content.
			// DecryptUncompressContent later checks against them.
			this["crcrus"] = PelrinorKeys.SecurityKey.ComputeCRC (rusRaw);
			this["crcukr"] = PelrinorKeys.SecurityKey.ComputeCRC (ukrRaw);

			PelrinorKeys.SecurityKey.Encrypt (master.LastEncryptionKey, rusRaw);
			PelrinorKeys.SecurityKey.Encrypt (master.LastEncryptionKey, ukrRaw);

            if (ukrRaw == null || ukrRaw.Length == 0 || rusRaw == null || rusRaw.Length == 0)
                Logger.Warning("Empty data after encryption: " + this.ID);
		}

        /// <summary>
        /// Reloads the plain content from the backups. A missing backup leaves that column null,
        /// and the CRCs are cleared because they belong to the encrypted state.
        /// </summary>
        internal void RestoreFromEncryption()
        {
            if (!string.IsNullOrEmpty(mFileRusBckpFile) && System.IO.File.Exists(mFileRusBckpFile))
                this["filerus"] = System.IO.File.ReadAllBytes(mFileRusBckpFile);
            else
            {
                this["filerus"] = null;
                Logger.Warning("Restore from encryption data is null, file: " + this.ID);
            }

            if (!string.IsNullOrEmpty(mFileUkrBckpFile) && System.IO.File.Exists(mFileUkrBckpFile))
                this["fileukr"] = System.IO.File.ReadAllBytes(mFileUkrBckpFile);
            else
            {
                this["fileukr"] = null;
                Logger.Warning("Restore from encryption data is null, file: " + this.ID);
            }
            
			this["crcrus"] = null;
			this["crcukr"] = null;
        }
        #endregion

		/// <summary>
		/// The command fills `retFile` in the argument object; a null result means the command did
		/// not create a file.
		/// </summary>
		public static FileArtifact CreateNewEmptyFile (Artifact fileOwner)
		{
			CreateFileArg arg = new CreateFileArg(){ fileOwner = fileOwner, retFile = null };
			BalanceCore.Instance.ExecuteCommand(CreateFileCommand.name, arg, -1);
			return arg.retFile;
		}

		private static readonly char[] delims =
		{' ','\n','\t', '\r', '@', '#', '\'', '"', '$', '%', '^', '&', '.' , ',', '!', '_',';',':', '+','=', '*', '»', '«', '—', '•'};

		/// <summary>
		/// Builds a search index of distinct words of at least 3 characters, sorted and joined by
		/// spaces. For example, "dog, cat; ox cat" splits into dog, cat, ox and cat, which dedupe
		/// to cat, dog and ox; dropping "ox" gives "cat dog". Null or empty text gives an empty
		/// string.
		/// </summary>
		public static string BuildIndex (string text)
		{
			if (string.IsNullOrEmpty (text))
				return string.Empty;

			string[] words = text.Split(delims, StringSplitOptions.RemoveEmptyEntries);

			SortedDictionary <string, object> wordSet = new SortedDictionary<string,object>();
			foreach (string word in words)
			{
				wordSet[word] = null;
			}

			string index = string.Empty;
			foreach (object key in wordSet.Keys)
			{
				string word = (string) key;

				if (string.IsNullOrEmpty(word) || word.Length < 3)
					continue;

				index += word + " ";
			}

			return index.Trim();
		}
        #endregion
        #endregion
        #endregion
    }
}

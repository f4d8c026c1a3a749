/*
 * Describes one update file from its name alone, then collects its date, size and CRC and checks a
 * signature and a header against it. The name, given bare or as the last part of a local path, is
 * upper-cased and matched in order against fixed patterns that give the update type. Subscriber
 * id, update number and, for issue-based packs, edition and issue date are cut from the same name.
 * A name that fails to parse calls Clear and then sets _error, since Clear resets it; conflicts
 * between the name and later data throw instead. RegisterUpdateFileSignature and
 * RegisterUpdateFileHeader each accept one object whose ids agree with the name, and
 * UpdateHistoryItem later encodes the registered header.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.SevenZipWrapper;
using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.DomainLogic.UpdateXml;

namespace ZalvaRa.DomainLogic.Update
{
	public class UpdateInfo
	{
		public enum UpdateTypes
		{
			Unknown = 0,
			PublishedBySite = 1,
			DeliveredByEMail = 2,
			IssueBasedFullPack = 3,
			DocumentsUpdate = 4,
			Administrative = 5,
			CommonDocuments = 6,
			CommonBlanks = 7,
			CommonUsefulInfo = 8,
			CommonDictionary = 9
		}
		
		// Auxiliary comparer for UpdateInfo objects
		internal sealed class SortByUpdateNumberComparer : IComparer<UpdateInfo>
		{
			/// <summary>
			/// Orders by ascending UpdateNumber; equal numbers compare as 0, so a sort leaves no
			/// defined order between them.
			/// </summary>
			public int Compare(UpdateInfo x, UpdateInfo y)
			{
				if ( x.UpdateNumber == y.UpdateNumber )
					return 0;
				
				if ( x.UpdateNumber <= y.UpdateNumber )
					return -1;
				
				return 1;
			}
		}	//----class SortByUpdateNumberComparer

		
		private string _localFilePath;
		private int _updateNumber;
		private int _subscriberId;
		private UpdateTypes _updateType;
		private int _issueEditionId;
		private DateTime _issueDate;
		private string _fileName;
		private DateTime _fileDate;
		private int _fileSize;
		private byte[] _fileCRC;
		private bool _error;
		private UpdateFileSignature _updateFileSignature;
		private UpdateHeaderEx _updateFileHeader;
		
		/// <summary>
		/// Each setter runs against the name parsed from File. SetUpdateNumber throws if Id differs
		/// from the number in the name, and SetUpdateFileCRC throws on a CRC it rejects. A name
		/// that fails to parse does not throw but gives null.
		/// </summary>
		public static UpdateInfo CreateUpdateInfoItem(UpdateItem ui)
		{
			UpdateInfo ufi =  new UpdateInfo(ui.File);
			ufi.SetUpdateNumber(ui.Id);
			ufi.SetUpdateFileDate(ui.Date);
			ufi.SetUpdateFileSize(ui.Size);
			ufi.SetUpdateFileCRC(ui.Hash);
			
			return (!ufi.Error ? ufi : null);
		}	//----public static UpdateInfo CreateUpdateInfoItem(UpdateItem ui)
		
		/// <summary>
		/// A string that is its own file name goes straight to SetUpdateFileName; anything with a
		/// directory part goes through SetLocalFilePath so the path is kept. ArgumentException,
		/// raised by Path methods and by impossible issue dates, turns into the error state.
		/// </summary>
		public UpdateInfo(string fileNameStr)
		{
			string fName = fileNameStr.Trim().ToUpper();
			
			try
			{
				if ( Path.GetFileName(fName).Trim().ToUpper() == fName )
					SetUpdateFileName(fName);
				else
					SetLocalFilePath(fileNameStr.Trim());
			}
			catch ( ArgumentException )
			{
				Clear();
				_error = true;
			}
			
		}	//----public UpdateInfo(string fileNameStr)
		
		/// <summary>
		/// Resets every parsed field and also clears _error, so failing paths call this first and
		/// set _error afterwards.
		/// </summary>
		private void Clear()
		{
			_localFilePath = "";
			_fileName = "";
			_updateNumber = 0;
			_subscriberId = 0;
			_updateType = UpdateTypes.Unknown;
			_issueEditionId = 0;
			_issueDate = new DateTime();
			_fileSize = 0;
			_fileDate = new DateTime();
			_fileCRC = null;
			_error = false;
		}	//----private void Clear()


		/// <summary>
		/// Example: BalanceDBUpdate_12_N5.upd becomes BALANCEDBUPDATE_12_N5.UPD. It matches the
		/// first pattern as PublishedBySite and gives subscriber 12 and update number 5.
		/// </summary>
		public void SetUpdateFileName(string fileName)
		{
			fileName = fileName.Trim().ToUpper();
			
			UpdateTypes utype = UpdateTypes.Unknown;
			string fname = ExtractCorrectUpdateFileName(fileName, out utype);
			
			// Once a name is set, a second name must have the same base and type or this throws;
			// SetLocalFilePath depends on this to accept the same name with a path.
			if ( !string.IsNullOrEmpty(_fileName) )
				if ( GetFileNameWithoutExtension(fname).ToUpper() != FNameBase || utype != UpdateType )
					throw new Exception("Error: internal error");
			
			_fileName = fname.ToUpper();
			_updateType = utype;
			
			// The name differs from its extracted form when it carried a directory part or matched
			// no pattern; both are errors.
			if ( _updateType == UpdateTypes.Unknown || _fileName != fileName )
			{
				Clear();
				_error = true;
				return;
			}
			
			_subscriberId = GetSubscriberIdByFileName(_fileName);
			if ( _subscriberId == 0 )
			{
				Clear();
				_error = true;
				return;
			}
			
			_updateNumber = GetUpdateNumberByFileName(_fileName);
			if ( _updateNumber == -1 )
			{
				Clear();
				_error = true;
				return;
			}
			
			// Only issue-based full packs carry an edition and a date to extract.
			if ( _updateType == UpdateTypes.IssueBasedFullPack && !ExtractIssueInfoFromFileName(_fileName) )
			{
				Clear();
				_error = true;
				return;
			}
		}	//----public void SetUpdateFileName(string fileName)
		
		/// <summary>
		/// Only the file name part is parsed, and the trimmed path is stored only if parsing
		/// succeeded. A name that conflicts with an earlier one throws a plain Exception, which is
		/// not caught here.
		/// </summary>
		public void SetLocalFilePath(string filePath)
		{
			if ( string.IsNullOrEmpty(_fileName) )
				Clear();
			try
			{
				SetUpdateFileName(Path.GetFileName(filePath));
				if ( !_error )
					_localFilePath = filePath.Trim();
			}
			catch ( ArgumentException )
			{
				Clear();
				_error = true;
			}
		}	//----public void SetLocalFilePath(string filePath)

		/// <summary>
		/// The error state forces 0. With no name yet, the value is taken as given; otherwise it
		/// must equal the number parsed from the name.
		/// </summary>
		private void SetUpdateNumber(int n)
		{
			if ( _error )
			{
				_updateNumber = 0;
				return;
			}
			
			if ( string.IsNullOrEmpty(_fileName) )
			{
				_updateNumber = n;
				return;
			}
			
			if ( _updateNumber != n )
			{
				Clear();
				_error = true;
				throw new Exception("Error: internal error");
			}
		}	//----private void SetUpdateNumber(int n)
		
		public void SetUpdateFileDate(DateTime fdate)
		{
			if ( _error )
			{
				_fileDate = new DateTime();
				return;
			}
			
			_fileDate = fdate;
		}	//----public void SetUpdateFileDate(DateTime fdate)
		
		public void SetUpdateFileSize(int fsize)
		{
			if ( _error )
			{
				_fileSize = 0;
				return;
			}
			
			_fileSize = fsize;
		}	//----public void SetUpdateFileSize(int fsize)
		
		/// <summary>
		/// Null clears the CRC, even in the error state. Any other value must be exactly 32 hex
		/// digits in either case, converted by HexStringToBytes. Otherwise the item is cleared,
		/// flagged and an exception thrown.
		/// </summary>
		public void SetUpdateFileCRC(string fcrc)
		{
			if ( fcrc == null )
			{
				_fileCRC = null;
				return;
			}
			
			Match pm = Regex.Match(fcrc, "[0-9a-f]{32}", RegexOptions.IgnoreCase);
			
			if ( pm.Success && pm.Index == 0 && pm.Length == fcrc.Length )
				_fileCRC = ByteArray.HexStringToBytes(fcrc);
			else
			{
				Clear();
				_error = true;
				throw new Exception("Error: internal error");
			}
		}	//----public void SetUpdateFileCRC(string fcrc)
		
		/// <summary>
		/// Accepts null or exactly 16 bytes and stores the array itself; other lengths clear the
		/// item and throw.
		/// </summary>
		public void SetUpdateFileCRC(byte[] fcrc)
		{
			if ( _error )
			{
				_fileCRC = null;
				return;
			}
			
			if ( fcrc == null || fcrc.Length == 16 )
				_fileCRC = fcrc;
			else
			{
				Clear();
				_error = true;
				throw new Exception("Error: internal error");
			}
		}	//----public void SetUpdateFileCRC(byte[] fcrc)

		
		
		private static List<string> GetCorrectUpdateFileNamePatterns()
		{
			string[] patts;
			UpdateTypes[] types;
			return GetCorrectUpdateFileNamePatterns(out patts, out types);
		}	//----private static List<string> GetCorrectUpdateFileNamePatterns()
		
		/// <summary>
		/// Fills both out arrays in step, so patts[i] belongs to types[i], and returns the pattern
		/// list.
		/// </summary>
		private static List<string> GetCorrectUpdateFileNamePatterns(out string[] patts, out UpdateTypes[] types)
		{
			List<string> l = new List<string>();
			List<UpdateTypes> lt = new List<UpdateTypes>();
			
			// Patterns are tried in list order, and the first full match decides the type.
			// Matching ignores case, so the upper-cased names still match. Of the extensions the
			// longer one is tried first, since a match must cover the whole name.
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_N\d+\.(upd|7z\.001|7z)");
			lt.Add(UpdateTypes.PublishedBySite);
			
			// E-mail names carry an unpadded date and a double underscore before N, for example
			// BalanceDBUpdate_12-2020-3-5__N7.upd. Only this pattern and the first allow the
			// .7z.001 volume suffix.
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*-20\d\d-([1-9]|1[0-2])-([1-9]|[12][0-9]|3[01])__N\d+\.(upd|7z\.001|7z)");
			lt.Add(UpdateTypes.DeliveredByEMail);
			
			// Full packs use yyyyMMdd followed by a two-letter edition code, which
			// ExtractIssueInfoFromFileName later maps to an edition id.
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_20\d\d(0[1-9]|1[0-2])(0[1-9]|[12][0-9]|3[01])(BA|BU|AG|LB)_N\d+\.(upd|7z)");
			lt.Add(UpdateTypes.IssueBasedFullPack);
			
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_20\d\d(0[1-9]|1[0-2])(0[1-9]|[12][0-9]|3[01])(DU)_N\d+\.(upd|7z)");
			lt.Add(UpdateTypes.DocumentsUpdate);
			
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_20\d\d(0[1-9]|1[0-2])(0[1-9]|[12][0-9]|3[01])(AU)_N\d+\.(upd|7z)");
			lt.Add(UpdateTypes.Administrative);
			
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_DOCUMS20\d\d_N\d+\.(upd|7z)");
			lt.Add(UpdateTypes.CommonDocuments);
			
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_BLANKS20\d\d_N\d+\.(upd|7z)");
			lt.Add(UpdateTypes.CommonBlanks);
			
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_USEFULINFO_N\d+\.(upd|7z)");
			lt.Add(UpdateTypes.CommonUsefulInfo);
			
			l.Add(@"BalanceDBUpdate_[1-9][0-9]*_DICTIONARY_N\d+\.(upd|7z)");
			lt.Add(UpdateTypes.CommonDictionary);
			
			patts = new string[l.Count];
			types = new UpdateTypes[lt.Count];
			
			for ( int i=0; i < l.Count; i++ )
			{
				patts[i] = l[i];
				types[i] = lt[i];
			}
			
			return l;
		}	//----private static List<string> GetCorrectUpdateFileNamePatterns()
		
		private static string ExtractCorrectUpdateFileName(string fname)
		{
			UpdateTypes utype;
			return ExtractCorrectUpdateFileName(fname, out utype);
		}	//----private static string ExtractCorrectUpdateFileName(string fname)
		
		/// <summary>
		/// Returns the upper-cased file name part when it matches a pattern, otherwise an empty
		/// string with Unknown; Path errors on bad characters count as no match.
		/// </summary>
		private static string ExtractCorrectUpdateFileName(string fname, out UpdateTypes utype)
		{
			if ( string.IsNullOrEmpty(fname) )
			{
				utype = UpdateTypes.Unknown;
				return "";
			}
			
			try
			{
				fname = fname.Trim().ToUpper();
				fname = Path.GetFileName(fname).Trim().ToUpper();
				
				utype = GetUpdateTypeByFileName(fname);
				if ( utype == UpdateTypes.Unknown )
					return "";
				
				return fname;
			}
			catch ( ArgumentException )
			{
				utype = UpdateTypes.Unknown;
				return "";
			}
		}	//----private static string ExtractCorrectUpdateFileName(string fname, out UpdateTypes utype)
		
		/// <summary>
		/// Removes .UPD, .7Z, or a trailing .7Z. plus three digits, so X.7Z.001 gives X; any other
		/// extension is left in place.
		/// </summary>
		private static string GetFileNameWithoutExtension(string fname)
		{
			if ( string.IsNullOrEmpty(fname) )
				return "";
			
			try
			{
				fname = fname.Trim().ToUpper();
				fname = Path.GetFileName(fname).Trim().ToUpper();
				string ext = "";
				if ( fname.EndsWith(".UPD") )
					ext = ".UPD";
				else if ( fname.EndsWith(".7Z") )
					ext = ".7Z";
				else if ( fname.IndexOf(".7Z.") > 0 )
				{
					Match m = Regex.Match(fname, @"\.7Z\.\d\d\d", RegexOptions.IgnoreCase);
					if ( m.Success && m.Index == fname.Length - ".7z.001".Length && m.Length == ".7z.001".Length )
						ext = m.Value;
				}
				
				if ( !string.IsNullOrEmpty(ext) )
					fname = fname.Substring(0, fname.Length - ext.Length);
				
				return fname;
			}
			catch ( ArgumentException )
			{
				return "";
			}
		}	//----private static string GetFileNameWithoutExtension(string fname)
		
		/// <summary>
		/// Gives the display form: the body in upper case with the prefix spelled BalanceDBUpdate,
		/// and the extension in lower case. For example, BALANCEDBUPDATE_12_N5.7Z.001 becomes
		/// BalanceDBUpdate_12_N5.7z.001.
		/// </summary>
		private static string NormalizeUpdateFileName(string fname)
		{
			fname = fname.Trim().ToUpper();
			
			string fnExt = GetFileNameWithoutExtension(fname);
			string fExt = (fname.Length > fnExt.Length ? fname.Substring(fnExt.Length) : "");
			
			string updBaseName = "BalanceDBUpdate";
			if ( fnExt.IndexOf(updBaseName.ToUpper()) == 0 )
				fnExt = updBaseName + fnExt.Substring(updBaseName.Length).ToUpper();
			
			return fnExt + fExt.ToLower();
		}	//----private static string NormalizeUpdateFileName(string fname)
		
		/// <summary>
		/// The first pattern that covers the whole name wins; a match on only part of the name is
		/// ignored.
		/// </summary>
		private static UpdateTypes GetUpdateTypeByFileName(string fname)
		{
			if ( string.IsNullOrEmpty(fname) )
				return UpdateTypes.Unknown;
			
			string[] patts;
			UpdateTypes[] types;
			GetCorrectUpdateFileNamePatterns(out patts, out types);
			
			for ( int i=0; i < patts.Length; i++ )
			{
				Match pm = Regex.Match(fname, patts[i], RegexOptions.IgnoreCase);
				if ( pm.Success && pm.Index == 0 && pm.Length == fname.Length )
					return types[i];
			}
			
			return UpdateTypes.Unknown;
		}	//----private static UpdateTypes GetUpdateTypeByFileName(string fname)
		
		private static int GetSubscriberIdByFileName(string fname)
		{
			string fName = fname.Trim().ToUpper();
			UpdateTypes ut = GetUpdateTypeByFileName(fName);
			
			if ( ut == UpdateTypes.Unknown )
				return 0;
			
			// The id is the digits after the prefix up to the first '_' or '-', for example 12 in
			// BALANCEDBUPDATE_12-2020-3-5__N7.UPD; the patterns allow only digits here, starting
			// with 1-9.
			int sIdStart = "BalanceDBUpdate_".Length;
			int sIdEnd = fName.IndexOfAny(new char[] { '_', '-' }, sIdStart);
			
			int sId = int.Parse(fName.Substring(sIdStart, sIdEnd-sIdStart));
			if ( sId > 0 )
				return sId;
			
			return 0;
		}	//----private static int GetSubscriberIdByFileName(string fname)
		
		private static int GetUpdateNumberByFileName(string fname)
		{
			string fName = fname.Trim().ToUpper();
			UpdateTypes ut = GetUpdateTypeByFileName(fName);
			
			if ( ut == UpdateTypes.Unknown )
				return 0;
			
			// The number lies between the last _N and the extension, and a .7z.001 name is cut at
			// .7Z. For example, BALANCEDBUPDATE_12_N5.7Z.001 gives 5.
			string fExt = ".";
			if ( fName.ToLower().EndsWith(".upd") )
				fExt = ".upd";
			else if ( fName.ToLower().EndsWith(".7z") || fName.ToLower().EndsWith(".7z.001") )
				fExt = ".7z";
			
			int nStart = fName.LastIndexOf("_N") + 2;
			int nEnd = fName.LastIndexOf(fExt.ToUpper());
			
			int n = int.Parse(fName.Substring(nStart, nEnd-nStart));
			if ( n >= 0 )
				return n;
			
			return -1;
		}	//----private static int GetUpdateNumberByFileName(string fname)
		
		private bool ExtractIssueInfoFromFileName(string fname)
		{
			string fName = fname.ToUpper();
			
			// d0 points past the underscore after the subscriber id, and d1 points at _N; the ten
			// characters between them are yyyyMMdd plus the edition code. Example:
			// BALANCEDBUPDATE_12_20200315BU_N3.UPD gives 2020-03-15 and the Buhgalter edition.
			int d0 = fName.IndexOf("_", "BalanceDBUpdate_".Length) + 1;
			int d1 = fName.LastIndexOf("_N");
			
			if ( d1-d0 != 10 )
				return false;
			
			int ei = 0;
			string eds = fName.Substring(d0+8, 2);
			
			if ( eds == "BA" )
				ei = (int) ZalvaRa.Options.PublicationEditionId.Busines;
			else if ( eds == "BU" )
				ei = (int) ZalvaRa.Options.PublicationEditionId.Buhgalter;
			else if ( eds == "AG" )
				ei = (int) ZalvaRa.Options.PublicationEditionId.Agent;
			else if ( eds == "LB" )
				ei = (int) ZalvaRa.Options.PublicationEditionId.ForensicExaminer;
			
			if ( ei == 0 )
				return false;
			
			int y = int.Parse(fName.Substring(d0+0, 4));
			int m = int.Parse(fName.Substring(d0+4, 2));
			int d = int.Parse(fName.Substring(d0+6, 2));
			
			_issueEditionId = ei;
			// A date the pattern allows but the calendar lacks, such as 20200231, makes the
			// DateTime constructor throw ArgumentOutOfRangeException before either field is set.
			_issueDate = new DateTime(y, m, d);
			
			return true;
		}	//----private bool ExtractIssueInfoFromFileName(string fname)


		
		public string LocalFilePath
		{
			get
			{
				return _localFilePath;
			}
		}
		
		public int UpdateNumber
		{
			get
			{
				return _updateNumber;
			}
		}
		
		public int SubscriberId
		{
			get
			{
				return _subscriberId;
			}
		}
		
		public UpdateTypes UpdateType
		{
			get
			{
				return _updateType;
			}
		}
		
		public int IssueEditionId
		{
			get
			{
				return _issueEditionId;
			}
		}
		
		public DateTime IssueDate
		{
			get
			{
				return _issueDate;
			}
		}
		
		/// <summary>
		/// Returns the normalized display form, not the stored upper-case name.
		/// </summary>
		public string FileName
		{
			get
			{
				return NormalizeUpdateFileName(_fileName);
			}
		}
		
		/// <summary>
		/// Gives the base name without extension, in upper case; UpdateHistoryItem stores this as
		/// its file name.
		/// </summary>
		public string FNameBase
		{
			get
			{
				return GetFileNameWithoutExtension(_fileName).ToUpper();
			}
		}
		
		public DateTime FileDate
		{
			get
			{
				return _fileDate;
			}
		}
		
		public int FileSize
		{
			get
			{
				return _fileSize;
			}
		}
		
		/// <summary>
		/// Returns the stored array itself, so a caller's changes to it reach this object.
		/// </summary>
		public byte[] FileCRC
		{
			get
			{
				return _fileCRC;
			}
		}
		
		public string FileCRCHexStr
		{
			get
			{
				return ByteArray.BytesToHexString(_fileCRC);
			}
		}
		
		public bool Error
		{
			get
			{
				return _error;
			}
		}
		
		/// <summary>
		/// True for a single .7z archive and for the first .7z.001 volume.
		/// </summary>
		public bool IsCompressed()
		{
			return _fileName.ToLower().EndsWith(".7z") || _fileName.ToLower().EndsWith(".7z.001");
		}
		
		public bool IsSiteBasedUpdate()
		{
			return (_updateType == UpdateTypes.PublishedBySite);
		}
		
		public bool IsEMailBasedUpdate()
		{
			return (_updateType == UpdateTypes.DeliveredByEMail);
		}
		
		public bool IsAdministrativeUpdate()
		{
			return (_updateType == UpdateTypes.Administrative);
		}
		
		/// <summary>
		/// Only a trial subscriber qualifies. Administrative updates then pass, types other than
		/// issue-based full packs fail, and the forensic examiner edition fails. Under a trial
		/// subscription, a trial type of 100 passes any edition; any other trial type must equal
		/// the edition id.
		/// </summary>
		public bool IsTrialBasedUpdate()
		{
			if ( !SecurityKey.IsTrialSubscriber(_subscriberId) )
				return false;
			
			if ( _updateType == UpdateTypes.Administrative )
				return true;
			
			if ( _updateType != UpdateTypes.IssueBasedFullPack )
				return false;
			
			if ( _issueEditionId == (int) IssueEdition.ForensicExaminer )
				return false;
			
			if ( SecurityKey.TrialSubscription )
			{
				int tt = SecurityKey.GetTrialSubscriptionType();
				if ( tt != 100 && tt != _issueEditionId )
					return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Applies the same test but leaves administrative updates out.
		/// </summary>
		public bool IsTrialBasedRequiredUpdate()
		{
			return IsTrialBasedUpdate() && (_updateType != UpdateTypes.Administrative);
		}
		
		/// <summary>
		/// Besides the type, the edition id must be one of the four editions listed.
		/// </summary>
		public bool IsIssueBasedUpdate()
		{
			return (_updateType == UpdateTypes.IssueBasedFullPack
				&& (_issueEditionId == (int) IssueEdition.BusinesEdition
					|| _issueEditionId == (int) IssueEdition.BuhgalterEdition
					|| _issueEditionId == (int) IssueEdition.AgentEdition
					|| _issueEditionId == (int) IssueEdition.ForensicExaminer)
				);
		}
		
		
		/// <summary>
		/// On a mismatch each check returns null without storing anything, and a second
		/// registration throws. Subscriber and update number must agree for every type. Issue-based
		/// packs also compare the edition and the issue date by day, and the four common types
		/// compare the signature's issue id with their profile.
		/// </summary>
		internal static UpdateInfo RegisterUpdateFileSignature(UpdateInfo ui, UpdateFileSignature updFileSignature)
		{
			if ( ui.UpdateFileSignatureRegistered() )
				throw new Exception("Error: internal error");
			
			if ( ui._subscriberId !=  updFileSignature.SubscriberId )
				return null;
			if ( ui._updateNumber != updFileSignature.UpdateNumber )
				return null;
			
			if ( ui.IsIssueBasedUpdate() )
			{
				if ( ui._issueEditionId != updFileSignature.IssueEditionId )
					return null;
				if ( ui._issueDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) != updFileSignature.IssueDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) )
					return null;
			}
			else
			{
				if ( ui._updateType == UpdateTypes.CommonDictionary && updFileSignature.IssueId != (int) DomainModel.Artifacts.CommonUpdateProfile.DictionaryProfile )
					return null;
				if ( ui._updateType == UpdateTypes.CommonUsefulInfo && updFileSignature.IssueId != (int) DomainModel.Artifacts.CommonUpdateProfile.UsefulInfoProfile )
					return null;
				if ( ui._updateType == UpdateTypes.CommonBlanks && updFileSignature.IssueId != (int) DomainModel.Artifacts.CommonUpdateProfile.BlanksProfile )
					return null;
				if ( ui._updateType == UpdateTypes.CommonDocuments && updFileSignature.IssueId != (int) DomainModel.Artifacts.CommonUpdateProfile.DocumentsProfile )
					return null;
			}
			
			ui._updateFileSignature = updFileSignature;
			return ui;
		}	//----internal static UpdateInfo RegisterUpdateFileSignature()
		
		internal bool UpdateFileSignatureRegistered()
		{
			return !(_updateFileSignature == null);
		}
		
		/// <summary>
		/// Runs the same checks as RegisterUpdateFileSignature against an UpdateHeaderEx; the
		/// header stored here is what UpdateHistoryItem encodes into its history record.
		/// </summary>
		internal static UpdateInfo RegisterUpdateFileHeader(UpdateInfo ui, UpdateHeaderEx updFileHeader)
		{
			if ( ui.UpdateFileHeaderRegistered() )
				throw new Exception("Error: internal error");
			
			if ( ui._subscriberId !=  updFileHeader.SubscriberID )
				return null;
			if ( ui._updateNumber != updFileHeader.UpdateNumber )
				return null;
			
			if ( ui.IsIssueBasedUpdate() )
			{
				if ( ui._issueEditionId != updFileHeader.IssueEditionID )
					return null;
				if ( ui._issueDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) != updFileHeader.IssueDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) )
					return null;
			}
			else
			{
				if ( ui._updateType == UpdateTypes.CommonDictionary && updFileHeader.IssueID != (int) DomainModel.Artifacts.CommonUpdateProfile.DictionaryProfile )
					return null;
				if ( ui._updateType == UpdateTypes.CommonUsefulInfo && updFileHeader.IssueID != (int) DomainModel.Artifacts.CommonUpdateProfile.UsefulInfoProfile )
					return null;
				if ( ui._updateType == UpdateTypes.CommonBlanks && updFileHeader.IssueID != (int) DomainModel.Artifacts.CommonUpdateProfile.BlanksProfile )
					return null;
				if ( ui._updateType == UpdateTypes.CommonDocuments && updFileHeader.IssueID != (int) DomainModel.Artifacts.CommonUpdateProfile.DocumentsProfile )
					return null;
			}
			
			ui._updateFileHeader = updFileHeader;
			return ui;
		}	//----internal static UpdateInfo RegisterUpdateFileHeader()
		
		internal bool UpdateFileHeaderRegistered()
		{
			return !(_updateFileHeader == null);
		}
		
		internal UpdateHeaderEx GetRegisteredUpdateFileHeader()
		{
			return _updateFileHeader;
		}
		
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			sb.Append("UpdateInfo : ");
			
			if ( _updateType != UpdateTypes.Unknown )
				sb.AppendFormat("File='{0}', Type={1}", FileName, UpdateType.ToString());
			else
				sb.Append("<unknown>");
			
			if ( _error )
				sb.Append(", ERROR!");
			
			return sb.ToString();
		}
		
	}	//----public class UpdateInfo
}

/*
 * Keeps one record of an applied update for the update history, either rebuilt from a stored
 * history artifact or built fresh from an UpdateInfo when an update is applied. A fresh item takes
 * a new record id and packs the registered update header into a masked blob. It also derives a
 * 20-byte control value from its fields and that blob; a loaded item recomputes this value and
 * compares it with the stored one. A static slot holds the one fresh item not yet seen back in
 * storage. CreateNewItem fills that slot, SaveSync writes only that item, and CreateItem empties
 * the slot once a matching stored record loads.
 */
using System;
using System.Text;
using ZalvaRa.DomainLogic.Utils;

namespace ZalvaRa.DomainLogic.Update
{
	internal class UpdateHistoryItem
	{
		/// <summary>
		/// Holds at most one pending new item; while it is set, CreateNewItem refuses to build
		/// another and returns null.
		/// </summary>
		private static UpdateHistoryItem lastCreatedNewItem = null;
		
		private int _recordId;
		private int _subscriberId;
		private int _updateNumber;
		private string _fileName;
		private int _fileSize;
		private byte[] _fileCRC;
		private DateTime _published;
		private DateTime _downloaded;
		private DateTime _applied;
		private byte[] _updateInfoEx;
		private byte[] _controlData;
		private UpdateHeaderEx _updateHeader;
		
		/// <summary>
		/// Caches the result of IntegrityTest. Both constructors fill this cache, so
		/// GetIntegrityTestResult recomputes only if neither has run the check.
		/// </summary>
		private bool _integrityTested;
		private bool _integrityTestResult;
		
		
		
		internal static UpdateHistoryItem GetLastCreatedNew()
		{
			return lastCreatedNewItem;
		}
		
		/// <summary>
		/// Returns null instead of a second item while an earlier new item has not yet been
		/// confirmed by CreateItem.
		/// </summary>
		internal static UpdateHistoryItem CreateNewItem(UpdateInfo ui)
		{
			if ( lastCreatedNewItem != null )
				return null;
			
			lastCreatedNewItem = new UpdateHistoryItem(ui);
			return lastCreatedNewItem;
		}
		
		internal static UpdateHistoryItem CreateItem(DomainModel.Artifacts.UpdateHistoryArtifact uha)
		{
			UpdateHistoryItem uhi = new UpdateHistoryItem(uha);
			
			// Clearing the slot needs three things: the same record id, a loaded record that
			// passes its own control check, and byte-equal control data. A stored record whose
			// fields no longer match its control value therefore leaves the pending item in place.
			if ( lastCreatedNewItem != null
					&& uhi._recordId == lastCreatedNewItem._recordId
					&& uhi._integrityTested && uhi._integrityTestResult
					&& ByteArray.Compare(uhi._controlData, lastCreatedNewItem._controlData) )
				lastCreatedNewItem = null;	// Новый элемент действительно появился в реестре истории обновлений
			
			return uhi;
		}
		
		internal bool IsLastCreatedNewItem()
		{
			return (this == lastCreatedNewItem);
		}
		
		
		/// <summary>
		/// Copies the stored columns as they are and checks the stored control value against them;
		/// the update header stays null, because the blob is not decoded here.
		/// </summary>
		private UpdateHistoryItem(DomainModel.Artifacts.UpdateHistoryArtifact uha)
		{
			_recordId = uha.ID;
			_subscriberId = uha.SubscriberId;
			_updateNumber = uha.UpdateNumber;
			_fileName = uha.FileName;
			_fileSize = uha.FileSize;
			_fileCRC = uha.FileCRC;
			_published = uha.Published;
			_downloaded = uha.Downloaded;
			_applied = uha.Applied;
			_updateInfoEx = uha.UpdateInfoEx;
			_controlData = uha.Control;
			_updateHeader = null;
			
			CheckIntegrity();
		}
		
		
		private UpdateHistoryItem(UpdateInfo ui)
		{
			_recordId = UpdateHistory.GetNewHistoryItemRecordId();
			_subscriberId = ui.SubscriberId;
			_updateNumber = ui.UpdateNumber;
			// Keeps the base name without its extension, so BalanceDBUpdate_12_N5.7z.001 is stored
			// as BALANCEDBUPDATE_12_N5.
			_fileName = ui.FNameBase.ToUpper();
			_fileSize = ui.FileSize;
			_fileCRC = ui.FileCRC;
			_published = ui.FileDate;
			// No download time is known for a new item; the checksum formats this default value as
			// 00010101000000.
			_downloaded = default(DateTime);
			_applied = DateTime.Now;
			
			// SetUpdateInfoEx must run before SetControlData, because ComputeIntegrityCheckSum
			// hashes _updateInfoEx when it holds 16 or more bytes.
			SetUpdateInfoEx(ui);
			SetControlData();
		}	//----UpdateHistoryItem(UpdateInfo ui)


		
		
		/// <summary>
		/// Without a registered header, _updateInfoEx stays null and the checksum falls back to
		/// hashing its own first digest.
		/// </summary>
		private void SetUpdateInfoEx(UpdateInfo ui)
		{
			if ( ui.UpdateFileHeaderRegistered() )
			{
				_updateHeader = ui.GetRegisteredUpdateFileHeader();
				EncodeUpdateInfoExData();
			}
			else
				_updateHeader = null;
		}	//----private void SetUpdateInfoEx()
		
		/// <summary>
		/// The stored layout is 16 masked hash bytes followed by the masked serialized header. The
		/// MD5 of the plain header goes to GenerateRandomBytes to build a mask as long as the body.
		/// That hash is then XORed with the first 16 masked body bytes, so the serialized header
		/// must be at least 16 bytes long.
		/// </summary>
		private void EncodeUpdateInfoExData()
		{
			byte[] body = ByteArray.SaveObjectToBytes(_updateHeader);
			System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			md5.Initialize();
			byte[] hash = md5.ComputeHash(body);
			byte[] rb = ByteArray.GenerateRandomBytes(body.Length, hash);
			
			for ( int i=0; i < body.Length; i++ )
				body[i] ^= rb[i];
			
			for ( int i=0; i < 16; i++ )
				hash[i] ^= body[i];
			
			_updateInfoEx = new byte[hash.Length + body.Length];
			Array.Copy(hash, _updateInfoEx, hash.Length);
			Array.Copy(body, 0, _updateInfoEx, hash.Length, body.Length);
		}	//----private void EncodeUpdateInfoExData()
		
		/// <summary>
		/// Reverses EncodeUpdateInfoExData step by step: it unmasks the hash with the still-masked
		/// body, rebuilds the mask from that hash, then unmasks the body. This round-trips only if
		/// GenerateRandomBytes returns the same bytes for the same length and hash. False means the
		/// bytes did not deserialize to an UpdateHeaderEx or its own check failed.
		/// </summary>
		private bool DecodeUpdateInfoExData()
		{
			byte[] hash = ByteArray.Copy(_updateInfoEx, 0, 16);
			byte[] body = ByteArray.Copy(_updateInfoEx, 16, _updateInfoEx.Length-16);
			
			for ( int i=0; i < 16; i++ )
				hash[i] ^= body[i];
			
			byte[] rb = ByteArray.GenerateRandomBytes(body.Length, hash);
			
			for ( int i=0; i < body.Length; i++ )
				body[i] ^= rb[i];
			
			_updateHeader = ByteArray.RestoreObjectFromBytes(body) as UpdateHeaderEx;
			
			return (_updateHeader != null && _updateHeader.CheckHeaderIntegrity());
		}	//----private bool DecodeUpdateInfoExData()
		
		
		
		
		internal int RecordID
		{
			get
			{
				return _recordId;
			}
		}
		
		public int SubscriberID
		{
			get
			{
				return _subscriberId;
			}
		}
		
		public int UpdateNumber
		{
			get
			{
				return _updateNumber;
			}
		}
		
		public string FileName
		{
			get
			{
				return _fileName;
			}
		}
		
		public int FileSize
		{
			get
			{
				return _fileSize;
			}
		}
		
		public byte[] FileCRC
		{
			get
			{
				return ByteArray.Copy(_fileCRC);
			}
		}
		
		public DateTime Published
		{
			get
			{
				return _published;
			}
		}
		
		public DateTime Downloaded
		{
			get
			{
				return _downloaded;
			}
		}
		
		public DateTime Applied
		{
			get
			{
				return _applied;
			}
		}
		
		
		
		internal byte[] GetControlData()
		{
			return ByteArray.Copy(_controlData);
		}
		
		/// <summary>
		/// Chains records by taking the MD5 of the 16-byte previous value followed by this item's
		/// 20 control bytes. The 16-byte result fits as the next call's init. A null init is taken
		/// as 16 zero bytes; a wrong init length or missing or wrongly sized control data gives
		/// null.
		/// </summary>
		internal byte[] CalcNextCheckSum(byte[] init)
		{
			if ( init == null )
				init = new byte[16];
			
			if ( init.Length != 16 || _controlData == null || _controlData.Length != 20 )
				return null;
			
			byte[] body = new byte[36];		//---16+20=36
			
			Array.Copy(init, 0, body, 0, 16);
			Array.Copy(_controlData, 0, body, 16, 20);
			
			System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			md5.Initialize();
			return md5.ComputeHash(body);
		}	//----internal byte[] CalcNextCheckSum()
		
		internal bool GetIntegrityTestResult()
		{
			if ( !_integrityTested )
				CheckIntegrity();
			
			return _integrityTestResult;
		}
		
		/// <summary>
		/// Recomputes the checksum from the current fields and compares all 20 bytes with the
		/// stored control value; missing or wrongly sized control data fails at once.
		/// </summary>
		internal bool IntegrityTest()
		{
			if ( _controlData == null || _controlData.Length != 20 )
				return false;
			
			byte[] test = ComputeIntegrityCheckSum();
			
			for ( int i=0; i < 20; i++ )
				if ( test[i] != _controlData[i] )
					return false;
			
			return true;
		}	//----internal bool IntegrityTest()
		
		private void CheckIntegrity()
		{
			_integrityTestResult = IntegrityTest();
			_integrityTested = true;
		}	//----private void CheckIntegrity()
		
		private void SetControlData()
		{
			_controlData = ComputeIntegrityCheckSum();
			
			CheckIntegrity();
		}	//----private void SetControlData()
		
		/// <summary>
		/// Joins the fields with ';', with dates cut to whole seconds in invariant form, then
		/// appends the CRC as lower-case hex with no separator. Example:
		/// 12;5;BALANCEDBUPDATE_12_N5;100;20200301000000;00010101000000;20200315103000 followed by
		/// 32 hex digits. The record id and the decoded header are not covered.
		/// </summary>
		private byte[] ComputeIntegrityCheckSum()
		{
			StringBuilder sb = new StringBuilder();
			
			sb.Append(_subscriberId).Append(";");
			sb.Append(_updateNumber).Append(";");
			sb.Append(_fileName).Append(";");
			sb.Append(_fileSize).Append(";");
			sb.Append(_published.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture)).Append(";");
			sb.Append(_downloaded.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture)).Append(";");
			sb.Append(_applied.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
			
			if ( _fileCRC != null && _fileCRC.Length > 0 )
				foreach ( byte b in _fileCRC )
					sb.Append(b.ToString("x2"));
			
			System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			md5.Initialize();
			
			byte[] sha = md5.ComputeHash(ByteArray.StringToBytes(sb.ToString()));
			byte[] maa = null;
			
			// The second digest covers the encoded header when one of at least 16 bytes exists;
			// otherwise it is the MD5 of the first digest.
			if ( _updateInfoEx != null && _updateInfoEx.Length > 15 )
				maa = md5.ComputeHash(_updateInfoEx);
			else
				maa = md5.ComputeHash(sha);
			
			Array.Reverse(sha);
			Array.Reverse(maa);
			
			// Both digests are reversed. The second fills bytes 0..15 and the first is XORed in at
			// bytes 4..19. So byte 4 = second[4] ^ first[0] and byte 19 = 0 ^ first[15], while
			// bytes 0..3 come from the second digest alone.
			byte[] icsum = new byte[20];
			Array.Copy(maa, icsum, 16);
			
			for ( int i=0; i < 16; i++ )
				icsum[i+4] ^= sha[i];
			
			return icsum;
		}	//----private byte[] ComputeIntegrityCheckSum()

		
		/// <summary>
		/// Writes only the pending new item, as a row of the update history table set by column
		/// name; any other item returns without saving.
		/// </summary>
		internal void SaveSync()
		{
			if ( !IsLastCreatedNewItem() )
				return;
			
			DomainModel.Artifacts.ArtifactStub a = new DomainModel.Artifacts.ArtifactStub();
			a.GeneratePropertiesStub(DomainModel.Artifacts.UpdateHistoryArtifact.SourceTable, DomainModel.Artifacts.UpdateHistoryArtifact.PrimaryKey, typeof(DomainModel.Artifacts.UpdateHistoryArtifact) );
			
			a["recordid"] = _recordId;
			a["subscriberid"] = _subscriberId;
			a["updatenumber"] = _updateNumber;
			a["filename"] = _fileName;
			a["filesize"] = _fileSize;
			a["filecrc"] = _fileCRC;
			a["published"] = _published;
			a["downloaded"] = _downloaded;
			a["applied"] = _applied;
			a["updateinfoex"] = _updateInfoEx;
			a["control"] = _controlData;
			
			a.SaveSync();
		}	//----internal void SaveSync()
		
		
		
		
		public override string ToString()
		{
			return string.Format("UpdateHistoryItem : ID={0}, SubscriberID={1}, UpdateNumber={2}, FileName='{3}'",
				_recordId, SubscriberID, UpdateNumber, FileName);
		}
	}
}

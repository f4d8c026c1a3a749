/*
 * Artifact for an "UpdateHistory" row keyed by RecordID, recording one update file handled for a
 * subscriber: its number, file name, size, FileCRC bytes, and when it was published, downloaded
 * and applied. Typed properties read the row values from _properties and, for code in this
 * assembly, write them back through the artifact's indexer. Integers are parsed from text on read
 * and stored as UInt32 on write.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using Gateways = ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	/// <summary>
	/// —вид́ѕ¬ерсоитори
	/// </summary>
	[Serializable]
    public class UpdateHistoryArtifact : Artifact
    {

		public UpdateHistoryArtifact(int id)
			: base(id, new GetReaderDeleg(GetUpdateHistoryReader))
		{
			BUri = CreateBUri(id);
		}

        public UpdateHistoryArtifact(int id, IDataReader reader)
            : base(id, reader)
        {
			BUri = CreateBUri(id);
        }

		public UpdateHistoryArtifact(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public static string CreateBUri(int id)
		{
			return @"balance://updatehistory/" + id;
		}

		public override String TableName
		{
			get { return SourceTable; }
		}

		public override String IDField
		{
			get { return PrimaryKey; }
		}

		/// <summary>
		/// ³мѕ√ағ¬ерси
		/// </summary>
		public override String GetName(string culture)
		{
			// There is no display name for any culture; callers get null.
			return null;
		}

		public static readonly string SourceTable = "UpdateHistory";
		public static readonly string PrimaryKey = "RecordID";

		public override GetReaderDeleg FindDeleg
		{
			get { return Finder; }
		}

		public static readonly GetReaderDeleg Finder = new GetReaderDeleg(Gateways.UpdateHistoryGateway.Find);

		private static IDataReader GetUpdateHistoryReader(int id)
		{
			return Gateways.UpdateHistoryGateway.Find(id);
		}

		public override string ToString()
		{
			// This reads through the typed getters, so a missing numeric value makes ToString
			// throw.
			return String.Format("Artifact.UpdateHistory : ID={0},  SubscriberID={1}, UpdateNumber={2}, FileName='{3}'",
				ID, SubscriberId, UpdateNumber, FileName
				);
		}

		public int UpdateNumber
		{
			// Parsing the text form accepts whatever numeric type the row holds; for example, a
			// stored UInt32 5 reads back as 5.
			get { return Int32.Parse(_properties["updatenumber"].ToString()); }
			internal set { this["updatenumber"] = (UInt32)value; }
		}

		public int SubscriberId
		{
			get { return Int32.Parse(_properties["subscriberid"].ToString()); }
			internal set { this["subscriberid"] = (UInt32)value; }
		}

		public String FileName
		{
			get { return (string)_properties["filename"]; }
			internal set { this["filename"] = value; }
		}

		public int FileSize
		{
			get { return Int32.Parse(_properties["filesize"].ToString()); }
			internal set { this["filesize"] = (UInt32)value; }
		}

		public byte[] FileCRC
		{
			get { return (byte[])_properties["filecrc"]; }
			internal set { this["filecrc"] = value; }
		}

		public DateTime Published
		{
			// This is an unboxing cast: the stored value must be a DateTime or the getter throws.
			get { return (DateTime)_properties["published"]; }
			internal set { this["published"] = value; }
		}

		public DateTime Downloaded
		{
			get { return (DateTime)_properties["downloaded"]; }
			internal set { this["downloaded"] = value; }
		}

		public DateTime Applied
		{
			get { return (DateTime)_properties["applied"]; }
			internal set { this["applied"] = value; }
		}

		public byte[] UpdateInfoEx
		{
			get { return (byte[])_properties["updateinfoex"]; }
			internal set { this["updateinfoex"] = value;  }
		}

		public byte[] Control
		{
			get { return (byte[])_properties["control"]; }
			internal set { this["control"] = value; }
		}
   }
}

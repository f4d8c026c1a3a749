using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class MarkerArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Markers";
		public static readonly string PrimaryKey = 
			"MarkerID";
		public static readonly GetReaderDeleg Finder = 
			new GetReaderDeleg(MarkersGateway.Find);

		#endregion

		#region constructors
		
		public MarkerArtifact(int id): base(id, new GetReaderDeleg(GetMarkerReader))
		{
			BUri = CreateBUri(id);
		}

		public MarkerArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public MarkerArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		static private IDataReader GetMarkerReader(int id)
		{
			return MarkersGateway.Find(id);
		}

		#endregion

		#region static functions

		public static string CreateBUri(int id)
		{
			return "balance://marker/" + id;
		}

		#endregion

		#region artifact properties

		public override string TableName
		{
			get
			{
				return SourceTable;
			}
		}

		public override string IDField
		{
			get
			{
				return PrimaryKey;
			}
		}

		public override GetReaderDeleg FindDeleg
		{
			get
			{
				return Finder;
			}
		}

		#endregion

		#region artifact members

		public override string GetName(string culture)
		{
			// Markers have no display name, so callers get null for any culture.
			return null;
		}

		public override void InitConnections()
		{
			if (Initialized)
				return;
			
			base.InitConnections();

			// Foreign key columns are parsed from their text form; a value that is not an integer
			// makes int.Parse throw before that connection is stored.
			Artifact art;

			// document
			art = ArtifactCreator.Create(
				typeof(DocumentArtifact),
				int.Parse(this["DocumentID"].ToString()),
				null);
			// The linked artifact's own connections are set up before it is stored here.
			art.InitConnections();
			this._connections["document"] = art;

			// user
			art = ArtifactCreator.Create(
				typeof(UserArtifact),
				int.Parse(this["UserID"].ToString()),
				null);
			art.InitConnections();
			this._connections["user"] = art;

		}

		#endregion
	} //class MarkerArtifact
} //ns

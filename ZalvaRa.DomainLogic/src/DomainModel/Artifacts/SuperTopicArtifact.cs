using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class SuperTopicArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "SuperTopics";
		public static readonly string PrimaryKey = 
			"SuperTopicID";
		public static readonly GetReaderDeleg Finder = 
			new GetReaderDeleg(SuperTopicsGateway.Find);

		#endregion

		#region Constructors

		public SuperTopicArtifact(int id) : base(id, new GetReaderDeleg(GetSTopicReader))
		{
			BUri = CreateBUri(id);
		}

		public SuperTopicArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public SuperTopicArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		#endregion //constructors

		#region Static methods

		public static string CreateBUri(int id)
		{
			return "balance://supertopic/" + id;
		}

		#endregion //static methods

		#region Members

		public override void InitConnections()
		{
			// Once initialized, later calls keep the existing topics collection and edition.
			if (Initialized)
				return;

			base.InitConnections();
			this._connections["topics"] = new TopicsCollection(this);

			// The topics collection is stored before EditionID is parsed, so it stays in place
			// when int.Parse throws on a non-integer id.
			Artifact art;

			// Edition
			art = ArtifactCreator.Create(
				typeof(EditionArtifact),
				int.Parse(this["EditionID"].ToString()),
				null);
			art.InitConnections();
			this._connections["edition"] = art;
		}

		public override ArtifactCollection GetChildren()
		{
			return null;
		}

		private static IDataReader GetSTopicReader(int id)
		{
			return SuperTopicsGateway.Find(id);
		}

		public override string ToString()
		{
			return String.Format("Artifact.SuperTopic : ID={0}, NameRus={1}", this.ID, this.GetName("ru"));
		}

		#endregion //Members

		#region Properties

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
	}
}

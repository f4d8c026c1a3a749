using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class TopicArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Topics";
		public static readonly string PrimaryKey = 
			"TopicID";
		public static readonly GetReaderDeleg Finder = 
			new GetReaderDeleg(TopicsGateway.Find);

		#endregion

		#region Constructors

		public TopicArtifact(int id)
			: base(id, new GetReaderDeleg(GetTopicReader))
		{
			BUri = CreateBUri(id);
		}

		public TopicArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public TopicArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		#endregion //constructors

		#region Static methods

		public static string CreateBUri(int id)
		{
			return "balance://topic/" + id;
		}

		#endregion //static methods

		#region Members

		public override void InitConnections()
		{
			// Repeat calls after initialization return early and keep the existing super topic and
			// documents collection.
			if (Initialized)
				return;

			base.InitConnections();

			// SuperTopicID is parsed from its text; a non-integer value makes int.Parse throw
			// before either connection is stored.
			Artifact art;

			// SuperTopic
			art = ArtifactCreator.Create(
				typeof(SuperTopicArtifact),
				int.Parse(this["SuperTopicID"].ToString()),
				null);
			art.InitConnections();
			this._connections["supertopic"] = art;

			// documents
			this._connections["documents"] = new DocumentsCollection(this);
		}

		public override ArtifactCollection GetChildren()
		{
			// Reports no children.
			return null;
		}

		private static IDataReader GetTopicReader(int id)
		{
			return TopicsGateway.Find(id);
		}

		public override string ToString()
		{
			return String.Format("Artifact.Topic : ID={0}, NameRus={1}", this.ID, this.GetName("ru"));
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

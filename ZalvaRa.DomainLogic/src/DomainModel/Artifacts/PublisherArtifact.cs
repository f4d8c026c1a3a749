using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class PublisherArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Publishers";
		public static readonly string PrimaryKey = "PublisherID";
		public static readonly GetReaderDeleg Finder = new GetReaderDeleg(PublishersGateway.Find);

		#endregion

		#region Constructors

		public PublisherArtifact(int id) : base(id, new GetReaderDeleg(GetPublisherReader))
		{
			BUri = CreateBUri(id);
		}

		public PublisherArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public PublisherArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		#endregion //constructors

		#region Static methods

		public static string CreateBUri(int id)
		{
			return "balance://publisher/" + id;
		}

		#endregion //static methods


		#region Members

		public override void InitConnections()
		{
			// Unlike the other artifacts here, no Initialized check is made; the call goes
			// straight to the base.
			base.InitConnections();
		}

		public override ArtifactCollection GetChildren()
		{
			return null;
		}

		private static IDataReader GetPublisherReader(int id)
		{
			return PublishersGateway.Find(id);
		}

		public override string ToString()
		{
			// GetName is not overridden in this class, so the name shown comes from the inherited
			// implementation.
			return String.Format("Artifact.Publisher : ID={0}, NameRus={1}", this.ID, this.GetName("ru"));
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

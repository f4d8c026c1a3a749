using System;
using System.Data;
using System.Runtime.Serialization;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using Gateways = ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	/// <summary>
	/// —воид́ѕґґоокумемо
	/// </summary>
	[Serializable]
    public class TypeArtifact : Artifact
    {

		public TypeArtifact(int id)
			: base(id, new GetReaderDeleg(GetTypeReader))
		{
			BUri = CreateBUri(id);
		}

        public TypeArtifact(int id, IDataReader reader)
            : base(id, reader)
        {
			BUri = CreateBUri(id);
        }

		public TypeArtifact(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public static string CreateBUri(int id)
		{
			return @"balance://type/" + id;
		}

        public override void InitConnections()
        {
            base.InitConnections();
		}
 
        public override ArtifactCollection GetChildren()
        {
            // There are no child artifacts, so callers must accept null.
            return null;
        }

		private static IDataReader GetTypeReader(int id)
		{
			return Gateways.TypesGateway.Find(id);
		}

		public override String ToString()
		{
			return String.Format("Artifact.Type : ID={0}, NameRus={1}",
				ID, GetName("ru")
				);
		}

		public override String TableName
		{
			get { return SourceTable; }
		}

		public override String IDField
		{
			get { return PrimaryKey; }
		}

		public static readonly string SourceTable = "Types";
		public static readonly string PrimaryKey = "TypeID";

		public override GetReaderDeleg FindDeleg
		{
			get { return Finder; }
		}

		/// <summary>
		/// Points straight at the gateway's Find, the same lookup that GetTypeReader wraps for the
		/// id constructor.
		/// </summary>
		public static readonly GetReaderDeleg Finder = new GetReaderDeleg(Gateways.TypesGateway.Find);
	}
}

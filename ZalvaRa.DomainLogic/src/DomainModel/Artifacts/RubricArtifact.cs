using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class RubricArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Rubrics";
		public static readonly string PrimaryKey = 
			"RubricID";
		public static readonly GetReaderDeleg Finder = 
			new GetReaderDeleg(RubricsGateway.Find);

		#endregion

		#region constructors
		
		public RubricArtifact(int id): base(id, new GetReaderDeleg(GetRubricReader))
		{
			BUri = CreateBUri(id);
		}

		public RubricArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public RubricArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		#endregion

		#region static functions

		public static string CreateBUri(int id)
		{
			return "balance://rubric/" + id;
		}

		#endregion

		#region artifact members

		public override void InitConnections()
		{
			// Later calls after initialization return early and keep the existing documents
			// collection and edition.
			if (Initialized)
				return;

			base.InitConnections();

			this._connections["documents"] = new DocumentsCollection(this);

			// EditionID is parsed from its text; non-integer text makes int.Parse throw after the
			// documents collection has already been stored.
			Artifact art;

			// edition
			art = ArtifactCreator.Create(
				typeof(EditionArtifact),
				int.Parse(this["EditionID"].ToString()),
				null);
			art.InitConnections();
			this._connections["edition"] = art;

		}

		public override ArtifactCollection GetChildren()
		{
			return (ArtifactCollection)this._connections["documents"];
		}

		private static IDataReader GetRubricReader(int id)
		{
			return RubricsGateway.Find(id);
		}

		public override string ToString()
		{
			return String.Format("Artifact.Rubric : ID={0}, NameRus={1}", this.ID, this.GetName("ru"));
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
	} //class Rubric
} //ns

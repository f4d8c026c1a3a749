using System;
using System.Data;
using System.Runtime.Serialization;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class GroupArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Groups";
		public static readonly string PrimaryKey = "GroupID";
		/// <summary>
		/// Performs the same gateway lookup as GetSGroupReader, but is exposed to callers through
		/// FindDeleg.
		/// </summary>
		public static readonly GetReaderDeleg Finder = new GetReaderDeleg(GroupsGateway.Find);

		#endregion

		#region Constructors

		public GroupArtifact(int id) : base(id, new GetReaderDeleg(GetSGroupReader))
		{
			BUri = CreateBUri(id);
		}

		public GroupArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public GroupArtifact(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion //constructors

		#region Static methods

		public static string CreateBUri(int id)
		{
			return "balance://group/" + id;
		}

		#endregion //static methods


		#region Members

		public override void InitConnections()
		{
			// Once the artifact reports itself initialized, later calls return here without
			// replacing the subscribers collection.
			if (Initialized)
				return;
			
			base.InitConnections();
			this._connections["subscribers"] = new SubscribersCollection(this);
		}

		public SubscribersCollection Subscribers
		{
			get { return (SubscribersCollection)this._connections["subscribers"]; }
		}

		public override ArtifactCollection GetChildren()
		{
			return (ArtifactCollection)this._connections["subscribers"];
		}

		private static IDataReader GetSGroupReader(int id)
		{
			return GroupsGateway.Find(id);
		}

		public override string GetName(string culture)
		{
			// Reads the name column and ignores culture, so every culture gets the same text.
			return this["name"].ToString();
		}

		public override string ToString()
		{
			return String.Format("Artifact.Group : ID={0}, NameRus={1}", this.ID, this.GetName("ru"));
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

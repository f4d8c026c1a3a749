/*
 * Models one issue row from the "Issues" table, linked to the documents it holds and to its
 * edition. The issue is built by ID through the issues gateway, from an open reader, or from
 * serialized data. InitConnections loads and initialises the edition, and GetChildren returns the
 * documents collection that it stores.
 */
using System;
using System.Data;

using ZalvaRa.DatabaseLayer.Gateways;


using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class IssueArtifact : Artifact
	{
		#region static definitions

		/// <summary>
		/// Имя таблцы
		/// </summary>
		public static readonly string SourceTable = "Issues";

		/// <summary>
		/// Имя первичного ключа
		/// </summary>
		public static readonly string PrimaryKey = "IssueID";

		/// <summary>
		/// Делегат для получения объекта
		/// </summary>
		public static readonly Artifact.GetReaderDeleg Finder =
													new Artifact.GetReaderDeleg(IssuesGateway.Find);

		/// <summary>
		/// Retrieves from DB Issue with given ID, initializes it's private fields.
		/// </summary>
		public IssueArtifact(int id) : 
									base (id, new GetReaderDeleg(GetIssueReader))
		{
			BUri = CreateBUri(id);
		}
		public IssueArtifact(int id, IDataReader reader):
			base(id, reader)
		{
			BUri = CreateBUri(id);
		}
		#endregion

        #region serialization
        public IssueArtifact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        {

        }
        #endregion

		public static string CreateBUri(int id)
		{
			return string.Format("balance://issue/{0}", id);
		}
		public override void InitConnections()
		{
			// The links are built only once, while Initialized is false.
			if (!Initialized)
			{
				base.InitConnections();
				_connections["documents"]	= new DocumentsCollection (this);
				// EditionID must hold an integer, or int.Parse throws. The edition is initialised
				// fully, which also loads its title document if it has one.
				Artifact edition			= ArtifactCreator.Create (typeof (EditionArtifact), 
					int.Parse(this["EditionID"].ToString()));
				edition.InitConnections();

				_connections["edition"]		= edition;
			}
		}
		#region instance members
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

		/// <summary>
		/// Depends on InitConnections having stored the "documents" link.
		/// </summary>
		public override ArtifactCollection GetChildren ()
		{
			return (ArtifactCollection)_connections["documents"];
		}

		public override GetReaderDeleg FindDeleg
		{
			get
			{
				return Finder;
			}
		}
		#endregion
		private static IDataReader GetIssueReader (int id)
		{
			return ZalvaRa.DatabaseLayer.Gateways.IssuesGateway.Find(id);
		}

		#region methods
		/// <summary>
		/// Uses GetName with "ru" for the displayed name.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("Artifact.Issue : ID={0}, NameRus={1}",
				ID, GetName("ru"));
		}
		#endregion
	}
}

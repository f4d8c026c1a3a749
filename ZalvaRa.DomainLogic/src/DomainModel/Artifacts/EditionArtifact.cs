/*
 * Models one edition row from the "Editions" table and links it to its issues, rubrics,
 * supertopics and subscriptions. It also links an optional title document. The artifact is built
 * by ID through the editions gateway, from an open reader, or from serialized data.
 * InitConnections must run before GetChildren, because the children are the issue collection that
 * it stores.
 */
using System;
using System.Data;

using ZalvaRa.DatabaseLayer.Gateways;


using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class EditionArtifact : Artifact
	{
		#region static definitions

		/// <summary>
		/// Имя таблцы
		/// </summary>
		public static readonly string SourceTable = "Editions";

		/// <summary>
		/// Имя первичного ключа
		/// </summary>
		public static readonly string PrimaryKey = "EditionID";

		/// <summary>
		/// Делегат для получения объекта
		/// </summary>
		public static readonly Artifact.GetReaderDeleg Finder = 
													new Artifact.GetReaderDeleg(EditionsGateway.Find);

		/// <summary>
		/// Retrieves from DB Edition with given ID, initializes it's private fields.
		/// </summary>
		public EditionArtifact(int id) : 
								base (id, new GetReaderDeleg(GetEditionReader))
		{
			BUri = CreateBUri(id);
		}
		public EditionArtifact(int id, IDataReader reader):
			base(id, reader)
		{
			BUri = CreateBUri(id);
		}
		#endregion

        #region serialization
        public EditionArtifact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        {

        }
        #endregion

		public static string CreateBUri(int id)
		{
			return string.Format("balance://edition/{0}", id);
		}
		public override void InitConnections()
		{
			// The links are built once; later calls do nothing until Initialized is cleared.
			if (!Initialized)
			{
				base.InitConnections();
				_connections["issues"]			= new IssueCollection (this);

				_connections["rubrics"]			= new RubricsCollection(this);

				_connections["supertopics"]		= new SuperTopicCollection(this);

				_connections["subscriptions"]	= new SubscriptionCollection(this);

				// The title document is optional; without titledocid (null or 0) the link is stored as null.
				if(_properties["titledocid"]!=null && Convert.ToInt32(_properties["titledocid"]) > 0)
				{
					// The title document is fully initialised here. Its own InitConnections loads
					// its issue, and that issue loads its edition in turn.
					int tdID = int.Parse(_properties["titledocid"].ToString());
					Artifact tDoc	= ArtifactCreator.Create(typeof(DocumentArtifact), tdID );
					tDoc.InitConnections();
					_connections["titledoc"] = tDoc;
				}
				else
				{
					_connections["titledoc"]		=	null;
				}

				_connections["subscriptions"]	= new SubscriptionCollection(this);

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
		/// Casts the "issues" link that InitConnections stores, so it depends on that method having
		/// run.
		/// </summary>
		public override ArtifactCollection GetChildren ()
		{
			return (ArtifactCollection)_connections["issues"];
		}

		public override GetReaderDeleg FindDeleg
		{
			get
			{
				return Finder;
			}
		}
		#endregion
		private static IDataReader GetEditionReader (int id)
		{
			return ZalvaRa.DatabaseLayer.Gateways.EditionsGateway.Find(id);
		}

		#region methods
		/// <summary>
		/// Reads the NameRus column directly rather than going through GetName.
		/// </summary>
		public override string ToString()
		{
			return string.Format ("Artifact.Edition : ID={0}, NameRus={1}",
				ID, this["NameRus"].ToString());
		}
		#endregion
	}
}

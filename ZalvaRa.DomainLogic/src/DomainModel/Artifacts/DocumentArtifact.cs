/*
 * Models one document row from the "Documents" table as an artifact and links it to its related
 * records. It can be read by ID, which fetches a reader through the documents gateway, from an
 * already open reader, or from serialized data. InitConnections then fills the shared
 * `_connections` map. The issue and type links are required, rubric and publisher are optional,
 * and the file is attached as a FileArtifact that is not loaded yet. The remaining links are
 * collections owned by this document. Update saves the row and then refreshes the attached file.
 */
using System;
using System.Data;

using ZalvaRa.DatabaseLayer.Gateways;


using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;


namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class DocumentArtifact : Artifact
	{
		#region static definitions

		public static readonly string SourceTable = "Documents";
		public static readonly string PrimaryKey  = "DocumentID";

		/// <summary>
		/// Exposed through FindDeleg; the ID constructor reaches the same `DocumentsGateway.Find`
		/// through GetDocumentReader.
		/// </summary>
		public static readonly Artifact.GetReaderDeleg Finder =
			new Artifact.GetReaderDeleg(DocumentsGateway.Find);

		/// <summary>
		/// Retrieves from DB Document with given ID, initializes it's private fields.
		/// </summary>
		public DocumentArtifact(int id) : 
			base(id, new Artifact.GetReaderDeleg(GetDocumentReader))
		{
			BUri = CreateBUri(id);
		}

		public DocumentArtifact(int id, IDataReader reader):
			base(id, reader)
		{
			BUri = CreateBUri(id);
		}
		#endregion

        #region serialization
        public DocumentArtifact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        {
            
        }
        #endregion
		public static string CreateBUri(int id)
		{
			return string.Format("balance://document/{0}", id);
		}
		public override void InitConnections()
		{
			// The Initialized guard makes repeated calls cheap and stops the links from being
			// rebuilt once they are set.
			if (!Initialized)
			{
				base.InitConnections();

				// IssueID, TypeID and FileID must hold integers, or int.Parse throws. The issue is
				// initialised before it is stored, so its own links, such as the edition, are
				// ready when reached from here.
				Artifact issue = ArtifactCreator.Create (typeof (IssueArtifact), 
					int.Parse(this["IssueID"].ToString()));
				issue.InitConnections();

				_connections["issue"]			= issue;
				// Rubric and publisher are optional; a null or 0 column (0 is a new stub's default)
				// stores a null link so that later lookups of the key still succeed.
				if (this["RubricID"] != null && Convert.ToInt32(this["RubricID"]) > 0)
				{
					Artifact rubric		= ArtifactCreator.Create (typeof (RubricArtifact), 
						int.Parse(this["RubricID"].ToString()));
					rubric.InitConnections();
					_connections["rubric"]		= rubric;
				}
				else
				{
					_connections["rubric"]		= null;
				}
				_connections["topics"]			= new ZalvaRa.DomainLogic.DomainModel.ArtifactCollections.TopicsCollection(this);

				Artifact _type					= ArtifactCreator.Create (typeof (TypeArtifact), 
					int.Parse(this["TypeID"].ToString()));
				_type.InitConnections();
				_connections["type"]			= _type;

				if (this["PublisherID"] != null && Convert.ToInt32(this["PublisherID"]) > 0)
				{
					Artifact _pub				= ArtifactCreator.Create (typeof (PublisherArtifact), 
						int.Parse(this["PublisherID"].ToString()));
					_pub.InitConnections();
					_connections["publisher"]	= _pub;

				}
				else
				{
					_connections["publisher"]	= null;
				}
				// The FileArtifact constructor only records the owner and ID and reads nothing;
				// the file content comes later through Load or LoadSync.
				_connections["file"]			= new FileArtifact(this, int.Parse(this["FileID"].ToString()));

				_connections["attachments"]		= new AttachmentsCollection(this);
				_connections["bookmarks"]		= new BookmarkCollection(this);
				_connections["comments"]		= new CommentCollection(this);
				_connections["markers"]			= new MarkersCollection(this);
				_connections["links"]			= new DocumentsCollection(this);
				_connections["outbound"]		= new OutboundsCollection(this);
				_connections["inbound"]			= new InboundsCollection(this);
				_connections["oldversions"]		= new OldVersionsCollection(this);
				_connections["newversions"]		= new NewVersionsCollection(this);
			}
		}
		/// <summary>
		/// Saves the document row first, then calls the file's Update, which reloads the file's
		/// content synchronously if it was already loaded.
		/// </summary>
		public override void Update()
		{
			base.Update ();
			((FileArtifact)this["file"]).Update();
		}
		#region instance members
		public override string TableName { get { return SourceTable; } }
		public override string IDField { get { return PrimaryKey; } }
		public override GetReaderDeleg FindDeleg { get { return Finder; } }

		/// <summary>
		/// Returns null, so a document has no children in the artifact hierarchy.
		/// </summary>
		public override ArtifactCollection GetChildren()
		{
			return null;
		}
		#endregion

		private static IDataReader GetDocumentReader (int id)
		{
			return ZalvaRa.DatabaseLayer.Gateways.DocumentsGateway.Find(id);
		}

		#region methods
		/// <summary>
		/// Only the exact string "ru" selects the Russian title; any other value, including "RUS",
		/// gives the Ukrainian one.
		/// </summary>
		public override string GetName (string culture)
		{
			if (culture == "ru")
				return this["titlerus"].ToString();
			else
				return this["titleukr"].ToString();
		}

		public override string ToString ()
		{
			return string.Format ("Artifact.Document : ID={0}, TitleRus={1}", ID, GetName ("ru"));
		}
		#endregion
	}
}

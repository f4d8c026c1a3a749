/*
 * Models a folder row from the "Folders" table, linked to its parent folder, its bookmarks and its
 * child folders. The folder is created by ID through the folders gateway, from an open reader, or
 * from serialized data. InitConnections initialises the parent recursively, so a whole chain of
 * ancestors is loaded. The name is the same for every culture.
 */
using System;
using System.Data;

using ZalvaRa.DatabaseLayer.Gateways;

using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;


namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class FolderArtifact : Artifact
	{
		#region static definitions

		public static readonly string SourceTable = "Folders";
		public static readonly string PrimaryKey  = "FolderID";

		public static readonly Artifact.GetReaderDeleg Finder = 
												new Artifact.GetReaderDeleg(FoldersGateway.Find);

		/// <summary>
		/// Retrieves from DB Folder with given ID, initializes it's private fields.
		/// </summary>
		public FolderArtifact(int id) : 
									base (id, new Artifact.GetReaderDeleg(GetFolderReader))
		{
			BUri = CreateBUri(id);
		}
		public FolderArtifact(int id, IDataReader reader):
			base(id, reader)
		{
			BUri = CreateBUri(id);
		}
		#endregion

        #region serialization
        public FolderArtifact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        {

        }
        #endregion
		private static IDataReader GetFolderReader (int id)
		{
			return ZalvaRa.DatabaseLayer.Gateways.FoldersGateway.Find(id);
		}

		public static string CreateBUri(int id)
		{
			return string.Format("balance://folder/{0}", id);
		}
		#region instance members
		public override string TableName { get { return SourceTable; } }
		public override string IDField { get { return PrimaryKey; } }
		public override GetReaderDeleg FindDeleg { get { return Finder; } }

		#region methods
		/// <summary>
		/// Ignores the culture and always returns the single "name" column.
		/// </summary>
		public override string GetName (string culture)
		{
			return this["name"].ToString();
		}
		#endregion

		public override void InitConnections ()
		{
			if (!Initialized)
			{
				base.InitConnections();

				// A null or 0 ChildToFolder marks a top-level folder; the parent is initialised in
				// turn, up to the root.
				if (this["ChildToFolder"] != null && Convert.ToInt32(this["ChildToFolder"]) > 0)
				{
					Artifact parent = ArtifactCreator.Create (typeof (FolderArtifact), 
						int.Parse(this["ChildToFolder"].ToString()));
					// Each parent runs its own InitConnections, which loads its parent in turn;
					// the chain ends at a folder whose ChildToFolder is null or 0.
					parent.InitConnections();

					_connections["parent"]			= parent;
				}
				else
				{
					_connections["parent"]			= null;
				}

				_connections["bookmarks"]			= new BookmarkCollection (this);
				
				_connections["childfolders"]		= new FolderCollection (this);

			}
		}
		#endregion
	}
}

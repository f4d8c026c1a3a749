/*
 * Artifact for a "Users" row keyed by UserID, loaded by id through the users gateway or from an
 * open reader. Its name is the Name column. InitConnections attaches comment, folder and marker
 * collections built for this user.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using Gateways = ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	/// <summary>
	/// —воїдЅобзователь
	/// </summary>
	[Serializable]
    public class UserArtifact : Artifact
    {

		public UserArtifact(int id)
			: base(id, new GetReaderDeleg(GetUserReader))
		{
			BUri = CreateBUri(id);
		}

        public UserArtifact(int id, IDataReader reader)
            : base(id, reader)
        {
			BUri = CreateBUri(id);
        }

		public UserArtifact(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

        public override String GetName(string culture)
        {
            // The culture argument is ignored, so every culture gets the same Name value, which
            // must be present or this throws.
            return this["Name"].ToString();
        }

		public static string CreateBUri(int id)
		{
			return @"balance://user/" + id;
		}

        public override void InitConnections()
        {
            // This guard keeps repeated calls from replacing the three collections with new
            // instances.
            if (Initialized)
                return;
            base.InitConnections();
            _connections["comments"] = new CommentCollection(this);
            _connections["folders"] = new FolderCollection(this);
            _connections["markers"] = new MarkersCollection(this);
        }

		private static IDataReader GetUserReader(int id)
		{
			return Gateways.UsersGateway.Find(id);
		}

		public override String ToString()
		{
			return String.Format("Artifact.Edition : ID={0}, Name={1}",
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

		public static readonly string SourceTable = "Users";
		public static readonly string PrimaryKey = "UserID";

		public override GetReaderDeleg FindDeleg
		{
			get { return Finder; }
		}

		/// <summary>
		/// Bound to the gateway's Find, the same lookup that GetUserReader wraps.
		/// </summary>
		public static readonly GetReaderDeleg Finder = new GetReaderDeleg(Gateways.UsersGateway.Find);
    }
}

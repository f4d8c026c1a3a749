namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    using System;
    using System.Data;
    using System.Runtime.Serialization;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;

    /// <summary>
    /// комментарий к документу
    /// </summary>
    [Serializable]
    public class CommentArtifact : Artifact 
    {
        public readonly static string SourceTable = "Comments";
        public readonly static string PrimaryKey = "CommentID";
        public readonly static GetReaderDeleg Finder = new GetReaderDeleg (CommentsGateway.Find);

        /// <summary>
        /// конструктор с ID - используется для создания артефактов,
        /// когда в базе еще нет записей (а только стаб)
        /// </summary>
        /// <param name="id">идентификатор комментария</param>
        public CommentArtifact (int id) : base (id, new GetReaderDeleg (GetCommentReader))
        {
            // The ID-only constructor gives the base class GetCommentReader to fetch the row
            // itself, while the reader constructor fills from an open row; both set the same URI.
            BUri = CommentArtifact.CreateBUri (id);
        }

        public CommentArtifact (int id, IDataReader reader) : base (id, reader)
        {
            BUri = CommentArtifact.CreateBUri (id);
        }

        public CommentArtifact (SerializationInfo info, StreamingContext context) : base (info, context)
        {}

        private static IDataReader GetCommentReader (int id)
        {
            return CommentsGateway.Find (id);
        }

        public static string CreateBUri (int id)
        {
            return "balance://comment/" + id;
        }
        
        public override string TableName { get { return SourceTable; } }
        public override string IDField { get { return PrimaryKey; } }
        public override GetReaderDeleg FindDeleg { get { return Finder; } }

        public override string GetName (string culture)
        {
            // Callers of GetName get null for every culture rather than a string.
            return null ;
        }

        public override void InitConnections ()
        {
            // необходимо инитить локальные артефакты
            if (! Initialized)
            {
                base.InitConnections ();
                
                // Like BookmarkArtifact, this uses the cache-backed lookup, so the document here
                // is the same cached instance other artifacts get for that ID.
                Artifact doc = ArtifactCreator.Create (typeof (DocumentArtifact), int.Parse (this ["DocumentID"].ToString ()), null);
                doc.InitConnections ();
                this._connections["document"] = doc;

                // UserID is parsed the same way, and the user's connections are initialized before
                // it is stored under user.
                Artifact user = ArtifactCreator.Create (typeof (UserArtifact), int.Parse (this ["UserID"].ToString ()), null);
                user.InitConnections ();
                this._connections["user"] = user;
            }
        }
    }
}

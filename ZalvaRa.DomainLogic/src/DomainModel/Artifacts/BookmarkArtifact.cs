namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    using System;
    using System.Data;
    using System.Runtime.Serialization;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
    using ZalvaRa.DomainLogic.DomainModel.AttributeQualifiers;

    /// <summary>
    /// закладка
    /// </summary>
    [Serializable]
    public class BookmarkArtifact : Artifact 
    {
        public readonly static string SourceTable = "Bookmarks";
        public readonly static string PrimaryKey = "BookmarkID";
        /// <summary>
        /// ArtifactStub.GeneratePropertiesStub reads Finder by reflection, so it must remain a
        /// public static field.
        /// </summary>
        public readonly static GetReaderDeleg Finder = new GetReaderDeleg (BookmarksGateway.Find);
        /// <summary>The connection holding the bookmarked document.</summary>
        public readonly static string DocPropName = "document";
        /// <summary>The prefix of bookmark links (see CreateBUri).</summary>
        public readonly static StringQualifier IndentField = new StringQualifier ("balance://bookmark/");

        /// <summary>
        /// конструктор с ID - используется для создания артефактов,
        /// когда в базе еще нет записей (а только стаб)
        /// </summary>
        /// <param name="id">идентификатор закладки</param>
        public BookmarkArtifact (int id) : base (id, new GetReaderDeleg (GetBookmarkReader))
        {
            BUri = BookmarkArtifact.CreateBUri (id);
        }

        public BookmarkArtifact (int id, IDataReader reader) : base (id, reader)
        {
            BUri = BookmarkArtifact.CreateBUri (id);
        }

        public BookmarkArtifact (SerializationInfo info, StreamingContext context) : base (info, context)
        {}

        public override void InitConnections ()
        {
            // необходимо инитить локальные артефакты
            if (! Initialized)
            {
                base.InitConnections ();
                
                // The document and folder are initialized before being stored, so their own
                // connections are ready when reached through this bookmark.
                Artifact doc = ArtifactCreator.Create (typeof (DocumentArtifact), int.Parse (this ["DocumentID"].ToString ()), null);
                doc.InitConnections ();
                this._connections["document"] = doc;

                Artifact fold = ArtifactCreator.Create (typeof (FolderArtifact), int.Parse (this ["FolderID"].ToString ()), null);
                fold.InitConnections ();
                this._connections["folder"] = fold;
                
                // The anchor collection is only created here with this bookmark as its owner;
                // nothing is loaded at this point.
                this._connections["anchors"] = new AnchorCollection (this);
            }
        }

        private static IDataReader GetBookmarkReader (int id)
        {
            return BookmarksGateway.Find (id);
        }
        
        public static string CreateBUri (int id)
        {
            // Uses the same prefix as IndentField, so every bookmark URI starts with that
            // qualifier's text.
            return "balance://bookmark/" + id;
        }
        
        public override string TableName { get { return SourceTable; } }
        public override string IDField { get { return PrimaryKey; } }
        public override GetReaderDeleg FindDeleg { get { return Finder; } }

        public override string GetName (string culture)
        {
            return this ["name"].ToString ();
        }
    }
}

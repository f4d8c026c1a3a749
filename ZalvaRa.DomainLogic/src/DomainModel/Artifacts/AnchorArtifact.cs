namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    using System;
    using System.Data;
    using System.Runtime.Serialization;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;

    /// <summary>
    /// анкорь
    /// </summary>
    [Serializable]
    public class AnchorArtifact : Artifact 
    {
        public readonly static string SourceTable = "Anchors";
        public readonly static string PrimaryKey = "AnchorID";
        public readonly static GetReaderDeleg Finder = new GetReaderDeleg (AnchorsGateway.Find);

        /// <summary>
        /// Конструктор с ID - используется для создания артефактов,
        /// когда в базе еще нет записей (а только стаб)
        /// </summary>
        /// <param name="id">идентификатор анкоря</param>
        public AnchorArtifact (int id) : base (id, new GetReaderDeleg (GetAnchorReader))
        {
            // The ID-only constructor hands the base class GetAnchorReader so it can fetch the row
            // by ID itself. The reader constructor fills from an open row instead. Both set the
            // same URI.
            BUri = AnchorArtifact.CreateBUri (id);
        }

        public AnchorArtifact (int id, IDataReader reader) : base (id, reader)
        {
            BUri = AnchorArtifact.CreateBUri (id);
        }

        public AnchorArtifact (SerializationInfo info, StreamingContext context) : base (info, context)
        {}

        public static string CreateBUri (int id)
        {
            return "balance://anchor/" + id;
        }

        public override void InitConnections ()
        {
            // Connections are built only while Initialized is false.
            if (! Initialized)
            {
                base.InitConnections ();
                // BookmarkID is read as text and parsed. The bookmark's own connections, its
                // document, folder and anchors, are initialized before it is stored here.
                Artifact b = ArtifactCreator.Create (typeof (BookmarkArtifact), int.Parse (this["BookmarkID"].ToString ()), null);
                b.InitConnections ();
                this._connections["bookmark"] = b;
            }
        }

        public override ArtifactCollection GetChildren ()
        {
            return null;
        }

        private static IDataReader GetAnchorReader (int id)
        {
            return AnchorsGateway.Find (id);
        }

        public override string ToString ()
        {
            return string.Format ("Artifact.Anchor : ID={0}, NameRus={1}", this.ID, GetName ("ru"));
        }
        
        // Построение строкового имени артефакта
        public override string GetName (string culture)
        {
            // The name is the Text column for every culture, so ToString shows the same text for
            // ru as for any other culture.
            return this ["Text"].ToString ();
        }

        public override string TableName { get { return SourceTable; } }
        public override string IDField { get { return PrimaryKey; } }
        public override GetReaderDeleg FindDeleg { get { return Finder; } }
    }
}

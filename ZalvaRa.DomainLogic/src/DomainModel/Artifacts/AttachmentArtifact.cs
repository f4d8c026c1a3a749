namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    using System;
    using System.Data;
    using System.Runtime.Serialization;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;

    /// <summary>
    /// вложения в документ
    /// </summary>
    [Serializable]
    public class AttachmentArtifact : Artifact 
    {
        public readonly static string SourceTable = "Attachments";
        public readonly static string PrimaryKey = "AttachmentID";
        public readonly static GetReaderDeleg Finder = new GetReaderDeleg (AttachmentsGateway.Find);

        /// <summary>
        /// Конструктор с ID - используется для создания артефактов,
        /// когда в базе еще нет записей (а только стаб)
        /// </summary>
        /// <param name="id">идентификатор вложения</param>
        public AttachmentArtifact (int id) : base (id, new GetReaderDeleg (GetAttachmentReader))
        {
            // Both data constructors set the same URI, so an ArtifactCreator cache lookup by this
            // ID matches this instance.
            BUri = AttachmentArtifact.CreateBUri (id);
        }

        public AttachmentArtifact (int id, IDataReader reader) : base (id, reader)
        {
            BUri = AttachmentArtifact.CreateBUri (id);
        }

        public AttachmentArtifact (SerializationInfo info, StreamingContext context) : base (info, context)
        {}
        
        /// <summary>
        /// Must stay public and static, because ArtifactCreator finds CreateBUri by reflection to
        /// build the cache key.
        /// </summary>
        public static string CreateBUri (int id)
        {
            return "balance://attachment/" + id;
        }

        public override string TableName { get { return SourceTable; } }
        public override string IDField { get { return PrimaryKey; } }
        public override GetReaderDeleg FindDeleg { get { return Finder; } }

        public override void InitConnections ()
        {
            if (! Initialized)
            {
                base.InitConnections ();
                // The file does not come from the artifact cache: a new FileArtifact is built each
                // time connections are initialized, with this attachment as its first argument.
                this._connections["file"] = new FileArtifact (this, int.Parse (this ["FileID"].ToString ()));
            }
        }

        public override ArtifactCollection GetChildren ()
        {
            // An attachment has no child collection, so this returns null.
            return null;
        }

        private static IDataReader GetAttachmentReader (int id)
        {
            return AttachmentsGateway.Find (id);
        }

        public override string ToString ()
        {
            return string.Format ("Artifact.Attachment : ID={0}, NameRus={1}", this.ID, GetName ("ru"));
        }
    }
}

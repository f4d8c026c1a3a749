namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
    using System;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.CoreObjects;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.Interfaces;

    // this class represents a collection of attachments placed in children relation with document
    // only difference with other collections is defined constants for collection
    class AttachmentsCollection : ArtifactCollection
    {
        public override string TableName
        {
            get { return AttachmentArtifact.SourceTable; }
        }

        public override string IDField
        {
            get { return AttachmentArtifact.PrimaryKey; }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get { return AttachmentArtifact.Finder; }
        }

        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get { return AttachmentsGateway.GetByDocument; }
        }

        public override Type ContainerArtifactType
        {
            get { return typeof(AttachmentArtifact); }
        }

        public AttachmentsCollection(DocumentArtifact owner) : base(owner)
        {
        }       

        protected override void BindNewChildToParent(ZalvaRa.DomainLogic.DomainModel.Artifacts.ArtifactStub stub)
        {
            // base method actually just sets ID field to -1 to indicate that this artifact has to be 
            // created. Otherwise collection will not see it and do not call storing method
            base.BindNewChildToParent(stub);
            // in additional this collection sets corresponding field (in artifact we defined when we create this collection)
            // to be able to store it later within it's parent id
            // NOTE: this field is specified by artifact implementation itself
            stub["DocumentID"] = this.Owner.ID;
        }

        public override string ToString()
        {
            return String.Format("ArtifactCollection.IssueCollection : Owner='{0}'", Owner.ToString());
        }       
    }
}

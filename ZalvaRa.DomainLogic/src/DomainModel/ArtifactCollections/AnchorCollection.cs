namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
    using System;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.CoreObjects;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.Interfaces;

    // this class represents a collection of anchors placed in children relation with bookmark
    // only difference with other collections is defined constants for collection
    public class AnchorCollection : ArtifactCollection
    {     
        public override string TableName
        {
            get { return AnchorArtifact.SourceTable; }
        }

        public override string IDField
        {
            get { return AnchorArtifact.PrimaryKey; }
        }                  

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get { return AnchorArtifact.Finder; }
        }

        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get { return AnchorsGateway.GetByBookmark; }
        }

        public override Type ContainerArtifactType
        {
            get {return typeof(AnchorArtifact);}
        }

        public AnchorCollection(BookmarkArtifact owner)
            : base(owner)
        { }

        protected override void BindNewChildToParent(ZalvaRa.DomainLogic.DomainModel.Artifacts.ArtifactStub stub)
        {
            // base method actually just sets ID field to -1 to indicate that this artifact has to be 
            // created. Otherwise collection will not see it and do not call storing method
            base.BindNewChildToParent(stub);
            // in additional this collection sets corresponding field (in artifact we defined when we create this collection)
            // to be able to store it later within it's parent id
            // NOTE: this field is specified by artifact implementation itself
            stub["BookmarkID"] = this.Owner.ID;
        }

        public override string ToString()
        {
            return String.Format("ArtifactCollection.AnchorCollection : Owner='{0}'", Owner.ToString());
        }       
    }
}

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
    using System;
    using System.Collections.Generic;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.CoreObjects;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.Interfaces;

    // this class represents a collection of comments placed in children relation with document or user
    // only difference with other collections is defined constants for collection
    public class CommentCollection : ArtifactCollection
    {
        public override string TableName
        {
            get { return CommentArtifact.SourceTable; }
        }

        public override string IDField
        {
            get { return CommentArtifact.PrimaryKey; }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get { return CommentArtifact.Finder; }
        }

        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get
            {
                // A comment belongs to both a document and a user; any owner that is not a
                // document is treated as a user.
                if (Owner is DocumentArtifact)
                {
                    return CommentsGateway.GetByDocument;
                }
                else
                {
                    return CommentsGateway.GetByUser;
                }
            }
        }

        public override Type ContainerArtifactType
        {
            get { return typeof(CommentArtifact); }
        }

        public CommentCollection(DocumentArtifact owner): base(owner){}
        public CommentCollection(UserArtifact owner): base(owner){}

        protected override void BindNewChildToParent(ZalvaRa.DomainLogic.DomainModel.Artifacts.ArtifactStub stub)
        {
            // base method actually just sets ID field to -1 to indicate that this artifact has to be 
            // created. Otherwise collection will not see it and do not call storing method
            base.BindNewChildToParent(stub);
            // in additional this collection sets the correspomding field (in artifact we defined when we create this collection)
            // to be able to store it later within it's parent id
            if (Owner is DocumentArtifact)
            {
                stub["DocumentID"] = Owner.ID;
            }
            else
            {
                stub["UserID"] = Owner.ID;
            }
        }

        protected override void ConnectArtifact(Artifact newCreated)
        {
            base.ConnectArtifact(newCreated);
            // The new comment is added to the other owner's list only if that list is already
            // loaded; an unloaded list reads it from the database later.
            if (Owner is DocumentArtifact) // if owner is document - then add to user's comments collection
            {
                // here we search all collections and if they are loaded - then we check if this comment
                // is accessible through them already - if yes - skip, if not - add artifact
                // maybe should be removed because in cache version - people won't see update
                Artifact user = (Artifact)newCreated["user"];      
                ArtifactCollection userComments = (ArtifactCollection)user["comments"];
                if (userComments.IsLoaded) // if loaded - check if it is already there
                    if (!userComments.Artifacts.Contains(newCreated)) // if not - add (len or null doesn't mather)
                        userComments.AddExistingChild(newCreated); // add existing child to user's comments list
                
            }
            else if (Owner is UserArtifact) // if owner is user - then add to document's connections
            {
                Artifact doc = (Artifact)newCreated["document"];
                ArtifactCollection docGroups = (ArtifactCollection)doc["comments"];
                if (docGroups.IsLoaded) // if loaded - allready has it
                    if (!docGroups.Artifacts.Contains(newCreated)) // if document collection doesn't have it - add it
                        docGroups.AddExistingChild(newCreated);
            }
        }

        public override void DisconnectChild(Artifact child)
        {
            base.DisconnectChild(child);
            // This mirrors ConnectArtifact: the comment leaves the other owner's loaded list as
            // well.
            if (Owner is DocumentArtifact) // if owner is document - then remove comment from user's collection
            {
                // check it's all right with user connection, and let's remove it if it is in collection
                Artifact user = (Artifact)child["user"];
                ArtifactCollection usersComments = (ArtifactCollection)user["comments"];
                if (usersComments.IsLoaded) // if loaded - check if it is already there
                    if (usersComments.Artifacts.Contains(child)) // if yes, remove 
                        usersComments.Artifacts.Remove(child); // remove existing child from user's comments list
            }
            else if (Owner is UserArtifact) // if owner is user - then remove from document's connections
            {
                Artifact doc = (Artifact)child["document"];
                ArtifactCollection docComments = (ArtifactCollection)doc["comments"];
                if (docComments.IsLoaded) // if loaded - allready has it
                    if (docComments.Artifacts.Contains(child)) // if document collection contains it,remove it
                        docComments.Artifacts.Remove(child);
            }
        }              
    }
}

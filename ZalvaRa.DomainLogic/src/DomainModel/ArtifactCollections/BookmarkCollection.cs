namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
    using System;
    using System.Collections.Generic;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.CoreObjects;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.Interfaces;

    // this class represents a collection of bookmarks placed in children relation with folder or document
    // only difference with other collections is defined constants for collection
    public class BookmarkCollection : ArtifactCollection
    {
        
         public override string TableName
        {
            get { return BookmarkArtifact.SourceTable; }
        }

        public override string IDField
        {
            get { return BookmarkArtifact.PrimaryKey; }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get { return BookmarkArtifact.Finder; }
        }

        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get 
            {             
                // A bookmark belongs to both a folder and a document; any owner that is not a
                // folder is treated as a document.
                if (Owner is FolderArtifact)
                {
                    return BookmarksGateway.GetByFolder;
                }
                else
                {
                    return BookmarksGateway.GetByDocument;
                }
            }
        }

        public override Type ContainerArtifactType
        {
            get { return typeof(BookmarkArtifact); }
        }

        public BookmarkCollection(FolderArtifact owner) : base(owner) { }

        public BookmarkCollection(DocumentArtifact owner): base(owner){}

        protected override void BindNewChildToParent(ZalvaRa.DomainLogic.DomainModel.Artifacts.ArtifactStub stub)
        {
            // base method actually just sets ID field to -1 to indicate that this artifact has to be 
            // created. Otherwise collection will not see it and do not call storing method
            base.BindNewChildToParent(stub);
            // in additional this collection sets the correspomding field (in artifact we defined when we create this collection)
            // to be able to store it later within it's parent id
            if (Owner is FolderArtifact)
            {
                stub["folderID"] = Owner.ID;
            }
            else
            {
                stub["documentID"] = Owner.ID;
            }
        }

        protected override void ConnectArtifact(Artifact newCreated)
        {            
            base.ConnectArtifact(newCreated);
            // The new bookmark is mirrored into its other parent's list, but only if that list is
            // loaded. An unloaded list picks it up from the database when it loads.
            if (Owner is DocumentArtifact) // if owner is document - then add bookmark to folder collection
            {
                // here we search all collections and if they are loaded - then we check if this bookmark
                // is accessible through them already - if yes - skip, if not - add artifact
                // maybe should be removed because in cache version - people won't see update

                // check it's all right with folder connection, and let's add it to bookmarks collection - if collection are alreayd loaded
                Artifact folder = (Artifact)newCreated["folder"];
                ArtifactCollection folderBookmarks = (ArtifactCollection)folder["bookmarks"];
                if (folderBookmarks.IsLoaded) // if loaded - check if it is already there
                    if (!folderBookmarks.Artifacts.Contains(newCreated)) // if not - add (len or null doesn't mather)
                        folderBookmarks.AddExistingChild(newCreated); // add existing child to folder's bookmarks list

            }
            else if (Owner is FolderArtifact) // if owner is folder - then add to document's connections
            {
                Artifact document = (Artifact)newCreated["document"];
                ArtifactCollection docCollection = (ArtifactCollection)document["bookmarks"];
                if (docCollection.IsLoaded) // if loaded - allready has it
                    if (!docCollection.Artifacts.Contains(newCreated)) // if document collection doesn't have it - add it
                        docCollection.AddExistingChild(newCreated);
            }
        }

        public override void DisconnectChild(Artifact child)
        { 
            base.DisconnectChild(child);
            // This mirrors ConnectArtifact: the child is also removed from its other parent's list
            // if that list is loaded.
            if (Owner is DocumentArtifact) // if owner is document - then remove bookmark from folder collection
            {
                // check it's all right with folder connection, and let's remove it from bookmarks collection - if collection are alreayd loaded
                Artifact folder = (Artifact)child["folder"];
                ArtifactCollection folderBookmarks = (ArtifactCollection)folder["bookmarks"];
                if (folderBookmarks.IsLoaded) // if loaded - check if it is already there
                    if (folderBookmarks.Artifacts.Contains(child)) // disconnect it
                        folderBookmarks.Artifacts.Remove(child); // remove existing child from folder's bookmarks list
            }
            else if (Owner is FolderArtifact) // if owner is folder - then remove from document's connections
            {
                Artifact document = (Artifact)child["document"];
                ArtifactCollection docCollection = (ArtifactCollection)document["bookmarks"];
                if (docCollection.IsLoaded) // if loaded - allready has it
                    if (docCollection.Artifacts.Contains(child)) // if document collection contains it,remove it
                        docCollection.Artifacts.Remove(child);
            }            
        }
    }
}

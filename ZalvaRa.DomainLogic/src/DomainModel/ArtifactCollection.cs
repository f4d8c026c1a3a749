namespace ZalvaRa.DomainLogic.DomainModel
{
    using System;
    using System.Collections.Generic;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.CoreObjects;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.CoreObjects.Commands;

    // along with artifact - is a major class here
    // holds all behaviour - should be inherited in other classes to determine get/save/create/delete/
    public abstract class ArtifactCollection
    {
        /// <summary>
        /// Base class for lazily loaded child lists; subclasses provide the table, key field,
        /// gateways and child type.
        /// </summary>
        protected Artifact _Owner;
        protected bool _IsLoaded;
        protected bool _Loading;

        protected List<Artifact> _Artifacts; // collection is a wrapper around list of artifacts
        
        public ArtifactCollection(Artifact Owner)
        {
            _Owner = Owner;
        }
        
        public Artifact Owner
        {
            get { return this._Owner; }
            protected set { this._Owner = value; }
        }

        public bool IsLoaded
        {
            get { return this._IsLoaded; }
            protected set { this._IsLoaded = value; }
        }

        public bool Loading
        {
            get { return this._Loading; }
            protected set { this._Loading = value; }
        }

        /// <summary>
        /// Resets the collection to "never loaded", so the next access to Artifacts queues a fresh
        /// load.
        /// </summary>
        public void Invalidate()
        {
            _IsLoaded = false;
            _Loading = false;
            if (_Artifacts != null)
            {
                // collection could have been loaded from cache
                // so we don't need to clear - instead it would be nice to release each
                // child artifacet to make possible trash bin to sweep them 
                // (unless they are needed by something else)
                _Artifacts.Clear();
                // Setting the list to null means readers get null until a reload has finished.
                _Artifacts = null;
            }
        }        

        public List<Artifact> Artifacts
        {
            get 
            {
                // This starts an asynchronous load and returns the current list, which is null on
                // the first access. Callers must wait for the CONNECTIONS notification or use
                // StartLoadingSync.
                if (!_IsLoaded && !_Loading)
                {
                    // The flag is set before the load is queued, so a command that runs
                    // synchronously and finishes (or fails) first leaves the final state.
                    Loading = true;
                    LoadArtifacts();
                }
                return _Artifacts;
            }

            internal set 
            {
                _Loading = false;
                if (value != null)
                    _IsLoaded = true;
                _Artifacts = value; 
            }
        }

        // basic values for get/save/etc methods
        public virtual string TableName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string IDField
        {
            get { throw new NotImplementedException(); }
        }

        public virtual Artifact.GetReaderDeleg FindDelegate
        {
            get { throw new NotImplementedException(); }
        }

        public virtual Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get { throw new NotImplementedException(); }
        }

        public virtual Type ContainerArtifactType
        {
            get { throw new NotImplementedException(); }
        }
        
        public ArtifactStub AddNewChild()
        {
            // The list must exist here; before loading it could be null and the child could not be
            // appended.
            if (!IsLoaded)
                throw new Exception("Adding child possible only when collection is loaded");

            ArtifactStub newBookmark = new ArtifactStub();
            newBookmark.GeneratePropertiesStub(TableName, IDField, ContainerArtifactType);
            BindNewChildToParent(newBookmark);

            return newBookmark;
        }

        public void AddExistingChild(Artifact art)
        {
            if (!IsLoaded)
                throw new Exception("Adding child possible only when collection is loaded");

            // special form of adding - used when bookmark is moved from one folder to another or stuff like that
            // so artifact itself is not changed - but it's parent (or multiple parents) are actually changed
            Artifacts.Add(art); // append to collection
            ConnectArtifact(art); // make pointer back from artifact to collection           
        }       

        // binds stub to current object - in order to be stored as child inside this object
        protected virtual void BindNewChildToParent(ZalvaRa.DomainLogic.DomainModel.Artifacts.ArtifactStub stub)
        {
            // An ID of -1 marks the stub as not yet stored, so the create command inserts it.
            stub[IDField] = -1;
        }

        public Artifact SaveChild(ArtifactStub stub)
        {
            CreateArtifactArgs args = new CreateArtifactArgs();
            args.art = stub;
            args.collection = this;
            // The create command runs synchronously and is expected to append the new artifact at
            // the end of Artifacts.
            BalanceCore.Instance.ExecuteCommand(CreateArtifactCommand.name, args, -1);  // after Artifacts will be filled the logic of this collection can do anything with freshly
            // created child

            // so we just call callback - which afterwards will return
            // The command replaces the stub in args.art with the created child; a failed create
            // leaves the stub there.
            if (args.art == null || args.art is ArtifactStub)
                throw new Exception("Creating a child of " + this + " failed");
            ConnectArtifact(args.art); // try to connect it to current artifacts (same as doing a double-move operation)
            return args.art;
        }

        /// <summary>
        /// This does nothing by default; collections that share children with a second owner
        /// override it to keep both lists in step.
        /// </summary>
        protected virtual void ConnectArtifact(Artifact newCreated)
        {
            // try to "attach" newly created artifact to current collection
            // for example for folders, once bookmark is created - you want to add it
            // to the list of children too - without recretinh children                       
        }

        /// <summary>
        /// A child moved here from another owner is stored under this one: its owner ID field and
        /// its link to the owner are set, and it is saved, when the ID differs.
        /// </summary>
        protected void StoreOwner(Artifact child, string ownerIDField, string ownerLink)
        {
            if (int.Parse(child[ownerIDField].ToString()) == Owner.ID)
                return;
            child[ownerIDField] = Owner.ID;
            child._connections[ownerLink] = Owner;
            child.Save();
        }

        public virtual void DisconnectChild(Artifact child)
        {
            // simply remove it from collection, if not already removed
            List<Artifact> list = this.Artifacts;
            if (list != null)
                list.Remove(child);
        }

        public void DeleteChild(Artifact child)
        {
            // The child leaves the in-memory list at once, while the database delete is only
            // queued.
            DisconnectChild(child);
            DeleteArtifactArgs args = new DeleteArtifactArgs();
            args.art = child;
            args.collection = this;
            BalanceCore.Instance.PushCommand(DeleteArtifactCommand.name, args);

        }

        public void StartLoading()
        {
            if (!_IsLoaded && !_Loading)
            {
                Loading = true;
                LoadArtifacts();
            }
        }

        /// <summary>
        /// If a load is already in progress, this waits for the whole command queue instead of
        /// starting a second load.
        /// </summary>
        public void StartLoadingSync()
        {
            if (_IsLoaded) return;
            if (_Loading)
            {
                BalanceCore.Instance.WaitQueueToComplete();
                return;
            }
            Loading = true;
            LoadArtifactsSync();
        }

        protected virtual void LoadArtifacts()
        {
            GetConnectedArgs args = new GetConnectedArgs();
            args.art = this.Owner;
            args.collection = this;
            BalanceCore.Instance.PushCommand(GetConnectedCommand.name, args);
        }

        protected virtual void LoadArtifactsSync()
        {
            GetConnectedArgs args = new GetConnectedArgs();
            args.art = this.Owner;
            args.collection = this;
            BalanceCore.Instance.ExecuteCommand(GetConnectedCommand.name, args, -1);
        }             
    

        public override string ToString()
        {
            // This throws if the collection was created without an owner.
            return String.Format("{0} : Owner='{1}'", this.GetType().ToString(), Owner.ToString());
        }
    }
}

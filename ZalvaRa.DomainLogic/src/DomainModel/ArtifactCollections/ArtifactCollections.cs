/*
 * Defines typed child collections that tell the ArtifactCollection base which table, key column,
 * row finder and artifact type each kind of child uses, and which gateway query loads the children
 * of a given owner. When a child is created or attached, BindNewChildToParent writes the owner's
 * ID into the new stub, and ConnectArtifact records the link. The link is either a row in a link
 * table (subscribers to groups, topics to documents) or a foreign key column on the child. Each
 * connect or disconnect also mirrors the change into the opposite side's collection, but only when
 * that collection is already loaded. UpdateCollection numbers new updates from the loaded set, and
 * UpdateDocumentsCollection fills itself by running a generation command instead of a gateway
 * query.
 */
namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
    using System;
    using System.Collections.Generic;

    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.CoreObjects;
    using ZalvaRa.DomainLogic.DomainModel;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.CoreObjects.Commands;

    /// <summary>
    /// Set o subscribers
    /// </summary>
    public class SubscribersCollection : ArtifactCollection
    {
        /// <summary>
        /// Children are read from the table SubscriberArtifact names, while the group membership
        /// itself lives in the separate subscribersgroups link table written by ConnectArtifact.
        /// </summary>
        public override string TableName
        {
            get
            {
                return SubscriberArtifact.SourceTable;
            }
        }

        public override string IDField
        {
            get
            {
                return SubscriberArtifact.PrimaryKey;
            }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get
            {
                return SubscriberArtifact.Finder;
            }
        }

        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get
            {
                // Loads the subscribers of the owning group by the group's ID, a different query
                // from FindDelegate, which reads one subscriber by its own ID.
                return (new Artifact.GetReaderDeleg (DatabaseLayer.Gateways.SubscribersGateway.GetByGroupID));
            }
        }

        public override Type ContainerArtifactType
        {
            get
            {
                return typeof (SubscriberArtifact);
            }
        }

        /// <summary>
        /// Only a group can own this collection, which is why ConnectArtifact and DisconnectChild
        /// can write Owner.ID as the GroupID.
        /// </summary>
        public SubscribersCollection (GroupArtifact owner) : base (owner)
        {}

        protected override void ConnectArtifact (Artifact newCreated)
        {
            // The base class links the subscriber first; after that a row pairing GroupID and
            // SubscriberID is saved into the link table.
            base.ConnectArtifact (newCreated);
            // The template is generated once from the subscribersgroups table and kept in a static
            // field shared by every SubscribersCollection; later calls clone its column set
            // instead of generating it again. With a null type, GeneratePropertiesStub sets no
            // finder on it.
            if (cachedStub == null)
            {
                cachedStub = new ArtifactStub ();
                cachedStub.GeneratePropertiesStub ("subscribersgroups", "", null);
            }
            ArtifactStub stb = new ArtifactStub ();
            // Each save works on a fresh clone whose values all start null, so the shared template
            // itself is never filled or saved.
            stb.ClonePropertiesStub (cachedStub);
            stb["GroupID"] = Owner.ID;
            stb["SubscriberID"] = newCreated.ID;
            stb.Save ();

            // The subscriber's own groups collection gets this group only when it is already
            // loaded; an unloaded one is left alone, and the Contains test stops a second copy
            // being added.
            if (Owner is GroupArtifact)
            {
                ArtifactCollection coll = (ArtifactCollection) newCreated["groups"];
                if ((	coll.IsLoaded) &&
                    (	! coll.Artifacts.Contains (Owner))
                )
                {
                    coll.AddExistingChild (Owner);
                }
            }
        }

        public override void DisconnectChild(Artifact child)
        {
            // This mirrors ConnectArtifact: the link row for the same GroupID and SubscriberID
            // pair is deleted, then the group is dropped from the subscriber's groups collection
            // if it is loaded and still holds it.
            base.DisconnectChild(child);
            if (cachedStub == null)
            {
                cachedStub = new ArtifactStub() ;
                cachedStub.GeneratePropertiesStub("subscribersgroups", "", null);
            }

            // clone cached stub and delete subscriber link
            ArtifactStub stb = new ArtifactStub() ;
            stb.ClonePropertiesStub(cachedStub);
            stb["GroupID"] = Owner.ID;
            stb["SubscriberID"] = child.ID;
            stb.Delete();

            if (Owner is GroupArtifact)
            {
                ArtifactCollection coll = (ArtifactCollection) child["groups"];
                if ((	coll.IsLoaded) &&
                    (	coll.Artifacts.Contains (Owner)))
                {
                    coll.DisconnectChild(Owner);
                }
            }
        }

        public override string ToString ()
        {
            return string.Format ("ArtifactCollection.SubscribersCollection : Owner='{0}'", Owner.ToString ());
        }

        
        /// <summary>
        /// Static, so one template serves all instances; it is filled lazily by the first connect
        /// or disconnect.
        /// </summary>
        private static ArtifactStub cachedStub ;
    }

    /// <summary>
    /// коллекция подписок (между подписчиком и изданием)
    /// </summary>
    public class SubscriptionCollection : ArtifactCollection
    {
        /// <summary>
        /// A subscription is a row of its own linking a subscriber to an edition, so no separate
        /// link table is written here. The owner's ID goes into the child's column in
        /// BindNewChildToParent.
        /// </summary>
        public override string TableName
        {
            get
            {
                return SubscriptionArtifact.SourceTable;
            }
        }

        public override string IDField
        {
            get
            {
                return SubscriptionArtifact.PrimaryKey;
            }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get
            {
                return SubscriptionArtifact.Finder;
            }
        }

        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get
            {
                // The owner type picks the query: an edition lists its subscriptions by edition,
                // and any other owner (only a subscriber, given the constructors) lists them by
                // subscriber.
                if (Owner is EditionArtifact)
                {
                    return (new Artifact.GetReaderDeleg (DatabaseLayer.Gateways.SubscriptionsGateway.GetByEdition));
                }
                else
                {
                    return (new Artifact.GetReaderDeleg (DatabaseLayer.Gateways.SubscriptionsGateway.FindBySubscriber));
                }
            }
        }

        public override Type ContainerArtifactType
        {
            get
            {
                return typeof (SubscriptionArtifact);
            }
        }

        /// <summary>
        /// The two constructors limit the owner to an edition or a subscriber, the two cases every
        /// override below branches on.
        /// </summary>
        public SubscriptionCollection (EditionArtifact owner) : base (owner)
        {
        }

        public SubscriptionCollection (SubscriberArtifact owner) : base (owner)
        {
        }

        protected override void BindNewChildToParent (ArtifactStub stub)
        {
            base.BindNewChildToParent (stub);
            // Only the foreign key for the side that owns this collection is filled; the other
            // side's ID is not set here.
            if (Owner is SubscriberArtifact)
            {
                stub["SubscriberID"] = Owner.ID;
            }
            else
                if (Owner is EditionArtifact)
            {
                stub["EditionID"] = Owner.ID;
            }
        }

        protected override void ConnectArtifact (Artifact newCreated)
        {
            base.ConnectArtifact (newCreated);

            // After the base link, the same subscription instance is added to the opposite side's
            // subscriptions collection. It goes through the child's edition when a subscriber owns
            // this collection, and through its subscriber when an edition does. For example, a
            // subscription added under subscriber 5 for edition 9 also appears in edition 9's
            // subscriptions, if that collection is loaded.
            if (Owner is SubscriberArtifact)
            {
                ArtifactCollection coll =(	ArtifactCollection) ((Artifact) newCreated["edition"])["subscriptions"];
                if ((	coll.IsLoaded) &&
                    (	! coll.Artifacts.Contains (newCreated))
                )
                {
                    coll.AddExistingChild (newCreated);
                }
            }
            else
                if (Owner is EditionArtifact)
            {
                ArtifactCollection coll = (ArtifactCollection) ((Artifact) newCreated["subscriber"])["subscriptions"];
                if ((	coll.IsLoaded) &&
                    (	! coll.Artifacts.Contains (newCreated))
                )
                {
                    coll.AddExistingChild (newCreated);
                }
            }
        }

        public override void DisconnectChild (Artifact child)
        {
            base.DisconnectChild (child);

            // Removal is mirrored the same way, and only when the other side's loaded collection
            // still contains the child.
            if (Owner is SubscriberArtifact)
            {
                ArtifactCollection coll = (ArtifactCollection) ((Artifact) child["edition"])["subscriptions"];

                if ((	coll.IsLoaded) &&
                    (	coll.Artifacts.Contains (child)))
                {
                    coll.DisconnectChild (child);
                }
            }
            else
                if (Owner is EditionArtifact)
            {
                ArtifactCollection coll = (ArtifactCollection) ((Artifact) child["subscriber"])["subscriptions"];

                if ((	coll.IsLoaded) &&
                    (	coll.Artifacts.Contains (child)))
                {
                    coll.DisconnectChild (child);
                }
            }
        }

        public override string ToString ()
        {
            return string.Format ("ArtifactCollection.SubscriptionCollection : Owner='{0}'", Owner.ToString ());
        }
    }

    /// <summary>
    /// Set of super topics
    /// </summary>
    internal class SuperTopicCollection : ArtifactCollection
    {
        public override string TableName
        {
            get
            {
                return SuperTopicArtifact.SourceTable;
            }
        }

        public override string IDField
        {
            get
            {
                return SuperTopicArtifact.PrimaryKey;
            }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get
            {
                return SuperTopicArtifact.Finder;
            }
        }

        /// <summary>
        /// Super topics are owned only by editions, so one query by edition serves every instance.
        /// </summary>
        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get
            {
                return (new Artifact.GetReaderDeleg (DatabaseLayer.Gateways.SuperTopicsGateway.GetByEdition));
            }
        }

        public override Type ContainerArtifactType
        {
            get
            {
                return typeof (SuperTopicArtifact);
            }
        }

        public SuperTopicCollection (EditionArtifact owner) : base (owner)
        {
        }
        
        protected override void BindNewChildToParent (ArtifactStub stub)
        {
            base.BindNewChildToParent (stub);
            // Lower-case editionid is the foreign key column, the same name passed to StoreOwner
            // in ConnectArtifact.
            stub["editionid"] = Owner.ID;
        }

        /// <summary>
        /// A super topic moved here from another edition is stored under this one.
        /// </summary>
        protected override void ConnectArtifact (Artifact newCreated)
        {
            base.ConnectArtifact (newCreated);
            // The column name matches the one BindNewChildToParent fills, so moved and newly
            // created super topics are keyed by the same column.
            StoreOwner (newCreated, "editionid", "edition");
        }

        public override string ToString ()
        {
            return string.Format ("ArtifactCollection.SuperTopicsCollection : Owner='{0}'", Owner.ToString ());
        }
    }

    /// <summary>
    /// topic collection
    /// </summary>
    internal class TopicsCollection : ArtifactCollection
    {
        public override string TableName
        {
            get
            {
                return TopicArtifact.SourceTable;
            }
        }

        public override string IDField
        {
            get
            {
                return TopicArtifact.PrimaryKey;
            }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get
            {
                return TopicArtifact.Finder;
            }
        }

        /// <summary>
        /// A super topic owns its topics through their supertopicid column. Any other owner, which
        /// the constructors limit to a document, uses the FindByDocument query.
        /// </summary>
        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get
            {
                if (Owner is SuperTopicArtifact)
                {
                    return (new Artifact.GetReaderDeleg (DatabaseLayer.Gateways.TopicsGateway.FindBySuperTopic));
                }
                else
                {
                    return (new Artifact.GetReaderDeleg (DatabaseLayer.Gateways.TopicsGateway.FindByDocument));
                }
            }
        }

        public override Type ContainerArtifactType
        {
            get
            {
                return typeof (TopicArtifact);
            }
        }
        
        public TopicsCollection (SuperTopicArtifact owner) : base (owner)
        {
        }

        public TopicsCollection (DocumentArtifact owner) : base (owner)
        {
        }

        protected override void BindNewChildToParent (ArtifactStub stub)
        {
            base.BindNewChildToParent (stub);
            // Only a super-topic owner sets the foreign key; a document's topics are tied to it by
            // a documentstopics row written in ConnectArtifact instead.
            if (Owner is SuperTopicArtifact)
            {
                stub["supertopicid"] = Owner.ID;
            }
        }

        protected override void ConnectArtifact (Artifact newCreated)
        {
            base.ConnectArtifact (newCreated);
            // For a document owner, a documentstopics row pairing TopicID and DocumentID is saved.
            // The document is then added to the topic's documents collection if that collection is
            // loaded and lacks it.
            if (Owner is DocumentArtifact)
            {
                // Unlike SubscribersCollection, this template is an instance field, so each
                // TopicsCollection generates its own on first use.
                if (cachedStub == null)
                {
                    cachedStub = new ArtifactStub ();
                    cachedStub.GeneratePropertiesStub ("documentstopics", "", null);
                }
                ArtifactStub stb = new ArtifactStub  ();
                stb.ClonePropertiesStub (cachedStub);
                stb["TopicID"] = newCreated.ID;
                stb["DocumentID"] = Owner.ID;
                stb.Save ();
                
                ArtifactCollection coll =(	ArtifactCollection) newCreated["documents"];
                if ((	coll.IsLoaded) &&
                    (	! coll.Artifacts.Contains (Owner)))
                {
                    coll.AddExistingChild (Owner);
                }
            }
            else
                if (Owner is SuperTopicArtifact)
            {
                // For a super-topic owner, the topic is rewritten and saved synchronously only
                // when its stored supertopicid differs from this owner. For example, supertopicid
                // 3 under owner 7 becomes 7. A topic created here already has the right value from
                // BindNewChildToParent, so no extra save happens.
                if (int.Parse (newCreated["supertopicid"].ToString ()) != Owner.ID)
                {
                    newCreated["supertopicid"] = Owner.ID;
                    newCreated.SaveSync ();
                }
            }
        }

        public override void DisconnectChild (Artifact child)
        {
            base.DisconnectChild (child);
            // Only document owners have a link row to delete; removing a topic from a super topic
            // does nothing here beyond the base call.
            if (Owner is DocumentArtifact)
            {
				// only available in documents
                if (cachedStub == null)
                {
                    cachedStub = new ArtifactStub ();
                    cachedStub.GeneratePropertiesStub ("documentstopics", "", null);
                }
                ArtifactStub stb = new ArtifactStub ();
                stb.ClonePropertiesStub (cachedStub);
                stb["TopicID"] = child.ID;
                stb["DocumentID"] = Owner.ID;
                stb.Delete ();

                ArtifactCollection coll =(	ArtifactCollection) child["documents"];
                if ((	coll.IsLoaded) &&
                    (	coll.Artifacts.Contains (Owner)))
                {
                    coll.DisconnectChild (Owner);
                }
            }
        }
    
        public override string ToString ()
        {
            return string.Format ("ArtifactCollection.TopicsCollection : Owner='{0}'", Owner.ToString ());
        }

        /// <summary>
        /// Per-instance template for documentstopics rows, filled by the first connect or
        /// disconnect with a document owner.
        /// </summary>
        private ArtifactStub cachedStub ;
    }
    
    /// <summary>
    /// set of updates
    /// </summary>
    public class UpdateCollection : ArtifactCollection
    {
        public override string TableName
        {
            get
            {
                return UpdateArtifact.SourceTable;
            }
        }

        public override string IDField
        {
            get
            {
                return UpdateArtifact.PrimaryKey;
            }
        }

        public override Artifact.GetReaderDeleg FindDelegate
        {
            get
            {
                return UpdateArtifact.Finder;
            }
        }

        public override Artifact.GetReaderDeleg FindByOwnerDelegate
        {
            get
            {
                // Updates are always owned by a subscriber, so one query by subscriber ID loads
                // them.
                return (new Artifact.GetReaderDeleg (DatabaseLayer.Gateways.UpdatesGateway.GetBySubscriber));
            }
        }

        public override Type ContainerArtifactType
        {
            get
            {
                return typeof (UpdateArtifact);
            }
        }

        // CONSTRUCTOR
        public UpdateCollection (SubscriberArtifact owner) : base (owner)
        {
        }

        protected override void BindNewChildToParent (ArtifactStub stub)
        {
            base.BindNewChildToParent (stub);
            // New updates carry their subscriber's ID; AddNewUpdate sets the number and date.
            stub["SubscriberID"] = Owner.ID;
        }

        public override string ToString ()
        {
            return string.Format ("ArtifactCollection.UpdateDocuments : Owner='{0}'", Owner.ToString ());
        }

        /// <summary>
        /// Returns number of the last update
        /// </summary>
        public int LastUpdateNumber
        {
            // Scans the loaded updates for the highest updatenumber, starting from 0, so an empty
            // collection gives 0 and the first update becomes number 1. For updates numbered 1, 4
            // and 2, the result is 4.
            get
            {
                int ret = 0;
                foreach (Artifact art in Artifacts)
                {
                    ret = Math.Max (int.Parse (art["updatenumber"].ToString ()), ret);
                }
                return ret;
            }
        }

        /// <summary>
        /// appends a new update
        /// </summary>
        /// <param name="documents"></param>
        public UpdateArtifact AddNewUpdate (System.Collections.Generic.List <Artifact> documents)
        {
            // The next number comes from the in-memory updates, so the collection is loaded
            // first or numbers may repeat.
            StartLoadingSync ();
            // For example, with updates 1 to 3 loaded, nmr is 4.
            int nmr = LastUpdateNumber + 1;
            // The stub gets its number and the current local time before SaveChild stores it; the
            // returned artifact is cast to UpdateArtifact.
            ArtifactStub stub = AddNewChild ();
            stub["UpdateNumber"] = nmr;
            stub["UpdateDate"] = DateTime.Now;
            UpdateArtifact newUpd = (UpdateArtifact)SaveChild (stub);

            // The update's documents collection is loaded synchronously before anything is added,
            // so the documents join an already loaded set. An empty list leaves the update with no
            // documents.
            DocumentsCollection updDocs = (DocumentsCollection)newUpd["documents"];
            updDocs.StartLoadingSync ();
            foreach (Artifact doc in documents)
            {
                updDocs.AddExistingChild (doc);
            }

            return newUpd;
        }
    }

    /// <summary>
    /// updatable documents
    /// too complicated (
    /// </summary>
    public class UpdateDocumentsCollection : ArtifactCollection
    {
        // CONSTRUCTOR
        public UpdateDocumentsCollection (SubscriberArtifact owner) : base (owner)
        {
        }

        /// <summary>
        /// The flag is copied into the generation arguments every time LoadArtifacts or
        /// LoadArtifactsSync runs, so it must be set before loading.
        /// </summary>
        public void SetGenerationMethod (bool full)
        {
            genFull = full;
        }

        /// <summary>
        /// Instead of querying a table, loading queues a GenerateUpdateCommand through PushCommand
        /// and passes this collection and its subscriber in the arguments.
        /// </summary>
        protected override void LoadArtifacts ()
        {
            GenerateUpdateArgs args = new GenerateUpdateArgs ();
            // The constructor accepts only a subscriber, so this cast holds.
            args.art = (SubscriberArtifact) Owner;
            args.collection = this;
            args.FullGeneration = genFull;
            BalanceCore.Instance.PushCommand (GenerateUpdateCommand.name, args);
        }

        protected override void LoadArtifactsSync ()
        {
            GenerateUpdateArgs args = new GenerateUpdateArgs ();
            args.art = (SubscriberArtifact) Owner;
            args.collection = this;
            args.FullGeneration = genFull;
            // This runs the same command with the same arguments, but through ExecuteCommand
            // instead of queuing it.
            BalanceCore.Instance.ExecuteCommand (GenerateUpdateCommand.name, args, -1);
        }

        public override string ToString ()
        {
            return string.Format ("ArtifactCollection.UpdateCollection : Owner='{0}'", Owner.ToString ());
        }

        /// <summary>
        /// Defaults to full generation until SetGenerationMethod(false) is called.
        /// </summary>
        private bool genFull = true;
    }

}

namespace ZalvaRa.DomainLogic.DomainModel
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using log4net;
    using ZalvaRa.DatabaseLayer;
    using ZalvaRa.DatabaseLayer.Gateways;
    using ZalvaRa.DomainLogic.Logging;
    using ZalvaRa.DomainLogic.CoreObjects;
    using ZalvaRa.DomainLogic.DomainModel.Artifacts;
    using ZalvaRa.DomainLogic.Interfaces;
    using ZalvaRa.DomainLogic.CoreObjects.Commands;
    using System.Windows.Forms;

    /// <summary>
    /// general artifact class, existing in the system. Provides behaviour capable for all artifacts
    /// one instance per artifact - managed by the trash
    /// </summary>
    [Serializable]
    public class Artifact : ISerializable
    {
        /// <summary>
        /// loads artifact data and properties from gateway
        /// </summary>
        /// <param name="id">
        /// id of the artifact on whose behalf the gateway
        /// will be called
        /// </param>
        /// <returns>
        /// data reader with artifact data
        /// </returns>
        public delegate IDataReader GetReaderDeleg(int id);        

        /// <summary>
        /// Keys are stored in lower case, so the indexer lookup does not depend on case.
        /// </summary>
        internal Dictionary<string, object> _properties = new Dictionary<string, object>(); // container for all the artifact's properties
        internal Dictionary<string, object> _connections = new Dictionary<string, object>(); // all connections to other artifacts
        internal bool _Initialized;
        protected bool _PendingChanges;

        /// <summary>
        /// This field is never read here.
        /// </summary>
        internal bool Valid = true; // in future will mean that artifact is valid and needs to be updated

        // this constructor should be used from derrived classes:
        //  - first we call this :)
        //  - next: create all their properties
        public Artifact()
        {
        }

        // this constructor is for regular creation
        public Artifact(int id, IDataReader reader)
        {
            ID = id;
            CreateProperties(id, reader);
        }

        // shoud be used for laizy loading initiated by gui 
        public Artifact(int id, GetReaderDeleg getReader)
        {
            ID = id;
            CreateProperties(id, getReader);
        }

        /// <summary>
        /// special constructor for deserialization purposes
        /// </summary>
        /// <param name="info">
        /// information to deserialize from
        /// </param>
        /// <param name="context">context of filling
        /// </param>
        public Artifact(SerializationInfo info, StreamingContext context)
        {
            // create artifact from the serialization info. Instead of unknown artifact type
            // we use general artifact class. All tweaks after deserialization will be
            // performed by creators!
            foreach (SerializationEntry entry in info)
            {
                // "SP" is the reserved entry that holds the ID and BUri; every other entry becomes
                // a plain property. A property named "SP" would be taken for it.
                if (entry.Name != "SP")
                {
                    this._properties.Add(entry.Name, entry.Value);
                }
                else
                {
                    SerializeProperties _sp = (SerializeProperties)entry.Value;
                    ID = _sp.ID;
                    BUri = _sp.BUri;
                }
            }
        }
        
        // for arts with id loading data from database is done
        // with the given delegate
        protected void CreateProperties(int id, GetReaderDeleg getReader)
        {
            using (Connection connection = new Connection())
            using (IDataReader reader = getReader(id))
            {
                // Only the first row is used, and the result of Read is not checked. With no rows,
                // reading the field values fails.
                reader.Read();
                CreateProperties(id, reader);
            }
        }

        // now create properties as name / value pairs
        protected void CreateProperties(int id, IDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object val = reader.GetValue(i);

                // DBNull is turned into null, so callers test for null only.
                if (val == DBNull.Value)
                    val = null;
                // A duplicate column name in a result (compared in lower case) throws, because Add
                // does not overwrite.
                this._properties.Add(reader.GetName(i).ToLower(), 
                    val);
            }
        }

        // called by creator - this artifact is no longer needed - so let's destroy it
        // make sure it no pendants to other artifacts - and inform this artifact
        // that it should be destroyed
        // after this no collection will return that object
        internal void FinalRelease()
        {
            // Invalidating the collections breaks the links from cached children back to this
            // artifact.
            if (_connections == null) return;
            foreach (var conn in _connections.Values)
            {
                // currently connections could be ArtifactCollections
                ArtifactCollection col = conn as ArtifactCollection;
                if (col != null)
                    col.Invalidate();
            }
            _connections.Clear();            
        }
        
        #region Public interface
        // provides basic access to private members , 
        // responsible for storing all the artifacts properties and connections to other artifacts
        public int ID
        { get; protected set; }

        public String BUri
        { get; protected set; }

        public virtual String GetName(String culture)
        {
            // Any culture other than "ru" gets the Ukrainian name. A missing or null property
            // throws a NullReferenceException here.
            if (culture == "ru")
                return this["NameRus"].ToString();
            else
                return this["NameUkr"].ToString();
        }

        public bool Initialized
        {
            get { return this._Initialized; }
        }

        // Initializes artifacts connections to other artifacts
        public virtual void InitConnections()
        {
            this._Initialized = true;
        }

        // Usually used when user choose to update a view of an existing artifact
        public virtual void ReloadConnections()
        {
            // The flag is cleared first so that subclass overrides rebuild their connections
            // instead of skipping them.
            this._Initialized = false;
            InitConnections();
        }

        internal virtual void ReloadProperties(IDataReader r)
        {
            _properties.Clear();
            CreateProperties(ID, r);            
        }

        public virtual void Update()
        {
            // Only collections that were already loaded are reloaded, synchronously one after
            // another; unloaded ones stay lazy.
            foreach (var conn in _connections.Values)
            {
                if (conn is ArtifactCollection)
                {
                    ArtifactCollection col = (ArtifactCollection)conn;
                    if (col.IsLoaded)
                    {
                        col.Invalidate();
                        col.StartLoadingSync();
                    }
                }
            }
        }

        public bool PendingChanges
        {
            get { return this._PendingChanges; }
            internal set { this._PendingChanges = value; }
        }

        public object this[String key]
        {
            get
            {
                // Keys are lower-cased to match the way they are stored.
                key = key.ToLower();
                
                // all the properties stored as dictionary
                if (this._properties.ContainsKey(key))
                    return this._properties[key];
                // all properties that are references to other artifacts is stored separatelly as "connections"
                if (this._connections.ContainsKey(key))
                    return this._connections[key];

                // An unknown key returns null rather than throwing.
                return null;
            }

            set
            {
                key = key.ToLower();
                
                // The setter can only replace existing properties; an unknown key is ignored
                // silently and does not count as a change.
                if (this._properties.ContainsKey(key))
                {
                    _PendingChanges = true;
                    this._properties[key] = value; // must be boxed according to table specification
                    // for now - it's allowed to only replace values
                    
                    // kind a magic - if we change id field - need to actualize value of id property                    
                    if ((IDField != null) && (key == this.IDField.ToLower()))
                        this.ID = int.Parse(value.ToString());
                }
            }
        }

        public virtual ArtifactCollection GetChildren()
        {
            return null;
        }

        #endregion

        #region Implementation of ISerializable interface

        [Serializable]
        private class SerializeProperties
        {
            public int ID
            {
                get;
                set;
            }

            public string BUri
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Serializes this artifact to the serialization info
        /// </summary>
        /// <param name="info">serialization info
        /// </param>
        /// <param name="context">selialization context
        /// </param>
        /// <remarks>
        /// Every artifact will serialize only a minimal set of their properties
        /// and it could not be guannteed that during desirialization phase
        /// all the properties will be deserialized as well as the artifact itself.
        /// That's why creation of the artifact object should be done from the artifact class 
        /// by the appropriate creator, but not from serialization constructor. For the
        /// serialization purpose one should use only serialization constructor
        /// </remarks>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // empty prop sewt - for ID and stuff
            SerializeProperties _sp = new SerializeProperties() { ID = this.ID, BUri = this.BUri };
            // ID and BUri travel together in one entry; the serialization constructor reads them
            // back from "SP".
            info.AddValue("SP", _sp);

            foreach( KeyValuePair<String, object> kvp in this._properties)
            {
                info.AddValue(kvp.Key, kvp.Value);
            }
        }
        #endregion

        #region Artifact behaviour
        
        // toggle methods being implemented by inherited artifacts
        // these methods are not abstract - because they are bound to
        // behaviour of the artifact - but each one should implement it

        public virtual string TableName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string IDField
        {
            get { throw new NotImplementedException(); }
        }

        public virtual GetReaderDeleg FindDeleg
        {
            get { throw new NotImplementedException(); }
        }

        public virtual void Save()
        {
            // Without pending changes the save command is never queued.
            if (!PendingChanges) return; // do nothing if no pending changes have been made - make sence to move it before the call

            SaveArtifactArgs args = new SaveArtifactArgs();
            args.art = this;
            BalanceCore.Instance.PushCommand(SaveArtifactCommand.name, args);
        }

        public virtual void SaveSync()
        {
            if (!PendingChanges) return; // do nothing if no pending changes have been made - make sence to move it before the call

            SaveArtifactArgs args = new SaveArtifactArgs();
            args.art = this;
            BalanceCore.Instance.ExecuteCommand(SaveArtifactCommand.name, args, -1);
        }

        public virtual void Delete()
        {
            DeleteArtifactArgs args = new DeleteArtifactArgs();
            args.art = this;
            // A null collection means no collection is notified of the delete; unlike DeleteChild,
            // this removes the artifact from no list.
            args.collection = null;
            BalanceCore.Instance.PushCommand(DeleteArtifactCommand.name, args);
        }

        public override string ToString()
        {
            return "Artifact BUri = " + BUri;
        }

        #endregion
    }
}

/*
 * A stub is a detached artifact with ID -1 and the URI <stub>. It carries its own table name, key
 * column, finder and stubbed type instead of the fixed ones a concrete artifact reports.
 * GeneratePropertiesStub sets these from its arguments and runs CreateStubCommand on the stub.
 * ClonePropertiesStub copies them, plus the property names with null values, from another
 * artifact. SaveNew and SaveNewSync hand the stub to CreateArtifactCommand. Serialization stores
 * the four fields as one extra entry, _STBP_, which the deserializing constructor reads back.
 */
namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    using ZalvaRa.DomainLogic.CoreObjects.Commands;

    [Serializable]
    public class ArtifactStub : Artifact
    {
        private string tableName;
        private string primaryKey;
        private Type stubbedArtifact;
        private GetReaderDeleg findDeleg;

        public ArtifactStub () : base ()
        {
            ID = -1;
            BUri = "<stub>";
        }

        public override string GetName (string culture)
        {
            return "<stub>";
        }

        /// <summary>
        /// serialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ArtifactStub (SerializationInfo info, StreamingContext context) : base (info, context)
        {
            SerializationEntry item;
            SerializeProperties props;

            SerializationInfoEnumerator enumerator = info.GetEnumerator ();
            while (enumerator.MoveNext ())
            {
                item = enumerator.Current;
                // Entries are matched by name; only _STBP_ carries the stub's own fields.
                if (item.Name == "_STBP_")
                {
                    props = (SerializeProperties) item.Value;
                    this.tableName = props.tableName;
                    this.primaryKey = props.primaryKey;
                    this.findDeleg = props.findDeleg;
                    this.stubbedArtifact = props.stubbedArtifact;
                }
            }
            // Removing _STBP_ from _properties keeps the helper entry from showing up as a column
            // value of the stub.
            _properties.Remove ("_STBP_");
        }

        /// <summary>
        /// serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the four stub fields as a single nested object,
            // which is why SerializeProperties is itself marked serializable.
            base.GetObjectData (info, context);
            SerializeProperties props = new SerializeProperties ();
            props.tableName = this.tableName;
            props.findDeleg = this.findDeleg;
            props.primaryKey = this.primaryKey;
            props.stubbedArtifact = this.stubbedArtifact;
            info.AddValue ("_STBP_", props);
        }

        /// <summary>
        /// Underlying table
        /// </summary>
        public override string TableName
        {
            get
            {
                return tableName;
            }
        }

        /// <summary>
        /// primary key
        /// </summary>
        public override string IDField
        {
            get
            {
                return primaryKey;
            }
        }

        /// <summary>
        /// search delegate
        /// </summary>
        public override Artifact.GetReaderDeleg FindDeleg
        {
            get
            {
                return findDeleg;
            }
        }

        public Type StubbedArtifact
        {
            get
            {
                return stubbedArtifact;
            }
        }


        /// <summary>
        /// This function clonespropertiesstub
        /// </summary>
        /// <param name="prototype"></param>
        public void ClonePropertiesStub (Artifact prototype)
        {
            this.tableName = prototype.TableName;
            this.primaryKey = prototype.IDField;
            // Cloning a stub keeps its stubbed type rather than recording ArtifactStub, so a chain
            // of clones still points at the concrete type. Cloning a concrete artifact records its
            // runtime type.
            this.stubbedArtifact = prototype is ArtifactStub ? ((ArtifactStub) prototype).stubbedArtifact : prototype.GetType ();
            this.findDeleg = prototype.FindDeleg;
            // Only the names are copied and every value starts null, so values set on the
            // prototype are not carried over.
            foreach (KeyValuePair <string, Object> pair in prototype._properties)
            {
                this._properties.Add (pair.Key, null);
            }
        }

        /// <summary>
        /// This function generatespropertiesstub
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        /// <param name="stubbedArtifact"></param>
        public void GeneratePropertiesStub (string tableName, string primaryKey, Type stubbedArtifact)
        {
            this.tableName = tableName;
            this.primaryKey = primaryKey;
            this.stubbedArtifact = stubbedArtifact;
            // Without a type, findDeleg is left unchanged. With a type, its public static Finder
            // field is read by reflection, so the type must declare one, as the artifact classes
            // here do.
            if (stubbedArtifact != null)
            {
                this.findDeleg = (GetReaderDeleg) stubbedArtifact.GetField ("Finder").GetValue (null);
            }
            CreateStubArgs args = new CreateStubArgs ();
            args.stub = this;
            // The command runs synchronously, so the stub is ready when this method returns.
            ZalvaRa.DomainLogic.CoreObjects.BalanceCore.Instance.ExecuteCommand (CreateStubCommand.name, args, -1);
        }

        /// <summary>
        /// Saves stub
        /// </summary>
        public void SaveNew ()
        {
            // SaveNew queues the creation through PushCommand and returns at once, with no
            // collection attached.
            CreateArtifactArgs cArt = new CreateArtifactArgs ();
            cArt.art = this;
            cArt.collection = null;
            ZalvaRa.DomainLogic.CoreObjects.BalanceCore.Instance.PushCommand (CreateArtifactCommand.name, cArt);
        }

        /// <summary>
        /// Saves stub
        /// </summary>
        public Artifact SaveNewSync ()
        {
            CreateArtifactArgs cArt = new CreateArtifactArgs ();
            cArt.art = this;
            cArt.collection = null;
            // Unlike SaveNew, this waits for the command and returns whatever it left in cArt.art
            // rather than this stub.
            ZalvaRa.DomainLogic.CoreObjects.BalanceCore.Instance.ExecuteCommand (CreateArtifactCommand.name, cArt, -1);
            return cArt.art;
        }

        /// <summary>
        /// Holds the four stub fields for the single _STBP_ serialization entry.
        /// </summary>
        [Serializable]
        private class SerializeProperties
        {
            public string tableName
            {
                get;
                set;
            }

            public string primaryKey
            {
                get;
                set;
            }

            public Type stubbedArtifact
            {
                get;
                set;
            }

            public GetReaderDeleg findDeleg
            {
                get;
                set;
            }
        }
    }
}

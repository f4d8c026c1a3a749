/*
 * Artifact for an "Updates" row keyed by UpdateID, loaded by id through the updates gateway or
 * from an open reader. InitConnections links it to the subscriber named by its SubscriberID column
 * and to a documents collection. GetName depends on that subscriber link, so InitConnections must
 * run before GetName.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using Gateways = ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    [Serializable]
    public class UpdateArtifact : Artifact
    {

		public UpdateArtifact(int id)
			: base(id, new GetReaderDeleg(GetUpdateReader))
		{
			BUri = CreateBUri(id);
		}

        public UpdateArtifact(int id, IDataReader reader)
            : base(id, reader)
        {
			BUri = CreateBUri(id);
        }

		public UpdateArtifact(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public static string CreateBUri(int id)
		{
			return @"balance://update/" + id;
		}

        public override void InitConnections()
        {
            // This guard keeps a second call from rebuilding the subscriber and documents links.
            if (Initialized)
                return;
            base.InitConnections();
            // SubscriberID is read as text and parsed, so a missing or non-numeric value throws
            // here. The subscriber's own connections are initialised before it is stored.
            Artifact subscriber = ArtifactCreator.Create(typeof(SubscriberArtifact), Int32.Parse(this["SubscriberID"].ToString()), null);
            subscriber.InitConnections();
            _connections["subscriber"] = subscriber;
            _connections["documents"] = new DocumentsCollection(this);
        }
 
        public override ArtifactCollection GetChildren()
        {
            return null;
        }

		private static IDataReader GetUpdateReader(int id)
		{
			return Gateways.UpdatesGateway.Find(id);
		}

        public override String GetName(string culture)
        {
            // For example, updatenumber 12 yields "Update №12 for " followed by the subscriber's
            // ToString. This throws if InitConnections has not yet stored "subscriber".
            return "Update №" + _properties["updatenumber"].ToString() + " for " + _connections["subscriber"].ToString();
        } 

		public override String ToString()
		{
			return String.Format("Artifact.Update : ID={0}", ID);
		}

		public override String TableName
		{
			get { return SourceTable; }
		}

		public override String IDField
		{
			get { return PrimaryKey; }
		}

		public static readonly string SourceTable = "Updates";
		public static readonly string PrimaryKey = "UpdateID";

		public override GetReaderDeleg FindDeleg
		{
			get { return Finder; }
		}

		public static readonly GetReaderDeleg Finder = new GetReaderDeleg(Gateways.UpdatesGateway.Find);
    }
}

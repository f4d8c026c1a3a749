using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class SubscriptionArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Subscriptions";
		public static readonly string PrimaryKey 
			= "SubscriptionID";
		public static readonly GetReaderDeleg Finder 
			= new GetReaderDeleg(SubscriptionsGateway.Find);

		#endregion

		#region Constructors

		public SubscriptionArtifact(int id)
			: base(id, new GetReaderDeleg(GetSubscriptionReader))
		{
			BUri = CreateBUri(id);
		}

		public SubscriptionArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public SubscriptionArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		#endregion //constructors

		#region Static methods

		public static string CreateBUri(int id)
		{
			return "balance://subscription/" + id;
		}

		#endregion //static methods


		#region Members

		public override void InitConnections()
		{
			if (Initialized)
				return;

			base.InitConnections();

			// The edition is resolved first; if its id text fails int.Parse, the subscriber is
			// never looked up.
			Artifact de_art = ArtifactCreator.Create(
				typeof(EditionArtifact),
				int.Parse(this["EditionID"].ToString()),
				null);
			de_art.InitConnections();
			this._connections["edition"] = de_art;

			Artifact sa_art = ArtifactCreator.Create(
				typeof(SubscriberArtifact),
				int.Parse(this["SubscriberID"].ToString()),
				null);
			// Initializing the subscriber sets up its collections as defined in
			// SubscriberArtifact.
			sa_art.InitConnections();
			this._connections["subscriber"] = sa_art;

		}
		
		public override ArtifactCollection GetChildren()
		{
			return null;
		}

		private static IDataReader GetSubscriptionReader(int id)
		{
			return SubscriptionsGateway.Find(id);
		}

		public override string GetName(string culture)
		{
			// Appends the edition artifact's ToString text to "Subscription to "; culture is
			// ignored.
			return "Subscription to " + this._connections["edition"].ToString();
		}

		public override string ToString()
		{
			return String.Format("Artifact.Subscription : ID={0}", this.ID);
		}

		#endregion //Members

		#region Properties

		public override string TableName
		{
			get
			{
				return SourceTable;
			}
		}

		public override string IDField
		{
			get
			{
				return PrimaryKey;
			}
		}

		public override GetReaderDeleg FindDeleg
		{
			get
			{
				return Finder;
			}
		}

		#endregion //Properties
	}
}

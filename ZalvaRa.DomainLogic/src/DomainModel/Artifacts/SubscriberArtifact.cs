using System;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class SubscriberArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Subscribers";
		public static readonly string PrimaryKey = "SubscriberID";
		public static readonly GetReaderDeleg Finder = new GetReaderDeleg(SubscribersGateway.Find);

		#endregion

		#region Constructors

		public SubscriberArtifact(int id) : base(id, new GetReaderDeleg(GetSubscriberReader))
		{
			BUri = CreateBUri(id);
		}

		public SubscriberArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public SubscriberArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		#endregion //constructors

		#region Static methods

		public static string CreateBUri(int id)
		{
			return "balance://subscriber/" + id;
		}

		#endregion //static methods


		#region Members

		public override void InitConnections()
		{
			// After initialization, repeat calls return without replacing the four collections.
			if (Initialized)
				return;

			base.InitConnections();
			this._connections["subscriptions"] = new SubscriptionCollection(this);
			this._connections["updates"] = new UpdateCollection(this);
			this._connections["updatedocs"] = new UpdateDocumentsCollection(this);
			this._connections["groups"] = new GroupsCollection(this);
		}

		public override ArtifactCollection GetChildren()
		{
			// Of the four collections, only subscriptions is returned as children.
			return (ArtifactCollection)this._connections["subscriptions"];
		}

		private static IDataReader GetSubscriberReader(int id)
		{
			return SubscribersGateway.Find(id);
		}
		
		public override string GetName(string culture)
		{
			// Reads the fio column and ignores culture.
			return this._properties["fio"].ToString();
		}

		public override string ToString()
		{
			string SubscriberName = this.GetName("ru");
			return String.Format("Artifact.Subscriber : ID={0}, NameRus={1}", this.ID, SubscriberName);
		}

		// 0 - trial not exist
		// 1 - trial "balance" exist
		// 2 - trial "budget" exist
		// 3 - trial "agro" exist
		// 100 - trial "complete" exist
		public int IsTrial()
		{
			// Matching ignores surrounding spaces and case, so " trial_subscription_agro " returns
			// 3; any other company text returns 0.
			string str = this._properties["company"].ToString().Trim().ToUpper();
			if (str == "TRIAL_SUBSCRIPTION_BALANCE")
				return 1;
			if (str == "TRIAL_SUBSCRIPTION_BUDGET")
				return 2;
			if (str == "TRIAL_SUBSCRIPTION_AGRO")
				return 3;
			if (str == "TRIAL_SUBSCRIPTION_COMPLETE")
				return 100;
			return 0;
		}

		public string GetTrialName()
		{
			// Code 0, meaning no trial, and any code not listed here fall through to "ERROR".
			int tnum = IsTrial();
			if (tnum == 1)
				return "Баланс";
			if (tnum == 2)
				return "Баланс-бюджет";
			if (tnum == 3)
				return "Баланс-агро";
			if (tnum == 100)
				return "Баланс-комплект";
			return "ERROR";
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

		#endregion
	}
}

/*
 * Holds the groups a subscriber belongs to. This many-to-many link is stored as rows in
 * subscribersgroups. Connecting a group writes a row and deleting one removes it. In both cases
 * the group's own subscribers collection is updated, but only if it has already been loaded. The
 * row template is a static stub shared by every instance.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class GroupsCollection : ArtifactCollection
	{
		/// <summary>
		/// Built lazily by whichever of ConnectArtifact or DisconnectChild runs first. It is then
		/// cloned for each row.
		/// </summary>
		private static ArtifactStub cachedStub = null;

		public override string TableName
		{
			get
			{
				return GroupArtifact.SourceTable;
			}
		}
		public override string IDField
		{
			get
			{
				return GroupArtifact.PrimaryKey;
			}
		}
		public override Artifact.GetReaderDeleg FindDelegate
		{
			get
			{
				return GroupArtifact.Finder;
			}
		}
		public override Artifact.GetReaderDeleg FindByOwnerDelegate
		{
			get
			{
				return new Artifact.GetReaderDeleg(GroupsGateway.GetBySubscriber);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(GroupArtifact); }
		}

		public GroupsCollection(SubscriberArtifact owner)
			: base(owner) { }

		protected override void ConnectArtifact(Artifact newCreated)
		{
			base.ConnectArtifact(newCreated);

			if (cachedStub == null)
			{
				cachedStub = new ArtifactStub();
				cachedStub.GeneratePropertiesStub("subscribersgroups", "", null);
			}
			ArtifactStub subsGroupsStub = new ArtifactStub();
			subsGroupsStub.ClonePropertiesStub(cachedStub);
			subsGroupsStub["SubscriberID"] = Owner.ID;
			subsGroupsStub["GroupID"] = newCreated.ID;
			subsGroupsStub.Save();

			// The Contains guard stops the subscriber from being added twice. An unloaded
			// collection is left alone and will read the new row when it loads.
			ArtifactCollection subsColl = (ArtifactCollection)newCreated["subscribers"];
			if (subsColl.IsLoaded && !subsColl.Artifacts.Contains(Owner))
				subsColl.AddExistingChild(Owner);
		}

		public override void DisconnectChild(Artifact child)
		{
			base.DisconnectChild(child);
			
			if (cachedStub == null)
			{
				cachedStub = new ArtifactStub();
				cachedStub.GeneratePropertiesStub("subscribersgroups", "", null);
			}
			ArtifactStub subsGroupsStub = new ArtifactStub();
			subsGroupsStub.ClonePropertiesStub(cachedStub);
			subsGroupsStub["SubscriberID"] = Owner.ID;
			subsGroupsStub["GroupID"] = child.ID;
			// Rows are matched by SubscriberID and GroupID together, so only the link between this
			// subscriber and this group is deleted.
			subsGroupsStub.Delete();

			ArtifactCollection subsColl = (ArtifactCollection)child["subscribers"];
			if (subsColl.IsLoaded && subsColl.Artifacts.Contains(Owner))
				subsColl.DisconnectChild(Owner);
		}

		public override string ToString()
		{
			return string.Format("ArtifactCollection.GroupsCollection : Owner='{0}'", Owner.ToString());
		}
	}
}

/*
 * Holds the markers of either a document or a user. Each marker belongs to both, and the owner
 * type selects the gateway reader and the key set on new markers. Connecting or disconnecting a
 * marker also updates the other side's markers collection, but only when that collection is
 * already loaded, so both views agree in memory.
 */
using System;
using System.Collections.Generic;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class MarkersCollection : ArtifactCollection
	{
		public override string TableName
		{
			get
			{
				return MarkerArtifact.SourceTable;
			}
		}
		public override string IDField
		{
			get
			{
				return MarkerArtifact.PrimaryKey;
			}
		}
		public override Artifact.GetReaderDeleg FindDelegate
		{
			get
			{
				return MarkerArtifact.Finder;
			}
		}
		public override Artifact.GetReaderDeleg FindByOwnerDelegate
		{
			get
			{
				if (Owner is DocumentArtifact)
					return new Artifact.GetReaderDeleg(MarkersGateway.GetByDocument);
				else
					return new Artifact.GetReaderDeleg(MarkersGateway.GetByUser);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(MarkerArtifact); }
		}

		public MarkersCollection(DocumentArtifact owner)
			: base(owner) { }
		public MarkersCollection(UserArtifact owner)
			: base(owner)	{	}

		protected override void BindNewChildToParent(ArtifactStub stub)
		{
			base.BindNewChildToParent(stub);

			if (Owner is DocumentArtifact)
				stub["DocumentID"] = Owner.ID;
			else
				stub["UserID"] = Owner.ID;
		}

		protected override void ConnectArtifact(Artifact newCreated)
		{
			base.ConnectArtifact(newCreated);
			if (Owner is DocumentArtifact)
			{
				// The marker's user is read from its user property. If that user's markers list is
				// loaded, the marker is added there too. The Contains check prevents a duplicate
				// entry.
				Artifact user = (Artifact)newCreated["user"];
				ArtifactCollection markersColl = (ArtifactCollection)user["markers"];
				if (markersColl.IsLoaded && !markersColl.Artifacts.Contains(newCreated))
					markersColl.AddExistingChild(newCreated);
			}
			else if (Owner is UserArtifact)
			{
				Artifact document = (Artifact)newCreated["document"];
				ArtifactCollection markersColl = (ArtifactCollection)document["markers"];
				if (markersColl.IsLoaded && !markersColl.Artifacts.Contains(newCreated))
					markersColl.AddExistingChild(newCreated);
			}
		}

		public override void DisconnectChild(Artifact child)
		{
			base.DisconnectChild(child);

			if (Owner is DocumentArtifact)
			{
				Artifact user = (Artifact)child["user"];
				ArtifactCollection markersColl = (ArtifactCollection)user["markers"];
				// On this side the marker is removed from the list directly rather than through
				// DisconnectChild. Because of that, the other collection's disconnect logic does
				// not run a second time for the same marker.
				if (markersColl.IsLoaded && markersColl.Artifacts.Contains(child))
					markersColl.Artifacts.Remove(child);
			}
			else if (Owner is UserArtifact)
			{
				Artifact document = (Artifact)child["document"];
				ArtifactCollection markersColl = (ArtifactCollection)document["markers"];
				if (markersColl.IsLoaded && markersColl.Artifacts.Contains(child))
					markersColl.Artifacts.Remove(child);
			}
		}
	}
}

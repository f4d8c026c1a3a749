/*
 * Holds the issues of an edition. New issues get the edition's key before creation. Existing
 * issues connected here have their edition stored through the base StoreOwner helper.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class IssueCollection : ArtifactCollection
	{
		public override string TableName
		{
			get
			{
				return IssueArtifact.SourceTable;
			}
		}
		public override string IDField
		{
			get
			{
				return IssueArtifact.PrimaryKey;
			}
		}
		public override Artifact.GetReaderDeleg FindDelegate
		{
			get
			{
				return IssueArtifact.Finder;
			}
		}
		public override Artifact.GetReaderDeleg FindByOwnerDelegate
		{
			get
			{
				return IssuesGateway.GetByEdition;
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(IssueArtifact); }
		}

		public IssueCollection(EditionArtifact owner)
			: base(owner) {	}

		protected override void BindNewChildToParent(ArtifactStub stub)
		{
			base.BindNewChildToParent(stub);
			// Runs after the base binding, so the EditionID set here is what the new issue row
			// carries. This is the same column that StoreOwner writes on connect.
			stub["EditionID"] = Owner.ID;
		}

		/// <summary>
		/// An issue moved here from another edition is stored under this one.
		/// </summary>
		protected override void ConnectArtifact(Artifact newCreated)
		{
			base.ConnectArtifact(newCreated);
			StoreOwner(newCreated, "EditionID", "edition");
		}

		public override string ToString()
		{
			return string.Format("ArtifactCollection.IssueCollection : Owner='{0}'", Owner.ToString());
		}
	}
}

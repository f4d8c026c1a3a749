/*
 * Holds the rubrics of an edition. New rubrics get the edition's key before creation. Existing
 * rubrics connected here have their edition stored through the base StoreOwner helper.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class RubricsCollection : ArtifactCollection
	{
		public override string TableName
		{
			get
			{
				return RubricArtifact.SourceTable;
			}
		}
		public override string IDField
		{
			get
			{
				return RubricArtifact.PrimaryKey;
			}
		}
		public override Artifact.GetReaderDeleg FindDelegate
		{
			get
			{
				return RubricArtifact.Finder;
			}
		}
		public override Artifact.GetReaderDeleg FindByOwnerDelegate
		{
			get
			{
				return new Artifact.GetReaderDeleg(RubricsGateway.GetByEdition);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(RubricArtifact); }
		}

		public RubricsCollection(EditionArtifact owner)
			: base(owner) { }

		protected override void BindNewChildToParent(ArtifactStub stub)
		{
			base.BindNewChildToParent(stub);
			// This is set after the base binding, so the new rubric row is created under this
			// edition. StoreOwner on connect writes the same EditionID column.
			stub["EditionID"] = Owner.ID;
		}

		/// <summary>
		/// A rubric moved here from another edition is stored under this one.
		/// </summary>
		protected override void ConnectArtifact(Artifact newCreated)
		{
			base.ConnectArtifact(newCreated);
			StoreOwner(newCreated, "EditionID", "edition");
		}

		public override string ToString()
		{
			return string.Format("ArtifactCollection.RubricCollection : Owner='{0}'", Owner.ToString());
		}
	}
}

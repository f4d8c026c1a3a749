/*
 * Lists the documents the owner links to. Each link is a documentlinks row with relation OUTBOUND,
 * read through DocumentsGateway.GetOutbounds. Connecting or disconnecting a document saves or
 * deletes one such row. InboundsCollection reads the same rows from the target's side.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class OutboundsCollection : ArtifactCollection
	{
		private static ArtifactStub cachedStub = null;

		public override string TableName
		{
			get
			{
				return DocumentArtifact.SourceTable;
			}
		}
		public override string IDField
		{
			get
			{
				return DocumentArtifact.PrimaryKey;
			}
		}
		public override Artifact.GetReaderDeleg FindDelegate
		{
			get
			{
				return DocumentArtifact.Finder;
			}
		}
		public override Artifact.GetReaderDeleg FindByOwnerDelegate
		{
			get
			{
				return new Artifact.GetReaderDeleg(DocumentsGateway.GetOutbounds);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(DocumentArtifact); }
		}

		public OutboundsCollection(DocumentArtifact owner)
			: base(owner) { }

		protected override void ConnectArtifact(Artifact newCreated)
		{
			base.ConnectArtifact(newCreated);

			if (cachedStub == null)
			{
				cachedStub = new ArtifactStub();
				cachedStub.GeneratePropertiesStub("documentlinks", "", null);
			}
			ArtifactStub subsGroupsStub = new ArtifactStub();
			subsGroupsStub.ClonePropertiesStub(cachedStub);
			// The owner is the source and the connected document is the target. This is the
			// reverse of InboundsCollection's orientation for the same relation.
			subsGroupsStub["DocIDSource"] = Owner.ID;
			subsGroupsStub["DocIDTarget"] = newCreated.ID;
			subsGroupsStub["Relation"] = "OUTBOUND";
			subsGroupsStub.Save();
		}

		public override void DisconnectChild(Artifact child)
		{
			base.DisconnectChild(child);
			
			if (cachedStub == null)
			{
				cachedStub = new ArtifactStub();
				cachedStub.GeneratePropertiesStub("documentlinks", "", null);
			}
			ArtifactStub subsGroupsStub = new ArtifactStub();
			subsGroupsStub.ClonePropertiesStub(cachedStub);
			// The delete is matched on the same three values that were written at save.
			subsGroupsStub["DocIDSource"] = Owner.ID;
			subsGroupsStub["DocIDTarget"] = child.ID;
			subsGroupsStub["Relation"] = "OUTBOUND";
			subsGroupsStub.Delete();
		}
	}
}

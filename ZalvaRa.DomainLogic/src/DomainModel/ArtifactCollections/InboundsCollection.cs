/*
 * Lists the documents that link to the owning document. The links are rows in documentlinks, read
 * through DocumentsGateway.GetInbounds. Connecting or disconnecting a document saves or deletes
 * one row. A static stub, built once, serves as the template for those rows.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class InboundsCollection : ArtifactCollection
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
				return new Artifact.GetReaderDeleg(DocumentsGateway.GetInbounds);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(DocumentArtifact); }
		}

		public InboundsCollection(DocumentArtifact owner)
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
			// An inbound link is stored as an ordinary OUTBOUND row seen from the other end: the
			// connected document is the source and the owner is the target. Example: linking
			// document 5 into document 3's inbounds writes source 5, target 3.
			subsGroupsStub["DocIDSource"] = newCreated.ID;
			subsGroupsStub["DocIDTarget"] = Owner.ID;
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
			// The delete matches on source, target and relation, in the same orientation used when
			// the row was saved.
			subsGroupsStub["DocIDSource"] = child.ID;
			subsGroupsStub["DocIDTarget"] = Owner.ID;
			subsGroupsStub["Relation"] = "OUTBOUND";
			subsGroupsStub.Delete();
		}
	}
}

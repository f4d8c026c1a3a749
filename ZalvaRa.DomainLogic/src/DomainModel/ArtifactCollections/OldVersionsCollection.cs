/*
 * Holds the older versions of the owning document. Each version is a documentlinks row with
 * relation OLD_VERSION, read through GetLinkedOlderVersions. Connecting or disconnecting a
 * document saves or deletes one such row. NewVersionsCollection reads the same rows from the other
 * end and does not write them.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class OldVersionsCollection : ArtifactCollection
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
				return new Artifact.GetReaderDeleg(DocumentsGateway.GetLinkedOlderVersions);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(DocumentArtifact); }
		}

		public OldVersionsCollection(DocumentArtifact owner)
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
			// The owner, which is the newer document, is the source and the older version is the
			// target. Example: marking document 8 as an old version of document 12 writes source
			// 12, target 8.
			subsGroupsStub["DocIDSource"] = Owner.ID;
			subsGroupsStub["DocIDTarget"] = newCreated.ID;
			subsGroupsStub["Relation"] = "OLD_VERSION";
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
			// The delete matches all three values, so any other relation between the same two
			// documents is untouched.
			subsGroupsStub["DocIDSource"] = Owner.ID;
			subsGroupsStub["DocIDTarget"] = child.ID;
			subsGroupsStub["Relation"] = "OLD_VERSION";
			subsGroupsStub.Delete();
		}
	}
}

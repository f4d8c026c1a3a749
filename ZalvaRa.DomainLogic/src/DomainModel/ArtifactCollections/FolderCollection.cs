/*
 * Holds the folders under either a parent folder or a user. Child folders are read by parent, and
 * top-level folders are read by user. New folders are bound to the owner before they are created.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	public class FolderCollection : ArtifactCollection
	{
		public override string TableName
		{
			get
			{
				return FolderArtifact.SourceTable;
			}
		}
		public override string IDField
		{
			get
			{
				return FolderArtifact.PrimaryKey;
			}
		}
		public override Artifact.GetReaderDeleg FindDelegate
		{
			get
			{
				return FolderArtifact.Finder;
			}
		}
		public override Artifact.GetReaderDeleg FindByOwnerDelegate
		{
			get
			{
				if (Owner is FolderArtifact)
					return new Artifact.GetReaderDeleg(FoldersGateway.GetChildFolders);
				else
					return new Artifact.GetReaderDeleg(FoldersGateway.GetByUser);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(FolderArtifact); }
		}

		public FolderCollection(FolderArtifact owner) : base(owner) {}
		public FolderCollection(UserArtifact owner) : base(owner) {}

		protected override void BindNewChildToParent(ArtifactStub stub)
		{
			base.BindNewChildToParent(stub);

			// A subfolder records its parent in childtofolder and copies the parent's userid, so
			// it stays under the same user. A top-level folder takes the user's own ID.
			if (Owner is FolderArtifact)
			{
				stub["childtofolder"] = Owner.ID;
				stub["userid"] = Owner["userid"];
			}
			else
				stub["userid"] = Owner.ID;
		}
	}
}

/*
 * A read-only view of the newer versions of a document, read through
 * DocumentsGateway.GetLinkedNewerVersions. Attempts to connect or disconnect a document here
 * throw.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	/// <summary>
	/// Newer versions of a document, read only; versions are linked from the newer side through
	/// OldVersionsCollection.
	/// </summary>
	public class NewVersionsCollection : ArtifactCollection
	{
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
				return new Artifact.GetReaderDeleg(DocumentsGateway.GetLinkedNewerVersions);
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(DocumentArtifact); }
		}

		public NewVersionsCollection(DocumentArtifact owner)
			: base(owner) { }

		protected override void ConnectArtifact(Artifact newCreated)
		{
			// Neither override calls the base method, so the exception is raised before any base
			// handling runs.
			throw new InvalidOperationException();
		}

		public override void DisconnectChild(Artifact child)
		{
			throw new InvalidOperationException();
		}
	}
}

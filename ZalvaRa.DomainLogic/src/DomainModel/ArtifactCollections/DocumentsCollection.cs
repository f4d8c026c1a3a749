/*
 * Manages the documents that belong to an issue, rubric, topic, update or another document,
 * picking the gateway reader from the owner's runtime type. A document under an issue or rubric
 * carries the owner's key in its own row. Under an update or topic, the link is a separate row in
 * updatedocuments or documentstopics, which is written on connect and deleted on disconnect. For
 * topics, the document's own topics collection is kept in step whenever it is already loaded. Link
 * rows are cloned from stubs that are built once and held in static fields shared by every
 * instance.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DatabaseLayer;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
	internal class DocumentsCollection : ArtifactCollection
	{
		/// <summary>
		/// Each stub is generated on first use by whichever of ConnectArtifact or DisconnectChild
		/// runs first. Later link rows clone it, so GeneratePropertiesStub runs only once for each
		/// table.
		/// </summary>
		private static ArtifactStub cachedUpdateStub = null;
		private static ArtifactStub cachedTopicsStub = null;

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
		/// <summary>
		/// The reader is chosen on every get from the owner's runtime type. An owner of any type
		/// outside these five makes the getter throw NotImplementedException.
		/// </summary>
		public override Artifact.GetReaderDeleg FindByOwnerDelegate
		{
			get
			{
				if (Owner is IssueArtifact)
					return new Artifact.GetReaderDeleg(DocumentsGateway.GetByIssue);
				if (Owner is RubricArtifact)
					return new Artifact.GetReaderDeleg(DocumentsGateway.GetByRubric);
				if (Owner is TopicArtifact)
					return new Artifact.GetReaderDeleg(DocumentsGateway.GetByTopic);
				if (Owner is UpdateArtifact)
					return new Artifact.GetReaderDeleg(DocumentsGateway.GetByUpdate);
				if (Owner is DocumentArtifact)
					return new Artifact.GetReaderDeleg(DocumentsGateway.GetRelatedDocs);
				throw new NotImplementedException();
			}
		}
		public override Type ContainerArtifactType
		{
			get { return typeof(DocumentArtifact); }
		}

		public DocumentsCollection(IssueArtifact owner)
			: base(owner) {	}
		public DocumentsCollection(RubricArtifact owner)
			: base(owner) {	}
		public DocumentsCollection(TopicArtifact owner)
			: base(owner) { }
		public DocumentsCollection(UpdateArtifact owner)
			: base(owner) { }
		public DocumentsCollection(DocumentArtifact owner)
			: base(owner) {	}

		protected override void BindNewChildToParent(ArtifactStub stub)
		{
			base.BindNewChildToParent(stub);

			// Only issue and rubric ownership is a column on the document row. Topic and update
			// ownership goes through link rows in ConnectArtifact instead, so nothing is set here
			// for them.
			if (Owner is IssueArtifact)
				stub["IssueID"] = Owner.ID;
			else if (Owner is RubricArtifact)
				stub["RubricID"] = Owner.ID;
		}

		protected override void ConnectArtifact(Artifact newCreated)
		{
			base.ConnectArtifact(newCreated);

			if (Owner is UpdateArtifact)
			{
				// The update branch writes a fresh updatedocuments row pairing this update with
				// the connected document. The document's own row is not modified.
				if (cachedUpdateStub == null)
				{
					cachedUpdateStub = new ArtifactStub();
					cachedUpdateStub.GeneratePropertiesStub("updatedocuments", "", null);
				}
				ArtifactStub updateDocsStub = new ArtifactStub();
				updateDocsStub.ClonePropertiesStub(cachedUpdateStub);
				updateDocsStub["UpdateID"] = Owner.ID;
				updateDocsStub["DocumentID"] = newCreated.ID;
				updateDocsStub.Save();
			}
			else if (Owner is IssueArtifact)
			{
				// The stored key must hold text that parses as an integer, or int.Parse throws.
				// Example: a document stored with IssueID 7 that is connected to issue 9 gets
				// IssueID set to 9 and is saved again. If it already holds 9, no extra save
				// happens.
				if (int.Parse(newCreated["IssueID"].ToString()) != Owner.ID)
				{
					newCreated["IssueID"] = Owner.ID;
					newCreated.Save();
				}
			}
			else if (Owner is RubricArtifact)
			{
				if (int.Parse(newCreated["RubricID"].ToString()) != Owner.ID)
				{
					newCreated["RubricID"] = Owner.ID;
					newCreated.Save();
				}
			}
			else if (Owner is TypeArtifact)
			{
				if (int.Parse(newCreated["TypeID"].ToString()) != Owner.ID)
				{
					newCreated["TypeID"] = Owner.ID;
					newCreated.Save();
				}
			}
			else if (Owner is TopicArtifact)
			{
				if (cachedTopicsStub == null)
				{
					cachedTopicsStub = new ArtifactStub();
					cachedTopicsStub.GeneratePropertiesStub("documentstopics", "", null);
				}
				ArtifactStub docsTopicsStub = new ArtifactStub();
				docsTopicsStub.ClonePropertiesStub(cachedTopicsStub);
				docsTopicsStub["TopicID"] = Owner.ID;
				docsTopicsStub["DocumentID"] = newCreated.ID;
				docsTopicsStub.Save();

				// The reverse side is added only when that collection is already loaded. The
				// Contains check keeps the topic from being listed twice.
				ArtifactCollection topicsColl = (ArtifactCollection)newCreated["topics"];
				if (topicsColl.IsLoaded && !topicsColl.Artifacts.Contains(Owner))
					topicsColl.AddExistingChild(Owner);
			}
			else
				throw new NotImplementedException();
		}

		public override void DisconnectChild(Artifact child)
		{
			base.DisconnectChild(child);
			
			// Only topic and update links have a separate row to delete; issue and rubric links are
			// left to the base removal.
			if (Owner is TopicArtifact)
			{
				if (cachedTopicsStub == null)
				{
					cachedTopicsStub = new ArtifactStub();
					cachedTopicsStub.GeneratePropertiesStub("documentstopics", "", null);
				}
				ArtifactStub topicStub = new ArtifactStub();
				topicStub.ClonePropertiesStub(cachedTopicsStub);
				topicStub["TopicID"] = Owner.ID;
				topicStub["DocumentID"] = child.ID;
				// The row to delete is identified only by its TopicID and DocumentID values, which
				// are set on a copy of the cached stub.
				topicStub.Delete();

				// This mirrors the connect branch, removing the topic from the document's loaded
				// topics list so that both sides agree in memory.
				ArtifactCollection topicsColl = (ArtifactCollection)child["topics"];
				if (topicsColl.IsLoaded && topicsColl.Artifacts.Contains(Owner))
					topicsColl.DisconnectChild(Owner);
			}
			else if (Owner is UpdateArtifact)
			{
				if (cachedUpdateStub == null)
				{
					cachedUpdateStub = new ArtifactStub();
					cachedUpdateStub.GeneratePropertiesStub("updatedocuments", "", null);
				}
				ArtifactStub updateStub = new ArtifactStub();
				updateStub.ClonePropertiesStub(cachedUpdateStub);
				updateStub["UpdateID"] = Owner.ID;
				updateStub["DocumentID"] = child.ID;
				updateStub.Delete();
			}
		}

		public override string ToString()
		{
			return string.Format("ArtifactCollection.DocumentCollection : Owner='{0}'", Owner.ToString());
		}
	}
}

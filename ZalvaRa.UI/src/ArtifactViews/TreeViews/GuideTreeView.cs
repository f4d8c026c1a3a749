/*
 * Builds a lazily filled Windows Forms tree of editions, super topics and topics on top of
 * EditionDependantTreeViewBase. Editions and super topics are marked expandable, and expanding a
 * super topic loads or reuses nodes for its topic collection. StartLoadingEdition either replays
 * an "added" notification for an edition whose super topics are already loaded, or starts loading
 * them. OnArtifactUpdated then attaches the edition's super topics and shows the edition in the
 * tree only if it is the active one. Updates for any super topic other than the stored selection
 * are dropped, and a culture change re-sorts the tree, sorting the edition with ID 11 separately.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.Options;

namespace ZalvaRa.UI.ArtifactViews.TreeViews {
    internal class GuideTreeView : EditionDependantTreeViewBase {
        /// <summary>
        /// While this is null, OnArtifactUpdated drops every SuperTopicArtifact update.
        /// </summary>
        private Artifact selectedSuperTopic;
        public GuideTreeView(TreeView treeView, string name) : base(treeView, name) { }
        public Artifact GetSelectedSuperTopic() { return selectedSuperTopic; }
        public void SetSelectedSuperTopic(Artifact superTopic) { selectedSuperTopic = superTopic; }
        protected override TreeNode[] GetChildrenNodes(TreeNode node) {
            if (node.Tag is Artifact) {
                Artifact artifact;
                artifact = node.Tag as Artifact;
                if (artifact is SuperTopicArtifact) {
                    // A super topic's children are read under superTopicContainer, while editions
                    // hold their super topics under superTopicsContainer.
                    return LoadOrGetTreeNodes(artifact[Constants.superTopicContainer] as ArtifactCollection);
                }

                if (artifact is TopicArtifact) {
                    return null;
                }
            }

            return null;
        }

        protected override bool HasChildren(TreeNode node) {
            return node.Tag is EditionArtifact || node.Tag is SuperTopicArtifact;
        }

        public override void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind updateKind) {
            if (artifact is SuperTopicArtifact) {
                // This is a reference comparison, so only the exact selected instance passes.
                if (GetSelectedSuperTopic() != artifact) return;
            }

            if (artifact is EditionArtifact && updateKind == ArtifactUpdateKind.ArtifactAdded) {
                AddToEditionNode(artifact, (ArtifactCollection) artifact[Constants.superTopicsContainer]);
                // Every added edition gets its super topics attached, but only the active edition
                // is placed in the visible tree.
                if (artifact.ID == CommonOptions.ActiveEdition)
                    AddToTreeView(artifact);
            } else if (artifact is SuperTopicArtifact && updateKind == ArtifactUpdateKind.ArtifactAdded) {
                LoadArtifacts(artifact, (ArtifactCollection) artifact[Constants.superTopicContainer], 1);
            } else {
                base.OnArtifactUpdated(artifact, updateKind);
            }
        }

        protected override void StartLoadingEdition(int editionIndex) {
            Artifact edition;
            // An index past the end of EditionNodes yields null, so nothing is loaded.
            edition = EditionNodes.Count <= editionIndex ? null : EditionNodes[editionIndex].CurrentArtifact;
            if (edition != null) {
                ArtifactCollection superTopics;
                superTopics = (ArtifactCollection) edition[Constants.superTopicsContainer];
                // A collection that is loaded but empty goes to StartLoading again rather than
                // being shown.
                if (superTopics.IsLoaded && superTopics.Artifacts.Count != 0)
                    OnArtifactUpdated(edition, ArtifactUpdateKind.ArtifactAdded);
                else
                    ((ArtifactCollection) edition[Constants.superTopicsContainer]).StartLoading();
            }
        }

        public override void OnCurentCultureChanged(string newCulture, string oldCulture) {
            base.OnCurentCultureChanged(newCulture, oldCulture);
            // Skipping this sort while edition 11 is active keeps its guide order, which SortGuide
            // below sets instead.
            if (CommonOptions.ActiveEdition != 11)
                Tree.Sort();

            var guideEdition = EditionNodes.FirstOrDefault(node => node.CurrentArtifact.ID == 11);
            if (guideEdition != null && guideEdition.SubNodes != null && guideEdition.SubNodes.Count > 0)
                SortGuide(guideEdition.CurrentArtifact, guideEdition.SubNodes);
        }
    }
}

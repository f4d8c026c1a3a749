/*
 * Builds a lazily filled topic-picking tree in which editions and super topics are expandable and
 * a super topic's children come from its topic collection. Unlike GuideTreeView, it puts every
 * added edition into the tree, not only the active one. It also handles updates for any super
 * topic, since there is no selected-super-topic filter. StartLoadingEdition reuses an already
 * loaded, non-empty super-topic collection by replaying an "added" notification; otherwise it
 * starts loading it. A culture change re-sorts the whole tree after the base handling.
 */
using System;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.Options;

namespace ZalvaRa.UI.ArtifactViews.TreeViews {
    internal class TopicSelectorTreeBase : EditionDependantTreeViewBase {
        public TopicSelectorTreeBase(TreeView treeView, string name) : base(treeView, name) { }

        protected override TreeNode[] GetChildrenNodes(TreeNode node) {
            if (node.Tag is Artifact) {
                Artifact artifact;
                artifact = node.Tag as Artifact;
                if (artifact is SuperTopicArtifact) {
                    return LoadOrGetTreeNodes(artifact[Constants.superTopicContainer] as
                        ArtifactCollection);
                }

                // Topics are leaves here, and HasChildren never marks them expandable.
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
            if (artifact is EditionArtifact && updateKind == ArtifactUpdateKind.ArtifactAdded) {
                AddToEditionNode(artifact, (ArtifactCollection) artifact[Constants.superTopicsContainer]);
                // There is no active-edition check, so each added edition becomes visible.
                AddToTreeView(artifact);
            } else if (artifact is SuperTopicArtifact && updateKind == ArtifactUpdateKind.ArtifactAdded) {
                LoadArtifacts(artifact, (ArtifactCollection) artifact[Constants.superTopicContainer], 1);
            } else {
                base.OnArtifactUpdated(artifact, updateKind);
            }
        }

        protected override void StartLoadingEdition(int editionIndex) {
            Artifact edition;
            // An out-of-range index gives null, and the call then does nothing.
            edition = EditionNodes.Count <= editionIndex ? null : EditionNodes[editionIndex].CurrentArtifact;
            if (edition != null) {
                ArtifactCollection superTopics;
                superTopics = (ArtifactCollection) edition[Constants.superTopicsContainer];
                // An empty loaded collection triggers StartLoading again instead of populating the
                // edition.
                if (superTopics.IsLoaded && superTopics.Artifacts.Count != 0)
                    OnArtifactUpdated(edition, ArtifactUpdateKind.ArtifactAdded);
                else
                    ((ArtifactCollection) edition[Constants.superTopicsContainer]).StartLoading();
            }
        }

        public override void OnCurentCultureChanged(string newCulture, string oldCulture) {
            base.OnCurentCultureChanged(newCulture, oldCulture);
            // Sorting runs after the base update so nodes are ordered by their texts in the new
            // culture.
            Tree.Sort();
        }
    }
}

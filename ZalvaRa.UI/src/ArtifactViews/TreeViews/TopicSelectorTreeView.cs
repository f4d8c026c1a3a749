using System.Windows.Forms;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.UI.ArtifactViews.TreeViews {
    /// <summary>
    /// Дерево выбора темы
    /// </summary>
    /// <remarks>Отличается от <see cref="TopicSelectorTreeBase" />
    /// тем, что не раскрывает темы</remarks>
    internal class TopicSelectorTreeView : TopicSelectorTreeBase {
        public TopicSelectorTreeView(TreeView treeView, string name) : base(treeView, name) { }

        /// <summary>
        /// Topic nodes never show an expand mark; all other nodes follow the base rule.
        /// </summary>
        protected override bool HasChildren(TreeNode node) {
            if (node.Tag is TopicArtifact) {
                return false;
            }

            return base.HasChildren(node);
        }
    }
}

/*
 * Lets the user tick topics in a checkbox tree and, when the search button is clicked, raises
 * TopicStringGenerated with the names of the ticked topics joined by "; ". The constructor binds a
 * TopicSelectorTreeView to the tree, and Dispose unregisters that view from the balance core.
 * GetSelectedTopics and ClearSelection walk the whole tree recursively, so nodes at every depth
 * are included.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.ArtifactViews.TreeViews;

namespace ZalvaRa.UI.Forms.SearchForms
{
    /// <summary>
    /// Выбор тем для поиска: дерево издание → раздел → тема с флажками;
    /// кнопка поиска сообщает строку выбранных тем (TopicStringGenerated).
    /// </summary>
    public class TopicSelector : DevExpress.XtraEditors.XtraForm
    {
        public delegate void TopicStrGeneratedDeleg(string topicString);

        public event TopicStrGeneratedDeleg TopicStringGenerated;

        private readonly TreeView _tree = new TreeView();
        private readonly Button _searchButton = new Button();
        private readonly TopicSelectorTreeView _topicTreeView;

        public TopicSelector()
        {
            _tree.CheckBoxes = true;
            _tree.Dock = DockStyle.Fill;
            _searchButton.Dock = DockStyle.Bottom;
            _searchButton.Text = StringLocalizer.Instance.GetString("TopicSelectorSearch", Program.GetBalanceCore().ActiveLanguage);
            _searchButton.Click += new EventHandler(OnSearchClick);
            Controls.Add(_tree);
            Controls.Add(_searchButton);
            // The form keeps this view only so that Dispose can unregister it from the balance
            // core.
            _topicTreeView = new TopicSelectorTreeView(_tree, "TopicSelector");
        }

        /// <summary>Отмеченные темы (узлы с TopicArtifact).</summary>
        public List<Artifact> GetSelectedTopics()
        {
            List<Artifact> topics = new List<Artifact>();
            CollectChecked(_tree.Nodes, topics);
            return topics;
        }

        /// <summary>Снимает отметки со всех тем.</summary>
        public void ClearSelection()
        {
            ClearChecked(_tree.Nodes);
        }

        private static void ClearChecked(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = false;
                ClearChecked(node.Nodes);
            }
        }

        private static void CollectChecked(TreeNodeCollection nodes, List<Artifact> topics)
        {
            foreach (TreeNode node in nodes)
            {
                // Only nodes whose Tag is a TopicArtifact are collected, so ticked edition or
                // section nodes are skipped. Children are visited whether or not their parent is
                // ticked.
                if (node.Checked && node.Tag is TopicArtifact)
                    topics.Add((Artifact)node.Tag);
                CollectChecked(node.Nodes, topics);
            }
        }

        private void OnSearchClick(object sender, EventArgs e)
        {
            List<string> names = new List<string>();
            // Names are read in the language that is active at click time. With nothing ticked,
            // subscribers still get the event, with an empty string.
            foreach (Artifact topic in GetSelectedTopics())
                names.Add(topic.GetName(Program.GetBalanceCore().ActiveLanguage));
            if (TopicStringGenerated != null)
                TopicStringGenerated(string.Join("; ", names.ToArray()));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Program.GetBalanceCore().UnregisterView(_topicTreeView);
            base.Dispose(disposing);
        }
    }
}

/*
 * Base for views that show artifacts in a WinForms TreeView and fill it lazily. Each node carries
 * its Artifact in Tag. A node that may have children gets one placeholder child so it shows an
 * expand glyph, and expanding it asks the subclass for real children through GetChildrenNodes.
 * When the subclass returns null because a collection is still loading, the node's text gets a
 * loading suffix; the subclass later passes the loaded collection to LoadArtifacts, which finds
 * the node by BUri, fills it and restores its name. Two comparers follow: one orders by name, the
 * other by newest receipt date.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.UI.ArtifactViews
{
    abstract class ArtifactTreeViewBase : IArtifactView
    {
        private string _name;

        public string Name
        {
            get { return _name; }
        }

        private TreeView _treeView;

        /// <summary>
        /// Set only by the constructor; this is the control the base fills and listens to.
        /// </summary>
        public TreeView Tree
        {
            get { return _treeView; }
            private set { _treeView = value; }
        }

        /// <summary>
        /// Text of the placeholder child that marks a node whose children are not loaded yet;
        /// HasDummyChild compares a node's first child's text with it, so no real artifact name may
        /// equal it.
        /// </summary>
        protected string _dummyNodeText = "###_#%!";
        /// <summary>
        /// Appended to a node's text while its children load, and also used as the text of the root
        /// loading node; IsLoading looks for it with Contains.
        /// </summary>
        string _loadingNodeText = " *";

        /// <summary>
        /// Stays at the root until real root nodes arrive through Initialize or
        /// LoadArtifactsToRoot, which both remove it.
        /// </summary>
        TreeNode _loadingNode = new TreeNode();

        public ArtifactTreeViewBase(TreeView treeView, string name)
        {
            _name = name;

            Tree = treeView;
            // The loading node goes in first: a running core fills the tree while registering.
            _loadingNode.Text = _loadingNodeText;
            Tree.Nodes.Add(_loadingNode);
            Program.GetBalanceCore().RegisterView(this);
        }

        /// <summary>
        /// Returning null means the children are still loading, which ReloadChildrenOf shows as a
        /// loading suffix; an empty array leaves the node with no children.
        /// </summary>
        protected abstract TreeNode[] GetChildrenNodes(TreeNode node);

        /// <summary>
        /// Called on nodes whose Tag is already set, to decide whether they get a placeholder
        /// child.
        /// </summary>
        protected abstract bool HasChildren(TreeNode node);

        protected string Language
        {
            get 
            {
                return ZalvaRa.Options.CommonOptions.CurrentLanguage;
            }
        }
        private bool HasDummyChild(TreeNode node)
        {
            return node.Nodes.Count > 0 && node.Nodes[0].Text == _dummyNodeText;
        }

        private bool IsLoading(TreeNode node)
        {
            return node.Text.Contains(_loadingNodeText);
        }

        /// <summary>
        /// Nodes already filled with real children fail the placeholder test, so expanding them
        /// again does not reload them.
        /// </summary>
        private void LoadChildrenOf(TreeNode node)
        {
            if (HasDummyChild(node))
                ReloadChildrenOf(node);
        }

        /// <summary>
        /// Replaces the node's children with whatever GetChildrenNodes returns. A null result
        /// leaves the node empty and marks it with the suffix; its children come later through
        /// LoadArtifacts. Otherwise each child that has children gets its own placeholder before
        /// all are added, and a node that was marked loading gets its name back and is expanded.
        /// </summary>
        private void ReloadChildrenOf(TreeNode node)
        {
            
            node.Nodes.Clear();

            TreeNode[] childTreeNodes = GetChildrenNodes(node);

            if (childTreeNodes == null)
            {
                
                // The check keeps repeated expands from appending the suffix more than once.
                if (!IsLoading(node))
                    node.Text = node.Text + _loadingNodeText;
                    
            }
            else
            {
                foreach (var child in childTreeNodes)
                {
                    if(HasChildren(child))
                    {
                        child.Nodes.Add(new TreeNode(this._dummyNodeText));
                    }
                }

                node.Nodes.AddRange(childTreeNodes);

                if (IsLoading(node))
                {
                    node.Text = GetName(node);
                    node.Expand();
                }

            }
        }

        /// <summary>
        /// A null artifact takes the root branch of LoadArtifacts, where the depth argument is not
        /// used.
        /// </summary>
        protected bool LoadArtifactsToRoot(ArtifactCollection artifColl)
        {
            return LoadArtifacts(null, artifColl, -1);
        }

        /// <summary>
        /// Puts a loaded collection under the node of art, or at the root when art is null;
        /// searchDepth limits how deep the node is looked for. Returns false when the node is not
        /// in the tree or the collection is not loaded yet; the root branch returns true without
        /// checking IsLoaded.
        /// </summary>
        protected bool LoadArtifacts(Artifact art, ArtifactCollection artifColl, int searchDepth)
        {
            if (art != null)
            {


                TreeNode node = RecursiveSearch(art, searchDepth);

                if (node != null && artifColl.IsLoaded)
                {
                    LoadArtifacts(node.Nodes, artifColl.Artifacts);
                    if (IsLoading(node))
                        node.Text = GetName(node);
                    node.Expand();

                    return true;
                }
                else
                    return false;


            }
            else 
            {
                // The Contains check covers later root reloads, after the loading node is already
                // gone.
                if(Tree.Nodes.Contains(_loadingNode))
                    Tree.Nodes.Remove(_loadingNode);
                LoadArtifacts(Tree.Nodes, artifColl.Artifacts);
                return true;
            }

            
        }
        /// <summary>
        /// A null list leaves the existing nodes untouched. Otherwise the nodes are rebuilt from
        /// scratch, sorted by name, each tagged with its artifact and given a placeholder when it
        /// has children.
        /// </summary>
        private void LoadArtifacts(TreeNodeCollection nodeColl, IEnumerable<Artifact> artifacts)
        {
            if (artifacts == null)
                return;

            nodeColl.Clear();

            List<Artifact> checkOrder = new List<Artifact>();
            
            // Sorting works on this copy, so the caller's sequence keeps its order.
            checkOrder.AddRange(artifacts);
            // Sorted by name in Program.GetBalanceCore().ActiveLanguage, while node text uses Language, so
            // the order may follow another language than the labels.
            checkOrder.Sort(new ArtifComparer());

            TreeNode node;
            foreach (var art in checkOrder)
            {
                node = new TreeNode(art.GetName(Language));

                // Tag is set before HasChildren is called, because subclasses decide from the
                // node's artifact.
                node.Tag = art;
                TreeNode child = node;
                if (HasChildren(child))
                {
                    child.Nodes.Add(_dummyNodeText);
                }


                nodeColl.Add(child);
            }
        }

        /// <summary>
        /// Returns nodes for a loaded collection in the collection's own order and without
        /// placeholders, which ReloadChildrenOf and Initialize add. A null collection gives null;
        /// an unloaded one starts loading and also gives null, which ReloadChildrenOf turns into
        /// the loading marker.
        /// </summary>
        protected TreeNode[] LoadOrGetTreeNodes(ArtifactCollection artifColl)
        {
            
            if (artifColl == null)
                return null;

            if (artifColl.IsLoaded)
            {
                List<TreeNode> resultOrderedList = new List<TreeNode>();
                TreeNode node;

                foreach (var art in artifColl.Artifacts)
                {
                    resultOrderedList.Add(node = new TreeNode(art.GetName(Language)));
                    node.Tag = art;
                }
                return resultOrderedList.ToArray();
            }
            else
            {
                artifColl.StartLoading();
                return null;
            }
        }

        void Tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Setting the selection raises AfterSelect, so the expanded artifact becomes the
            // active one before its children are requested.
            Tree.SelectedNode = e.Node;
            LoadChildrenOf(e.Node);
        }

        void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes without an artifact Tag, such as the loading node, leave the active artifact
            // unchanged.
            if (e.Node.Tag != null && e.Node.Tag is Artifact)
                Program.GetBalanceCore().ActiveArtifact_Set(e.Node.Tag as Artifact, this);
        }

        protected TreeNode RecursiveSearch(Artifact art, int maxDepth)
        {
            return RecursiveSearch(Tree.Nodes, art, maxDepth, 0);
        }

        /// <summary>
        /// Depth-first search by BUri that returns the first match. Levels 0 to maxDepth are
        /// searched: with maxDepth 2 it recurses while 2 &gt; 0 and 2 &gt; 1, then stops at depth
        /// 2. A maxDepth of 0 or -1 searches only the given level.
        /// </summary>
        protected static TreeNode RecursiveSearch(TreeNodeCollection nodes, Artifact art, int maxDepth, int depth)
        {
            foreach (TreeNode child in nodes)
            {

                if (child.Tag is Artifact && ((Artifact)child.Tag).BUri == art.BUri)
                    return child;

                if (maxDepth != -1 && maxDepth > depth)
                {
                    TreeNode node = RecursiveSearch(child.Nodes, art, maxDepth, depth + 1);
                    if (node != null)
                        return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Same BUri match with no depth limit; placeholders are visited too, but their null Tag
        /// never matches.
        /// </summary>
        public static TreeNode RecursiveSearch(TreeNodeCollection nodes, Artifact art)
        {
            foreach (TreeNode child in nodes)
            {

                if (child.Tag is Artifact && ((Artifact)child.Tag).BUri == art.BUri)
                    return child;
                TreeNode node = RecursiveSearch(child.Nodes, art);
                if (node != null)
                    return node;
            }

            return null;
        }
        /// <summary>
        /// Matches on the node's displayed Text, so the result depends on the current display
        /// language.
        /// </summary>
        protected TreeNode RecursiveSearch(TreeNodeCollection nodes, string artName,Artifact art)
        {
            foreach (TreeNode child in nodes)
            {
                  if (child.Text == artName) 
                    return child;
                  TreeNode node = this.RecursiveSearch(child.Nodes, artName, art);
                  if (node != null)
                      return node;
            }

            return null;
        }

        /// <summary>
        /// Only nodes with a parent can match, so root nodes are never returned; the parent is
        /// compared by its Name property, not by its Text.
        /// </summary>
        protected TreeNode RecursiveSearch(TreeNodeCollection nodes, string artName, string parentName, Artifact art)
        {
            foreach (TreeNode child in nodes)
            {

                if (child.Parent != null)

                    if (child.Text == artName && child.Parent.Name == parentName)
                        return child;

                TreeNode node = this.RecursiveSearch(child.Nodes, artName, parentName, art);
                if (node != null)
                    return node;
            }

            return null;
        }

        

        #region IArtifactView Members

        /// <summary>
        /// Tree events are handled only after this runs. When GetInitialNodes returns nothing, the
        /// loading node stays at the root until LoadArtifactsToRoot replaces it.
        /// </summary>
        public virtual void Initialize()
        {
            Tree.AfterSelect += new TreeViewEventHandler(Tree_AfterSelect);
            Tree.BeforeExpand += new TreeViewCancelEventHandler(Tree_BeforeExpand);
            
            TreeNode[] rootNodes = GetInitialNodes();
            if (rootNodes.Length > 0)
            {
                foreach (var child in rootNodes)
                {
                    if (HasChildren(child))
                    {
                        child.Nodes.Add(new TreeNode(this._dummyNodeText));
                    }
                }

                if (Tree.Nodes.Contains(_loadingNode))
                    Tree.Nodes.Remove(_loadingNode);
                Tree.Nodes.AddRange(rootNodes);
            }
        }

        /// <summary>
        /// Returning no nodes keeps the loading node at the root.
        /// </summary>
        protected virtual TreeNode[] GetInitialNodes()
        {
            return new TreeNode[] { };
        }

        public virtual void Shutdown()
        {
        }

        public abstract void OnArtifactUpdated(ZalvaRa.DomainLogic.DomainModel.Artifact updatedArt, ArtifactUpdateKind updateKind);

        public abstract void OnActiveArtifactChanged(ZalvaRa.DomainLogic.DomainModel.Artifact art, ZalvaRa.DomainLogic.DomainModel.Artifact prevArt, IArtifactView callerView);

        /// <summary>
        /// Relabels the nodes already built; branches loaded later are created with the current
        /// Language anyway.
        /// </summary>
        public virtual void OnCurentCultureChanged(string newLang, string oldLang)
        {
            RecursiveLanguageChange(Tree.Nodes);
        }

        /// <summary>
        /// Sets each node's text for the current Language. A folder artifact is relabeled only when
        /// its MyLibrary value converts to 1 (a missing value converts to 0), and then gets one of
        /// two fixed labels chosen by whether Language is "ru"; other folders keep their text.
        /// Nodes without an artifact get GetName, which in this class is a fixed fallback.
        /// </summary>
        public void RecursiveLanguageChange(System.Windows.Forms.TreeNodeCollection nodes)
        {
           
            if (nodes.Count == 0)
                return;
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is Artifact)
                {
                    if (((Artifact)node.Tag) is FolderArtifact)
                    {
                        if (Convert.ToInt32(((Artifact)node.Tag)["MyLibrary"]) == 1)
                            node.Text = Language == "ru" ? "Моя библиотека" : "Biblioteca mea";
                    }
                    else
                        node.Text = GetName(node);
                        
                        
                }
                else
                    node.Text = GetName(node);

                // Branches still holding the placeholder are skipped, so its marker text stays
                // intact and HasDummyChild still recognises it.
                if (!HasDummyChild(node))
                {
                    RecursiveLanguageChange(node.Nodes);
                }
            }
        }

        /// <summary>
        /// Subclasses can override this to name nodes whose Tag is not an Artifact.
        /// </summary>
        protected virtual string GetName(TreeNode node)
        {
            if (node.Tag is Artifact)
            {
                return (node.Tag as Artifact).GetName(Language);
            }
            else
                return "#N/a"; ;
        }
        #endregion
    }   

    /// <summary>
    /// Orders artifacts by name with String.Compare, which compares using the current culture.
    /// </summary>
    class ArtifComparer : IComparer<Artifact>
    {
        #region IComparer<Artifact> Members

        public int Compare(Artifact x, Artifact y)
        {
            return String.Compare(x.GetName(Program.GetBalanceCore().ActiveLanguage), y.GetName(Program.GetBalanceCore().ActiveLanguage));

            
        }

        #endregion
    }
    /// <summary>
    /// Orders artifacts newest first by dDateAccept: when x is earlier it returns 1, so x sorts
    /// after y. A missing date counts as DateTime.MinValue, so undated artifacts come last.
    /// </summary>
    class ArtifDateComparer : IComparer<Artifact>
    {
        #region IComparer<Artifact> Members

        public int Compare(Artifact x, Artifact y)
        {
            DateTime xdate, ydate;

            xdate = x["dDateAccept"] != null ? ((DateTime)x["dDateAccept"]) : System.DateTime.MinValue;
            ydate = y["dDateAccept"] != null ? ((DateTime)y["dDateAccept"]) : System.DateTime.MinValue;

            if (xdate < ydate) return 1;
            else
                if (xdate == ydate)
                    return 0;

            return -1;
        }

        #endregion
    }
}

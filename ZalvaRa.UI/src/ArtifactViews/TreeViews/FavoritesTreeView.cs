/*
 * Drives a WinForms TreeView that shows a favorites hierarchy of folders, bookmarks and anchors,
 * and keeps it in step with the domain artifacts behind each node. A search artifact fetched by
 * URI supplies the root; when its children finish loading, OnArtifactUpdated builds the root node.
 * Activating a folder or bookmark starts loading its collections, and their Loaded notifications
 * come back through OnArtifactUpdated to fill in nodes. Folders whose children are not built yet
 * carry a _dummyNodeText child, so they show an expand mark until real nodes replace it. The
 * public add, delete and rename methods change and save the artifact collections, then edit the
 * matching tree nodes directly, picking the target folder from the current selection. Image index
 * 0 marks folders, 1 bookmarks and 3 anchors throughout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.UI.Forms;

namespace ZalvaRa.UI.ArtifactViews.TreeViews
{
    /// <summary>
    /// Tree, Language and _dummyNodeText come from ArtifactTreeViewBase. Each TreeNode.Tag holds
    /// the Artifact that the node shows, and the methods below look nodes up again through
    /// RecursiveSearch on Tree.Nodes.
    /// </summary>
    internal class FavoritesTreeView : ArtifactTreeViewBase
    {

        /// <summary>
        /// Root search artifact. It is fetched by URI in the constructor and in Initialize, and
        /// fetched again after the default folder is generated. OnArtifactUpdated compares against
        /// this field, so only the instance held here drives the root node.
        /// </summary>
        private Artifact m_SearchArtifact; 

        private MainRibbonForm m_MainRibbonForm;
        
        public FavoritesTreeView(TreeView treeView, string tag, MainRibbonForm mForm) : base(treeView,tag)
        {
            m_MainRibbonForm = mForm;
            // On a new instance the field is still null, so the constructor always fetches the
            // search artifact here. Initialize repeats the same null check before using it.
            if (m_SearchArtifact == null)
                m_SearchArtifact = SearchArtifact.GetSAByBUri("balance://folder/1");
        }

        public MainRibbonForm MainRibbonForm
        {
            get { return m_MainRibbonForm; }
            set { m_MainRibbonForm = value; }
        }

        /// <summary>
        /// Builds the children of a folder node through LoadOrGetTreeNodes: child folders first
        /// with image 0, then bookmarks with image 1. Real nodes are built only when both
        /// collections are loaded; otherwise a single placeholder node is returned instead. Nodes
        /// tagged with anything other than a folder get null.
        /// </summary>
        protected override TreeNode[] GetChildrenNodes(TreeNode treeNode)
        {
            if (treeNode.Tag is Artifact)
            {
                Artifact selectedArtifact = treeNode.Tag as Artifact;
                if(selectedArtifact is FolderArtifact)
                {
                    List<TreeNode> nodes = new List<TreeNode>();
                    if (((FolderCollection)selectedArtifact["childfolders"]).IsLoaded && ((BookmarkCollection)selectedArtifact["bookmarks"]).IsLoaded)
                    {
                        TreeNode[] folders = LoadOrGetTreeNodes((FolderCollection) selectedArtifact["childfolders"]);
                        for(int i =0; i < folders.Length; i++)
                        {
                            TreeNode folder = folders[i];
                            folder.ImageIndex = 0;
                            nodes.Add(folder);    
                        }
                        folders = LoadOrGetTreeNodes((BookmarkCollection) selectedArtifact["bookmarks"]);
                        for (int i = 0; i < folders.Length; i++)
                        {
                            TreeNode bookmark = folders[i];
                            bookmark.ImageIndex = 1;
                            nodes.Add(bookmark);
                        }
                    }
                    else
                    {
                        TreeNode node = new TreeNode(_dummyNodeText);
                        nodes.Add(node);
                    }
                    return nodes.ToArray();
                }
            }
			return null;
        }

        /// <summary>
        /// Reacts only to Loaded notifications, and only for bookmarks, folders and search
        /// artifacts; any other kind or update kind is ignored. For a folder, the called overload
        /// does nothing until both its bookmarks and child folders are loaded, so a notification
        /// that arrives while one collection is still loading changes nothing.
        /// </summary>
        public override void OnArtifactUpdated(Artifact updatedArtifact, ArtifactUpdateKind kind)
        {
            if (updatedArtifact is BookmarkArtifact && kind == ArtifactUpdateKind.Loaded)
            {
                UpdateChildrenNodesForArtifact(updatedArtifact);
            }
            if (updatedArtifact is FolderArtifact && kind == ArtifactUpdateKind.Loaded)
            {
                UpdateChildrenNodesForArtifact(updatedArtifact,((BookmarkCollection)updatedArtifact["bookmarks"]), ((FolderCollection)updatedArtifact["childfolders"]));
            }
            if(updatedArtifact is SearchArtifact && kind == ArtifactUpdateKind.Loaded)
            {
                // If the root search artifact has children, those children become the root node.
                // If it has none, a default folder is generated, the search artifact is fetched
                // again, and loading of its children starts. A later Loaded notification for that
                // instance can then take the first branch.
                if (updatedArtifact == m_SearchArtifact && updatedArtifact.GetChildren().Artifacts.Count != 0)
                {
                    ArtifactCollection children = updatedArtifact.GetChildren();
                    UpdateRootNode(children);
                }
                else if(updatedArtifact == m_SearchArtifact && updatedArtifact.GetChildren().Artifacts.Count == 0)
                {
                    GenerateDefaultSearchCollection(updatedArtifact);
                    ArtifactCollection children = m_SearchArtifact.GetChildren();
                    if (!children.IsLoaded) children.StartLoading();
                }
            }
            
        }

        /// <summary>
        /// Adds anchor nodes (image 3, captioned by GetName in the current Language) under a
        /// bookmark's node. It returns early when the node is not in the tree or already has
        /// children, so repeated Loaded notifications do not add the anchors twice.
        /// </summary>
        private void UpdateChildrenNodesForArtifact(Artifact artifact)
        {
            TreeNode node = RecursiveSearch(Tree.Nodes, artifact);
            if(node == null) return;
            if(node.Nodes.Count != 0)return;

            foreach (Artifact child in ((AnchorCollection) artifact["anchors"]).Artifacts)
            {
                TreeNode childNode = new TreeNode(child.GetName(Language));
                childNode.Tag = child;
                TreeNode realNode = childNode;
                realNode.ImageIndex = 3;
                node.Nodes.Add(realNode);
            }
        }
        
        
        /// <summary>
        /// Creates a folder stub with a fixed name, sort index 1 and parent 1, and saves it
        /// synchronously, giving the search artifact a first child. The search artifact is then
        /// fetched again by the same URI and stored, so the caller reads its children from the new
        /// instance.
        /// </summary>
        private void GenerateDefaultSearchCollection(Artifact searchArtifact)
        {
            ArtifactStub child = new ArtifactStub();
		    child.GeneratePropertiesStub("lastSearchQueriesFolder", string.Empty, typeof(FolderArtifact));
            child["sortIndex"] = 1;
            child["name"] = "Последние запросы";
            child["description"] = null;
            child["parent"]  = 1;
            child.SaveSync();
            m_SearchArtifact = SearchArtifact.GetSAByBUri("balance://folder/1");           
        }

        /// <summary>
        /// Fills a folder node with child folders first, each with image 0 and a placeholder so it
        /// can expand, then bookmarks with image 1. It runs only when both collections are loaded
        /// and the node is empty or still has the placeholder as its first child. A node that
        /// already holds real children is left alone, so repeated calls for the same folder add
        /// nothing.
        /// </summary>
        private void UpdateChildrenNodesForArtifact(Artifact artifact, BookmarkCollection bookmarks, FolderCollection folders)
        {
            TreeNode node = RecursiveSearch(Tree.Nodes, artifact);
            if (node != null)
            {
                if (bookmarks.IsLoaded && folders.IsLoaded)
                {
                    if (node.Nodes.Count == 0 || node.Nodes[0].Text == _dummyNodeText)
                    {
                        node.Nodes.Clear();
                        foreach (Artifact child in folders.Artifacts)
                        {
                            Artifact child1 = child;
                            TreeNode realNode = new TreeNode(
                                child1.GetName(Language));
                            realNode.Tag = child1;
                            TreeNode node2 = realNode;
                            node2.ImageIndex = 0;
                            node2.Nodes.Add(_dummyNodeText);
                            node.Nodes.Add(node2);
                        }
                        foreach (Artifact child in bookmarks.Artifacts)
                        {
                            Artifact child1 = child;
                            // Anchor loading for each bookmark is started with StartLoading, which
                            // does not wait as StartLoadingSync does. The bookmark's Loaded
                            // notification later adds its anchor nodes through the one-argument
                            // overload.
                            if (!((AnchorCollection)child1["anchors"]).IsLoaded)
                                ((AnchorCollection)child1["anchors"]).StartLoading();
                            TreeNode realNode = new TreeNode(
                                child1.GetName(Language));
                            realNode.Tag = child1;
                            TreeNode node2 = realNode;
                            node2.ImageIndex = 1;
                            node.Nodes.Add(node2);
                        }
                    }
                }
            }


        }
		
        /// <summary>
        /// For the newly active artifact, this starts loading whatever collections it needs. If a
        /// collection is already loaded, the Loaded notification is replayed at once, so the tree
        /// is filled the same way on both paths.
        /// </summary>
        public override void OnActiveArtifactChanged(Artifact newArtifact, Artifact oldArtifact, IArtifactView view)
        {

            if(newArtifact is FolderArtifact)
            {
                // The two folder collections are checked separately. When both are already loaded,
                // OnArtifactUpdated runs twice; the second call finds real children in the node
                // and adds nothing.
                if (((FolderCollection)newArtifact["childfolders"]).IsLoaded)
                    OnArtifactUpdated(newArtifact, ArtifactUpdateKind.Loaded);
                else ((FolderCollection)newArtifact["childfolders"]).StartLoading();
                if (((BookmarkCollection)newArtifact["bookmarks"]).IsLoaded)
                    OnArtifactUpdated(newArtifact, ArtifactUpdateKind.Loaded);
                else ((BookmarkCollection)newArtifact["bookmarks"]).StartLoading();
            }
            if(newArtifact is BookmarkArtifact)
            {
                if (((AnchorCollection)newArtifact["anchors"]).IsLoaded)
                    OnArtifactUpdated(newArtifact, ArtifactUpdateKind.Loaded);
                else ((AnchorCollection)newArtifact["anchors"]).StartLoading();
            }
	    if (newArtifact is AnchorArtifact)
            {
                // Activating an anchor scrolls the active document tab to the anchor's position.
                // This happens only when the tab holds a ChildForm whose document is the same
                // object as the document of the anchor's bookmark. The casts to object make that a
                // reference comparison.
                if (MainRibbonForm.GetTabbedMdiManager().SelectedPage.MdiChild is ChildForm)
                {
                    if ((object)((Artifact)((Artifact)newArtifact["bookmark"])["document"]) !=
                        (object)((ChildForm)MainRibbonForm.GetTabbedMdiManager().SelectedPage.MdiChild).GetDocument())
                        return;
                    ((ChildForm)MainRibbonForm.GetTabbedMdiManager().SelectedPage.MdiChild).ScrollToPosition(
                         Convert.ToInt32(newArtifact["position"]));
                }
            }
        }

        /// <summary>
        /// Turns each child of the loaded search collection into a root node. The caption depends
        /// on whether ActiveLanguage is "ru". Folders get image 0 and a placeholder child, other
        /// artifacts get image 1. Tree.Nodes is cleared before each add, and the added node becomes
        /// the selection.
        /// </summary>
        private void UpdateRootNode(ArtifactCollection children)
        {
            if (children == null) return;
            if (children.IsLoaded)
            {
                foreach (Artifact child in children.Artifacts)
                {
                    string text;
                    if (Program.GetBalanceCore().ActiveLanguage == "ru") text = "(пусто)";
                    else text = "(empty)";
                    TreeNode realNode = new TreeNode(text);
                    realNode.Tag = child;
                    TreeNode node = realNode;
                    if (child is FolderArtifact)
                    {
                        node.ImageIndex = 0;
                    }
                    else
                    {
                        node.ImageIndex = 1;
                    }

                    if (HasChildren(node))
                    {
                        node.Nodes.Add(_dummyNodeText);
                    }
                    Tree.Nodes.Clear();
                    Tree.Nodes.Add(node);
                    Tree.SelectedNode = node;
                }
            }
            
        }
        /// <summary>
        /// Only folder nodes report children. This decides whether UpdateRootNode gives a root node
        /// a placeholder.
        /// </summary>
        protected override bool HasChildren(TreeNode treeNode)
        {
            return treeNode.Tag is FolderArtifact;
        }

        /// <summary>
        /// After the base setup, one of two things happens. If the root search artifact's children
        /// are already loaded, the Loaded notification is replayed now; otherwise loading starts
        /// and the notification arrives later.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (m_SearchArtifact == null)
                m_SearchArtifact = SearchArtifact.GetSAByBUri("balance://folder/1");
            if (m_SearchArtifact.GetChildren().IsLoaded)
                OnArtifactUpdated(m_SearchArtifact, ArtifactUpdateKind.Loaded);
            else m_SearchArtifact.GetChildren().StartLoading();
        }

        /// <summary>
        /// Creates a child folder under the folder that owns the current selection. Names longer
        /// than 99 characters are cut to 96 characters plus "...", so a 120-character name becomes
        /// 99 characters. A name of exactly 99 characters is kept as is, and an empty name adds
        /// nothing.
        /// </summary>
        public void AddNewFolder(string name)
        {
            if (name.Length > 99)
            {
                name = name.Remove(96);
                name += "...";
            }
            if(name.Length > 0)
            {
                // With nothing selected, the first root node becomes the selection and the target.
                if (Tree.SelectedNode == null)
                {
                    Tree.SelectedNode = Tree.Nodes[0];
                }
                TreeNode actualNode;
                // Target resolution: a folder node is used as is, and a bookmark node's parent
                // folder is used. Any other node, such as an anchor under a bookmark, goes up two
                // levels to reach the folder.
                if (Tree.SelectedNode.Tag is FolderArtifact)
                    actualNode =  Tree.SelectedNode;
                else if (Tree.SelectedNode.Tag is BookmarkArtifact)
                    actualNode = Tree.SelectedNode.Parent;
                else actualNode = Tree.SelectedNode.Parent.Parent;

                // The child folder collection is loaded synchronously, so AddNewChild and
                // SaveChild work on a loaded collection.
                if (!((FolderCollection)((Artifact)actualNode.Tag)["childfolders"]).IsLoaded)
                    ((FolderCollection)((Artifact)actualNode.Tag)["childfolders"]).StartLoadingSync();
                FolderCollection actualCollection = (((FolderCollection)((Artifact)actualNode.Tag)["childfolders"]));

                var artifactStub = ((ArtifactCollection) actualCollection).AddNewChild();
                artifactStub["name"] = name;
                int count = ((ArtifactCollection)actualCollection).Artifacts.Count;
                // SaveChild turns the stub into a saved artifact. InitConnections is called on it
                // before it becomes the new node's tag.
                Artifact actualFolder =
                    ((ArtifactCollection) actualCollection).SaveChild(artifactStub);
                actualFolder.InitConnections();
                
                TreeNode node = new TreeNode(name);
                node.Tag = actualFolder;
				TreeNode node2     = node;
                node2.ImageIndex   = 0;
                // The new folder node gets no placeholder child, unlike the folder nodes built in
                // UpdateChildrenNodesForArtifact.
                actualNode.Nodes.Add(node2);
            }


        }

        /// <summary>
        /// Puts an artifact into the folder that owns the current selection. There are three cases
        /// by type: a document gets a new bookmark, an existing bookmark is moved, and an existing
        /// folder is moved. In each case a lone placeholder in the target folder is removed before
        /// the new node is added, and the new node becomes the selection.
        /// </summary>
        public void AddBookmark(Artifact child)
        {
            if (Tree.SelectedNode == null)
            {
                Tree.SelectedNode = Tree.Nodes[0];
            }

            TreeNode actualNode;
            if (Tree.SelectedNode.Tag is FolderArtifact)
                actualNode = Tree.SelectedNode;
            else if (Tree.SelectedNode.Tag is BookmarkArtifact)
                actualNode = Tree.SelectedNode.Parent;
            else actualNode = Tree.SelectedNode.Parent.Parent;
            TreeNode tempNode = new TreeNode();
            if(child is DocumentArtifact)
            {
                if (!((BookmarkCollection)((Artifact)actualNode.Tag)["bookmarks"]).IsLoaded)
                    ((BookmarkCollection)((Artifact)actualNode.Tag)["bookmarks"]).StartLoadingSync();
                BookmarkCollection actualCollection = (((BookmarkCollection)((Artifact) actualNode.Tag)["bookmarks"]));

                var artifactStub = ((ArtifactCollection) actualCollection).AddNewChild();
                // The bookmark's stored name is read from a title field that depends on
                // ActiveLanguage. Names of 200 characters or more are cut to 197 characters plus
                // "...", so a 250-character title becomes exactly 200.
                string str =
                    Convert.ToString(
                        child[
                            Program.GetBalanceCore().ActiveLanguage == "en" ? "TitleUkr" : "TitleRus"]);
                if (!(str.Length < 200)) str = str.Remove(197) + "...";
                artifactStub["name"] = str;
                artifactStub["DocumentID"] = child.ID;
                int count = ((ArtifactCollection) actualCollection).Artifacts.Count;
                Artifact bookmarkArtifact =
                    ((ArtifactCollection) actualCollection).SaveChild(artifactStub);
                // The node caption uses the document's GetName rather than the stored bookmark
                // name. It is shortened separately, to at most 99 characters.
                TreeNode treeNode = new TreeNode(child.GetName(Language));
                treeNode.Tag = bookmarkArtifact;

                tempNode = treeNode;
                if (tempNode.Text.Length > 99)
                {
                    tempNode.Text = tempNode.Text.Remove(96);
                    tempNode.Text += "...";
                }
                // If the folder showed only the placeholder, the placeholder is removed so the new
                // node becomes its first real child.
                if (actualNode.Nodes.Count == 1)
                {
                    if (actualNode.Nodes[0].Text == _dummyNodeText)
                        actualNode.Nodes.Clear();
                }
                actualNode.Nodes.Add(tempNode);
                tempNode.ImageIndex = 1;                
                Tree.SelectedNode = tempNode;
                Tree.SelectedNode = tempNode;
            }
            if(child is BookmarkArtifact)
            {
                // Moving a bookmark: it is disconnected from its old folder's bookmark collection
                // and its FolderID is pointed at the target. It is saved synchronously and its
                // connections are reloaded before it is added to the target folder's collection.
                Artifact actualFolder = (Artifact)actualNode.Tag;
                Artifact parentFolder = (Artifact)child["folder"];
                BookmarkCollection oldCollection = (BookmarkCollection)parentFolder["bookmarks"];
                oldCollection.DisconnectChild(child);

                child["FolderID"] = actualFolder.ID;
                child.SaveSync();
                child.ReloadConnections();
                oldCollection = (BookmarkCollection)actualFolder["bookmarks"];
                oldCollection.AddExistingChild(child);

                TreeNode treeNode = new TreeNode(child.GetName(Language));
                treeNode.Tag = child;
                tempNode = treeNode;
                if (tempNode.Text.Length > 99)
                {
                    tempNode.Text = tempNode.Text.Remove(96);
                    tempNode.Text += "...";
                }
                // Anchors are loaded synchronously, so the moved bookmark's node can be rebuilt at
                // once with its anchor children (image 3, captioned from "Text").
                AnchorCollection actualCollection = (AnchorCollection)child["anchors"];
                if (!actualCollection.IsLoaded)
                    actualCollection.StartLoadingSync();
                foreach (Artifact artifact in actualCollection.Artifacts)
                {
                    TreeNodeCollection treeNodeCollection = tempNode.Nodes;
                    TreeNode realNode = new TreeNode(Convert.ToString(artifact["Text"]));
                    realNode.Tag = artifact;
                    TreeNode node = realNode;
                    node.ImageIndex = 3;
                    treeNodeCollection.Add(node);                    
                }

                if (actualNode.Nodes.Count == 1)
                {
                    if (actualNode.Nodes[0].Text == _dummyNodeText)
                        actualNode.Nodes.Clear();
                }
                actualNode.Nodes.Add(tempNode);
                tempNode.ImageIndex = 1;                
                Tree.SelectedNode = tempNode;
                Tree.SelectedNode = tempNode;
            }

            if(child is FolderArtifact)
            {
                // A folder with no parent, which is a root, is not moved.
                if (child["parent"] == null) return;
                Artifact actualFolder = (Artifact)actualNode.Tag;

                Artifact parentFolder = (Artifact) child["parent"];

                FolderCollection oldCollection = (FolderCollection)parentFolder["childfolders"];
                oldCollection.DisconnectChild(child);
                
                // The new parent is written to ChildToFolder. The folder's own child folders and
                // bookmarks start loading, so its node, which gets a placeholder, can be filled in
                // later.
                child["ChildToFolder"] = actualFolder.ID;
                child.SaveSync();
                child.ReloadConnections();

                oldCollection = (FolderCollection)actualFolder["childfolders"];
                oldCollection.AddExistingChild(child);

                if (!((FolderCollection)child["childfolders"]).IsLoaded)
                    ((FolderCollection)child["childfolders"]).StartLoading();
                if (!((BookmarkCollection)child["bookmarks"]).IsLoaded)
                    ((BookmarkCollection)child["bookmarks"]).StartLoading();

                TreeNode treeNode = new TreeNode(Convert.ToString(child.GetName(Language)));
                treeNode.Tag = child;
                tempNode = treeNode;
                tempNode.Nodes.Add(_dummyNodeText);
                if (tempNode.Text.Length > 99)
                {
                    tempNode.Text = tempNode.Text.Remove(96);
                    tempNode.Text += "...";
                }
                if (actualNode.Nodes.Count == 1)
                {
                    if (actualNode.Nodes[0].Text == _dummyNodeText)
                        actualNode.Nodes.Clear();
                }

                actualNode.Nodes.Add(tempNode);
                tempNode.ImageIndex = 0;
                Tree.SelectedNode = tempNode;
                Tree.SelectedNode = tempNode;
            }
        }

        /// <summary>
        /// Adds an anchor for a text position in a document. Descriptions longer than 80 characters
        /// are cut to 76 characters plus "...", so 100 characters become 79. A null or empty
        /// description adds nothing. The bookmarks collection of the bookmark argument decides
        /// which bookmark node receives the anchor.
        /// </summary>
        public void AddAnchor(string description, int position, Artifact bookmark)
        {
            if (description == null) return;
            if (description.Length > 80)
            {
                description = description.Remove(76);
                description += "...";
            }
            if (description.Length > 0)
            {
                TreeNode actualNode;

                ArtifactCollection acc = ((ArtifactCollection)bookmark["bookmarks"]);
                if (!acc.IsLoaded) acc.StartLoadingSync();

                // If no bookmark exists yet, the selection is cleared so that AddBookmark targets
                // the first root node and creates one. AddBookmark selects the new node, which is
                // read back here. Otherwise the node of the first existing bookmark is used and
                // selected.
                if (acc.Artifacts.Count == 0)
                {
                    Tree.SelectedNode = null;
                    AddBookmark(bookmark);
                    actualNode = Tree.SelectedNode;
                }
                else
                {
                    actualNode = RecursiveSearch(Tree.Nodes, acc.Artifacts[0]);
                    Tree.SelectedNode = actualNode;
                }
                if(actualNode == null)
                    actualNode = RecursiveSearch(Tree.Nodes, acc.Artifacts[0]);

                if (!((AnchorCollection)((Artifact)actualNode.Tag)["anchors"]).IsLoaded)
                    ((AnchorCollection)((Artifact)actualNode.Tag)["anchors"]).StartLoadingSync();
                AnchorCollection actualCollection = (((AnchorCollection)((Artifact)actualNode.Tag)["anchors"]));

                var artifactStub = ((ArtifactCollection)actualCollection).AddNewChild();
                // The anchor stores the bookmark's DocumentID, the position, and the description's
                // length as its selection length. OnActiveArtifactChanged later scrolls to the
                // stored position.
                artifactStub["document"] = Convert.ToInt32(((Artifact)actualNode.Tag)["DocumentID"]);
                artifactStub["position"] = position;
                artifactStub["selectionLength"] = description.Length;
                artifactStub["Text"] = description;
                int count = ((ArtifactCollection)actualCollection).Artifacts.Count;
                Artifact anchorArtifact = ((ArtifactCollection)actualCollection).SaveChild(artifactStub);
                anchorArtifact.InitConnections();
                
                TreeNode node = new TreeNode(description);
                node.Tag = anchorArtifact;
				TreeNode node2     = node;
                node2.ImageIndex   = 3;
                actualNode.Nodes.Add(node2);
            }            
        }

        /// <summary>
        /// Dispatches on the type of the selected node's Tag. With no selection nothing happens,
        /// and tags of any other type are ignored.
        /// </summary>
        public void DeleteSelectedNode()
        {
            if (Tree.SelectedNode == null)
                return;
            TreeNode node = Tree.SelectedNode;
           
            if(node.Tag is FolderArtifact)
            {
                DeleteFolder(node);                
            }
            if (node.Tag is BookmarkArtifact)
            {
                DeleteBookmark(node);
            }
            if (node.Tag is AnchorArtifact)
            {
                DeleteAnchor(node);
            }
        }

        /// <summary>
        /// Folders without a parent, which are roots, are not deleted. The folder's own bookmarks
        /// and child folders are loaded synchronously before it is removed from its parent's
        /// childfolders collection, and then its node leaves the tree.
        /// </summary>
        private void DeleteFolder(TreeNode node)
        {
            if (((Artifact) node.Tag)["parent"] == null) return;
            TreeNode selectedNode = node.Parent;
            Artifact artifact = (Artifact) node.Tag;
            if (!((BookmarkCollection)artifact["bookmarks"]).IsLoaded)
                ((BookmarkCollection)artifact["bookmarks"]).StartLoadingSync();
            if (!((FolderCollection)artifact["childfolders"]).IsLoaded)
                ((FolderCollection)artifact["childfolders"]).StartLoadingSync();
            BookmarkCollection bookmarkCollection = (BookmarkCollection)artifact["bookmarks"];
            Artifact parent = (Artifact) artifact["parent"];
            FolderCollection folderCollection = (FolderCollection) parent["childfolders"]; 
            folderCollection.DeleteChild(artifact);

            if (selectedNode.Nodes.Count == 0)
            {
                selectedNode.Nodes.Add(_dummyNodeText);
                selectedNode.Collapse();
            }
            selectedNode.Nodes.Remove(node);
        }

        /// <summary>
        /// Deletes the bookmark from its parent folder's bookmarks collection, which is loaded
        /// synchronously first. It then removes the node and selects the parent folder.
        /// </summary>
        private void DeleteBookmark(TreeNode node)
        {
            TreeNode selectedNode = node.Parent;
            if (!((BookmarkCollection)((Artifact)selectedNode.Tag)["bookmarks"]).IsLoaded)
                ((BookmarkCollection)((Artifact)selectedNode.Tag)["bookmarks"]).StartLoadingSync();
            ArtifactCollection bookmarkCollection = (((ArtifactCollection)((Artifact)selectedNode.Tag)["bookmarks"]));
            bookmarkCollection.DeleteChild((Artifact)node.Tag);
            if (selectedNode.Nodes.Count == 0)
            {
                selectedNode.Nodes.Add(_dummyNodeText);
                selectedNode.Collapse();
            }
            selectedNode.Nodes.Remove(node);
            Tree.SelectedNode = selectedNode;
        }

        /// <summary>
        /// Uses the same pattern for an anchor: it is deleted from its bookmark's anchors
        /// collection, then the node is removed and the bookmark node is selected.
        /// </summary>
        public void DeleteAnchor(TreeNode node)
        {
            TreeNode selectedNode = node.Parent;
            if (!((AnchorCollection)((Artifact)selectedNode.Tag)["anchors"]).IsLoaded)
                ((AnchorCollection)((Artifact)selectedNode.Tag)["anchors"]).StartLoadingSync();
            ArtifactCollection anchorCollection = (((ArtifactCollection)((Artifact)selectedNode.Tag)["anchors"]));
            anchorCollection.DeleteChild((Artifact)node.Tag);

            selectedNode.Nodes.Remove(node);
            Tree.SelectedNode = selectedNode;
        }

        /// <summary>
        /// The first root node cannot be renamed. Label editing is switched on only for this edit,
        /// and ChangeArtifactName switches it off again after the new text is applied.
        /// </summary>
        public void RenameSelectedNode()
        {
            if (Tree.SelectedNode == Tree.Nodes[0]) return;
            Tree.LabelEdit = true;
            Tree.SelectedNode.BeginEdit();            
        }

        public void ChangeArtifactName(TreeNode node)
        {
            // The artifact is saved only if the text actually changed. Anchors keep their text in
            // "Text", and other items keep it in "name".
            if(((Artifact)node.Tag).GetName(Language) != node.Text)
            {
                // The node's Text already holds the edited label at this point. Save is used here,
                // not SaveSync.
                if (node.Tag is AnchorArtifact)
                {
                    ((Artifact) node.Tag)["Text"] = node.Text;
                }
                else
                {
                    ((Artifact)node.Tag)["name"] = node.Text;
                    
                }
                ((Artifact) node.Tag).Save();
            }
            Tree.LabelEdit = false;
        }
    }
}

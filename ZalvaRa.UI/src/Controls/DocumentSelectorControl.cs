/*
 * Lets the user pick documents from a tree of editions on the left and gathers them into a tree of
 * chosen documents on the right. SelectedDocuments holds the chosen artifacts, and DocumentLimit
 * caps how many the add button accepts. Init must run after any preselected documents are put in
 * SelectedDocuments: it fills the left tree with editions as placeholder nodes and rebuilds the
 * right tree from the list. Expanding a left node asks GetNodeCildrens for its children by Tag
 * type. The add button walks the selected node with FillView and places each document through
 * FillOutOut, and the remove button walks a right node and drops its documents from both the list
 * and the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.ArtifactViews;
using ZalvaRa.UI.Utils;

using Evderen.PExplorer.Collections;

namespace ZalvaRa.UI.Controls
{
    public class DocumentSelectorControl : XtraUserControl
    {
        #region <UI_Properties>

        private SplitContainerControl splitContainerControl1;
        private PanelControl panelControl1;
        private SimpleButton simpleButton1;
        private SimpleButton simpleButton2;
        private TreeView treeView1;
        private TreeView treeView2;
        #endregion //</UI_Properties>

        /// <summary>
        /// Read by Init to prefill the right tree, so callers fill it before Init; FillOutOut adds
        /// to it without duplicates and the remove button takes entries out.
        /// </summary>
        public List<Artifact> SelectedDocuments = new List<Artifact>();
        /// <summary>
        /// Only the add button and ShowHideButtons check this limit; documents already in
        /// SelectedDocuments when Init runs are all shown even if they exceed it.
        /// </summary>
        public int DocumentLimit = int.MaxValue;

        #region <Contructors>

        public DocumentSelectorControl()
        {
            InitializeComponent();
        }

        #endregion //</Contructors>

        #region <Privates>

        /// <summary>
        /// Builds a node caption from its Tag: a document gets its name plus its short dDateAccept
        /// date when one is set, another artifact gets its name, and an int month such as 3 goes to
        /// the overload that looks up the localized "MonthNames.3". A year string such as "2019"
        /// falls through to ToString unchanged.
        /// </summary>
        private string ToStringView(object x)
        {
            if (x is DocumentArtifact){
                var a = (Artifact)x;
                var d = a["dDateAccept"] == null ? DateTime.MinValue : (DateTime)a["dDateAccept"];
                if (d == DateTime.MinValue)
                    return a.GetName(Program.GetBalanceCore().ActiveLanguage);
                return a.GetName(Program.GetBalanceCore().ActiveLanguage) + ": " + d.ToShortDateString() + " "; 
            }
            if (x is Artifact)
                return ((Artifact)x).GetName(Program.GetBalanceCore().ActiveLanguage);
            if (x is int)
                return ToStringView((int)x);
            return x.ToString();
        }


        /// <summary>
        /// Searches level by level: every node in the collection is compared by Tag.Equals before
        /// any child collection is searched. The first match wins, so when the same artifact sits
        /// under several parents, the shallowest and earliest copy is returned.
        /// </summary>
        private TreeNode FindNode(object x, ICollection nodeCollection)
        {
            if (nodeCollection == null) return null;

            foreach (var xx in nodeCollection)
            {
                var node = ((TreeNode)xx);
                if (node.Tag.Equals(x))
                    return node;
            }

            foreach (var c in nodeCollection)
            {
                var t = FindNode(x, ((TreeNode)c).Nodes);
                if (t != null)
                    return t;
            }

            return null;
        }

        private TreeNode FindNode(TreeView view, object x)
        {
            return FindNode(x, view.Nodes);

        }

        /// <summary>
        /// A node counts as loaded once it has children and the first one is not the "&lt;temp&gt;"
        /// placeholder; a node with no children at all also reports false.
        /// </summary>
        private bool NodeIsExpanded(TreeNode n)
        {
            return n.Nodes.Count > 0 && !NodeIsTemplate(n.Nodes[0]);
        }

        /// <summary>
        /// Placeholders are the only nodes built without a Tag; TreeNodeFromTag sets a Tag on every
        /// real node.
        /// </summary>
        private bool NodeIsTemplate(TreeNode n)
        {
            return n.Tag == null;
        }

        /// <summary>
        /// Returns every distinct document under the node, or just the node's own document if it is
        /// a leaf. A null node, such as no selection, gives an empty list.
        /// </summary>
        private List<Artifact> FillView (TreeNode node)
        {
            var result = new List<Artifact>();

            if (node == null)
                return result;    

            if (node.Tag is DocumentArtifact){
                result.Add((Artifact)node.Tag);
                return result;
            }

            // Loads children on demand in the left tree, the same way BeforeExpand does. This lets a
            // whole edition, year or month be collected without the user expanding it first. The
            // right tree holds only what was picked, so a node emptied there stays empty.
            if (node.TreeView == treeView1 && !NodeIsExpanded(node))
            {
                node.Nodes.Clear();
                var gc = GetNodeCildrens(node);
                // At this point the placeholder has already been cleared, so a node with no
                // children is left with nothing under it and no longer shows an expand glyph.
                if (gc == null || gc.Length == 0)
                    return result;

                node.Nodes.AddRange(gc);   
            }

            foreach (TreeNode chld in node.Nodes)
            {
                if (chld.Tag is DocumentArtifact){
                    if (!result.Contains((Artifact)chld.Tag))
                        result.Add((Artifact)chld.Tag);
                }
                else{
                    var subres = FillView(chld);
                    foreach (var t in subres)
                        if (!result.Contains(t))
                            result.Add(t);
                }
            }
            return result;
        }
      

        /// <summary>
        /// A template node gets a single untagged "&lt;temp&gt;" child, which makes the tree draw
        /// an expand glyph before the real children are loaded.
        /// </summary>
        private TreeNode TreeNodeFromTag(object tag,bool template)
        {
            var result = template
                ? new TreeNode(ToStringView(tag),new []{new TreeNode("<temp>")})
                : new TreeNode(ToStringView(tag));
            result.Tag = tag;
            return result;
        }

        /// <summary>
        /// Adds to treeview gived artifact in hierarhy whith gived parent.
        /// if atifact have ongoing artifacts, they listed as templates
        /// </summary>
        private void DispathToView(TreeView view, object parentX,object x,bool template)
        {
            // Parents must be placed before their children, because the parent is looked up in the
            // view by its Tag. A sibling with an equal Tag is kept and the new node is dropped, so
            // repeated calls are harmless.
            var node = TreeNodeFromTag(x, template);

            if (parentX == null){
                if (PLinq.FirstOrDefault(view.Nodes, a => ((TreeNode)a).Tag.Equals(x)) == null)
                    view.Nodes.Add(node);
            }
            else{
                var parent = FindNode(view, parentX);
                if (PLinq.FirstOrDefault(parent.Nodes, a => ((TreeNode)a).Tag.Equals(x)) == null)
                {
                    //delete template
                    if (parent.Nodes.Count > 0 && NodeIsTemplate(parent.Nodes[0]))
                        parent.Nodes.RemoveAt(0);
                    parent.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Each edition is added at the root as a template node, so its children load on first
        /// expand.
        /// </summary>
        private void InitEditions()
        {
            ArtifactCollection editions = SearchArtifact.GetAllEditions.Result;
            if (!editions.IsLoaded)
                editions.StartLoadingSync();
            foreach (Artifact edit in editions.Artifacts)
                DispathToView(treeView1, null, edit, true);
        }

        private string ToStringView(int index)
        {
            return StringLocalizer.Instance.GetString("MonthNames." + index, Program.GetBalanceCore().ActiveLanguage);
        }

        /// <summary>
        /// Collects the distinct issue years and sorts them ascending. For issues dated 2019-03-05,
        /// 2018-11-01 and 2019-07-10 this gives nodes "2018" and "2019", tagged as strings so that
        /// GetNodeCildrens can tell a year from a month.
        /// </summary>
        private TreeNode[] FillYears(ArtifactCollection x)
        {
            var list = new List<int>();
            foreach (var t in x.Artifacts)
            {
                var date = (DateTime)t["dDate"];
                if (!list.Contains(date.Year))
                    list.Add(date.Year);
            }
            list.Sort();
            var result = new TreeNode[list.Count];
            for (int i = 0; i < list.Count; i++)
                result[i] = TreeNodeFromTag(list[i].ToString(), true);
            return result;
        }

        /// <summary>
        /// For year 2019 with the issues above, the months are 3 and 7, tagged as ints; their
        /// captions come from the localized month names.
        /// </summary>
        private TreeNode[] FillMonth(ArtifactCollection x,int year)
        {
            var list = new List<int>();
            foreach (var t in x.Artifacts)
            {
                var date = (DateTime)t["dDate"];
                if (date.Year == year && !list.Contains(date.Month))
                    list.Add(date.Month);
            }
            list.Sort();
            var result = new TreeNode[list.Count];
            for (int i = 0; i < list.Count; i++)
                result[i] = TreeNodeFromTag(list[i], true);

            return result;
        }

        /// <summary>
        /// Returns that month's issues in the order the collection gives them, unsorted. They are
        /// template nodes, so expanding one loads its documents.
        /// </summary>
        private TreeNode[] FillDay(ArtifactCollection x, int month, int year)
        {
            var list = new List<Artifact>();
            foreach (var t in x.Artifacts)
            {
                var date = (DateTime)t["dDate"];
                if (date.Month == month && date.Year == year)
                    list.Add(t);
            }

            var result = new TreeNode[list.Count];
            for (int i = 0; i < list.Count; i++ )
                result[i] = TreeNodeFromTag(list[i], true);
            return result;
        }



        /// <summary>
        /// The Tag type marks the level of a node. For non-manual editions the levels are edition,
        /// year stored as a string, month stored as an int, then the documents of that day. Other
        /// editions go through topics down to issues or topics, whose documents end the tree.
        /// </summary>
        private TreeNode[] GetNodeCildrens(TreeNode node)
        {
            // isSort is never cleared, so every artifact child list goes through ArtifComparer.
            // Only documents are built without a placeholder, which makes them leaves.
            ArtifactCollection childs = null;
            bool isSort = true;
            bool template = true;

            // Non-manual editions are grouped by date, using the dDate of all their
            // issues.
            if (node.Tag is EditionArtifact){
                var edition = ((Artifact)node.Tag);

                if (EditionKeeper.IsManual((BalanceEditions)edition.ID))
                {
                    childs = (ArtifactCollection)edition["supertopics"];
                }
                else
                {
                    childs = (ArtifactCollection)edition["issues"];
                    if (!childs.IsLoaded)
                        childs.StartLoadingSync();
                    return FillYears(childs);
                }

            }else if (node.Tag is SuperTopicArtifact)
            {
                childs = (ArtifactCollection)((Artifact)node.Tag)["topics"];
            }
            else if(node.Tag is string)
            {       
                var edition = ((Artifact)node.Parent.Tag);
                childs = (ArtifactCollection)edition["issues"];
                if (!childs.IsLoaded)
                    childs.StartLoadingSync();
                return FillMonth(childs, int.Parse(node.Tag.ToString()));
            }
            else if (node.Tag is int)
            {
                // A month node sits under a year node under the edition, and the year is parsed
                // back from the parent's string Tag.
                var edition = ((Artifact)node.Parent.Parent.Tag);
                childs = (ArtifactCollection)edition["issues"];
                if (!childs.IsLoaded)
                    childs.StartLoadingSync();
                return FillDay(childs, (int)node.Tag, int.Parse(node.Parent.Tag.ToString()));
            }
            else if (node.Tag is IssueArtifact || node.Tag is TopicArtifact)
            {
                childs = (ArtifactCollection)((Artifact)node.Tag)["documents"];
                template = false;
            }

            // A Tag with no matching branch, such as a document, leaves childs null, and the
            // caller then treats the node as having no children.
            if (childs == null)
                return null;
            if (!childs.IsLoaded)
                childs.StartLoadingSync();
            if (childs.Artifacts.Count == 0)
                return null;

            var res = new List<Artifact>(childs.Artifacts);

            if (isSort)
                res.Sort(new ArtifComparer());

            var result = new TreeNode[res.Count];
            for(int i = 0 ; i < res.Count ; i++)
                result[i] = TreeNodeFromTag(res[i],template);
            return result;
        }

        /// <summary>
        /// Hooked to treeView1's BeforeExpand. Children are cleared and rebuilt on every expand, so
        /// collapsing and reopening a node reloads it and loses the expanded state of its subnodes.
        /// Cancelling when nothing loads leaves the node with no children.
        /// </summary>
        private void treeView2_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            e.Node.Nodes.Clear();
            var childs = GetNodeCildrens(e.Node);
            if (childs == null || childs.Length == 0)
                e.Cancel = true;
            else
                e.Node.Nodes.AddRange(childs);
        }

        #endregion //</Privates>

        #region <Publics_Methods>

        /// <summary>
        /// Must run once the control is created and SelectedDocuments is set; preselected documents
        /// are placed without checking DocumentLimit.
        /// </summary>
        public void Init()
        {
            InitEditions();
            
            foreach (Artifact _selDoc in SelectedDocuments)
                FillOutOut(_selDoc);
            ShowHideButtons();
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// Rebuilds the path of the document in the right tree. A non-manual edition uses edition
        /// &gt; dated parent &gt; document. A manual edition uses a separate edition &gt; parent
        /// &gt; child path for each topic of the document, with the document under each of them.
        /// </summary>
        private void FillOutOut(Artifact x)
        {
            // Every path is built from the artifacts themselves, not from the left tree, so a
            // document can be placed even if its edition was never expanded.
            if (!SelectedDocuments.Contains(x))
                SelectedDocuments.Add(x);
            var parent = (Artifact)x["issue"];
            var date = Convert.ToDateTime(parent["dDate"]);
            var rootEdition = (Artifact)parent["edition"];

            if (!EditionKeeper.IsManual((BalanceEditions)rootEdition.ID))
            {
                DispathToView(treeView2, null, rootEdition, false);
                DispathToView(treeView2, rootEdition, parent, false);
                DispathToView(treeView2, parent, x, false);
            }
            else
            {
                // In a manual edition the document is filed under each of its topics, so the same
                // document node can appear several times in the right tree.
                var parent2 = (ArtifactCollection)x["topics"];
                if (!parent2.IsLoaded)
                    parent2.StartLoadingSync();
                foreach (var q in parent2.Artifacts)
                {
                    var _parent = (Artifact)q["supertopic"];
                    var _rootEdition = (Artifact)_parent["edition"];
                    DispathToView(treeView2, null,_rootEdition, false);
                    DispathToView(treeView2,_rootEdition, _parent, false);
                    DispathToView(treeView2, _parent,q, false);
                    DispathToView(treeView2, q, x, false);
                }
            }
        }

        /// <summary>
        /// Remove is enabled while the right tree has any node, even one left with no documents;
        /// add is enabled only below the limit.
        /// </summary>
        public void ShowHideButtons()
        {         
            simpleButton2.Enabled = treeView2.Nodes.Count>0;

            simpleButton1.Enabled = SelectedDocuments.Count < DocumentLimit;
        }

        #endregion //</Methods>

        #region <Event_Handlings>

        /// <summary>
        /// Adds documents one at a time until the limit is reached. With DocumentLimit 5, three
        /// selected and a month holding four new documents, the first two are added and the rest
        /// are skipped. An already-selected document does not raise the count, but it is still
        /// passed to FillOutOut.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            List<Artifact> arts = FillView(treeView1.SelectedNode);
            foreach (var artifact in arts)
            {
                if (SelectedDocuments.Count < DocumentLimit)
                    FillOutOut(artifact);
            }
            ShowHideButtons();
        }      

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            if (treeView2.SelectedNode == null)
                return;

            // Collects every document under the chosen node, removes them from the selection, and
            // then removes the whole node and the documents' copies under other parents.
            List<Artifact> art = FillView(treeView2.SelectedNode);
            foreach (Artifact artifact in art)
            {
                SelectedDocuments.Remove(artifact);
            }

            // Removing the chosen node first gets rid of its subtree, so the loop below only finds
            // copies of the same documents under other topics.
            if (treeView2.SelectedNode.Parent == null)
                treeView2.Nodes.Remove(treeView2.SelectedNode);
            else
                treeView2.SelectedNode.Parent.Nodes.Remove(treeView2.SelectedNode);
            // FindNode is called again after each removal because a document may still appear
            // under several parents; the loop ends when no copy is left.
            foreach (Artifact artifact in art)
                for (var copy = FindNode(treeView2, artifact); copy != null; copy = FindNode(treeView2, artifact))
                    copy.Remove();

            ShowHideButtons();
        }

        #endregion //</Event_Handlings>

        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base control release
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose (disposing);
        }

        #region <XtraDesigner_Generated_Density>        
        /// <summary>
        /// Lays out the left tree in the first split panel; the second panel holds a 36-pixel
        /// button strip at its left edge and the right tree placed just past it.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.treeView2 = new System.Windows.Forms.TreeView();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.treeView1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.treeView2);
            this.splitContainerControl1.Panel2.Controls.Add(this.panelControl1);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(669, 425);
            this.splitContainerControl1.SplitterPosition = 295;
            this.splitContainerControl1.TabIndex = 9;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(291, 421);
            this.treeView1.TabIndex = 0;
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView2_BeforeExpand);
            // 
            // treeView2
            // 
            this.treeView2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView2.Location = new System.Drawing.Point(39, -2);
            this.treeView2.Name = "treeView2";
            this.treeView2.Size = new System.Drawing.Size(327, 425);
            this.treeView2.TabIndex = 1;
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelControl1.Controls.Add(this.simpleButton1);
            this.panelControl1.Controls.Add(this.simpleButton2);
            this.panelControl1.Location = new System.Drawing.Point(2, 1);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(36, 419);
            this.panelControl1.TabIndex = 7;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(5, 165);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(26, 23);
            this.simpleButton1.TabIndex = 5;
            this.simpleButton1.Text = ">>";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(5, 194);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(26, 23);
            this.simpleButton2.TabIndex = 6;
            this.simpleButton2.Text = "<<";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // DocumentSelectorControl2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "DocumentSelectorControl2";
            this.Size = new System.Drawing.Size(669, 425);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion // </XtraDesigner_Generated_Density>
    }

#region <Html_Wrapper>

/// <summary>
/// Wraps a file path for display; ToString keeps only the file name and puts it into Format, so
/// "reports/a.pdf" shows as "&lt;strong&gt;a.pdf&lt;/strong&gt;".
/// </summary>
class FileWrap
{
    public string FileName;
    /// <summary>
    /// A composite format string with one placeholder for the file name; replacing it changes how
    /// ToString renders the name.
    /// </summary>
    public string Format = "<strong>{0}</strong>";
    public FileWrap(string s)
    {
        FileName = s;
    }

    public override string ToString()
    {
        return string.Format(Format, System.IO.Path.GetFileName(FileName));
    }
}

#endregion
}

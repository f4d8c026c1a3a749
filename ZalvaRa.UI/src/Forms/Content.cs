using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.UI.ArtifactViews.TreeViews;
using ZalvaRa.DomainLogic.DomainModel ;
using ZalvaRa.DomainLogic.DomainModel.Artifacts ;

namespace ZalvaRa.UI.Forms {
	public class Content : DevExpress.XtraEditors.XtraUserControl 
	{
		private ZalvaRa.UI.ArtifactViews.TreeViews.ContentTreeView contentTree;

		private MainRibbonForm maForm ;

		private System.Windows.Forms.TreeView contentPluginTree;
		private System.ComponentModel.IContainer components = null;

		public Content()
		{
			InitializeComponent();	
		}
		
		public MainRibbonForm GetMainForm() 
		{ 
			return maForm ; 
		}
		
		public void SetMainForm(MainRibbonForm f) 
		{ 
			maForm = f ; 
		}

		private void ContentLoad(object sender, System.EventArgs e) 
		{	
			// The tree wrapper is created on Load, so SelectActiveNode returns false until the
			// control has loaded.
			contentTree = new ZalvaRa.UI.ArtifactViews.TreeViews.ContentTreeView(contentPluginTree, "Content");
		}

		private void AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) 
		{
			// A month node's dictionary tag holds the issue that opened the month under "Month",
			// the key ContentTreeView stores it under.
			if( e.Node.Tag is Dictionary<string, Artifact> ) 
			{
				if( ((Artifact) ((Dictionary<string, Artifact>) e.Node.Tag)["Month"]) is ZalvaRa.DomainLogic.DomainModel.Artifacts.IssueArtifact ) 
				{
					Artifact x = ((Dictionary<string, Artifact>) e.Node.Tag)["Month"] ;
					((MainRibbonForm) ZalvaRa.UI.Program.GetBalanceCore().MainWindow).GetContentViewForm().ArtifactView.LastArt = x;
					// maForm must be set through SetMainForm before a selection, or this throws;
					// x["dDate"] must convert to a DateTime. The month's documents come from the issues
					// of the issue's edition dated in that month.
					maForm.GetContentViewForm().SetContentForDocuments((ArtifactCollection) ((Artifact) x["edition"])["issues"], Convert.ToDateTime( x["dDate"])) ;
					(ZalvaRa.UI.Program.GetBalanceCore().MainWindow as MainRibbonForm).PrintEnabled( true ) ;
				}
			}

			// A plain artifact tag only refreshes the preview, without changing the document list
			// or printing.
			if( e.Node.Tag is Artifact ) 
			{
				(ZalvaRa.UI.Program.GetBalanceCore().MainWindow as MainRibbonForm).GetContentViewForm().ArtifactView.LastArt = (Artifact) e.Node.Tag;
			}
		}

		private void DoubleClickEvent(Object sender, EventArgs e)
		{
			// Bound to Click, whose arguments the tree raises as MouseEventArgs, so the cast holds
			// for clicks from the tree.
			MouseEventArgs me = (System.Windows.Forms.MouseEventArgs) e ;
			TreeNode x = contentTree.Tree.GetNodeAt(me.X, me.Y) ;

			// Only issue nodes move focus; a click on empty space finds no node and does nothing.
			if(x != null && (x.Tag is IssueArtifact || x.Tag is Dictionary<string, Artifact>) ) 
			{
				(ZalvaRa.UI.Program.GetBalanceCore().MainWindow as MainRibbonForm).GetContentViewForm().Focus() ; 
			}
		}
		
		/// <summary>
		/// Returns true only if a node matched; the node is expanded and selected.
		/// </summary>
		public bool SelectActiveNode(string x, string y, Artifact z) {
			if( contentTree == null ) return false ;
			TreeNode n = contentTree.RecursiveSearch(x,y,z) ;
			if( n != null ) {
				n.Expand() ; 
				contentTree.Tree.SelectedNode = n ;
				return true; 
			} else 
				return false;		
		}	// End of SelectActiveNode

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.contentPluginTree = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// contentPluginTree
			// 
			this.contentPluginTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPluginTree.HideSelection = false;
			this.contentPluginTree.Location = new System.Drawing.Point(0, 0);
			this.contentPluginTree.Name = "contentPluginTree";
			this.contentPluginTree.Size = new System.Drawing.Size(311, 167);
			this.contentPluginTree.TabIndex = 0;
			this.contentPluginTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.AfterSelect);
			this.contentPluginTree.Click += new System.EventHandler(this.DoubleClickEvent);
			// 
			// Content
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.contentPluginTree);
			this.Name = "Content";
			this.Size = new System.Drawing.Size(311, 167);
			this.Load += new System.EventHandler(this.ContentLoad);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}	
}

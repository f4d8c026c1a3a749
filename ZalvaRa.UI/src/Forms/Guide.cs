/*
 * Shows a tree of guide topics and opens a selected topic in the main window's content view. The
 * tree is filled by a GuideTreeView created on Load around the designer's TreeView. Every
 * selection, topic or not, is also passed to it as the selected super topic.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.ArtifactViews.TreeViews;

using System.ComponentModel;
using DevExpress.LookAndFeel;
using System.Drawing;

namespace ZalvaRa.UI.Forms
{
    public class Guide : DevExpress.XtraEditors.XtraUserControl
    {
		private GuideTreeView guideTreeView;
		private System.Windows.Forms.TreeView treeView;
		private System.ComponentModel.IContainer components = null;

		public Guide()
		{
			InitializeComponent();
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			this.guideTreeView = new GuideTreeView(this.treeView, "Guide");
		}

		private void AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Only topic nodes open content: the artifact goes to DisplayLoading on the main
			// window's content view form, which is then activated.
			if (e.Node.Tag is TopicArtifact)
			{
				(Program.GetBalanceCore().MainWindow as MainRibbonForm).GetContentViewForm().ArtifactView.DisplayLoading((ZalvaRa.DomainLogic.DomainModel.Artifact)e.Node.Tag);
				(Program.GetBalanceCore().MainWindow as MainRibbonForm).GetContentViewForm().Activate();
			}

			this.guideTreeView.SetSelectedSuperTopic((ZalvaRa.DomainLogic.DomainModel.Artifact)e.Node.Tag);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.treeView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(147, 147);
			this.treeView.TabIndex = 0;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.AfterSelect);
			// 
			// Guide
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treeView);
			this.Name = "Guide";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}
	}
}

/*
 * A user control that shows a tree of favorites (folders, bookmarks and anchors) and passes
 * toolbar clicks, keys, double-clicks and drag/drop to a FavoritesTreeView wrapper built in the
 * Load handler. The wrapper wraps treveFavorites together with the main ribbon form, so
 * MdiMainForm has to be assigned before the control loads. Double-clicking a node opens its
 * content artifact through the main form, and anchors also scroll to a stored position. Dragging
 * over a folder selects it and starts a 1.5-second timer that expands it when it ticks. A small
 * FieldEntry class holds a name, a caption and a value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalvaRa.DomainLogic;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.ArtifactViews;
using ZalvaRa.UI.ArtifactViews.TreeViews;
using ZalvaRa.UI.Controls;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using ZalvaRa.UI.Properties;

namespace ZalvaRa.UI.Forms
{
	public class Favorites :
		XtraUserControl, ILocalizableControl
	{
		// --- Fields ---
		#region Fields

		private IContainer components = null;

		private System.Windows.Forms.TreeView treveFavorites;
		private System.Windows.Forms.ImageList ilBookmark;
		/// <summary>
		/// One-shot delay for expanding a folder during a drag: the interval is 1500 ms, and the
		/// Tick handler stops the timer, so each Start gives at most one expansion.
		/// </summary>
		private System.Windows.Forms.Timer timAddLoad;
		private MainRibbonForm mdiMainRibbonForm;
		/// <summary>
		/// Stays null until Favorites_Load runs; every handler except AddBookmark uses it without a
		/// null check.
		/// </summary>
		private FavoritesTreeView treFavoritesView;
		private BarManager barMain;
		private Bar barTop;
		private BarDockControl bdcTop;
		private BarDockControl bdcBottom;
		private BarDockControl bdcLeft;
		private BarDockControl bdcRight;
		private DevExpress.Utils.ImageCollection imgmainCollection;
		private DevExpress.XtraBars.BarButtonItem biAdd;
		private DevExpress.XtraBars.BarButtonItem biAddFolder;
		private DevExpress.XtraBars.BarButtonItem biRename;
		private DevExpress.XtraBars.BarButtonItem biDelete;
		private DevExpress.XtraBars.BarButtonItem bi1;
		#endregion

		// --- Property accessors ---
		#region Accessing properties
		public MainRibbonForm MdiMainForm
		{
			get { return mdiMainRibbonForm; }
			set { mdiMainRibbonForm = value; }
		}
		#endregion

		// --- Init / Dispose ---
		#region Initializing / deinitializing

		public Favorites()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		// --- Methods ---
		#region Other methods

		///Add bookmark
		public void AddBookmark(Artifact item)
		{
			// Before Load the wrapper does not exist, so a bookmark added at that point is
			// dropped, not queued.
			if (treFavoritesView == null)
				return;
            
			treFavoritesView.AddBookmark(item);
		}

		private void Favorites_Load(object x, System.EventArgs y)
		{
			// The wrapper gets whatever mdiMainRibbonForm holds at load time; a form assigned to
			// MdiMainForm afterwards is not passed to it.
			treFavoritesView = new	FavoritesTreeView( treveFavorites, "FAVORITES_SOURCE_PLACEHOLDER", mdiMainRibbonForm );
		}

		//Activate selected favorites item. Create child form if required
		private void treveFavorites_MouseDoubleClick(object x, System.EventArgs y)
		{
			System.Windows.Forms.MouseEventArgs e = (System.Windows.Forms.MouseEventArgs)y;
			// The cast assumes the event arguments carry mouse coordinates, which GetNodeAt reads
			// as tree client coordinates; a click on empty space gives a null node and nothing
			// happens.
			TreeNode node = treFavoritesView.Tree.GetNodeAt(e.X, e.Y);
			if (node != null)
			{
				if (node.Tag is BookmarkArtifact) 
				{
					// For a bookmark, the artifact to open is stored directly in the
					// CONTENT_ARTIFACT field of the node's artifact.
					Artifact ContentArtifact = (Artifact)((Artifact)node.Tag)[FieldNames.ArtifactInfo.CONTENT_ARTIFACT];
					MdiMainForm.CreateChildForm(ContentArtifact);
				}

				if (node.Tag is AnchorArtifact) 
				{
					// For an anchor, the content is one step further away: first JOIN_ARTIFACT,
					// then CONTENT_ARTIFACT of that artifact.
					Artifact ContentArtifact = (Artifact)((Artifact)((Artifact)node.Tag)[FieldNames.ArtifactInfo.JOIN_ARTIFACT])[FieldNames.ArtifactInfo.CONTENT_ARTIFACT];
					// The scroll on the next line acts on whichever tab page is selected after
					// CreateChildForm returns, casting its child to ChildForm and converting the
					// anchor's POSITION to int.
					MdiMainForm.CreateChildForm(ContentArtifact);
					  
					((ZalvaRa.UI.Forms.ChildForm)MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild).ScrollToPosition(Convert.ToInt32(((Artifact)node.Tag)[FieldNames.AnchorArtifactInfo.POSITION]));
					node.TreeView.SelectedNode = null;
				}
			}
		}

		//TreeView
		private void treveFavorites_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// The selected icon follows the artifact type (folder 0, bookmark 2, anchor 3 in
			// ilBookmark); a node with any other tag keeps its current selected icon.
			if (e.Node.Tag is BookmarkArtifact)
				e.Node.SelectedImageIndex = 2;
			else
				if (e.Node.Tag is FolderArtifact)
				e.Node.SelectedImageIndex = 0;
			else
				if (e.Node.Tag is AnchorArtifact)
				e.Node.SelectedImageIndex = 3;
		}

		/// <summary>
		/// Bookmarks every selected row when the active page is a ContentViewForm, or the open
		/// document when it is a ChildForm; the two checks are independent and are both evaluated.
		/// </summary>
		private void barManager_Item1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild is ContentViewForm)
			{
				foreach(Artifact item in MdiMainForm.GetContentViewForm().GetSelectedRows())
				{
					treFavoritesView.AddBookmark(item);
				}
			}
			if (MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild is ChildForm)
				treFavoritesView.AddBookmark(((ChildForm)MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild).GetDocument());
		}

		private void barManager_Item3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The new folder takes the localized default folder name; any renaming goes through
			// RenameSelectedNode.
			treFavoritesView.AddNewFolder(GlobalLocalization.FolderDefaultName); 

		}

		private void barManager_Item5_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treFavoritesView.DeleteSelectedNode();
		}

		private void barManager_Item6_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treFavoritesView.RenameSelectedNode();
		}

		//LabelEdit
		private void treveFavorites_LabelEdit(object x, System.Windows.Forms.NodeLabelEditEventArgs y)
		{
			// Label is null when the edit is cancelled, so the node keeps its text and label
			// editing is turned off on the tree.
			if (y.Label == null)
			{
				treveFavorites.LabelEdit = false;
				return;
			}
			else
			{
				// The node text is updated before ChangeArtifactName so the wrapper sees the new
				// name on the node.
				y.Node.Text = y.Label;
				treFavoritesView.ChangeArtifactName(y.Node);
			}
		}

		private void Favorites_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

			// The shortcuts mirror the toolbar: F2 renames, Delete removes, and Ctrl+D bookmarks.
			if (e.KeyCode == Keys.F2)
				treFavoritesView.RenameSelectedNode();

			if (e.KeyCode == Keys.Delete)
				treFavoritesView.DeleteSelectedNode();

			if (e.KeyCode == Keys.D && e.Control == true)
				if (MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild is ChildForm)
					treFavoritesView.AddBookmark(((ChildForm)MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild).GetDocument()); 
				else
				{	
					// Unlike the toolbar handler, this branch reads the content view's selected
					// rows without checking what kind of page is active.
					foreach(Artifact item in MdiMainForm.GetContentViewForm().GetSelectedRows())
					{
						treFavoritesView.AddBookmark(item);
					}	
				}
		}

		private void barManager_Item8_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Creates an anchor only when a ChildForm is active, from its selected text, selection
			// position and document; otherwise the click does nothing.
			if (MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild is ChildForm)
				treFavoritesView.AddAnchor(((ChildForm)MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild).GetSelectText(), ((ChildForm)MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild).GetSelectPosition(), ((ChildForm)MdiMainForm.GetTabbedMdiManager().SelectedPage.MdiChild).GetDocument());
		}

		// Drag/Drop
		private void treveFavorites_ItemDrag(object x, System.Windows.Forms.ItemDragEventArgs y)
		{
			TreeNode node = (TreeNode)y.Item;
			// Anchor nodes cannot be dragged; other nodes start a Copy drag that carries the
			// TreeNode itself.
			if (node.Tag is AnchorArtifact) return;
			DoDragDrop(node, System.Windows.Forms.DragDropEffects.Copy);
		}

		// Drag/Drop
		private void treveFavorites_DragEnter(object x, System.Windows.Forms.DragEventArgs y)
		{
			// Every drag that enters the tree is accepted as Copy, whatever data it carries.
			y.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}

		// Drag/Drop
		private void treveFavorites_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drop coordinates are in screen space and are converted to tree client space to find
			// the target, which is selected before anything is added.
			System.Drawing.Point pt = ((System.Windows.Forms.TreeView)sender).PointToClient(new Point(e.X, e.Y));
			System.Windows.Forms.TreeNode destinationNode = ((System.Windows.Forms.TreeView)sender).GetNodeAt(pt);
			treveFavorites.SelectedNode = destinationNode;

			// An Artifact array dragged in from elsewhere becomes one bookmark per element, in
			// array order.
			if (e.Data.GetDataPresent(typeof(Artifact[])))
			{
				Artifact[] sourceArtifact = (Artifact[])e.Data.GetData(typeof(Artifact[]));
				for (int i = 0; i < sourceArtifact.Length; i++)
					treFavoritesView.AddBookmark(sourceArtifact[i]);
			}
			
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				System.Windows.Forms.TreeNode sourceNode = (System.Windows.Forms.TreeNode)e.Data.GetData(typeof(System.Windows.Forms.TreeNode));
				System.Windows.Forms.TreeNode sourceParentNode = sourceNode.Parent;
				
				// Dropping a node on itself changes nothing; a drop on empty space (null target)
				// still continues.
				if (sourceNode == destinationNode)
					return;

				// A move is done as a copy followed by a removal: a bookmark is added for the
				// node's artifact, then the original node is taken out of its parent or out of the
				// tree.
				treFavoritesView.AddBookmark((Artifact)sourceNode.Tag);
				if (sourceParentNode != null)
					sourceParentNode.Nodes.Remove(sourceNode);
				else
					sourceNode.Remove();
			}
		}

		// Drag over: open folders under the cursor
		private void treveFavorites_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{

			System.Drawing.Point pt = ((System.Windows.Forms.TreeView)sender).PointToClient(new Point(e.X, e.Y));
			System.Windows.Forms.TreeNode destinationNode = ((System.Windows.Forms.TreeView)sender).GetNodeAt(pt);

			if (destinationNode != null && destinationNode.Tag is FolderArtifact) 
			{
				// The timer restarts only when the cursor reaches a folder that is not yet
				// selected: for example, hovering folder A keeps A's 1.5 s countdown running, and
				// moving to folder B stops it so Start begins a fresh 1.5 s for B.
				if (destinationNode.IsSelected == false)
				{
					timAddLoad.Stop();
				}

				treveFavorites.Select();
				treveFavorites.SelectedNode = destinationNode;
				timAddLoad.Start();
			}
		}

		private void timAddLoad_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped first so the tick fires once; it then expands the node selected
			// during the drag if that node is collapsed.
			timAddLoad.Stop();
			if (treveFavorites.SelectedNode != null && treveFavorites.SelectedNode.IsExpanded == false)
			{
				treveFavorites.SelectedNode.Expand();
			}
		}

		#region ILocalizableControl Members

		public void RegisterForLocalization()
		{
			// Needs MdiMainForm to be set, otherwise this call fails with a null reference.
			MdiMainForm.RegisterLocalizableControl(this);
		}

		public void SetRussian()
		{
			// Sets the caption and hint of all five toolbar buttons from the GlobalLocalization
			// strings.
			this.biAdd.Caption = GlobalLocalization.AddBookmarkCaption;
			this.biAdd.Hint = GlobalLocalization.AddBookmarkHint;
			this.biAddFolder.Caption = GlobalLocalization.AddFolderCaption;
			this.biAddFolder.Hint = GlobalLocalization.AddFolderHint;
			this.biRename.Caption = GlobalLocalization.RenameCaption;
			this.biRename.Hint = GlobalLocalization.RenameHint;
			this.biDelete.Caption = GlobalLocalization.DeleteCaption;
			this.biDelete.Hint = GlobalLocalization.DeleteHint;
			this.bi1.Caption = GlobalLocalization.MarkCaption;
			this.bi1.Hint = GlobalLocalization.MarkHint;
		}

		public void SetUkrainian()
		{
			// Sets the same five buttons from the UKR_-prefixed GlobalLocalization strings.
			biAdd.Caption = GlobalLocalization.UKR_AddBookmarkCaption;
			biAdd.Hint = GlobalLocalization.UKR_AddBookmarkHint;
			biAddFolder.Caption = GlobalLocalization.UKR_AddFolderCaption;
			biAddFolder.Hint = GlobalLocalization.UKR_AddFolderHint;
			biRename.Caption = GlobalLocalization.UKR_RenameCaption;
			biRename.Hint = GlobalLocalization.UKR_RenameHint;
			biDelete.Caption = GlobalLocalization.UKR_DeleteCaption;
			biDelete.Hint = GlobalLocalization.UKR_DeleteHint;
			bi1.Caption = GlobalLocalization.UKR_MarkCaption;
			bi1.Hint = GlobalLocalization.UKR_MarkHint;
		}

		void ILocalizableControl.OnCultureChanged(string languageCode)
		{
			switch(languageCode)
			{
				case "en":
					this.SetUkrainian();
					break;
				case "ru":
					this.SetRussian();
					break;
				default:
					// Only "en" and "ru" are accepted; any other code throws.
					throw new Exception();
			}
		}
		#endregion

		#endregion

		// --- Other code ---
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The components container owns the image list, the timer, the bar manager and the
				// image collection, so disposing it releases all four.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Favorites));
			this.treveFavorites = new System.Windows.Forms.TreeView();
			this.ilBookmark = new System.Windows.Forms.ImageList(this.components);
			this.timAddLoad = new System.Windows.Forms.Timer(this.components);
			this.barMain = new DevExpress.XtraBars.BarManager(this.components);
			this.barTop = new DevExpress.XtraBars.Bar();
			this.biAdd = new DevExpress.XtraBars.BarButtonItem();
			this.biAddFolder = new DevExpress.XtraBars.BarButtonItem();
			this.biRename = new DevExpress.XtraBars.BarButtonItem();
			this.biDelete = new DevExpress.XtraBars.BarButtonItem();
			this.bi1 = new DevExpress.XtraBars.BarButtonItem();
			this.bdcTop = new DevExpress.XtraBars.BarDockControl();
			this.bdcBottom = new DevExpress.XtraBars.BarDockControl();
			this.bdcLeft = new DevExpress.XtraBars.BarDockControl();
			this.bdcRight = new DevExpress.XtraBars.BarDockControl();
			this.imgmainCollection = new DevExpress.Utils.ImageCollection(this.components);
			((System.ComponentModel.ISupportInitialize)(this.barMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgmainCollection)).BeginInit();
			this.SuspendLayout();
			// 
			// treveFavorites
			// 
			this.treveFavorites.AccessibleDescription = null;
			this.treveFavorites.AccessibleName = null;
			this.treveFavorites.AllowDrop = true;
			resources.ApplyResources(this.treveFavorites, "treveFavorites");
			this.treveFavorites.BackgroundImage = null;
			this.treveFavorites.Font = null;
			this.treveFavorites.ImageList = this.ilBookmark;
			this.treveFavorites.Name = "treveFavorites";
			this.treveFavorites.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treveFavorites_LabelEdit);
			this.treveFavorites.DoubleClick += new System.EventHandler(this.treveFavorites_MouseDoubleClick);
			this.treveFavorites.DragDrop += new System.Windows.Forms.DragEventHandler(this.treveFavorites_DragDrop);
			this.treveFavorites.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treveFavorites_AfterSelect);
			this.treveFavorites.DragEnter += new System.Windows.Forms.DragEventHandler(this.treveFavorites_DragEnter);
			this.treveFavorites.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Favorites_KeyDown);
			this.treveFavorites.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treveFavorites_ItemDrag);
			this.treveFavorites.DragOver += new System.Windows.Forms.DragEventHandler(this.treveFavorites_DragOver);
			// 
			// ilBookmark
			// 
			this.ilBookmark.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilBookmark.ImageStream")));
			this.ilBookmark.TransparentColor = System.Drawing.Color.Transparent;
			this.ilBookmark.Images.SetKeyName(0, "");
			this.ilBookmark.Images.SetKeyName(1, "");
			this.ilBookmark.Images.SetKeyName(2, "");
			this.ilBookmark.Images.SetKeyName(3, "");
			// 
			// timAddLoad
			// 
			this.timAddLoad.Interval = 1500;
			this.timAddLoad.Tick += new System.EventHandler(this.timAddLoad_Tick);
			// 
			// barMain
			// 
			this.barMain.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																																	this.barTop});
			this.barMain.DockControls.Add(this.bdcTop);
			this.barMain.DockControls.Add(this.bdcBottom);
			this.barMain.DockControls.Add(this.bdcLeft);
			this.barMain.DockControls.Add(this.bdcRight);
			this.barMain.Form = this;
			this.barMain.Images = this.imgmainCollection;
			this.barMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																																		this.biAdd,
																																		this.biAddFolder,
																																		this.biRename,
																																		this.biDelete,
																																		this.bi1});
			this.barMain.MaxItemId = 5;
			// 
			// barTop
			// 
			this.barTop.BarName = "Favorites";
			this.barTop.DockCol = 0;
			this.barTop.DockRow = 0;
			this.barTop.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barTop.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																																												new DevExpress.XtraBars.LinkPersistInfo(this.biAdd),
																																												new DevExpress.XtraBars.LinkPersistInfo(this.biAddFolder),
																																												new DevExpress.XtraBars.LinkPersistInfo(this.biRename),
																																												new DevExpress.XtraBars.LinkPersistInfo(this.biDelete),
																																												new DevExpress.XtraBars.LinkPersistInfo(this.bi1)});
			this.barTop.OptionsBar.AllowQuickCustomization = false;
			this.barTop.OptionsBar.DisableClose = true;
			this.barTop.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.barTop, "barTop");
			// 
			// biAdd
			// 
			this.biAdd.AccessibleDescription = null;
			this.biAdd.AccessibleName = null;
			resources.ApplyResources(this.biAdd, "biAdd");
			this.biAdd.Id = 0;
			this.biAdd.ImageIndex = 2;
			this.biAdd.Name = "biAdd";
			this.biAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager_Item1_ItemClick);
			// 
			// biAddFolder
			// 
			this.biAddFolder.AccessibleDescription = null;
			this.biAddFolder.AccessibleName = null;
			resources.ApplyResources(this.biAddFolder, "biAddFolder");
			this.biAddFolder.Id = 1;
			this.biAddFolder.ImageIndex = 0;
			this.biAddFolder.Name = "biAddFolder";
			this.biAddFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager_Item3_ItemClick);
			// 
			// biRename
			// 
			this.biRename.AccessibleDescription = null;
			this.biRename.AccessibleName = null;
			resources.ApplyResources(this.biRename, "biRename");
			this.biRename.Id = 2;
			this.biRename.ImageIndex = 1;
			this.biRename.Name = "biRename";
			this.biRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager_Item6_ItemClick);
			// 
			// biDelete
			// 
			this.biDelete.AccessibleDescription = null;
			this.biDelete.AccessibleName = null;
			resources.ApplyResources(this.biDelete, "biDelete");
			this.biDelete.Id = 3;
			this.biDelete.ImageIndex = 3;
			this.biDelete.Name = "biDelete";
			this.biDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager_Item5_ItemClick);
			// 
			// bi1
			// 
			this.bi1.AccessibleDescription = null;
			this.bi1.AccessibleName = null;
			resources.ApplyResources(this.bi1, "bi1");
			this.bi1.Id = 4;
			this.bi1.ImageIndex = 4;
			this.bi1.Name = "bi1";
			this.bi1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager_Item8_ItemClick);
			// 
			// bdcTop
			// 
			this.bdcTop.AccessibleDescription = null;
			this.bdcTop.AccessibleName = null;
			resources.ApplyResources(this.bdcTop, "bdcTop");
			this.bdcTop.Font = null;
			// 
			// bdcBottom
			// 
			this.bdcBottom.AccessibleDescription = null;
			this.bdcBottom.AccessibleName = null;
			resources.ApplyResources(this.bdcBottom, "bdcBottom");
			this.bdcBottom.Font = null;
			// 
			// bdcLeft
			// 
			this.bdcLeft.AccessibleDescription = null;
			this.bdcLeft.AccessibleName = null;
			resources.ApplyResources(this.bdcLeft, "bdcLeft");
			this.bdcLeft.Font = null;
			// 
			// bdcRight
			// 
			this.bdcRight.AccessibleDescription = null;
			this.bdcRight.AccessibleName = null;
			resources.ApplyResources(this.bdcRight, "bdcRight");
			this.bdcRight.Font = null;
			// 
			// imgmainCollection
			// 
			this.imgmainCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imgmainCollection.ImageStream")));
			// 
			// Favorites
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.treveFavorites);
			this.Controls.Add(this.bdcLeft);
			this.Controls.Add(this.bdcRight);
			this.Controls.Add(this.bdcBottom);
			this.Controls.Add(this.bdcTop);
			this.Name = "Favorites";
			this.Load += new System.EventHandler(this.Favorites_Load);
			((System.ComponentModel.ISupportInitialize)(this.barMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgmainCollection)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
	
	/// <summary>
	/// A mutable holder for a field's name, caption and value; nothing is validated, and all three
	/// start as null.
	/// </summary>
	internal class FieldEntry
	{
		public FieldEntry()
		{
		}

		private string fieldName;
		private string fieldCaption;
		private object fieldValue;

		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}
		public string FieldCaption
		{
			get { return fieldCaption; }
			set { fieldCaption = value; }
		}

		public object FieldValue
		{
			get { return fieldValue; }
			set { fieldValue = value; }
		}
	}
}

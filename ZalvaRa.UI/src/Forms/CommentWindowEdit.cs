/*
 * Holds a comment string while the user edits it. The caller stores text with
 * SetCommentForEditting, the Shown handler copies it into the memo, and Save copies the memo back
 * and sets DialogResult to OK so the caller can read GetCommentForEditting. Cancel only sets
 * DialogResult and leaves the stored text as it was. Clear empties both the memo and the stored
 * text at once.
 */
using System ;
using DevExpress.XtraEditors.Repository ;
using DevExpress.XtraEditors ;
using DevExpress.XtraBars ;
using System.Windows.Forms ;
using ZalvaRa.UI.ArtifactViews.TreeViews;
using ZalvaRa.DomainLogic.DomainModel.Artifacts ;
using ZalvaRa.DomainLogic.DomainModel ;

namespace ZalvaRa.UI.Forms {
	/// <summary>
	/// Dialog for editing a comment.
	/// </summary>
	public class CommentWindowEdit : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.MemoEdit commentEdit;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarButtonItem mnuSave;
		private DevExpress.XtraBars.BarButtonItem mnuClear;
		private DevExpress.XtraBars.BarButtonItem mnuCancel;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
	
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;

		/// <summary>
		/// Starts empty, so GetCommentForEditting returns an empty string, not null, when nothing
		/// was set.
		/// </summary>
		private string commentText = string.Empty ;
		private System.ComponentModel.IContainer components = null;

		public CommentWindowEdit()
		{
			InitializeComponent();			
		}

		public string GetCommentForEditting()
		{
			return commentText ;
		}
		
		public void SetCommentForEditting(string x) 
		{
			commentText = x ;	
		}

		private void Save(object sender, ItemClickEventArgs e) 
		{
			SetCommentForEditting( commentEdit.Text ) ;
			DialogResult = DialogResult.OK ;
		}

		private void Cancel(object sender, ItemClickEventArgs e) 
		{
			DialogResult = DialogResult.Cancel ;
		}

		/// <summary>
		/// Clear changes the stored text immediately, so Clear followed by Cancel still leaves
		/// GetCommentForEditting returning an empty string.
		/// </summary>
		private void Clear(object sender, ItemClickEventArgs e) 
		{
			commentEdit.Text = string.Empty ;
			SetCommentForEditting( string.Empty ) ; 
		}

		/// <summary>
		/// Runs on Shown, so text set after construction but before showing appears in the memo.
		/// </summary>
		private void Load(object sender, System.EventArgs e) 
		{
			commentEdit.Text = commentText ;
		}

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommentWindowEdit));
			this.commentEdit = new DevExpress.XtraEditors.MemoEdit();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.mnuSave = new DevExpress.XtraBars.BarButtonItem();
			this.mnuClear = new DevExpress.XtraBars.BarButtonItem();
			this.mnuCancel = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.commentEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// commentEdit
			// 
			resources.ApplyResources(this.commentEdit, "commentEdit");
			this.commentEdit.Name = "commentEdit";
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar2});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				  this.mnuSave,
																				  this.mnuClear,
																				  this.mnuCancel});
			this.barManager1.MainMenu = this.bar2;
			this.barManager1.MaxItemId = 3;
			// 
			// bar2
			// 
			this.bar2.BarName = "Tools";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.FloatLocation = new System.Drawing.Point(159, 276);
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.mnuSave),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.mnuClear),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.mnuCancel)});
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar2, "bar2");
			// 
			// mnuSave
			// 
			resources.ApplyResources(this.mnuSave, "mnuSave");
			this.mnuSave.Id = 0;
			this.mnuSave.Name = "mnuSave";
			this.mnuSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Save);
			// 
			// mnuClear
			// 
			resources.ApplyResources(this.mnuClear, "mnuClear");
			this.mnuClear.Id = 1;
			this.mnuClear.Name = "mnuClear";
			this.mnuClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Clear);
			// 
			// mnuCancel
			// 
			resources.ApplyResources(this.mnuCancel, "mnuCancel");
			this.mnuCancel.Id = 2;
			this.mnuCancel.Name = "mnuCancel";
			this.mnuCancel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Cancel);
			// 
			// CommentWindowEdit
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.commentEdit);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.MaximizeBox = false;
			this.Name = "CommentWindowEdit";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.Load);
			((System.ComponentModel.ISupportInitialize)(this.commentEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}

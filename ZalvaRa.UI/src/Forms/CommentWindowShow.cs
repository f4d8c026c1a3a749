/*
 * Pops up a borderless yellow memo showing commentText and hides it on request. The caller sets
 * the text, the owning Form and CommentIndex. PrepareToHide starts a 1400 ms timer; its first Tick
 * stops the timer, resets the index to -1 and hides the window, and StopHide cancels a pending
 * hide. UpdateMessage runs on Shown and on every visibility change, stopping the timer and
 * refreshing the text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalvaRa.UI.Forms {
	/// <summary>
	/// Borderless pop-up that shows a comment and hides itself after a delay.
	/// </summary>
	public class CommentWindowShow : DevExpress.XtraEditors.XtraForm 
	{
		private string commentText = string.Empty ;
		private ChildForm cForm = null ;
		/// <summary>
		/// -1 means no comment is shown; Tick sets it back to this when the pop-up hides.
		/// </summary>
		private int index = -1;
		private DevExpress.XtraEditors.MemoEdit commentEdit;
		private System.Windows.Forms.Timer Timer;
		
		private System.ComponentModel.IContainer components = null;


		public CommentWindowShow()
		{
			InitializeComponent();						
		}

		public string GetCommentForShowing()
		{
			return commentText ;
		}
		
		public void SetCommentForShowing(string x) 
		{
			commentText = x ;
		}

		public ChildForm Form 
		{
			get {return cForm;}
			set {cForm = value;}
		}
		
		public int CommentIndex 
		{
			get {return index;}
			set {index = value ;}
		}

		private void Tick(object sender, System.EventArgs e) 
		{
			Timer.Stop() ;
			Timer.Enabled = false ; 
			index = -1; 
			base.Visible = false ; 
		}

		public void PrepareToHide() 
		{
			Timer.Enabled = true ; 
			Timer.Start() ;
		}

		public void StopHide() 
		{
			Timer.Enabled = false;
			Timer.Stop() ;
		}

		private void Load(object sender, System.EventArgs e) 
		{
			UpdateMessage() ;
		}

		/// <summary>
		/// Form must be set before the pop-up is shown or its visibility changes, because it is
		/// used here without a null check.
		/// </summary>
		public void UpdateMessage() 
		{
			Form.Focus();
			if( Owner != null ) Owner.Focus();

			Timer.Enabled = false ;
			Timer.Stop() ;
	
			commentEdit.Text = commentText ;		

			Form.Focus();
		}

		private void EditComment(object sender, System.EventArgs e)
		{
			if(Form != null) Form.EditComment(index);
		}

		private void VisibleChange(object sender, System.EventArgs e) 
		{
			UpdateMessage() ;
		}
		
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
			this.commentEdit = new DevExpress.XtraEditors.MemoEdit();
			this.Timer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.commentEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// commentEdit
			// 
			this.commentEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.commentEdit.Location = new System.Drawing.Point(0, 0);
			this.commentEdit.Name = "commentEdit";
			this.commentEdit.Properties.Appearance.BackColor = System.Drawing.Color.LightYellow;
			this.commentEdit.Properties.Appearance.Options.UseBackColor = true;
			this.commentEdit.Size = new System.Drawing.Size(352, 79);
			this.commentEdit.TabIndex = 0;
			this.commentEdit.Click += new System.EventHandler(this.EditComment);
			// 
			// Timer
			// 
			this.Timer.Interval = 1400;
			this.Timer.Tick += new System.EventHandler(this.Tick);
			// 
			// CommentWindowShow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(352, 79);
			this.ControlBox = false;
			this.Controls.Add(this.commentEdit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CommentWindowShow";
			this.ShowInTaskbar = false;
			this.Text = "Comment";
			this.Shown += new System.EventHandler(this.Load);
			this.VisibleChanged += new System.EventHandler(this.VisibleChange);
			((System.ComponentModel.ISupportInitialize)(this.commentEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

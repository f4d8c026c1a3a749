namespace ZalvaRa.UI.Controls
{
    partial class PickAttachementControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listAttachments = new DevExpress.XtraEditors.ListBoxControl();
            this.buttonSelectAttachment = new DevExpress.XtraEditors.SimpleButton();
            this.buttonExcludeAttachment = new DevExpress.XtraEditors.SimpleButton();
            this.buttonSaveAs = new DevExpress.XtraEditors.SimpleButton();
            this.buttonIncludeAttachment = new DevExpress.XtraEditors.SimpleButton();
            this.groupAttachments = new DevExpress.XtraEditors.GroupControl();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.listAttachments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupAttachments)).BeginInit();
            this.groupAttachments.SuspendLayout();
            this.SuspendLayout();
            // 
            // listAttachments
            // 
            this.listAttachments.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.listAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listAttachments.Location = new System.Drawing.Point(2, 20);
            this.listAttachments.Name = "listAttachments";
            this.listAttachments.Size = new System.Drawing.Size(414, 165);
            this.listAttachments.TabIndex = 0;
            this.listAttachments.SelectedIndexChanged += new System.EventHandler(this.listAttachments_SelectedIndexChanged);
            // 
            // buttonSelectAttachment
            // 
            this.buttonSelectAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectAttachment.Location = new System.Drawing.Point(164, 196);
            this.buttonSelectAttachment.Name = "buttonSelectAttachment";
            this.buttonSelectAttachment.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectAttachment.TabIndex = 1;
            this.buttonSelectAttachment.Text = "Add...";
            this.buttonSelectAttachment.Click += new System.EventHandler(this.buttonSelectAttachment_Click);
            // 
            // buttonExcludeAttachment
            // 
            this.buttonExcludeAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExcludeAttachment.Enabled = false;
            this.buttonExcludeAttachment.Location = new System.Drawing.Point(245, 196);
            this.buttonExcludeAttachment.Name = "buttonExcludeAttachment";
            this.buttonExcludeAttachment.Size = new System.Drawing.Size(75, 23);
            this.buttonExcludeAttachment.TabIndex = 2;
            this.buttonExcludeAttachment.Text = "Exclude";
            this.buttonExcludeAttachment.Click += new System.EventHandler(this.buttonExcludeAttachment_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSaveAs.Enabled = false;
            this.buttonSaveAs.Location = new System.Drawing.Point(83, 196);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(75, 23);
            this.buttonSaveAs.TabIndex = 3;
            this.buttonSaveAs.Text = "Save as...";
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // buttonIncludeAttachment
            // 
            this.buttonIncludeAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonIncludeAttachment.Enabled = false;
            this.buttonIncludeAttachment.Location = new System.Drawing.Point(346, 196);
            this.buttonIncludeAttachment.Name = "buttonIncludeAttachment";
            this.buttonIncludeAttachment.Size = new System.Drawing.Size(75, 23);
            this.buttonIncludeAttachment.TabIndex = 4;
            this.buttonIncludeAttachment.Text = "Include";
            this.buttonIncludeAttachment.Click += new System.EventHandler(this.buttonIncludeAttachment_Click);
            // 
            // groupAttachments
            // 
            this.groupAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAttachments.Controls.Add(this.listAttachments);
            this.groupAttachments.Location = new System.Drawing.Point(3, 3);
            this.groupAttachments.Name = "groupAttachments";
            this.groupAttachments.Size = new System.Drawing.Size(418, 187);
            this.groupAttachments.TabIndex = 5;
            this.groupAttachments.Text = "Attachments";
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // PickAttachementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupAttachments);
            this.Controls.Add(this.buttonIncludeAttachment);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.buttonExcludeAttachment);
            this.Controls.Add(this.buttonSelectAttachment);
            this.Name = "PickAttachementControl";
            this.Size = new System.Drawing.Size(424, 222);
            ((System.ComponentModel.ISupportInitialize)(this.listAttachments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupAttachments)).EndInit();
            this.groupAttachments.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.ListBoxControl listAttachments;
        private DevExpress.XtraEditors.SimpleButton buttonSelectAttachment;
        private DevExpress.XtraEditors.SimpleButton buttonExcludeAttachment;
        private DevExpress.XtraEditors.SimpleButton buttonSaveAs;
        private DevExpress.XtraEditors.SimpleButton buttonIncludeAttachment;
        private DevExpress.XtraEditors.GroupControl groupAttachments;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}

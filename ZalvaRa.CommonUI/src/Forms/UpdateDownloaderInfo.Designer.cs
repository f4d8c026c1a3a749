using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.CommonUI.Forms
{
    partial class UpdateDownloaderInfo
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (UpdateDownloaderInfo));
this.btnClose = new DevExpress.XtraEditors.SimpleButton();
this.lblSize = new DevExpress.XtraEditors.LabelControl();
this.lblFileName = new DevExpress.XtraEditors.LabelControl();
this.lblStatus = new DevExpress.XtraEditors.LabelControl();
this.lblProgress = new DevExpress.XtraEditors.LabelControl();
this.lblDownloadQueue = new DevExpress.XtraEditors.LabelControl();
this.lblAllUpdates = new DevExpress.XtraEditors.LabelControl();
this.lblReadyUpdates = new DevExpress.XtraEditors.LabelControl();
this.gpStatus = new DevExpress.XtraEditors.GroupControl();
this.tbStatus = new DevExpress.XtraEditors.TextEdit();
this.gpCurrentUpdateStatus = new DevExpress.XtraEditors.GroupControl();
this.barProgress = new DevExpress.XtraEditors.ProgressBarControl();
this.tbSize = new DevExpress.XtraEditors.TextEdit();
this.tbFile = new DevExpress.XtraEditors.TextEdit();
this.gpQueue = new DevExpress.XtraEditors.GroupControl();
this.tbDownloadQueue = new DevExpress.XtraEditors.TextEdit();
this.tbAllUpdates = new DevExpress.XtraEditors.TextEdit();
this.tbReadyQueue = new DevExpress.XtraEditors.TextEdit();
this.btnStopResume = new DevExpress.XtraEditors.SimpleButton();
((System.ComponentModel.ISupportInitialize)(this.gpStatus)).BeginInit();
this.gpStatus.SuspendLayout();
((System.ComponentModel.ISupportInitialize)(this.tbStatus.Properties)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.gpCurrentUpdateStatus)).BeginInit();
this.gpCurrentUpdateStatus.SuspendLayout();
((System.ComponentModel.ISupportInitialize)(this.barProgress.Properties)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.tbSize.Properties)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.tbFile.Properties)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.gpQueue)).BeginInit();
this.gpQueue.SuspendLayout();
((System.ComponentModel.ISupportInitialize)(this.tbDownloadQueue.Properties)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.tbAllUpdates.Properties)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.tbReadyQueue.Properties)).BeginInit();
this.SuspendLayout();
// 
// btnClose
// 
this.btnClose.AccessibleDescription = null;
this.btnClose.AccessibleName = null;
resources.ApplyResources(this.btnClose, "btnClose");
this.btnClose.BackgroundImage = null;
this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
this.btnClose.Name = "btnClose";
this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
// 
// lblSize
// 
this.lblSize.AccessibleDescription = null;
this.lblSize.AccessibleName = null;
resources.ApplyResources(this.lblSize, "lblSize");
this.lblSize.Name = "lblSize";
// 
// lblFileName
// 
this.lblFileName.AccessibleDescription = null;
this.lblFileName.AccessibleName = null;
resources.ApplyResources(this.lblFileName, "lblFileName");
this.lblFileName.Name = "lblFileName";
// 
// lblStatus
// 
this.lblStatus.AccessibleDescription = null;
this.lblStatus.AccessibleName = null;
resources.ApplyResources(this.lblStatus, "lblStatus");
this.lblStatus.Name = "lblStatus";
// 
// lblProgress
// 
this.lblProgress.AccessibleDescription = null;
this.lblProgress.AccessibleName = null;
resources.ApplyResources(this.lblProgress, "lblProgress");
this.lblProgress.Name = "lblProgress";
// 
// lblDownloadQueue
// 
this.lblDownloadQueue.AccessibleDescription = null;
this.lblDownloadQueue.AccessibleName = null;
resources.ApplyResources(this.lblDownloadQueue, "lblDownloadQueue");
this.lblDownloadQueue.Name = "lblDownloadQueue";
// 
// lblAllUpdates
// 
this.lblAllUpdates.AccessibleDescription = null;
this.lblAllUpdates.AccessibleName = null;
resources.ApplyResources(this.lblAllUpdates, "lblAllUpdates");
this.lblAllUpdates.Name = "lblAllUpdates";
// 
// lblReadyUpdates
// 
this.lblReadyUpdates.AccessibleDescription = null;
this.lblReadyUpdates.AccessibleName = null;
resources.ApplyResources(this.lblReadyUpdates, "lblReadyUpdates");
this.lblReadyUpdates.Name = "lblReadyUpdates";
// 
// gpStatus
// 
this.gpStatus.AccessibleDescription = null;
this.gpStatus.AccessibleName = null;
resources.ApplyResources(this.gpStatus, "gpStatus");
this.gpStatus.Controls.Add(this.tbStatus);
this.gpStatus.Controls.Add(this.lblStatus);
this.gpStatus.Name = "gpStatus";
// 
// tbStatus
// 
resources.ApplyResources(this.tbStatus, "tbStatus");
this.tbStatus.BackgroundImage = null;
this.tbStatus.EditValue = null;
this.tbStatus.Name = "tbStatus";
this.tbStatus.Properties.AccessibleDescription = null;
this.tbStatus.Properties.AccessibleName = null;
this.tbStatus.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
this.tbStatus.Properties.Appearance.Options.UseBackColor = true;
this.tbStatus.Properties.AutoHeight = (bool)(resources.GetObject("tbStatus.Properties.AutoHeight"));
this.tbStatus.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbStatus.Properties.Mask.AutoComplete"));
this.tbStatus.Properties.Mask.BeepOnError = (bool)(resources.GetObject("tbStatus.Properties.Mask.BeepOnError"));
this.tbStatus.Properties.Mask.EditMask = resources.GetString("tbStatus.Properties.Mask.EditMask");
this.tbStatus.Properties.Mask.IgnoreMaskBlank = (bool)(resources.GetObject("tbStatus.Properties.Mask.IgnoreMaskBlank"));
this.tbStatus.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbStatus.Properties.Mask.MaskType"));
this.tbStatus.Properties.Mask.PlaceHolder = (char)(resources.GetObject("tbStatus.Properties.Mask.PlaceHolder"));
this.tbStatus.Properties.Mask.SaveLiteral = (bool)(resources.GetObject("tbStatus.Properties.Mask.SaveLiteral"));
this.tbStatus.Properties.Mask.ShowPlaceHolders = (bool)(resources.GetObject("tbStatus.Properties.Mask.ShowPlaceHolders"));
this.tbStatus.Properties.Mask.UseMaskAsDisplayFormat = (bool)(resources.GetObject("tbStatus.Properties.Mask.UseMaskAsDisplayFormat"));
// 
// gpCurrentUpdateStatus
// 
this.gpCurrentUpdateStatus.AccessibleDescription = null;
this.gpCurrentUpdateStatus.AccessibleName = null;
resources.ApplyResources(this.gpCurrentUpdateStatus, "gpCurrentUpdateStatus");
this.gpCurrentUpdateStatus.Controls.Add(this.barProgress);
this.gpCurrentUpdateStatus.Controls.Add(this.tbSize);
this.gpCurrentUpdateStatus.Controls.Add(this.tbFile);
this.gpCurrentUpdateStatus.Controls.Add(this.lblFileName);
this.gpCurrentUpdateStatus.Controls.Add(this.lblSize);
this.gpCurrentUpdateStatus.Controls.Add(this.lblProgress);
this.gpCurrentUpdateStatus.Name = "gpCurrentUpdateStatus";
// 
// barProgress
// 
resources.ApplyResources(this.barProgress, "barProgress");
this.barProgress.BackgroundImage = null;
this.barProgress.Name = "barProgress";
this.barProgress.Properties.AccessibleDescription = null;
this.barProgress.Properties.AccessibleName = null;
this.barProgress.Properties.AutoHeight = (bool)(resources.GetObject("barProgress.Properties.AutoHeight"));
// 
// tbSize
// 
resources.ApplyResources(this.tbSize, "tbSize");
this.tbSize.BackgroundImage = null;
this.tbSize.EditValue = null;
this.tbSize.Name = "tbSize";
this.tbSize.Properties.AccessibleDescription = null;
this.tbSize.Properties.AccessibleName = null;
this.tbSize.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
this.tbSize.Properties.Appearance.Options.UseBackColor = true;
this.tbSize.Properties.AutoHeight = (bool)(resources.GetObject("tbSize.Properties.AutoHeight"));
this.tbSize.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbSize.Properties.Mask.AutoComplete"));
this.tbSize.Properties.Mask.BeepOnError = (bool)(resources.GetObject("tbSize.Properties.Mask.BeepOnError"));
this.tbSize.Properties.Mask.EditMask = resources.GetString("tbSize.Properties.Mask.EditMask");
this.tbSize.Properties.Mask.IgnoreMaskBlank = (bool)(resources.GetObject("tbSize.Properties.Mask.IgnoreMaskBlank"));
this.tbSize.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbSize.Properties.Mask.MaskType"));
this.tbSize.Properties.Mask.PlaceHolder = (char)(resources.GetObject("tbSize.Properties.Mask.PlaceHolder"));
this.tbSize.Properties.Mask.SaveLiteral = (bool)(resources.GetObject("tbSize.Properties.Mask.SaveLiteral"));
this.tbSize.Properties.Mask.ShowPlaceHolders = (bool)(resources.GetObject("tbSize.Properties.Mask.ShowPlaceHolders"));
this.tbSize.Properties.Mask.UseMaskAsDisplayFormat = (bool)(resources.GetObject("tbSize.Properties.Mask.UseMaskAsDisplayFormat"));
// 
// tbFile
// 
resources.ApplyResources(this.tbFile, "tbFile");
this.tbFile.BackgroundImage = null;
this.tbFile.EditValue = null;
this.tbFile.Name = "tbFile";
this.tbFile.Properties.AccessibleDescription = null;
this.tbFile.Properties.AccessibleName = null;
this.tbFile.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
this.tbFile.Properties.Appearance.Options.UseBackColor = true;
this.tbFile.Properties.AutoHeight = (bool)(resources.GetObject("tbFile.Properties.AutoHeight"));
this.tbFile.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbFile.Properties.Mask.AutoComplete"));
this.tbFile.Properties.Mask.BeepOnError = (bool)(resources.GetObject("tbFile.Properties.Mask.BeepOnError"));
this.tbFile.Properties.Mask.EditMask = resources.GetString("tbFile.Properties.Mask.EditMask");
this.tbFile.Properties.Mask.IgnoreMaskBlank = (bool)(resources.GetObject("tbFile.Properties.Mask.IgnoreMaskBlank"));
this.tbFile.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbFile.Properties.Mask.MaskType"));
this.tbFile.Properties.Mask.PlaceHolder = (char)(resources.GetObject("tbFile.Properties.Mask.PlaceHolder"));
this.tbFile.Properties.Mask.SaveLiteral = (bool)(resources.GetObject("tbFile.Properties.Mask.SaveLiteral"));
this.tbFile.Properties.Mask.ShowPlaceHolders = (bool)(resources.GetObject("tbFile.Properties.Mask.ShowPlaceHolders"));
this.tbFile.Properties.Mask.UseMaskAsDisplayFormat = (bool)(resources.GetObject("tbFile.Properties.Mask.UseMaskAsDisplayFormat"));
// 
// gpQueue
// 
this.gpQueue.AccessibleDescription = null;
this.gpQueue.AccessibleName = null;
resources.ApplyResources(this.gpQueue, "gpQueue");
this.gpQueue.Controls.Add(this.tbDownloadQueue);
this.gpQueue.Controls.Add(this.tbAllUpdates);
this.gpQueue.Controls.Add(this.tbReadyQueue);
this.gpQueue.Controls.Add(this.lblDownloadQueue);
this.gpQueue.Controls.Add(this.lblAllUpdates);
this.gpQueue.Controls.Add(this.lblReadyUpdates);
this.gpQueue.Name = "gpQueue";
// 
// tbDownloadQueue
// 
resources.ApplyResources(this.tbDownloadQueue, "tbDownloadQueue");
this.tbDownloadQueue.BackgroundImage = null;
this.tbDownloadQueue.EditValue = null;
this.tbDownloadQueue.Name = "tbDownloadQueue";
this.tbDownloadQueue.Properties.AccessibleDescription = null;
this.tbDownloadQueue.Properties.AccessibleName = null;
this.tbDownloadQueue.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
this.tbDownloadQueue.Properties.Appearance.Options.UseBackColor = true;
this.tbDownloadQueue.Properties.AutoHeight = (bool)(resources.GetObject("tbDownloadQueue.Properties.AutoHeight"));
this.tbDownloadQueue.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbDownloadQueue.Properties.Mask.AutoComplete"));
this.tbDownloadQueue.Properties.Mask.BeepOnError = (bool)(resources.GetObject("tbDownloadQueue.Properties.Mask.BeepOnError"));
this.tbDownloadQueue.Properties.Mask.EditMask = resources.GetString("tbDownloadQueue.Properties.Mask.EditMask");
this.tbDownloadQueue.Properties.Mask.IgnoreMaskBlank = (bool)(resources.GetObject("tbDownloadQueue.Properties.Mask.IgnoreMaskBlank"));
this.tbDownloadQueue.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbDownloadQueue.Properties.Mask.MaskType"));
this.tbDownloadQueue.Properties.Mask.PlaceHolder = (char)(resources.GetObject("tbDownloadQueue.Properties.Mask.PlaceHolder"));
this.tbDownloadQueue.Properties.Mask.SaveLiteral = (bool)(resources.GetObject("tbDownloadQueue.Properties.Mask.SaveLiteral"));
this.tbDownloadQueue.Properties.Mask.ShowPlaceHolders = (bool)(resources.GetObject("tbDownloadQueue.Properties.Mask.ShowPlaceHolders"));
this.tbDownloadQueue.Properties.Mask.UseMaskAsDisplayFormat = (bool)(resources.GetObject("tbDownloadQueue.Properties.Mask.UseMaskAsDisplayFormat"));
// 
// tbAllUpdates
// 
resources.ApplyResources(this.tbAllUpdates, "tbAllUpdates");
this.tbAllUpdates.BackgroundImage = null;
this.tbAllUpdates.EditValue = null;
this.tbAllUpdates.Name = "tbAllUpdates";
this.tbAllUpdates.Properties.AccessibleDescription = null;
this.tbAllUpdates.Properties.AccessibleName = null;
this.tbAllUpdates.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
this.tbAllUpdates.Properties.Appearance.Options.UseBackColor = true;
this.tbAllUpdates.Properties.AutoHeight = (bool)(resources.GetObject("tbAllUpdates.Properties.AutoHeight"));
this.tbAllUpdates.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbAllUpdates.Properties.Mask.AutoComplete"));
this.tbAllUpdates.Properties.Mask.BeepOnError = (bool)(resources.GetObject("tbAllUpdates.Properties.Mask.BeepOnError"));
this.tbAllUpdates.Properties.Mask.EditMask = resources.GetString("tbAllUpdates.Properties.Mask.EditMask");
this.tbAllUpdates.Properties.Mask.IgnoreMaskBlank = (bool)(resources.GetObject("tbAllUpdates.Properties.Mask.IgnoreMaskBlank"));
this.tbAllUpdates.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbAllUpdates.Properties.Mask.MaskType"));
this.tbAllUpdates.Properties.Mask.PlaceHolder = (char)(resources.GetObject("tbAllUpdates.Properties.Mask.PlaceHolder"));
this.tbAllUpdates.Properties.Mask.SaveLiteral = (bool)(resources.GetObject("tbAllUpdates.Properties.Mask.SaveLiteral"));
this.tbAllUpdates.Properties.Mask.ShowPlaceHolders = (bool)(resources.GetObject("tbAllUpdates.Properties.Mask.ShowPlaceHolders"));
this.tbAllUpdates.Properties.Mask.UseMaskAsDisplayFormat = (bool)(resources.GetObject("tbAllUpdates.Properties.Mask.UseMaskAsDisplayFormat"));
// 
// tbReadyQueue
// 
resources.ApplyResources(this.tbReadyQueue, "tbReadyQueue");
this.tbReadyQueue.BackgroundImage = null;
this.tbReadyQueue.EditValue = null;
this.tbReadyQueue.Name = "tbReadyQueue";
this.tbReadyQueue.Properties.AccessibleDescription = null;
this.tbReadyQueue.Properties.AccessibleName = null;
this.tbReadyQueue.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
this.tbReadyQueue.Properties.Appearance.Options.UseBackColor = true;
this.tbReadyQueue.Properties.AutoHeight = (bool)(resources.GetObject("tbReadyQueue.Properties.AutoHeight"));
this.tbReadyQueue.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbReadyQueue.Properties.Mask.AutoComplete"));
this.tbReadyQueue.Properties.Mask.BeepOnError = (bool)(resources.GetObject("tbReadyQueue.Properties.Mask.BeepOnError"));
this.tbReadyQueue.Properties.Mask.EditMask = resources.GetString("tbReadyQueue.Properties.Mask.EditMask");
this.tbReadyQueue.Properties.Mask.IgnoreMaskBlank = (bool)(resources.GetObject("tbReadyQueue.Properties.Mask.IgnoreMaskBlank"));
this.tbReadyQueue.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbReadyQueue.Properties.Mask.MaskType"));
this.tbReadyQueue.Properties.Mask.PlaceHolder = (char)(resources.GetObject("tbReadyQueue.Properties.Mask.PlaceHolder"));
this.tbReadyQueue.Properties.Mask.SaveLiteral = (bool)(resources.GetObject("tbReadyQueue.Properties.Mask.SaveLiteral"));
this.tbReadyQueue.Properties.Mask.ShowPlaceHolders = (bool)(resources.GetObject("tbReadyQueue.Properties.Mask.ShowPlaceHolders"));
this.tbReadyQueue.Properties.Mask.UseMaskAsDisplayFormat = (bool)(resources.GetObject("tbReadyQueue.Properties.Mask.UseMaskAsDisplayFormat"));
// 
// btnStopResume
// 
this.btnStopResume.AccessibleDescription = null;
this.btnStopResume.AccessibleName = null;
resources.ApplyResources(this.btnStopResume, "btnStopResume");
this.btnStopResume.BackgroundImage = null;
this.btnStopResume.Name = "btnStopResume";
this.btnStopResume.Click += new System.EventHandler(this.btnStopResume_Click);
// 
// UpdateDownloaderInfo
// 
this.AccessibleDescription = null;
this.AccessibleName = null;
resources.ApplyResources(this, "$this");
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.CancelButton = this.btnClose;
this.Controls.Add(this.gpQueue);
this.Controls.Add(this.gpCurrentUpdateStatus);
this.Controls.Add(this.gpStatus);
this.Controls.Add(this.btnStopResume);
this.Controls.Add(this.btnClose);
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
this.Icon = null;
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "UpdateDownloaderInfo";
this.ShowIcon = false;
this.ShowInTaskbar = false;
this.Load += new System.EventHandler(this.UpdateDownloaderInfo_Load);
((System.ComponentModel.ISupportInitialize)(this.gpStatus)).EndInit();
this.gpStatus.ResumeLayout(false);
this.gpStatus.PerformLayout();
((System.ComponentModel.ISupportInitialize)(this.tbStatus.Properties)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.gpCurrentUpdateStatus)).EndInit();
this.gpCurrentUpdateStatus.ResumeLayout(false);
this.gpCurrentUpdateStatus.PerformLayout();
((System.ComponentModel.ISupportInitialize)(this.barProgress.Properties)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.tbSize.Properties)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.tbFile.Properties)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.gpQueue)).EndInit();
this.gpQueue.ResumeLayout(false);
this.gpQueue.PerformLayout();
((System.ComponentModel.ISupportInitialize)(this.tbDownloadQueue.Properties)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.tbAllUpdates.Properties)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.tbReadyQueue.Properties)).EndInit();
this.ResumeLayout(false);

		}
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private DevExpress.XtraEditors.LabelControl lblSize;
		private DevExpress.XtraEditors.LabelControl lblFileName;
		private DevExpress.XtraEditors.LabelControl lblStatus;
		private DevExpress.XtraEditors.LabelControl lblProgress;
		private DevExpress.XtraEditors.LabelControl lblDownloadQueue;
		private DevExpress.XtraEditors.LabelControl lblAllUpdates;
		private DevExpress.XtraEditors.LabelControl lblReadyUpdates;
		private DevExpress.XtraEditors.GroupControl gpStatus;
		private DevExpress.XtraEditors.GroupControl gpCurrentUpdateStatus;
		private DevExpress.XtraEditors.GroupControl gpQueue;
		private DevExpress.XtraEditors.TextEdit tbStatus;
		private DevExpress.XtraEditors.TextEdit tbSize;
		private DevExpress.XtraEditors.TextEdit tbFile;
		private DevExpress.XtraEditors.ProgressBarControl barProgress;
		private DevExpress.XtraEditors.TextEdit tbDownloadQueue;
		private DevExpress.XtraEditors.TextEdit tbAllUpdates;
		private DevExpress.XtraEditors.TextEdit tbReadyQueue;
		private DevExpress.XtraEditors.SimpleButton btnStopResume;
	}
}

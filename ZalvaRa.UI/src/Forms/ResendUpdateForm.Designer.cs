namespace ZalvaRa.UI.Forms
{
	partial class ResendUpdateForm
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

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(ResendUpdateForm));
			this._dateEditFrom =
				new DevExpress.XtraEditors.DateEdit();
			this._dateEditTo =
				new DevExpress.XtraEditors.DateEdit();
			this._simpleButtonCancel =
				new DevExpress.XtraEditors.SimpleButton();
			this._simpleButtonOk =
				new DevExpress.XtraEditors.SimpleButton();
			this._labelControlFrom =
				new DevExpress.XtraEditors.LabelControl();
			this._labelControlTo =
				new DevExpress.XtraEditors.LabelControl();
			this._simpleButtonPick =
				new DevExpress.XtraEditors.SimpleButton();
			this._groupControlUpdates =
				new DevExpress.XtraEditors.GroupControl();
			this._checkEditFullPeriod =
				new DevExpress.XtraEditors.CheckEdit();
			this._textEditSubscribers =
				new DevExpress.XtraEditors.TextEdit();
			this._labelControl1 =
				new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this._dateEditFrom.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dateEditFrom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dateEditTo.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dateEditTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._groupControlUpdates)).BeginInit();
			this._groupControlUpdates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._checkEditFullPeriod.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._textEditSubscribers.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _dateEditFrom
			// 
			resources.ApplyResources(this._dateEditFrom, "_dateEditFrom");
			this._dateEditFrom.BackgroundImage = null;
			this._dateEditFrom.EditValue = null;
			this._dateEditFrom.Name = "_dateEditFrom";
			this._dateEditFrom.Properties.AccessibleDescription = null;
			this._dateEditFrom.Properties.AccessibleName = null;
			this._dateEditFrom.Properties.AutoHeight = ((bool)(resources.GetObject("_dateEditFrom.Properties.AutoHeight")));
			this._dateEditFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_dateEditFrom.Properties.Buttons"))))});
			this._dateEditFrom.Properties.DisplayFormat.FormatString = "";
			this._dateEditFrom.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this._dateEditFrom.Properties.EditFormat.FormatString = "";
			this._dateEditFrom.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this._dateEditFrom.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("_dateEditFrom.Properties.Mask.AutoComplete")));
			this._dateEditFrom.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("_dateEditFrom.Properties.Mask.BeepOnError")));
			this._dateEditFrom.Properties.Mask.EditMask = resources.GetString("_dateEditFrom.Properties.Mask.EditMask");
			this._dateEditFrom.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("_dateEditFrom.Properties.Mask.IgnoreMaskBlank")));
			this._dateEditFrom.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("_dateEditFrom.Properties.Mask.MaskType")));
			this._dateEditFrom.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("_dateEditFrom.Properties.Mask.PlaceHolder")));
			this._dateEditFrom.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("_dateEditFrom.Properties.Mask.SaveLiteral")));
			this._dateEditFrom.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("_dateEditFrom.Properties.Mask.ShowPlaceHolders")));
			this._dateEditFrom.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("_dateEditFrom.Properties.Mask.UseMaskAsDisplayFormat")));
			this._dateEditFrom.Properties.VistaTimeProperties.AccessibleDescription = null;
			this._dateEditFrom.Properties.VistaTimeProperties.AccessibleName = null;
			this._dateEditFrom.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.AutoHeight")));
			this._dateEditFrom.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.AutoComplete")));
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.BeepOnError")));
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("_dateEditFrom.Properties.VistaTimeProperties.Mask.EditMask");
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.MaskType")));
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.PlaceHolder")));
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.SaveLiteral")));
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
			this._dateEditFrom.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("_dateEditFrom.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
			this._dateEditFrom.EditValueChanged +=
				new System.EventHandler(this._dateEditFrom_EditValueChanged);
			// 
			// _dateEditTo
			// 
			resources.ApplyResources(this._dateEditTo, "_dateEditTo");
			this._dateEditTo.BackgroundImage = null;
			this._dateEditTo.EditValue = null;
			this._dateEditTo.Name = "_dateEditTo";
			this._dateEditTo.Properties.AccessibleDescription = null;
			this._dateEditTo.Properties.AccessibleName = null;
			this._dateEditTo.Properties.AutoHeight = ((bool)(resources.GetObject("_dateEditTo.Properties.AutoHeight")));
			this._dateEditTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_dateEditTo.Properties.Buttons"))))});
			this._dateEditTo.Properties.DisplayFormat.FormatString = "";
			this._dateEditTo.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this._dateEditTo.Properties.EditFormat.FormatString = "";
			this._dateEditTo.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this._dateEditTo.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("_dateEditTo.Properties.Mask.AutoComplete")));
			this._dateEditTo.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("_dateEditTo.Properties.Mask.BeepOnError")));
			this._dateEditTo.Properties.Mask.EditMask = resources.GetString("_dateEditTo.Properties.Mask.EditMask");
			this._dateEditTo.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("_dateEditTo.Properties.Mask.IgnoreMaskBlank")));
			this._dateEditTo.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("_dateEditTo.Properties.Mask.MaskType")));
			this._dateEditTo.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("_dateEditTo.Properties.Mask.PlaceHolder")));
			this._dateEditTo.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("_dateEditTo.Properties.Mask.SaveLiteral")));
			this._dateEditTo.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("_dateEditTo.Properties.Mask.ShowPlaceHolders")));
			this._dateEditTo.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("_dateEditTo.Properties.Mask.UseMaskAsDisplayFormat")));
			this._dateEditTo.Properties.VistaTimeProperties.AccessibleDescription = null;
			this._dateEditTo.Properties.VistaTimeProperties.AccessibleName = null;
			this._dateEditTo.Properties.VistaTimeProperties.AutoHeight = ((bool)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.AutoHeight")));
			this._dateEditTo.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this._dateEditTo.Properties.VistaTimeProperties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.AutoComplete")));
			this._dateEditTo.Properties.VistaTimeProperties.Mask.BeepOnError = ((bool)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.BeepOnError")));
			this._dateEditTo.Properties.VistaTimeProperties.Mask.EditMask = resources.GetString("_dateEditTo.Properties.VistaTimeProperties.Mask.EditMask");
			this._dateEditTo.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.IgnoreMaskBlank")));
			this._dateEditTo.Properties.VistaTimeProperties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.MaskType")));
			this._dateEditTo.Properties.VistaTimeProperties.Mask.PlaceHolder = ((char)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.PlaceHolder")));
			this._dateEditTo.Properties.VistaTimeProperties.Mask.SaveLiteral = ((bool)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.SaveLiteral")));
			this._dateEditTo.Properties.VistaTimeProperties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.ShowPlaceHolders")));
			this._dateEditTo.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("_dateEditTo.Properties.VistaTimeProperties.Mask.UseMaskAsDisplayFormat")));
			this._dateEditTo.EditValueChanged +=
				new System.EventHandler(this._dateEditTo_EditValueChanged);
			// 
			// _simpleButtonCancel
			// 
			this._simpleButtonCancel.AccessibleDescription = null;
			this._simpleButtonCancel.AccessibleName = null;
			resources.ApplyResources(this._simpleButtonCancel, "_simpleButtonCancel");
			this._simpleButtonCancel.BackgroundImage = null;
			this._simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._simpleButtonCancel.Name = "_simpleButtonCancel";
			// 
			// _simpleButtonOk
			// 
			this._simpleButtonOk.AccessibleDescription = null;
			this._simpleButtonOk.AccessibleName = null;
			resources.ApplyResources(this._simpleButtonOk, "_simpleButtonOk");
			this._simpleButtonOk.BackgroundImage = null;
			this._simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._simpleButtonOk.Name = "_simpleButtonOk";
			this._simpleButtonOk.Click +=
				new System.EventHandler(this._simpleButtonOk_Click);
			// 
			// _labelControlFrom
			// 
			this._labelControlFrom.AccessibleDescription = null;
			this._labelControlFrom.AccessibleName = null;
			resources.ApplyResources(this._labelControlFrom, "_labelControlFrom");
			this._labelControlFrom.Name = "_labelControlFrom";
			// 
			// _labelControlTo
			// 
			this._labelControlTo.AccessibleDescription = null;
			this._labelControlTo.AccessibleName = null;
			resources.ApplyResources(this._labelControlTo, "_labelControlTo");
			this._labelControlTo.Name = "_labelControlTo";
			// 
			// _simpleButtonPick
			// 
			this._simpleButtonPick.AccessibleDescription = null;
			this._simpleButtonPick.AccessibleName = null;
			resources.ApplyResources(this._simpleButtonPick, "_simpleButtonPick");
			this._simpleButtonPick.BackgroundImage = null;
			this._simpleButtonPick.Name = "_simpleButtonPick";
			this._simpleButtonPick.Click +=
				new System.EventHandler(this._simpleButtonPick_Click);
			// 
			// _groupControlUpdates
			// 
			this._groupControlUpdates.AccessibleDescription = null;
			this._groupControlUpdates.AccessibleName = null;
			resources.ApplyResources(this._groupControlUpdates, "_groupControlUpdates");
			this._groupControlUpdates.Controls.Add(this._checkEditFullPeriod);
			this._groupControlUpdates.Controls.Add(this._textEditSubscribers);
			this._groupControlUpdates.Controls.Add(this._simpleButtonPick);
			this._groupControlUpdates.Controls.Add(this._labelControl1);
			this._groupControlUpdates.Controls.Add(this._labelControlTo);
			this._groupControlUpdates.Controls.Add(this._labelControlFrom);
			this._groupControlUpdates.Controls.Add(this._dateEditFrom);
			this._groupControlUpdates.Controls.Add(this._dateEditTo);
			this._groupControlUpdates.Name = "_groupControlUpdates";
			this._groupControlUpdates.Paint +=
				new System.Windows.Forms.PaintEventHandler(this._groupControlUpdates_Paint);
			// 
			// _checkEditFullPeriod
			// 
			resources.ApplyResources(this._checkEditFullPeriod, "_checkEditFullPeriod");
			this._checkEditFullPeriod.BackgroundImage = null;
			this._checkEditFullPeriod.Name = "_checkEditFullPeriod";
			this._checkEditFullPeriod.Properties.AccessibleDescription = null;
			this._checkEditFullPeriod.Properties.AccessibleName = null;
			this._checkEditFullPeriod.Properties.AutoHeight = ((bool)(resources.GetObject("_checkEditFullPeriod.Properties.AutoHeight")));
			this._checkEditFullPeriod.Properties.Caption = resources.GetString("_checkEditFullPeriod.Properties.Caption");
			// 
			// _textEditSubscribers
			// 
			resources.ApplyResources(this._textEditSubscribers, "_textEditSubscribers");
			this._textEditSubscribers.BackgroundImage = null;
			this._textEditSubscribers.Name = "_textEditSubscribers";
			this._textEditSubscribers.Properties.AccessibleDescription = null;
			this._textEditSubscribers.Properties.AccessibleName = null;
			this._textEditSubscribers.Properties.AutoHeight = ((bool)(resources.GetObject("_textEditSubscribers.Properties.AutoHeight")));
			this._textEditSubscribers.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("_textEditSubscribers.Properties.Mask.AutoComplete")));
			this._textEditSubscribers.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("_textEditSubscribers.Properties.Mask.BeepOnError")));
			this._textEditSubscribers.Properties.Mask.EditMask = resources.GetString("_textEditSubscribers.Properties.Mask.EditMask");
			this._textEditSubscribers.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("_textEditSubscribers.Properties.Mask.IgnoreMaskBlank")));
			this._textEditSubscribers.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("_textEditSubscribers.Properties.Mask.MaskType")));
			this._textEditSubscribers.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("_textEditSubscribers.Properties.Mask.PlaceHolder")));
			this._textEditSubscribers.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("_textEditSubscribers.Properties.Mask.SaveLiteral")));
			this._textEditSubscribers.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("_textEditSubscribers.Properties.Mask.ShowPlaceHolders")));
			this._textEditSubscribers.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("_textEditSubscribers.Properties.Mask.UseMaskAsDisplayFormat")));
			this._textEditSubscribers.Properties.ReadOnly = true;
			// 
			// _labelControl1
			// 
			this._labelControl1.AccessibleDescription = null;
			this._labelControl1.AccessibleName = null;
			resources.ApplyResources(this._labelControl1, "_labelControl1");
			this._labelControl1.Name = "_labelControl1";
			// 
			// ResendUpdateForm
			// 
			this.AcceptButton = this._simpleButtonOk;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._simpleButtonCancel;
			this.Controls.Add(this._groupControlUpdates);
			this.Controls.Add(this._simpleButtonOk);
			this.Controls.Add(this._simpleButtonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResendUpdateForm";
			this.ShowInTaskbar = false;
			this.Load +=
				new System.EventHandler(this.ResendUpdateForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._dateEditFrom.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dateEditFrom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dateEditTo.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dateEditTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._groupControlUpdates)).EndInit();
			this._groupControlUpdates.ResumeLayout(false);
			this._groupControlUpdates.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._checkEditFullPeriod.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._textEditSubscribers.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

	}
}

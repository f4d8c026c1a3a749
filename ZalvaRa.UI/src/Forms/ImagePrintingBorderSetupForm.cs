/*
 * Shows a dialog for editing four border values: left, top, right and bottom. The constructor
 * stores the caller's values in fields, and the Load handler copies them into the spin editors.
 * Each editor's EditValueChanged handler writes the edited value back to its field, with negatives
 * clamped to zero. After the dialog closes, the caller reads the results through the four getter
 * methods. These return the last values written, whether the dialog was closed with OK or Cancel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace ZalvaRa.UI.Forms
{
    public class ImagePrintingBorderSetupForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// These are the dialog's result values. The constructor seeds them and each spin edit
        /// overwrites them.
        /// </summary>
        private double m_Right;
        private double m_Bottom;
        private double m_Left;
        private double m_Top;

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.LabelControl lblLeft;
        private DevExpress.XtraEditors.SpinEdit spnLeft;
        private DevExpress.XtraEditors.LabelControl lblTop;
        private DevExpress.XtraEditors.SpinEdit spnTop;
        private DevExpress.XtraEditors.LabelControl lblRight;
        private DevExpress.XtraEditors.SpinEdit spnRight;
        private DevExpress.XtraEditors.LabelControl lblBottom;
        private DevExpress.XtraEditors.SpinEdit spnBottom;
        private System.ComponentModel.IContainer components = null;

        public ImagePrintingBorderSetupForm(double left, double top, double right, double bottom)
        {
            // InitializeComponent runs first so the spin editors exist before anything touches
            // them. The fields are assigned before Load, which reads them.
            InitializeComponent();
            m_Left = left;
            m_Top = top;
            m_Right = right;
            m_Bottom = bottom;
        }

        public double Right()
        {
            return m_Right;
        }

        public double Bottom()
        {
            return m_Bottom;
        }

        public double Left()
        {
            return m_Left;
        }

        public double Top()
        {
            return m_Top;
        }

        private void ImagePrintingBorderSetupForm_Load(object sender, EventArgs e)
        {
            // Setting Value can raise the editor's EditValueChanged, which writes the same value
            // back into its field. Convert.ToDecimal throws for NaN or for values outside the
            // decimal range.
            spnTop.Value = Convert.ToDecimal(m_Top);
            spnLeft.Value = Convert.ToDecimal(m_Left);
            spnRight.Value = Convert.ToDecimal(m_Right);
            spnBottom.Value = Convert.ToDecimal(m_Bottom);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
            DialogResult = DialogResult.OK;
        }

        private void spnLeft_EditValueChanged(object sender, EventArgs e)
        {
            m_Left = ValueFormSpinControl(spnLeft);
        }
        private void spnRight_EditValueChanged(object sender, EventArgs e)
        {
            m_Right = ValueFormSpinControl(spnRight);
        }
        private void spnTop_EditValueChanged(object sender, EventArgs e)
        {
            m_Top = ValueFormSpinControl(spnTop);
        }
        private void spnBottom_EditValueChanged(object sender, EventArgs e)
        {
            m_Bottom = ValueFormSpinControl(spnBottom);
        }

        /// <summary>
        /// Returns the editor's decimal value as a double. A negative value is reset to 0 in the
        /// editor itself and 0 is returned, so -2.5 becomes 0. Zero and positive values pass
        /// through unchanged.
        /// </summary>
        private double ValueFormSpinControl(DevExpress.XtraEditors.SpinEdit ctrl)
        {
            double d = DoubleValue(ctrl.Value);
            if (d < 0)
            {
                ctrl.Value = 0;
            }
            return DoubleValue(ctrl.Value);
        }

        private double DoubleValue(decimal val)
        {
            return Convert.ToDouble(val);
        } 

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImagePrintingBorderSetupForm));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.lblLeft = new DevExpress.XtraEditors.LabelControl();
            this.spnLeft = new DevExpress.XtraEditors.SpinEdit();
            this.lblTop = new DevExpress.XtraEditors.LabelControl();
            this.spnTop = new DevExpress.XtraEditors.SpinEdit();
            this.lblRight = new DevExpress.XtraEditors.LabelControl();
            this.spnRight = new DevExpress.XtraEditors.SpinEdit();
            this.lblBottom = new DevExpress.XtraEditors.LabelControl();
            this.spnBottom = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.spnLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnTop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnBottom.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleDescription = null;
            this.btnOk.AccessibleName = null;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.BackgroundImage = null;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblLeft
            // 
            this.lblLeft.AccessibleDescription = null;
            this.lblLeft.AccessibleName = null;
            resources.ApplyResources(this.lblLeft, "lblLeft");
            this.lblLeft.Name = "lblLeft";
            // 
            // spnLeft
            // 
            resources.ApplyResources(this.spnLeft, "spnLeft");
            this.spnLeft.BackgroundImage = null;
            this.spnLeft.Name = "spnLeft";
            this.spnLeft.Properties.AccessibleDescription = null;
            this.spnLeft.Properties.AccessibleName = null;
            this.spnLeft.Properties.AutoHeight = ((bool)(resources.GetObject("spnLeft.Properties.AutoHeight")));
            this.spnLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spnLeft.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spnLeft.Properties.Mask.AutoComplete")));
            this.spnLeft.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spnLeft.Properties.Mask.BeepOnError")));
            this.spnLeft.Properties.Mask.EditMask = resources.GetString("spnLeft.Properties.Mask.EditMask");
            this.spnLeft.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spnLeft.Properties.Mask.IgnoreMaskBlank")));
            this.spnLeft.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spnLeft.Properties.Mask.MaskType")));
            this.spnLeft.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spnLeft.Properties.Mask.PlaceHolder")));
            this.spnLeft.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spnLeft.Properties.Mask.SaveLiteral")));
            this.spnLeft.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spnLeft.Properties.Mask.ShowPlaceHolders")));
            this.spnLeft.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spnLeft.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spnLeft.EditValueChanged += new System.EventHandler(this.spnLeft_EditValueChanged);
            // 
            // lblTop
            // 
            this.lblTop.AccessibleDescription = null;
            this.lblTop.AccessibleName = null;
            resources.ApplyResources(this.lblTop, "lblTop");
            this.lblTop.Name = "lblTop";
            // 
            // spnTop
            // 
            resources.ApplyResources(this.spnTop, "spnTop");
            this.spnTop.BackgroundImage = null;
            this.spnTop.Name = "spnTop";
            this.spnTop.Properties.AccessibleDescription = null;
            this.spnTop.Properties.AccessibleName = null;
            this.spnTop.Properties.AutoHeight = ((bool)(resources.GetObject("spnTop.Properties.AutoHeight")));
            this.spnTop.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spnTop.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spnTop.Properties.Mask.AutoComplete")));
            this.spnTop.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spnTop.Properties.Mask.BeepOnError")));
            this.spnTop.Properties.Mask.EditMask = resources.GetString("spnTop.Properties.Mask.EditMask");
            this.spnTop.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spnTop.Properties.Mask.IgnoreMaskBlank")));
            this.spnTop.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spnTop.Properties.Mask.MaskType")));
            this.spnTop.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spnTop.Properties.Mask.PlaceHolder")));
            this.spnTop.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spnTop.Properties.Mask.SaveLiteral")));
            this.spnTop.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spnTop.Properties.Mask.ShowPlaceHolders")));
            this.spnTop.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spnTop.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spnTop.EditValueChanged += new System.EventHandler(this.spnTop_EditValueChanged);
            // 
            // lblRight
            // 
            this.lblRight.AccessibleDescription = null;
            this.lblRight.AccessibleName = null;
            resources.ApplyResources(this.lblRight, "lblRight");
            this.lblRight.Name = "lblRight";
            // 
            // spnRight
            // 
            resources.ApplyResources(this.spnRight, "spnRight");
            this.spnRight.BackgroundImage = null;
            this.spnRight.Name = "spnRight";
            this.spnRight.Properties.AccessibleDescription = null;
            this.spnRight.Properties.AccessibleName = null;
            this.spnRight.Properties.AutoHeight = ((bool)(resources.GetObject("spnRight.Properties.AutoHeight")));
            this.spnRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spnRight.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spnRight.Properties.Mask.AutoComplete")));
            this.spnRight.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spnRight.Properties.Mask.BeepOnError")));
            this.spnRight.Properties.Mask.EditMask = resources.GetString("spnRight.Properties.Mask.EditMask");
            this.spnRight.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spnRight.Properties.Mask.IgnoreMaskBlank")));
            this.spnRight.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spnRight.Properties.Mask.MaskType")));
            this.spnRight.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spnRight.Properties.Mask.PlaceHolder")));
            this.spnRight.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spnRight.Properties.Mask.SaveLiteral")));
            this.spnRight.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spnRight.Properties.Mask.ShowPlaceHolders")));
            this.spnRight.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spnRight.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spnRight.EditValueChanged += new System.EventHandler(this.spnRight_EditValueChanged);
            // 
            // lblBottom
            // 
            this.lblBottom.AccessibleDescription = null;
            this.lblBottom.AccessibleName = null;
            resources.ApplyResources(this.lblBottom, "lblBottom");
            this.lblBottom.Name = "lblBottom";
            // 
            // spnBottom
            // 
            resources.ApplyResources(this.spnBottom, "spnBottom");
            this.spnBottom.BackgroundImage = null;
            this.spnBottom.Name = "spnBottom";
            this.spnBottom.Properties.AccessibleDescription = null;
            this.spnBottom.Properties.AccessibleName = null;
            this.spnBottom.Properties.AutoHeight = ((bool)(resources.GetObject("spnBottom.Properties.AutoHeight")));
            this.spnBottom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spnBottom.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spnBottom.Properties.Mask.AutoComplete")));
            this.spnBottom.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spnBottom.Properties.Mask.BeepOnError")));
            this.spnBottom.Properties.Mask.EditMask = resources.GetString("spnBottom.Properties.Mask.EditMask");
            this.spnBottom.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spnBottom.Properties.Mask.IgnoreMaskBlank")));
            this.spnBottom.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spnBottom.Properties.Mask.MaskType")));
            this.spnBottom.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spnBottom.Properties.Mask.PlaceHolder")));
            this.spnBottom.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spnBottom.Properties.Mask.SaveLiteral")));
            this.spnBottom.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spnBottom.Properties.Mask.ShowPlaceHolders")));
            this.spnBottom.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spnBottom.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spnBottom.EditValueChanged += new System.EventHandler(this.spnBottom_EditValueChanged);
            // 
            // ImagePrintingBorderSetupForm
            // 
            this.AcceptButton = this.btnOk;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.spnBottom);
            this.Controls.Add(this.spnTop);
            this.Controls.Add(this.lblBottom);
            this.Controls.Add(this.lblTop);
            this.Controls.Add(this.spnRight);
            this.Controls.Add(this.lblRight);
            this.Controls.Add(this.spnLeft);
            this.Controls.Add(this.lblLeft);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImagePrintingBorderSetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ImagePrintingBorderSetupForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spnLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnTop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnBottom.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

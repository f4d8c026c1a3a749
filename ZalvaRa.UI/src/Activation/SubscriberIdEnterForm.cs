/*
 * Collects a positive whole-number id in a modal dialog. The constructors set a regex mask on the
 * text box so typing follows the pattern. While the user types, EditValueChanged may move focus to
 * OK. Validating keeps focus in the box when the text falls outside the pattern or range, and
 * InvalidValue supplies localized error text. The OK click parses the text into resultId, and
 * callers read Successful and ResultId after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using System.Text.RegularExpressions;

namespace ZalvaRa.UI.Activation
{
    using Localization = CommonUI.Localization;

    /// <summary>
    /// Dialog asking for a subscriber id; ResultId is -1 unless OK was pressed with text that
    /// parses as an int.
    /// </summary>
    public class SubscriberIdEnterForm : XtraForm
    {
        private SimpleButton buttonOk;
        private TextEdit textEditEnterId;
        private GroupControl groupEnterId;
        private SimpleButton buttonCancel;

        /// <summary>
        /// Stays -1 on cancel or close, so Successful reports false.
        /// </summary>
        private int resultId = -1;

        /// <summary>
        /// Stays null unless components are added to it, so Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SubscriberIdEnterForm()
        {
            InitializeComponent();

            InitializeTextEdit(textEditEnterId);

            resultId = -1;
        }

        public SubscriberIdEnterForm(int defaultValue)
        {
            InitializeComponent();

            InitializeTextEdit(textEditEnterId);

            resultId = -1;

            // Zero or negative defaults leave the box empty.
            if (defaultValue > 0)
                textEditEnterId.Text = defaultValue.ToString();
        }

        /// <summary>
        /// True only for a positive id, and resultId becomes positive only through the OK click
        /// parse; an empty or unparsable text leaves -1.
        /// </summary>
        public bool Successful()
        {
            return resultId > 0;
        }

        public int ResultId()
        {
            return resultId;
        }

        private void InitializeTextEdit(TextEdit textEdit)
        {
            MaskProperties mp = textEdit.Properties.Mask;
            mp.MaskType = MaskType.RegEx;
            // Needs a leading non-zero digit and at least two digits in all, so "7" and "0123" are
            // rejected.
            mp.EditMask = @"[1-9][0-9]+";

            mp.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Default;
            // Lets the mask accept an empty box, but the Validating handler still runs its own
            // pattern and range checks on the text.
            mp.IgnoreMaskBlank = true;

            mp.PlaceHolder = '_';
            // The '_' placeholder is set but not drawn, so the box shows only what was typed.
            mp.ShowPlaceHolders = false;
            mp.SaveLiteral = true;
            mp.BeepOnError = false;
            mp.UseMaskAsDisplayFormat = false;
        }

        void textEdit_Validating(object sender, CancelEventArgs e)
        {
            string value = ((TextEdit)sender).Text;

            Match re = Regex.Match(value, @"^[1-9][0-9]+$");
            // The anchored pattern already forces a full match; the index and length checks repeat
            // that.
            if (re.Success && re.Index == 0 && re.Length == value.Length)
            {
                long int_value;
                // Parsed as long so texts too long for int do not throw; only 1 to 1999999999
                // pass.
                if (long.TryParse(value, out int_value) && int_value > 0 && int_value < 2000000000)
                    return;
            }

            // Cancelling keeps focus in the box. This happens for empty text, a single digit such
            // as 7, or any value of 2000000000 and above.
            e.Cancel = true;
        }

        private void textEditEnterId_EditValueChanged(object sender, EventArgs e)
        {
            TextEdit tEdit = (TextEdit)sender;
            Match re = Regex.Match(tEdit.Text, @"^[1-9][0-9]+$");


            if (re.Success && re.Index == 0 && re.Length == tEdit.Text.Length)
            {
                // Ten digits typed, the most an id under 2000000000 can have, moves focus to OK.
                if (tEdit.SelectionStart == 10)
                {
                    Control intendNext = null;
                    if (tEdit == textEditEnterId) intendNext = buttonOk;
                   
                    if (intendNext != null) intendNext.Focus();
                }
            }
        }

        private void textEdit_Leave(object sender, EventArgs e)
        {
            TextEdit tEdit = (TextEdit)sender;
            // Clears any selection and puts the caret at the start when focus leaves, so the text
            // is not left highlighted.
            tEdit.Select(0, 0);
        }

        private void SubscriberIdEnterForm_Shown(object sender, EventArgs e)
        {
            // Focus is set on Shown so the user can type into the box without clicking it first.
            textEditEnterId.Focus();
        }

        /// <summary>
        /// Cancel also acts on mouse down so the dialog closes before the text box validation can
        /// hold focus.
        /// </summary>
        private void buttonCancel_MouseDown(object sender, MouseEventArgs e)
        {
            resultId = -1;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            resultId = -1;
            this.Close();
        }


        private void textEditEnterId_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // Only "ru" selects the Russian texts; any other language gets the Romanian ones.
            string lang = Program.GetBalanceCore().ActiveLanguage;

            long int_value = 0;
            string value = ((TextEdit)sender).Text;
            Match re = Regex.Match(value, @"^[1-9][0-9]+$");

            if (re.Success && re.Index == 0 && re.Length == value.Length)
            {
                // A digit string too long for long, such as 25 digits, is counted as
                // long.MaxValue, so it still gets the range message rather than the
                // positive-integer one.
                if (!long.TryParse(value, out int_value))
                    int_value = long.MaxValue;
            }

            // A value too big gets the range message; everything else, including text that fails
            // the pattern, gets the positive-integer message.
            if (int_value > 2000000000)
            {
                e.ErrorText = (lang == "ru") ? "Введите число не больше 2000000000." : "Id nu poate fi mai mare de 2000000000.";
            }
            else
            {
                e.ErrorText = (lang == "ru") ? "Введите положительное целое число." : "Introduceti un numar intreg pozitiv.";
            }
            
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // TryParse writes 0 on failure, so resultId is set back to -1 to keep Successful
            // false.
            if (!int.TryParse(textEditEnterId.Text, out resultId))
                resultId = -1;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container before the base form releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires every event handler named above. AcceptButton makes Enter press OK, and the two
        /// buttons' DialogResult values close the dialog as OK or Cancel once their Click handlers
        /// have run.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubscriberIdEnterForm));
            this.buttonOk = new SimpleButton();
            this.textEditEnterId = new TextEdit();
            this.groupEnterId = new GroupControl();
            this.buttonCancel = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.textEditEnterId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupEnterId)).BeginInit();
            this.groupEnterId.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // textEditEnterId
            // 
            resources.ApplyResources(this.textEditEnterId, "textEditEnterId");
            this.textEditEnterId.Name = "textEditEnterId";
            this.textEditEnterId.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.textEditEnterId.Properties.Appearance.Options.UseFont = true;
            this.textEditEnterId.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditEnterId.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditEnterId.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.textEditEnterId_InvalidValue);
            this.textEditEnterId.Validating += new System.ComponentModel.CancelEventHandler(this.textEdit_Validating);
            this.textEditEnterId.EditValueChanged += new System.EventHandler(this.textEditEnterId_EditValueChanged);
            this.textEditEnterId.Leave += new System.EventHandler(this.textEdit_Leave);
            // 
            // groupEnterId
            // 
            this.groupEnterId.Controls.Add(this.textEditEnterId);
            resources.ApplyResources(this.groupEnterId, "groupEnterId");
            this.groupEnterId.Name = "groupEnterId";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCancel_MouseDown);
            // 
            // SubscriberIdEnterForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupEnterId);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubscriberIdEnterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.SubscriberIdEnterForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.textEditEnterId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupEnterId)).EndInit();
            this.groupEnterId.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

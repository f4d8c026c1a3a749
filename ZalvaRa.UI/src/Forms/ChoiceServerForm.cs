/*
 * Dialog that shows the current database server address in a text box and labels itself in the
 * core's active language. The OK and Cancel buttons carry DialogResult values, so a caller using
 * ShowDialog learns which one closed the form. Only the OK click handler writes the edited address
 * back to CommonOptions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.Options;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Shown when the database server cannot be reached: the user enters another server address
    /// (OK stores it in CommonOptions.DatabaseServerAddress) or cancels, which closes the program.
    /// </summary>
    public class ChoiceServerForm : XtraForm
    {
        private LabelControl messageLabel;
        private TextEdit serverEdit;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        public ChoiceServerForm(BalanceCore core)
        {
            // Must run first, because the label, edit box and cancel button are created here and
            // the next lines set their text.
            InitializeComponent();
            string lang = core.ActiveLanguage;
            Text = StringLocalizer.Instance.GetString("Forms.ChoiceServer.Caption", lang);
            messageLabel.Text = StringLocalizer.Instance.GetString("Forms.ChoiceServer.Message", lang);
            cancelButton.Text = StringLocalizer.Instance.GetString("Forms.ChoiceServer.Exit", lang);
            serverEdit.Text = CommonOptions.DatabaseServerAddress;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Runs on the same click that closes the dialog with DialogResult.OK, and also on
            // Enter through AcceptButton. Trim strips surrounding spaces, so " db01 " is stored as
            // "db01".
            CommonOptions.DatabaseServerAddress = serverEdit.Text.Trim();
        }

        private void InitializeComponent()
        {
            this.messageLabel = new LabelControl();
            this.serverEdit = new TextEdit();
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.SuspendLayout();
            // messageLabel
            this.messageLabel.AutoSize = false;
            this.messageLabel.Location = new Point(12, 12);
            this.messageLabel.Size = new Size(360, 40);
            // serverEdit
            this.serverEdit.Location = new Point(12, 58);
            this.serverEdit.Size = new Size(360, 20);
            // okButton
            this.okButton.Location = new Point(186, 92);
            this.okButton.Size = new Size(90, 26);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // cancelButton
            this.cancelButton.Location = new Point(282, 92);
            this.cancelButton.Size = new Size(90, 26);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            // ChoiceServerForm
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(384, 130);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.serverEdit);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}

/*
 * Modal about window whose single label gets three lines: the application string, its version and
 * the update number passed in. OK is both the accept and the cancel button, so Enter and Esc both
 * close it with DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.UI.Utils;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// About window: the application name, its version and the number of the last update applied
    /// to the database.
    /// </summary>
    public class AboutBox : XtraForm
    {
        private LabelControl infoLabel;
        private SimpleButton okButton;

        /// <summary>
        /// The texts are built once here, so a language change is not reflected while the box is
        /// open.
        /// </summary>
        public AboutBox(int lastAppliedUpdateNumber)
        {
            InitializeComponent();
            string lang = Program.GetBalanceCore().ActiveLanguage;
            Text = StringLocalizer.Instance.GetString("Forms.AboutBox.Caption", lang);
            infoLabel.Text = BalanceUtils.GetApplicationString() + "\n"
                + StringLocalizer.Instance.GetString("ApplicationVersion", lang) + ": " + BalanceUtils.GetAppVersion() + "\n"
                + StringLocalizer.Instance.GetString("Forms.AboutBox.LastUpdate", lang) + ": " + lastAppliedUpdateNumber;
        }

        private void InitializeComponent()
        {
            this.infoLabel = new LabelControl();
            this.okButton = new SimpleButton();
            this.SuspendLayout();
            // infoLabel
            this.infoLabel.AutoSize = false;
            this.infoLabel.Location = new Point(12, 12);
            this.infoLabel.Size = new Size(360, 70);
            // okButton
            this.okButton.Location = new Point(282, 92);
            this.okButton.Size = new Size(90, 26);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            // AboutBox
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(384, 130);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}

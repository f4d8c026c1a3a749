/*
 * Small modal dialog: the constructor picks one of two localized questions, and the caller reads
 * DialogResult to decide.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Asks before the program hands over to an outside service: OK lets the caller start it.
    /// startsProgram picks the question: an outside program (true) or a page in the browser (false).
    /// </summary>
    public class AskQuestion : XtraForm
    {
        private LabelControl questionLabel;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        public AskQuestion(bool startsProgram)
        {
            InitializeComponent();
            string lang = Program.GetBalanceCore().ActiveLanguage;
            Text = StringLocalizer.Instance.GetString("Forms.AskQuestion.Caption", lang);
            questionLabel.Text = StringLocalizer.Instance.GetString(startsProgram ? "Forms.AskQuestion.Program" : "Forms.AskQuestion.Site", lang);
            cancelButton.Text = StringLocalizer.Instance.GetString("Forms.AskQuestion.Cancel", lang);
        }

        /// <summary>
        /// Enter answers OK and Esc answers Cancel through AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.questionLabel = new LabelControl();
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.SuspendLayout();
            // questionLabel
            this.questionLabel.AutoSize = false;
            this.questionLabel.Location = new Point(12, 12);
            this.questionLabel.Size = new Size(360, 50);
            // okButton
            this.okButton.Location = new Point(186, 72);
            this.okButton.Size = new Size(90, 26);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            // cancelButton
            this.cancelButton.Location = new Point(282, 72);
            this.cancelButton.Size = new Size(90, 26);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            // AskQuestion
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(384, 110);
            this.Controls.Add(this.questionLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}

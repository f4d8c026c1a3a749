using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Shows the text of a failure (the exception as text) read-only, with a close button. It reads
    /// no key, database or localization, so it can be shown when any of them has failed.
    /// </summary>
    public class ErrorForm : XtraForm
    {
        private MemoEdit textEdit;
        private SimpleButton closeButton;

        public ErrorForm(string text)
        {
            InitializeComponent();
            textEdit.Text = text;
        }

        private void InitializeComponent()
        {
            this.textEdit = new MemoEdit();
            this.closeButton = new SimpleButton();
            this.SuspendLayout();
            // textEdit
            this.textEdit.Location = new Point(12, 12);
            this.textEdit.Size = new Size(560, 300);
            this.textEdit.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textEdit.Multiline = true;
            this.textEdit.ReadOnly = true;
            this.textEdit.ScrollBars = ScrollBars.Both;
            this.textEdit.WordWrap = false;
            // closeButton
            this.closeButton.Location = new Point(472, 324);
            this.closeButton.Size = new Size(100, 26);
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Text = "OK";
            this.closeButton.DialogResult = DialogResult.OK;
            // ErrorForm
            this.AcceptButton = this.closeButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(584, 362);
            this.Controls.Add(this.textEdit);
            this.Controls.Add(this.closeButton);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Ошибка / Error";
            this.ResumeLayout(false);
        }
    }
}

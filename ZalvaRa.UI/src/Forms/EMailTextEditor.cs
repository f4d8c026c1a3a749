/*
 * Modal editor for the subject and body of the mailing letter, with its controls built in code.
 * The constructor fills both fields from SMTPSettings.LoadMailerSettings. OK reloads the settings,
 * overwrites Subject and Body, writes them to the mailing service settings file, and then closes
 * with DialogResult.OK. Cancel or Esc closes without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.Options;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Edits the subject and text of the letter that carries an update (MailerSettings Subject
    /// and Body; macros %FIO%, %ED%, %PRG% are filled when sending). OK writes the settings file.
    /// </summary>
    public class EMailTextEditor : XtraForm
    {
        /// <summary>What is edited.</summary>
        public enum Mode
        {
            /// <summary>The update letter's subject and body text.</summary>
            HTMLText
        }

        private readonly TextEdit _subject = new TextEdit();
        private readonly MemoEdit _body = new MemoEdit();
        private readonly SimpleButton _ok = new SimpleButton();
        private readonly SimpleButton _cancel = new SimpleButton();

        public EMailTextEditor(Mode mode)
        {
            // The active language chooses the localized strings for the caption, labels and
            // buttons.
            string lang = Program.GetBalanceCore().ActiveLanguage;
            Text = StringLocalizer.Instance.GetString("EMailTextEditorTitle", lang);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(520, 360);

            LabelControl subjectLabel = new LabelControl();
            subjectLabel.Text = StringLocalizer.Instance.GetString("EMailTextEditorSubject", lang);
            subjectLabel.SetBounds(12, 15, 100, 20);
            _subject.SetBounds(118, 12, 390, 22);
            _subject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LabelControl bodyLabel = new LabelControl();
            bodyLabel.Text = StringLocalizer.Instance.GetString("EMailTextEditorBody", lang);
            bodyLabel.SetBounds(12, 45, 496, 20);
            _body.SetBounds(12, 68, 496, 245);
            // The body stretches in both directions when the form is resized, and the subject
            // stretches only in width.
            _body.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            _ok.Text = StringLocalizer.Instance.GetString("MailSettingsOK", lang);
            // The OK button ends at x 427 and Cancel starts at 433, leaving a 6 px gap. Both are
            // anchored bottom-right, so they stay 12 px from the right edge of the 520-wide client
            // area.
            _ok.SetBounds(352, 323, 75, 25);
            _ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _ok.Click += OkClick;
            _cancel.Text = StringLocalizer.Instance.GetString("MailSettingsCancel", lang);
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.SetBounds(433, 323, 75, 25);
            _cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.AddRange(new Control[] { subjectLabel, _subject, bodyLabel, _body, _ok, _cancel });
            // Esc reaches the same Cancel button, which closes the form without calling OkClick.
            CancelButton = _cancel;

            MailerSettings settings = SMTPSettings.LoadMailerSettings();
            _subject.Text = settings.Subject;
            _body.Text = settings.Body;
        }

        private void OkClick(object sender, EventArgs e)
        {
            // Settings are reloaded instead of keeping the copy from the constructor, so the other
            // fields are saved as they stand in the file at this moment, and only Subject and Body
            // change.
            MailerSettings settings = SMTPSettings.LoadMailerSettings();
            settings.Subject = _subject.Text;
            settings.Body = _body.Text;
            settings.DumpToXML(FileUtility.BalanceMailingServiceSettingsFile);
            // Set only after DumpToXML returns, so if the write throws, the dialog stays open.
            DialogResult = DialogResult.OK;
        }
    }
}

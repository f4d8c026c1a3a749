/*
 * A dialog, built in code, for editing the mail settings used to send updates. LoadMailerSettings
 * supplies a MailerSettings object: the loaded instance if one exists, otherwise the settings
 * file, otherwise defaults that are written to a new file. The constructor lays out five labelled
 * edits and fills them from that object. OK validates the port and size, writes the values back
 * into the object returned by a second LoadMailerSettings call, and saves the file only when the
 * form was opened with save set.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.Options;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// SMTP settings for sending updates by mail (MailerSettings): server, port, sender address,
    /// password and the largest archive part. OK writes them to the mailing service's settings
    /// file when the form was opened to save.
    /// </summary>
    public class SMTPSettings : XtraForm
    {
        /// <summary>
        /// When false, OK changes only the object returned by LoadMailerSettings and does not write
        /// to disk.
        /// </summary>
        private readonly bool _save;
        /// <summary>
        /// The constructor places these edits; their order in its edits array sets the on-screen
        /// rows.
        /// </summary>
        private readonly TextEdit _smtp = new TextEdit();
        private readonly TextEdit _port = new TextEdit();
        private readonly TextEdit _email = new TextEdit();
        private readonly TextEdit _password = new TextEdit();
        private readonly TextEdit _maxSize = new TextEdit();
        private readonly SimpleButton _ok = new SimpleButton();
        private readonly SimpleButton _cancel = new SimpleButton();

        /// <summary>
        /// The settings in use (MailerSettings.Instance), read from the mailing service's settings
        /// file; on first use the file is made from the program's default settings.
        /// </summary>
        public static MailerSettings LoadMailerSettings()
        {
            // An existing instance takes priority, so once it is set the disk file is never read
            // here.
            if (MailerSettings.Instance != null) return MailerSettings.Instance;
            string file = FileUtility.BalanceMailingServiceSettingsFile;
            if (File.Exists(file)) return MailerSettings.LoadFromXML(file);
            // With no file yet, the fields are copied from the application settings. Password is
            // not among them, so it keeps whatever a new MailerSettings holds.
            Properties.Settings defaults = Properties.Settings.Default;
            MailerSettings settings = new MailerSettings();
            settings.SMTP = defaults.SMTP;
            settings.SMTPPort = defaults.SMTPPort;
            settings.EMail = defaults.EMail;
            settings.Subject = defaults.Subject;
            settings.Body = defaults.Body;
            settings.NotificationSubject = defaults.NotifacationSubject;
            settings.NotificationBody = defaults.NotificationBody;
            settings.MaxUpdateSize = defaults.MaxUpdateSize;
            // Writing the file here means the next call without an instance reads it instead of
            // rebuilding the defaults.
            settings.DumpToXML(file);
            return settings;
        }

        /// <param name="save">True: OK also writes the settings file.</param>
        public SMTPSettings(bool save)
        {
            _save = save;
            string lang = Program.GetBalanceCore().ActiveLanguage;
            Text = StringLocalizer.Instance.GetString("SMTPSettingsTitle", lang);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 200);

            // labels and edits are parallel arrays: index i pairs a localization key with its
            // edit, so both must keep the same order.
            string[] labels = { "SMTPSettingsServer", "SMTPSettingsPort", "SMTPSettingsEMail", "SMTPSettingsPassword", "SMTPSettingsMaxUpdateSize" };
            TextEdit[] edits = { _smtp, _port, _email, _password, _maxSize };
            for (int i = 0; i < edits.Length; i++)
            {
                LabelControl label = new LabelControl();
                label.Text = StringLocalizer.Instance.GetString(labels[i], lang);
                // Rows step by 30 pixels. For i = 4, the label sits at y 135 and the edit at 132,
                // ending at 154, just above the buttons at 165.
                label.SetBounds(12, 15 + i * 30, 170, 20);
                edits[i].SetBounds(188, 12 + i * 30, 200, 22);
                Controls.Add(label);
                Controls.Add(edits[i]);
            }
            _password.PasswordChar = '*';

            _ok.Text = StringLocalizer.Instance.GetString("MailSettingsOK", lang);
            _ok.SetBounds(232, 165, 75, 25);
            // OK has no DialogResult of its own, so the form closes only when OkClick sets one
            // after validation. Cancel closes through its DialogResult alone.
            _ok.Click += OkClick;
            _cancel.Text = StringLocalizer.Instance.GetString("MailSettingsCancel", lang);
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.SetBounds(313, 165, 75, 25);
            Controls.Add(_ok);
            Controls.Add(_cancel);
            AcceptButton = _ok;
            CancelButton = _cancel;

            // The fields are filled after the controls exist, with the port and size shown as
            // text.
            MailerSettings settings = LoadMailerSettings();
            _smtp.Text = settings.SMTP;
            _port.Text = settings.SMTPPort.ToString();
            _email.Text = settings.EMail;
            _password.Text = settings.Password;
            _maxSize.Text = settings.MaxUpdateSize.ToString();
        }

        private void OkClick(object sender, EventArgs e)
        {
            int port;
            uint maxSize;
            // The port must parse to a number from 1 to 65535, and the size to an unsigned int, so
            // "-1" or "0x10" fail. The size is parsed only after the port passes. Server and
            // address are not checked, so empty values pass.
            if (!int.TryParse(_port.Text, out port) || port <= 0 || port > 65535 || !uint.TryParse(_maxSize.Text, out maxSize))
            {
                string lang = Program.GetBalanceCore().ActiveLanguage;
                XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("SMTPSettingsInvalid", lang),
                    StringLocalizer.Instance.GetString("MessageError", lang), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning without setting DialogResult keeps the dialog open for correction.
                return;
            }
            MailerSettings settings = LoadMailerSettings();
            // Server and address are trimmed, while the password is kept exactly as typed.
            settings.SMTP = _smtp.Text.Trim();
            settings.SMTPPort = port;
            settings.EMail = _email.Text.Trim();
            settings.Password = _password.Text;
            settings.MaxUpdateSize = maxSize;
            // Without save, the new values live only in the settings object held in memory.
            if (_save) settings.DumpToXML(FileUtility.BalanceMailingServiceSettingsFile);
            DialogResult = DialogResult.OK;
        }
    }
}

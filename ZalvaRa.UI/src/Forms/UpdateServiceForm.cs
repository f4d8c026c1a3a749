/*
 * Edits the mailing service's schedule. The constructor loads it from GetScheduleFile and fills
 * the controls; if loading gives null, it builds a default for today with the common database
 * server address. OK copies the controls back into that same UpdateSchedule object and saves it to
 * the same file, so members the form does not show are left as loaded. Cancel has no handler and
 * writes nothing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.UpdateService;
using ZalvaRa.Options;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Settings of the mailing/update service: when it runs, whether it notifies subscribers and
    /// how many days ahead, and its database server. They are kept in the schedule file the update
    /// sender queues into (EvderenLog beside the service settings); OK writes it, creating it
    /// if it does not exist yet, and keeps the queued items.
    /// </summary>
    public class UpdateServiceForm : XtraForm
    {
        private LabelControl timeLabel;
        private DateTimePicker timeEdit;
        private CheckEdit notifyCheck;
        private LabelControl daysLabel;
        private NumericUpDown daysEdit;
        private LabelControl serverLabel;
        private TextEdit serverEdit;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        private UpdateSchedule schedule;

        public UpdateServiceForm()
        {
            // This must run before the captions are set below, because the controls are created
            // here.
            InitializeComponent();
            string lang = Program.GetBalanceCore().ActiveLanguage;
            Text = StringLocalizer.Instance.GetString("Forms.UpdateService.Caption", lang);
            timeLabel.Text = StringLocalizer.Instance.GetString("Forms.UpdateService.Time", lang);
            notifyCheck.Text = StringLocalizer.Instance.GetString("Forms.UpdateService.Notify", lang);
            daysLabel.Text = StringLocalizer.Instance.GetString("Forms.UpdateService.Days", lang);
            serverLabel.Text = StringLocalizer.Instance.GetString("Forms.UpdateService.Server", lang);
            cancelButton.Text = StringLocalizer.Instance.GetString("Forms.UpdateService.Cancel", lang);

            schedule = UpdateSchedule.LoadSchedule(GetScheduleFile());
            if (schedule == null)
            {
                schedule = new UpdateSchedule();
                schedule.ScheduledTime = DateTime.Today;
                schedule.DatabaseServer = CommonOptions.DatabaseServerAddress;
            }
            // Setting a DateTimePicker Value below MinDate throws, so such a stored time is shown
            // as today instead. For example, an unset DateTime becomes today at midnight.
            timeEdit.Value = schedule.ScheduledTime < timeEdit.MinDate ? DateTime.Today : schedule.ScheduledTime;
            notifyCheck.Checked = schedule.SendNotifications;
            // NumericUpDown throws on a Value outside its range, so the stored count is clamped to
            // 0..365 (the default Minimum and the Maximum set in InitializeComponent). For
            // example, 400 shows as 365 and -3 shows as 0.
            daysEdit.Value = Math.Max(daysEdit.Minimum, Math.Min(daysEdit.Maximum, schedule.DaysToNotify));
            serverEdit.Text = schedule.DatabaseServer;
        }

        /// <summary>
        /// The schedule file of the mailing service (the same one UpdateSender queues into).
        /// </summary>
        public static string GetScheduleFile()
        {
            // Path.GetDirectoryName gives null for a root path, and Path.Combine then throws, so
            // the settings file must sit inside a folder.
            return Path.Combine(Path.GetDirectoryName(FileUtility.BalanceMailingServiceSettingsFile), "EvderenLog");
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            schedule.ScheduledTime = timeEdit.Value;
            schedule.SendNotifications = notifyCheck.Checked;
            schedule.DaysToNotify = (int)daysEdit.Value;
            // Trimmed so that spaces typed around the server address are not saved.
            schedule.DatabaseServer = serverEdit.Text.Trim();
            UpdateSchedule.SaveSchedule(schedule, GetScheduleFile());
        }

        /// <summary>
        /// Both buttons carry a DialogResult, so a modal ShowDialog returns OK or Cancel. Only OK
        /// has a Click handler, which saves. OK keeps the fixed text "OK", while the other captions
        /// come from the localizer in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.timeLabel = new LabelControl();
            this.timeEdit = new DateTimePicker();
            this.notifyCheck = new CheckEdit();
            this.daysLabel = new LabelControl();
            this.daysEdit = new NumericUpDown();
            this.serverLabel = new LabelControl();
            this.serverEdit = new TextEdit();
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.SuspendLayout();
            // timeLabel
            this.timeLabel.Location = new Point(12, 15);
            // timeEdit
            this.timeEdit.Format = DateTimePickerFormat.Custom;
            this.timeEdit.CustomFormat = "dd.MM.yyyy HH:mm";
            this.timeEdit.Location = new Point(190, 12);
            this.timeEdit.Size = new Size(180, 20);
            // notifyCheck
            this.notifyCheck.Location = new Point(12, 42);
            this.notifyCheck.Size = new Size(358, 20);
            // daysLabel
            this.daysLabel.Location = new Point(12, 73);
            // daysEdit
            this.daysEdit.Location = new Point(190, 70);
            this.daysEdit.Size = new Size(80, 20);
            this.daysEdit.Maximum = 365;
            // serverLabel
            this.serverLabel.Location = new Point(12, 103);
            // serverEdit
            this.serverEdit.Location = new Point(190, 100);
            this.serverEdit.Size = new Size(180, 20);
            // okButton
            this.okButton.Location = new Point(184, 136);
            this.okButton.Size = new Size(90, 26);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // cancelButton
            this.cancelButton.Location = new Point(280, 136);
            this.cancelButton.Size = new Size(90, 26);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            // UpdateServiceForm
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(382, 174);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.timeEdit);
            this.Controls.Add(this.notifyCheck);
            this.Controls.Add(this.daysLabel);
            this.Controls.Add(this.daysEdit);
            this.Controls.Add(this.serverLabel);
            this.Controls.Add(this.serverEdit);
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

/*
 * Edits the online update server settings kept in the mailing service's schedule file, and can
 * test them on disk. On load the schedule is read into the private fields, and the fields are then
 * copied into the editors. OK copies the editors back into the fields, adding a trailing separator
 * to both paths, and writes the fields into a freshly loaded schedule. The check button does the
 * same editor-to-field step, then, as the entered account, expands each path, creates the folder
 * if missing, writes and deletes a probe file, and shows the expanded paths. The fields are the
 * state these three paths share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.UpdateService;
using ZalvaRa.DomainLogic.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace ZalvaRa.UI.Mailing
{
    /// <summary>
    /// Представление параметров автообновления.
    /// </summary>
    public class OnlineUpdateSettings : XtraForm
    {
        #region Поля
        /// <summary>
        /// Путь к файлу конфигурации автообновления.
        /// </summary>
        string _configFilePath;

        /// <summary>
        /// The values below live only in this form instance and start out unset.
        /// </summary>
        bool _isEnabled;
        string _srcPath;
        bool _dstLocal;
        string _dstPath;
        string _password;
        string _username;
        string _domain;

        #endregion

        #region Конструкторы
        /// <summary>
        /// Конструктор окна OnlineUpdateSettings - вызыввает методы инициализации компонентов
        /// </summary>
        public OnlineUpdateSettings()
        {
            // The Load handler and every button handler are wired inside InitializeComponent, so
            // nothing reads the schedule until the form is shown.
            InitializeComponent();
        }
        #endregion

        #region Обработчики событий
        /// <summary>
        /// Bound to the ButtonPressed event of the source path editor, whose one editor button
        /// opens the folder browser. Cancelling the dialog leaves the typed path as it was.
        /// </summary>
        private void btn_source_Click(object sender, ButtonPressedEventArgs e)
        {

            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen path is stored without a trailing separator; SaveChanges adds one
                    // later.
                    txt_SourcePath.EditValue = fbd.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Same as the source browser, but fills the destination editor.
        /// </summary>
        private void btn_destination_Click(object sender, ButtonPressedEventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    txt_DestinationPath.EditValue = fbd.SelectedPath;
                }
            }
        }

        private void OnlineUpdateSettings_Load(object sender, EventArgs e)
        {
            // The settings are the OnlineUpdateServer* fields of the mailing service's schedule
            // (the file UpdateSender queues into, beside its settings file); they were never read.
            _configFilePath = Path.Combine(Path.GetDirectoryName(FileUtility.BalanceMailingServiceSettingsFile), "EvderenLog");
            // When LoadSchedule returns null, the fields keep their defaults (false and null), so
            // the boxes start unchecked and the editors receive null.
            UpdateSchedule schedule = UpdateSchedule.LoadSchedule(_configFilePath);
            if (schedule != null)
            {
                SetValues(schedule.OnlineUpdateServerEnabled);
                SetSourcePath(schedule.OnlineUpdateServerRoot);
                // OnlineUpdateServerCopyToNetwork feeds the field behind chk_InstallLocal, and the
                // OK handler writes the same pairing back.
                SetInstallLocal(schedule.OnlineUpdateServerCopyToNetwork);
                SetDestinationPath(schedule.OnlineUpdateServerNetworkPath);
                SetPassword(schedule.OnlineUpdateServerPassword);
                SetUsername(schedule.OnlineUpdateServerLogin);
                SetDomain(schedule.OnlineUpdateServerDomain);
            }

            // The editors are filled from the fields, not from the schedule itself, so the screen
            // shows whatever the fields hold after the step above.
            chk_OnlineUpdate.Checked = IsEnabled();
            txt_SourcePath.EditValue = GetSourcePath();
            chk_InstallLocal.Checked = IsInstallLocal();
            // The destination is set through Text, while the source is set through EditValue.
            txt_DestinationPath.Text = GetDestinationPath();
            txt_Password.Text = GetPassword();
            txt_Username.Text = GetUsername();
            txt_Domain.Text = GetDomain();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies the editors into the fields. Both OK and the check button call it first, so they
        /// act on what is on screen at that moment.
        /// </summary>
        private void SaveChanges()
        {
            SetValues(chk_OnlineUpdate.Checked);
            var srcText = txt_SourcePath.Text;
            // A separator is added only if missing: "C:\Upd" becomes "C:\Upd\", "C:\Upd\" stays as
            // it is, and an empty box becomes a lone separator.
            SetSourcePath(srcText.EndsWith(Path.DirectorySeparatorChar.ToString()) ? srcText : srcText + Path.DirectorySeparatorChar.ToString());
            
            SetInstallLocal(chk_InstallLocal.Checked);
            var dstText = txt_DestinationPath.Text;
            SetDestinationPath(dstText.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dstText : dstText + Path.DirectorySeparatorChar.ToString());
            
            SetPassword(txt_Password.Text);
            SetUsername(txt_Username.Text);
            SetDomain(txt_Domain.Text);
        }
        
        private void btn_ok_Click(object sender, EventArgs e)
        {
            SaveChanges();
            // Written back into the schedule (made on first use), other fields kept.
            UpdateSchedule schedule = UpdateSchedule.LoadSchedule(_configFilePath) ?? new UpdateSchedule();
            schedule.OnlineUpdateServerEnabled = IsEnabled();
            schedule.OnlineUpdateServerRoot = GetSourcePath();
            schedule.OnlineUpdateServerCopyToNetwork = IsInstallLocal();
            schedule.OnlineUpdateServerNetworkPath = GetDestinationPath();
            schedule.OnlineUpdateServerPassword = GetPassword();
            schedule.OnlineUpdateServerLogin = GetUsername();
            schedule.OnlineUpdateServerDomain = GetDomain();
            // The saved paths are the ones SaveChanges built from the editors. After a check,
            // these are the expanded paths that RefreshPaths put back on screen.
            UpdateSchedule.SaveSchedule(schedule, _configFilePath);
        }

        #endregion

        /// <summary>
        /// Plain accessors over the fields; SetValues is the setter for the enabled flag.
        /// </summary>
        public bool IsEnabled()
        {
            return _isEnabled;
        }

        public void SetValues(bool value)
        {
            _isEnabled = value;
        }

        public string GetSourcePath()
        {
            return _srcPath;
        }

        public void SetSourcePath(string value)
        {
            _srcPath = value;
        }

        public bool IsInstallLocal()
        {
            return _dstLocal;
        }

        public void SetInstallLocal(bool value)
        {
            _dstLocal = value;
        }

        public string GetDestinationPath()
        {
            return _dstPath;
        }

        public void SetDestinationPath(string value)
        {
            _dstPath = value;
        }

        public string GetPassword()
        {
            return _password;
        }

        public void SetPassword(string value)
        {
            _password = value;
        }

        public string GetUsername()
        {
            return _username;
        }

        public void SetUsername(string value)
        {
            _username = value;
        }

        public string GetDomain()
        {
            return _domain;
        }

        public void SetDomain(string value)
        {
            _domain = value;
        }

        /// <summary>
        /// Saves the fields first so the check uses what is on screen now. Afterwards the boxes are
        /// refilled with the paths the check has expanded.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SaveChanges();
            CheckCredSettings();
            // RefreshPaths runs even when the check stopped part way. Each editor then shows its
            // path as far as it got: expanded if that step ran, otherwise as SaveChanges left it.
            RefreshPaths();
        }

        /// <summary>
        /// Only the two paths are written back; the credentials and check boxes stay as typed.
        /// </summary>
        private void RefreshPaths()
        {
            txt_SourcePath.Text = GetSourcePath();
            txt_DestinationPath.Text = GetDestinationPath();
        }

        /// <summary>
        /// Other errors, such as a path that Path.GetFullPath rejects or an IOException, are not
        /// caught by the two handlers for each folder. They leave the using block, which disposes
        /// the impersonator, and are caught by the final general catch.
        /// </summary>
        private void CheckCredSettings()
        {
            try
            {
                // Everything inside runs as the entered account. If logon fails, the
                // Win32Exception is handled by the outer catch.
                using (var impersonatedUser = new Impersonator(
                GetUsername(),
                GetDomain(),
                GetPassword()))
                {
                    try
                    {
                        // The relative path is expanded against the current directory, and the
                        // trailing separator is added again because GetFullPath keeps input as
                        // given.
                        SetSourcePath(Path.GetFullPath(GetSourcePath()));
                        // An empty box reaches this point as a lone separator from SaveChanges,
                        // and GetFullPath expands that to the root of the current drive, for
                        // example "C:\". That root is then the folder being probed.
                        SetSourcePath(GetSourcePath().EndsWith(Path.DirectorySeparatorChar.ToString()) ? GetSourcePath() : GetSourcePath() + Path.DirectorySeparatorChar.ToString());
                        // The folder is created only when missing; the probe file below then
                        // checks that writing is allowed.
                        if (!Directory.Exists(GetSourcePath())) Directory.CreateDirectory(GetSourcePath());
                        // A random file name keeps the probe from clashing with existing files;
                        // the file is deleted straight away.
                        var file = Path.Combine(GetSourcePath(), Path.GetRandomFileName());
                        // The content written does not matter; only whether the write and the
                        // delete both succeed under the impersonated account.
                        File.WriteAllText(file, "qwerty");
                        File.Delete(file);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Logger.Error(ex, "Error creating folder at source");
                        MessageBox.Show(
                            StringLocalizer.Instance.GetString("SourceFolderFail", Program.GetBalanceCore().ActiveLanguage),
                            StringLocalizer.Instance.GetString("Error", Program.GetBalanceCore().ActiveLanguage),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // If the source fails, the check stops and the destination is never
                        // tested.
                        return;
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        Logger.Error(ex, "Error creating folder at source temp path not found");
                        MessageBox.Show(
                            StringLocalizer.Instance.GetString("WrongPathDest", Program.GetBalanceCore().ActiveLanguage),
                            StringLocalizer.Instance.GetString("Error", Program.GetBalanceCore().ActiveLanguage),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    try
                    {
                        // The destination goes through the same steps as the source. The success
                        // message is shown only when both folders pass.
                        SetDestinationPath(Path.GetFullPath(GetDestinationPath()));
                        SetDestinationPath(GetDestinationPath().EndsWith(Path.DirectorySeparatorChar.ToString()) ? GetDestinationPath() : GetDestinationPath() + Path.DirectorySeparatorChar.ToString());
                        if (!Directory.Exists(GetDestinationPath())) Directory.CreateDirectory(GetDestinationPath());
                        var file = Path.Combine(GetDestinationPath(), Path.GetRandomFileName());
                        File.WriteAllText(file, "qwerty");
                        File.Delete(file);
                        // This message is shown only after both folders pass, while the
                        // impersonation is still active.
                        MessageBox.Show(
                            StringLocalizer.Instance.GetString("OnlineUpdateSettingsSuccess", Program.GetBalanceCore().ActiveLanguage),
                            StringLocalizer.Instance.GetString("Info", Program.GetBalanceCore().ActiveLanguage),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // A destination failure does not return, but nothing follows it inside the
                        // using block, so the check ends here just the same.
                        Logger.Error(ex, "Error creating folder at source");
                        MessageBox.Show(
                            StringLocalizer.Instance.GetString("DestFolderFailCredentials", Program.GetBalanceCore().ActiveLanguage),
                            StringLocalizer.Instance.GetString("Error", Program.GetBalanceCore().ActiveLanguage),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        Logger.Error(ex, "Error creating folder at source temp path not found");
                        MessageBox.Show(
                            StringLocalizer.Instance.GetString("WrongPathDestUsername", Program.GetBalanceCore().ActiveLanguage),
                            StringLocalizer.Instance.GetString("Error", Program.GetBalanceCore().ActiveLanguage),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Win32Exception ex)
            {
                Logger.Error(ex, "Connect to network src failed with username");
                MessageBox.Show(
                    StringLocalizer.Instance.GetString("WrongPathUsername", Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString("Error", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Catches whatever the inner handlers let through, after the impersonator, if one
                // was created, has been disposed.
                Logger.Error(ex, "Checking online update settings failed");
                MessageBox.Show(
                    StringLocalizer.Instance.GetString("OnlineUpdateSettingsFail", Program.GetBalanceCore().ActiveLanguage),
                    StringLocalizer.Instance.GetString("Error", Program.GetBalanceCore().ActiveLanguage),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineUpdateSettings));
            this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_Mailing = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Dates = new DevExpress.XtraEditors.LabelControl();
            this.chk_OnlineUpdate = new DevExpress.XtraEditors.CheckEdit();
            this.txt_SourcePath = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.txt_Domain = new DevExpress.XtraEditors.TextEdit();
            this.txt_Password = new DevExpress.XtraEditors.TextEdit();
            this.txt_Username = new DevExpress.XtraEditors.TextEdit();
            this.txt_DestinationPath = new DevExpress.XtraEditors.ButtonEdit();
            this.lbl_DestinationPath = new DevExpress.XtraEditors.LabelControl();
            this.chk_InstallLocal = new DevExpress.XtraEditors.CheckEdit();
            this.lbl_Password = new DevExpress.XtraEditors.LabelControl();
            this.CheckBtn = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Login = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Domain = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.chk_OnlineUpdate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_SourcePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Domain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Username.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_DestinationPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_InstallLocal.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // lbl_Mailing
            // 
            resources.ApplyResources(this.lbl_Mailing, "lbl_Mailing");
            this.lbl_Mailing.Name = "lbl_Mailing";
            // 
            // lbl_Dates
            // 
            resources.ApplyResources(this.lbl_Dates, "lbl_Dates");
            this.lbl_Dates.Name = "lbl_Dates";
            // 
            // chk_OnlineUpdate
            // 
            resources.ApplyResources(this.chk_OnlineUpdate, "chk_OnlineUpdate");
            this.chk_OnlineUpdate.Name = "chk_OnlineUpdate";
            this.chk_OnlineUpdate.Properties.Caption = resources.GetString("chk_OnlineUpdate.Properties.Caption");
            // 
            // txt_SourcePath
            // 
            resources.ApplyResources(this.txt_SourcePath, "txt_SourcePath");
            this.txt_SourcePath.Name = "txt_SourcePath";
            this.txt_SourcePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txt_SourcePath.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btn_source_Click);
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.txt_Domain);
            this.groupControl1.Controls.Add(this.txt_Password);
            this.groupControl1.Controls.Add(this.txt_Username);
            this.groupControl1.Controls.Add(this.txt_DestinationPath);
            this.groupControl1.Controls.Add(this.lbl_DestinationPath);
            this.groupControl1.Controls.Add(this.chk_InstallLocal);
            this.groupControl1.Controls.Add(this.lbl_Password);
            this.groupControl1.Controls.Add(this.CheckBtn);
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.lbl_Login);
            this.groupControl1.Controls.Add(this.lbl_Domain);
            this.groupControl1.Name = "groupControl1";
            // 
            // txt_Domain
            // 
            resources.ApplyResources(this.txt_Domain, "txt_Domain");
            this.txt_Domain.Name = "txt_Domain";
            // 
            // txt_Username
            // 
            resources.ApplyResources(this.txt_Username, "txt_Username");
            this.txt_Username.Name = "txt_Username";
            // 
            // txt_Password
            // 
            resources.ApplyResources(this.txt_Password, "txt_Password");
            this.txt_Password.Name = "txt_Password";
            this.txt_Password.Properties.PasswordChar = '*';
            // 
            // txt_DestinationPath
            // 
            resources.ApplyResources(this.txt_DestinationPath, "txt_DestinationPath");
            this.txt_DestinationPath.Name = "txt_DestinationPath";
            this.txt_DestinationPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txt_DestinationPath.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btn_destination_Click);
            // 
            // lbl_DestinationPath
            // 
            resources.ApplyResources(this.lbl_DestinationPath, "lbl_DestinationPath");
            this.lbl_DestinationPath.Name = "lbl_DestinationPath";
            // 
            // chk_InstallLocal
            // 
            resources.ApplyResources(this.chk_InstallLocal, "chk_InstallLocal");
            this.chk_InstallLocal.Name = "chk_InstallLocal";
            this.chk_InstallLocal.Properties.Caption = resources.GetString("chk_InstallLocal.Properties.Caption");
            // 
            // lbl_Password
            // 
            resources.ApplyResources(this.lbl_Password, "lbl_Password");
            this.lbl_Password.Name = "lbl_Password";
            // 
            // CheckBtn
            // 
            resources.ApplyResources(this.CheckBtn, "CheckBtn");
            this.CheckBtn.Name = "CheckBtn";
            this.CheckBtn.Click += new System.EventHandler(this.button1_Click);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // lbl_Login
            // 
            resources.ApplyResources(this.lbl_Login, "lbl_Login");
            this.lbl_Login.Name = "lbl_Login";
            // 
            // lbl_Domain
            // 
            resources.ApplyResources(this.lbl_Domain, "lbl_Domain");
            this.lbl_Domain.Name = "lbl_Domain";
            // 
            // OnlineUpdateSettings
            // 
            this.AcceptButton = this.btn_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.txt_SourcePath);
            this.Controls.Add(this.chk_OnlineUpdate);
            this.Controls.Add(this.lbl_Dates);
            this.Controls.Add(this.lbl_Mailing);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OnlineUpdateSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.OnlineUpdateSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chk_OnlineUpdate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_SourcePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Domain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Username.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_DestinationPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_InstallLocal.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// btn_Cancel is the form's CancelButton and has DialogResult Cancel, so Esc or a click
        /// closes the form without writing the schedule.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btn_Cancel;
        private DevExpress.XtraEditors.SimpleButton btn_OK;
        private DevExpress.XtraEditors.LabelControl lbl_Mailing;
        private DevExpress.XtraEditors.LabelControl lbl_Dates;
        private DevExpress.XtraEditors.CheckEdit chk_OnlineUpdate;
        /// <summary>
        /// A ButtonEdit whose editor button opens the folder browser; the code above reads and
        /// writes both its EditValue and its Text.
        /// </summary>
        private DevExpress.XtraEditors.ButtonEdit txt_SourcePath;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.TextEdit txt_Domain;
        private DevExpress.XtraEditors.TextEdit txt_Password;
        private DevExpress.XtraEditors.TextEdit txt_Username;
        private DevExpress.XtraEditors.ButtonEdit txt_DestinationPath;
        private DevExpress.XtraEditors.LabelControl lbl_DestinationPath;
        private DevExpress.XtraEditors.CheckEdit chk_InstallLocal;
        private DevExpress.XtraEditors.LabelControl lbl_Login;
        private DevExpress.XtraEditors.LabelControl lbl_Domain;
        private DevExpress.XtraEditors.LabelControl lbl_Password;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        /// <summary>
        /// CheckBtn is wired to button1_Click, which runs the credential and folder check.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton CheckBtn;
        private System.ComponentModel.IContainer components = null;
    }
}

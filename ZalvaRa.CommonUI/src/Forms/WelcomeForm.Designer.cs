namespace ZalvaRa.CommonUI.Forms
{
    partial class WelcomeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
            this.clientPanel = new DevExpress.XtraEditors.PanelControl();
            this.mrkProgress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lbServer = new DevExpress.XtraEditors.LabelControl();
            this.tbServer = new DevExpress.XtraEditors.TextEdit();
            this.toolTipErrorController = new DevExpress.Utils.ToolTipController(this.components);
            this.chkSavePassword = new DevExpress.XtraEditors.CheckEdit();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.lbPassword = new DevExpress.XtraEditors.LabelControl();
            this.lbLogin = new DevExpress.XtraEditors.LabelControl();
            this.lbWelcome = new DevExpress.XtraEditors.LabelControl();
            this.tbPassword = new DevExpress.XtraEditors.TextEdit();
            this.tbLogin = new DevExpress.XtraEditors.TextEdit();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.clientPanel)).BeginInit();
            this.clientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mrkProgress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbLogin.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // clientPanel
            // 
            this.clientPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.clientPanel.Controls.Add(this.mrkProgress);
            this.clientPanel.Controls.Add(this.btnCancel);
            this.clientPanel.Controls.Add(this.lbServer);
            this.clientPanel.Controls.Add(this.tbServer);
            this.clientPanel.Controls.Add(this.chkSavePassword);
            this.clientPanel.Controls.Add(this.btnOk);
            this.clientPanel.Controls.Add(this.lbPassword);
            this.clientPanel.Controls.Add(this.lbLogin);
            this.clientPanel.Controls.Add(this.lbWelcome);
            this.clientPanel.Controls.Add(this.tbPassword);
            this.clientPanel.Controls.Add(this.tbLogin);
            this.clientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clientPanel.Location = new System.Drawing.Point(0, 0);
            this.clientPanel.Name = "clientPanel";
            this.clientPanel.Size = new System.Drawing.Size(362, 330);
            this.toolTipErrorController.SetSuperTip(this.clientPanel, null);
            this.clientPanel.TabIndex = 2;
            // 
            // mrkProgress
            // 
            this.mrkProgress.EditValue = 0;
            this.mrkProgress.Location = new System.Drawing.Point(61, 258);
            this.mrkProgress.Name = "mrkProgress";
           
            this.mrkProgress.Size = new System.Drawing.Size(252, 18);
            this.mrkProgress.TabIndex = 10;
            this.mrkProgress.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Appearance.Font = new System.Drawing.Font("Calibri", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnCancel.Appearance.Options.UseFont = true;
            this.btnCancel.Location = new System.Drawing.Point(209, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 43);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbServer
            // 
            this.lbServer.Appearance.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold);
            this.lbServer.Appearance.Options.UseFont = true;
            this.lbServer.Location = new System.Drawing.Point(61, 173);
            this.lbServer.Name = "lbServer";
            this.lbServer.Size = new System.Drawing.Size(104, 19);
            this.lbServer.TabIndex = 8;
            this.lbServer.Text = "Адрес сервера";
            // 
            // tbServer
            // 
            this.tbServer.AllowDrop = true;
            this.tbServer.Location = new System.Drawing.Point(61, 198);
            this.tbServer.Name = "tbServer";
            this.tbServer.ShowToolTips = false;
            this.tbServer.Size = new System.Drawing.Size(252, 20);
            this.tbServer.TabIndex = 2;
            this.tbServer.EditValueChanged += new System.EventHandler(this.tbServer_EditValueChanged);
            // 
            // toolTipErrorController
            // 
            this.toolTipErrorController.CloseOnClick = DevExpress.Utils.DefaultBoolean.True;
            this.toolTipErrorController.IconSize = DevExpress.Utils.ToolTipIconSize.Large;
            this.toolTipErrorController.InitialDelay = 1;
            this.toolTipErrorController.ShowBeak = true;
            this.toolTipErrorController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // chkSavePassword
            // 
            this.chkSavePassword.Location = new System.Drawing.Point(59, 233);
            this.chkSavePassword.Name = "chkSavePassword";
            this.chkSavePassword.Properties.Caption = "Сохранить пароль";
            this.chkSavePassword.Size = new System.Drawing.Size(130, 19);
            this.chkSavePassword.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Appearance.Font = new System.Drawing.Font("Calibri", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnOk.Appearance.Options.UseFont = true;
            this.btnOk.Location = new System.Drawing.Point(61, 258);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(104, 43);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "Войти";
            this.btnOk.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // lbPassword
            // 
            this.lbPassword.Appearance.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold);
            this.lbPassword.Appearance.Options.UseFont = true;
            this.lbPassword.Location = new System.Drawing.Point(61, 120);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(52, 19);
            this.lbPassword.TabIndex = 4;
            this.lbPassword.Text = "Пароль";
            // 
            // lbLogin
            // 
            this.lbLogin.Appearance.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold);
            this.lbLogin.Appearance.Options.UseFont = true;
            this.lbLogin.Location = new System.Drawing.Point(61, 69);
            this.lbLogin.Name = "lbLogin";
            this.lbLogin.Size = new System.Drawing.Size(43, 19);
            this.lbLogin.TabIndex = 3;
            this.lbLogin.Text = "Логин";
            // 
            // lbWelcome
            // 
            this.lbWelcome.Appearance.Font = new System.Drawing.Font("Arial Black", 20F);
            this.lbWelcome.Appearance.Options.UseFont = true;
            this.lbWelcome.Location = new System.Drawing.Point(37, 21);
            this.lbWelcome.Name = "lbWelcome";
            this.lbWelcome.Size = new System.Drawing.Size(295, 38);
            this.lbWelcome.TabIndex = 2;
            this.lbWelcome.Text = "Добро пожаловать!";
            // 
            // tbPassword
            // 
            this.tbPassword.EditValue = "";
            this.tbPassword.Location = new System.Drawing.Point(61, 145);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Properties.PasswordChar = '*';
            this.tbPassword.ShowToolTips = false;
            this.tbPassword.Size = new System.Drawing.Size(252, 20);
            this.tbPassword.TabIndex = 1;
            this.tbPassword.EditValueChanged += new System.EventHandler(this.tbPassword_EditValueChanged);
            // 
            // tbLogin
            // 
            this.tbLogin.AllowDrop = true;
            this.tbLogin.Location = new System.Drawing.Point(61, 94);
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.ShowToolTips = false;
            this.tbLogin.Size = new System.Drawing.Size(252, 20);
            this.tbLogin.TabIndex = 0;
            this.tbLogin.EditValueChanged += new System.EventHandler(this.tbLogin_EditValueChanged);
            // 
            // WelcomeForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 330);
            this.Controls.Add(this.clientPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WelcomeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.toolTipErrorController.SetSuperTip(this, null);
            this.Text = "Добро пожаловать";
            this.Shown += new System.EventHandler(this.WelcomeForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.clientPanel)).EndInit();
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mrkProgress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbLogin.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl clientPanel;
        private DevExpress.XtraEditors.TextEdit tbPassword;
        private DevExpress.XtraEditors.TextEdit tbLogin;
        private DevExpress.XtraEditors.LabelControl lbWelcome;
        private DevExpress.XtraEditors.LabelControl lbLogin;
        private DevExpress.XtraEditors.LabelControl lbPassword;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.CheckEdit chkSavePassword;
        private DevExpress.XtraEditors.LabelControl lbServer;
        private DevExpress.XtraEditors.TextEdit tbServer;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        public DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private DevExpress.XtraEditors.MarqueeProgressBarControl mrkProgress;
        private DevExpress.Utils.ToolTipController toolTipErrorController;
    }
}

/*
 * Login dialog that collects login, password and server address, runs the credential check on a
 * BackgroundWorker and closes with DialogResult.OK on success. The constructor sets captions from
 * m_core.ActiveLanguage and fills the fields from CommonOptions. Editing a field hides any error
 * hint and rechecks whether OK is enabled. OK switches the form into a busy layout and starts the
 * worker, whose DoWork wraps AsyncLogin's LoginResult in a LoginResultKeeper. The completion
 * handler restores the form and passes the result to OnLoginFinished, which either closes the form
 * or shows an error hint beside the field at fault.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using ZalvaRa.CommonUI.Localization;
using System.ComponentModel;
using ZalvaRa.Options;
using DevExpress.XtraBars.Ribbon;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.Utils;

namespace ZalvaRa.CommonUI.Forms
{
    public partial class WelcomeForm : RibbonForm
    {
        /// <summary>
        /// Core object supplied by the caller. Its ActiveLanguage picks the language of captions
        /// and messages, and its PingConnection and OnConnectError drive the connection test.
        /// </summary>
        BalanceCore m_core;
        /// <summary>
        /// Set by m_core_OnConnectError during PingConnection. AsyncLogin clears it before each
        /// ping and reads it right after.
        /// </summary>
        private bool __connectionFailed;

        /// <summary>
        /// One worker is reused for every attempt: OnButtonOk starts it, and OnButtonCancel asks it
        /// to cancel while it is busy.
        /// </summary>
        private BackgroundWorker m_worker = new BackgroundWorker();
        /// <summary>
        /// Guards the write to __connectionFailed in the connect-error handler.
        /// </summary>
        private object __LOCK = new object();
        public WelcomeForm(BalanceCore core)
        {
            m_core = core;

            // Without this flag, CancelAsync in OnButtonCancel would throw
            // InvalidOperationException.
            m_worker.WorkerSupportsCancellation = true;
            m_worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            
            InitializeComponent();

            DevExpress.UserSkins.OfficeSkins.Register();
            DevExpress.UserSkins.BonusSkins.Register();

            // Captions are Ukrainian when ActiveLanguage is "uk" and Russian for any other value,
            // replacing the designer's Russian texts.
            lbWelcome.Text = m_core.ActiveLanguage == "uk" ? "Ласкаво просимо!" : "Добро пожаловать!";
            lbLogin.Text = m_core.ActiveLanguage == "uk" ? "Логін:" : "Логин:";
            lbPassword.Text = m_core.ActiveLanguage == "uk" ? "Пароль:" : "Пароль:";
            lbServer.Text = m_core.ActiveLanguage == "uk" ? "Адреса сервера:" : "Адрес сервера:";
            btnOk.Text = m_core.ActiveLanguage == "uk" ? "Увійти" : "Войти";
            btnCancel.Text = m_core.ActiveLanguage == "uk" ? "Відміна" : "Отмена";
            chkSavePassword.Text = m_core.ActiveLanguage == "uk" ? "Запам'ятати пароль" : "Сохранить пароль";
            Text = m_core.ActiveLanguage == "uk" ? "Вітаємо!" : "Добро пожаловать!";
            

            //Инициализация полей
            tbLogin.Text = CommonOptions.UserLogin;
            // The constructor leaves the password box empty. Only the login, the server and the
            // save-password flag are restored from CommonOptions.
            tbServer.Text = CommonOptions.DatabaseServerAddress;
            chkSavePassword.Checked = CommonOptions.IsSavedPassword;
            // Applies the idle layout: height 330, buttons at top 271 and progress bar hidden. OK
            // is then enabled only if both login and server are filled.
            SetShowLoginProgress(false);
            ReEnableLoginButton();
          
        }


        #region DialogEvenets
        private void WelcomeForm_Shown(object sender, EventArgs e)
        {
            // Brings the borderless form to the front once it is first shown.
            Focus();
        }


        #endregion

        #region ToolTippText
        /// <summary>
        /// Скрываем tooltip - гад(руки оторвать) при открытии (залогинивании) продолжает висеть
        /// </summary>
        private void tbLogin_EditValueChanged(object sender, EventArgs e)
        {
            // ShowToolTip creates hints with AutoHide off, so each edit clears any pending error
            // hint. Login and server edits also recheck the OK button.
            toolTipErrorController.HideHint();
            ReEnableLoginButton();
        }

    
        /// <summary>
        /// Password edits only hide the hint, because an empty password does not disable OK.
        /// </summary>
        private void tbPassword_EditValueChanged(object sender, EventArgs e)
        {
            toolTipErrorController.HideHint();
        }


        private void tbServer_EditValueChanged(object sender, EventArgs e)
        {
            toolTipErrorController.HideHint();
            ReEnableLoginButton();
        }
     


        #endregion


        #region buttons handlers

        private void loginButton_Click(object sender, EventArgs e)
        {
            OnButtonOk();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            OnButtonCancel();
        }
        #endregion


        #region visual settings
        private void ReEnableLoginButton()
        {
            // OK needs a non-empty login and server, while the password may be empty. For example,
            // login "user" with server "" leaves OK disabled.
            if (string.IsNullOrEmpty(tbLogin.Text)||string.IsNullOrEmpty(tbServer.Text))
                btnOk.Enabled = false;
            else
                btnOk.Enabled = true;
        }

        /// <summary>
        /// Switches between the busy and idle layouts. Busy: the form grows from 330 to 364, every
        /// input and both buttons are disabled, and the buttons move down to top 290. This keeps
        /// them clear of the marquee bar, which starts at top 258 and is 18 high, so it ends at
        /// 276. Idle: the controls are enabled again, the buttons return to 271 and the bar is
        /// hidden.
        /// </summary>
        private void SetShowLoginProgress(bool showProgress)
        {
            if (showProgress)
            {
                Height = 364;
                lbLogin.Enabled = lbPassword.Enabled = lbServer.Enabled = tbLogin.Enabled = tbPassword.Enabled = tbServer.Enabled = chkSavePassword.Enabled = btnOk.Enabled = false;
                btnCancel.Enabled = false;
                btnOk.Top = btnCancel.Top = 290;
                mrkProgress.Enabled = true;
                mrkProgress.Visible = true;
            }
            else
            {
                Height = 330;
                // Enabling btnOk here is provisional. ReEnableLoginButton at the end disables it
                // again if login or server is empty.
                lbLogin.Enabled = lbPassword.Enabled = lbServer.Enabled = tbLogin.Enabled = tbPassword.Enabled = tbServer.Enabled = chkSavePassword.Enabled = btnOk.Enabled = true;
                btnOk.Top = btnCancel.Top = 271;
                btnCancel.Enabled = true;
                mrkProgress.Enabled = false;                
                mrkProgress.Visible = false;

                ReEnableLoginButton();
            }
        }
        /// <summary>
        /// Shows an exclamation hint that does not hide by itself, placed right of textControl and
        /// anchored at the control's top-right corner in form client coordinates. For example,
        /// tbServer at left 61, width 252 and top 198 gives (313, 198), which PointToScreen
        /// converts to screen coordinates. This works because clientPanel fills the form from (0,
        /// 0). Any previous hint is hidden first, so only one is visible.
        /// </summary>
        private void ShowToolTip(DevExpress.XtraEditors.TextEdit textControl, string title, string text)
        {
            toolTipErrorController.HideHint();
            DevExpress.Utils.ToolTipControllerShowEventArgs toolTipArgs = toolTipErrorController.CreateShowArgs();
            toolTipArgs.SelectedControl = this;
            toolTipArgs.AutoHide = false;

            toolTipArgs.IconSize = DevExpress.Utils.ToolTipIconSize.Large;
            toolTipArgs.IconType = DevExpress.Utils.ToolTipIconType.Exclamation;
            toolTipArgs.Rounded = true;
            toolTipArgs.ShowBeak = true;
            toolTipArgs.ToolTipLocation = DevExpress.Utils.ToolTipLocation.RightCenter;
            toolTipArgs.Title = title;
            toolTipArgs.ToolTip = text;
            Point pointShow = new Point(textControl.Left + textControl.Width, textControl.Top);
            toolTipErrorController.ShowHint(toolTipArgs, PointToScreen(pointShow));
        }
        #endregion

        #region Button Event Handlers

        /// <summary>
        /// Inputs are disabled before the worker starts, so the fields cannot change during the
        /// attempt.
        /// </summary>
        private void OnButtonOk()
        {
            //Запуск входа в отдельном потоке
            SetShowLoginProgress(true);
            m_worker.RunWorkerAsync();
        }

        /// <summary>
        /// While an attempt runs, this only requests cancellation and leaves the form open. When
        /// idle, it closes the form with DialogResult.Cancel.
        /// </summary>
        private void OnButtonCancel()
        {
            if (m_worker.IsBusy)
            {
                m_worker.CancelAsync();
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
        }
        #endregion

        enum LoginResult
        {
            Canceled,
            WrongPassword,
            WrongLogin,
            ConnectionFailed,
            Successful
        }


        /// <summary>
        /// Mutable holder that carries a LoginResult through DoWorkEventArgs.Result to the
        /// completion handler.
        /// </summary>
        private class LoginResultKeeper
        {
            public LoginResult Result
            {
                get;
                set;
            }
        }

        

        /// <summary>
        /// Maps a finished attempt to the UI. Success closes with DialogResult.OK, and cancellation
        /// just rechecks OK. A connection failure marks the server box. A wrong login or password
        /// marks the password box when it has text, and the login box otherwise. The marked field's
        /// text is selected so it can be retyped directly.
        /// </summary>
        private void OnLoginFinished(LoginResultKeeper resultKeeper)
        {
            string titleToolTip = StringLocalizer.Instance.GetString("ERROR", m_core.ActiveLanguage);
            switch (resultKeeper.Result)
            {                
                case LoginResult.Successful:
                    //Close this window
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                    break;
                case LoginResult.Canceled:
                    ReEnableLoginButton();
                    break;
                case LoginResult.ConnectionFailed:
                    ShowToolTip(tbServer, titleToolTip, StringLocalizer.Instance.GetString("CONNECTION_FAILED", m_core.ActiveLanguage));
                    tbServer.Focus();
                    tbServer.SelectAll();
                    break;
                case LoginResult.WrongPassword:
                case LoginResult.WrongLogin:
                    //Show error message
                    if (!string.IsNullOrEmpty(tbPassword.Text))
                    {
                        ShowToolTip(tbPassword, titleToolTip, StringLocalizer.Instance.GetString("LOGIN_INCORRECT", m_core.ActiveLanguage));
                        tbPassword.Focus();
                        tbPassword.SelectAll();
                    }
                    else
                    {
                        ShowToolTip(tbLogin, titleToolTip, StringLocalizer.Instance.GetString("LOGIN_INCORRECT", m_core.ActiveLanguage));
                        tbLogin.Focus();
                        tbLogin.SelectAll();
                    }
                    break;
            }
        }
        #region Выполнение входа в отдельном потоке
        /// <summary>
        /// Runs back on the UI thread after DoWork. The idle layout is restored first, so the
        /// branches below act on enabled controls. Any exception thrown in DoWork, including from
        /// PingConnection or the user check, is reported as ConnectionFailed.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Убираем процесс
            SetShowLoginProgress(false);

            //Обработка основной информации об операции
            if (e.Cancelled)
            {
                LoginResultKeeper keeper = new LoginResultKeeper();
                keeper.Result = LoginResult.Canceled;
                OnLoginFinished(keeper);
            }
            else if (e.Error != null)
            {
                LoginResultKeeper keeper = new LoginResultKeeper();
                keeper.Result = LoginResult.ConnectionFailed;
                OnLoginFinished(keeper);
            }
            else
            {
                // Normal completion: DoWork always stores a LoginResultKeeper in e.Result.
                OnLoginFinished(e.Result as LoginResultKeeper);
            }
        }
        


        /// <summary>
        /// Runs on the worker thread and only wraps AsyncLogin's value so the completion handler
        /// can read it.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Выполняем вход
            LoginResult result = AsyncLogin();
            e.Result = new LoginResultKeeper() { Result = result };
        }
        /// <summary>
        /// Server address and login are written to CommonOptions before the connection test, so
        /// they persist even when the attempt fails. The password and save flag are written only
        /// after a successful check. Rejected credentials always yield WrongLogin here, never
        /// WrongPassword.
        /// </summary>
        private LoginResult AsyncLogin()
        {
            //Save field values
            CommonOptions.DatabaseServerAddress = tbServer.Text;
            CommonOptions.UserLogin = tbLogin.Text;
            string password = tbPassword.Text;
            bool savePassword = chkSavePassword.Checked;
          

            //Test connection to server
            __connectionFailed = false;
            // The handler is attached only for the duration of the ping, so connect errors outside
            // a login attempt leave the flag alone.
            m_core.OnConnectError += new BalanceCore.ConnectError(m_core_OnConnectError);
            m_core.PingConnection();
            m_core.OnConnectError -= new BalanceCore.ConnectError(m_core_OnConnectError);

            if (__connectionFailed)
            {
                /*Connection Error*/
                return LoginResult.ConnectionFailed;
            }

            //If connection ok - test for valid password
                if (!UserChecker.CheckUserInBase(CommonOptions.UserLogin,Md5Wrapper.GetMd5Hash(password)))
                    return LoginResult.WrongLogin;

            //Save password settings
            CommonOptions.IsSavedPassword = savePassword;
            // This is reached only after a successful check. The password is stored as typed,
            // while the check above used its MD5 hash.
            CommonOptions.UserPassword = password;

            return LoginResult.Successful;
        }

        /// <summary>
        /// Called by m_core when the ping cannot connect. It records the failure under the lock and
        /// returns false to the core.
        /// </summary>
        private bool m_core_OnConnectError()
        {
            lock (__LOCK)
            {
                __connectionFailed = true;
            }
            return false;
        }
        #endregion

    }
}

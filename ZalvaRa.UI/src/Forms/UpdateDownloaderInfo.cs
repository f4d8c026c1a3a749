/*
 * Shows the live state of the shared online updater in a small fixed dialog, and offers one button
 * to interrupt or resume downloading. On Load the form subscribes to updater events and draws the
 * current state at once. Each event takes the updater's lock, reads `updater.State`, and
 * dispatches on its runtime type to a per-state overload. That overload clears every field,
 * enables the relevant group boxes, fills in text and progress, and sets the button through
 * StartStopButtonSetMode. While the main window's update supervisor runs, button changes are
 * handed to that window. Closing the form unsubscribes and calls the unregister delegate supplied
 * by the main window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using DevExpress.XtraEditors;

using ZalvaRa.CommonUI.Localization;
using ZalvaRa.OnlineUpdater;
using System.ComponentModel;

using ZalvaRa.UI.Localization;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Информационное окошко, показывающее текущий статус
    /// процесса загрузки онлайн-обновлений для данной программы.
    /// </summary>
    public class UpdateDownloaderInfo : XtraForm
    {
#region Constructor
        /// <summary>
        /// Конструктор создаёт компоненты формы и запоминает делегат,
        /// вызываемый при закрытии окошка.
        /// </summary>
        public UpdateDownloaderInfo(UnregisterInMainFormDelegate unregister): base()
        {
            // Must run first: it creates every control the handlers below touch, and it also wires
            // the Load and Shown handlers.
            InitializeComponent();
            
            // The same shared updater instance is used here for subscription, state and the lock
            // object that guards both rendering and button changes.
            updater = OnlineUpdater.OnlineUpdater.Instance;
            unregisterInMainForm = unregister;

            // Wired here, not in the designer code, so that closing by any route unsubscribes and
            // notifies the main window.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EntryPoint_FormClosing);
        }
#endregion

#region Public methods

        #region Language switching
        /// <summary>
        /// Переводит содержимое формы на заданный язык.
        /// </summary>
        /// <param name="languageCode">Целевой язык.</param>
        public void ChangeLanguage(string languageCode)
        {
            // Passing a resource manager for this form type reapplies the localized resources that
            // InitializeComponent applied by control name.
            RTLanguareSwitcher.SwitchLanguageInForm(this, languageCode, new ComponentResourceManager(typeof(UpdateDownloaderInfo)));
        }
        #endregion

#region EventHandling

        /// <summary>
        /// Отменяет подписку на события загрузчика обновлений и сообщает
        /// основной форме о закрытии окошка.
        /// </summary>
        private void EntryPoint_FormClosing(System.Object sender, FormClosingEventArgs e)
        {
            // Unsubscribing comes before notifying the main form, so no further updater callbacks
            // are routed to a form that is going away.
            updater.Unsubscribe();
            unregisterInMainForm();
        }

        /// <summary>
        /// Кнопка "Закрыть" - закрывает форму.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so unsubscribing happens in EntryPoint_FormClosing; the
            // same button is the form's CancelButton, so Esc takes the same path.
            this.Close();
        }
        /// <summary>
        /// При загрузке формы подписывается на события загрузчика обновлений и отображает
        /// его текущее состояние.
        /// </summary>
        private void EntryPoint_Load(object sender, EventArgs e)
        {
            // The form itself and the same handler are passed for both delegate parameters the
            // subscription accepts.
            updater.Subscribe(this,
                new OnlineUpdater.OnlineUpdater.OnUpdaterEvent(OnUpdaterEvent),
                new OnlineUpdater.OnlineUpdater.OnUpdaterEvent(OnUpdaterEvent)
            );
            // A null sender draws whatever state the updater is in now, so the form is filled
            // before the first event arrives.
            OnUpdaterEvent(null);
        }
        /// <summary>
        /// Вызывается при изменении состояния загрузчика обновлений и отображает
        /// новое состояние.
        /// </summary>
        /// <param name="sender">Отправленный объект, может быть null.</param>
        public void OnUpdaterEvent(object sender)
        {
            // StartStopButtonSetMode takes this same lock; because C# locks are reentrant on one
            // thread, its calls from inside the state handlers do not deadlock.
            lock (updater.GetLockObject())
            {
                try
                {
                    // The sender is kept only while the state is drawn; the finally block resets
                    // it to null even if a handler throws.
                    eventSender = sender;

                    OnGetUpdate(updater.State);
                }
                finally { eventSender = null; }
            }
        }
        /// <summary>
        /// OnGetUpdate - по типу состояния загрузчика обновлений вызывает
        /// обработчик для конкретного вида состояния.
        /// </summary>
        /// <param name="sender">Текущее состояние загрузчика.</param>
        private void OnGetUpdate(IUpdaterState sender)
        {
            // A state of any other type, or a null state, matches no branch, and the form keeps
            // what it showed before.
            if (sender is UpdaterStateInit)
            {
                // The `as` cast gives the argument a static type, which selects the specific
                // overload at compile time; without it this call would recurse into the same
                // method.
                OnGetUpdate(sender as UpdaterStateInit);
            }
            else if (sender is UpdaterStateDownloadingInfo)
            {
                OnGetUpdate(sender as UpdaterStateDownloadingInfo);
            }
            else if (sender is UpdaterStateDownloadingUpdate)
            {
                OnGetUpdate(sender as UpdaterStateDownloadingUpdate);
            }
            else if (sender is UpdaterStateError)
            {
                OnGetUpdate(sender as UpdaterStateError);
            }
            else if (sender is UpdaterStateFinished)
            {
                OnGetUpdate(sender as UpdaterStateFinished);
            }
        }
        /// <summary>
        /// OnGetUpdate - отображает состояние инициализации загрузчика.
        /// </summary>
        /// <param name="sender">Состояние загрузчика.</param>
        private void OnGetUpdate(UpdaterStateInit sender)
        {
            // Clearing first means fields this state does not set never keep values from the
            // previous state.
            this.ClearInfo();

            groupControlCurrentDownload.Enabled = false;
            groupControlSummary.Enabled = false;

            textEditStatus.EditValue = StringLocalizer.Instance.GetString("UpdaterInitString",
                UI.Program.GetBalanceCore().ActiveLanguage);

            // Mode true leads to SetDownloadStateToStopButton(false), so the button offers to
            // resume; forced is false here.
            StartStopButtonSetMode(true, true, this);
        }
        /// <summary>
        /// OnGetUpdate - отображает состояние ошибки загрузчика.
        /// </summary>
        /// <param name="sender">Состояние загрузчика.</param>
        private void OnGetUpdate(UpdaterStateError sender)
        {
            this.ClearInfo();

            groupControlCurrentDownload.Enabled = false;
            groupControlSummary.Enabled = false;

            // With no exception the status stays empty, since ClearInfo has already blanked it.
            if (sender.UpdaterException != null)
                textEditStatus.EditValue = StringLocalizer.Instance.GetString("UpdaterErrorString",
                    UI.Program.GetBalanceCore().ActiveLanguage);
            
            StartStopButtonSetMode(true, true, this);
        }
        /// <summary>
        /// OnGetUpdate - отображает состояние загрузки информации об обновлениях.
        /// </summary>
        /// <param name="sender">Состояние загрузчика.</param>
        private void OnGetUpdate(UpdaterStateDownloadingInfo sender)
        {
            this.ClearInfo();

            groupControlCurrentDownload.Enabled = false;
            groupControlSummary.Enabled = false;

            textEditStatus.EditValue = StringLocalizer.Instance.GetString("UpdaterDownloadingInfoString",
                UI.Program.GetBalanceCore().ActiveLanguage);

            // Mode false makes the button offer to interrupt. Forced true passes mode and enabled
            // on to the main window when its supervisor is running.
            StartStopButtonSetMode(false, true, this, true);
        }
        /// <summary>
        /// OnGetUpdate - отображает состояние загрузки обновления: текущий файл,
        /// его размер, прогресс и сводку по файлам.
        /// </summary>
        /// <param name="sender">Состояние загрузчика.</param>
        private void OnGetUpdate(UpdaterStateDownloadingUpdate sender)
        {
            this.ClearInfo();

            groupControlCurrentDownload.Enabled = true;
            groupControlSummary.Enabled = true;

            // The status reads as the localized text, then ": ", then the update name.
            textEditStatus.EditValue = StringLocalizer.Instance.GetString("UpdaterDownloadingUpdateString",
                UI.Program.GetBalanceCore().ActiveLanguage) + @": " + sender.CurrentUpdateName;

            textEditCurrentFile.EditValue = sender.CurrentUpdateFile;

            // For example, a size of 1234567 is shown as "1.234.567 байт".
            textEditCurrentSize.EditValue = GetFormattedSize(sender.CurrentUpdateFizeSize);

            // The progress value is scaled by the bar's Maximum; for example, Progress 0.25 with
            // Maximum 100 sets the bar to 25.
            progressBarControlCurrentProgress.EditValue = sender.Progress * progressBarControlCurrentProgress.Properties.Maximum;

            textEditReadyFiles.EditValue = sender.ReadyFiles;
            textEditFilesToDownload.EditValue = sender.FilesToDownload;
            textEditTotalFiles.EditValue = sender.TotalFiles;

            StartStopButtonSetMode(false, true, this, true);
        }
        /// <summary>
        /// Форматирует размер, разделяя каждые три цифры точкой, и добавляет единицу измерения.
        /// </summary>
        private static string GetFormattedSize(int size)
        {
            // The loop walks from the end of the digit string toward the start. Every third step
            // it inserts a dot at the current index without moving the index. Because an insertion
            // only shifts characters to the right of it, the indices still to visit stay valid.
            // Trace for "1234": the counter reaches 3 at index 1, giving "1.234".
            string sizeStr = size.ToString();
            int symbolCounter = 0;

            if (string.IsNullOrEmpty(sizeStr)) return sizeStr;

            int i = sizeStr.Length;
            while (i >= 0)
            {
                // The `i > 0` test stops a dot from being placed before the first character. For
                // example, "123" stays "123".
                if (symbolCounter == 3 && i > 0)
                {
                    sizeStr = sizeStr.Insert(i, @".");
                    symbolCounter = 0;
                }
                else
                {
                    symbolCounter++;
                    i--;
                }
            }

            sizeStr += @" " + @"байт";

            return sizeStr.Trim();
        }
        /// <summary>
        /// Отображает состояние завершения загрузки и сводку по файлам.
        /// </summary>
        private void OnGetUpdate(UpdaterStateFinished sender)
        {
            this.ClearInfo();

            // After a finish only the summary counts remain meaningful, so the current-file group
            // stays disabled.
            groupControlCurrentDownload.Enabled = false;
            groupControlSummary.Enabled = true;

            textEditStatus.EditValue = StringLocalizer.Instance.GetString("UpdaterFinishString",
                UI.Program.GetBalanceCore().ActiveLanguage);

            textEditReadyFiles.EditValue = sender.ReadyFiles;
            textEditFilesToDownload.EditValue = sender.FilesToDownload;
            textEditTotalFiles.EditValue = sender.TotalFiles;

            StartStopButtonSetMode(true, true, this);
        }
		
        /// <summary>
        /// Очищает информационное окошко.
        /// </summary>
        private void ClearInfo()
        {
            // Every data field and the progress bar are reset, so each state handler starts from a
            // blank form.
            this.textEditStatus.EditValue = string.Empty;
            this.textEditReadyFiles.EditValue = string.Empty;
            this.textEditCurrentSize.EditValue = string.Empty;
            this.textEditCurrentFile.EditValue = string.Empty;
            this.textEditFilesToDownload.EditValue = string.Empty;
            this.textEditTotalFiles.EditValue = string.Empty;
            this.progressBarControlCurrentProgress.EditValue = 0.0;
        }
        /// <summary>
        /// Устанавливает кнопке остановки загрузки текст - прервать или возобновить загрузку.
        /// </summary>
        /// <param name="setStopText">true - текст "прервать", false - текст "возобновить".</param>
        private void SetDownloadStateToStopButton(bool setStopText)
        {
            // result-строка
            string buttonLabel = null;

            // The labels are chosen by comparing the active language with "ru"; any other language
            // code gets the English text. StringLocalizer is not used here.
            if (setStopText)
            {
                // Нажимая - будешь прерывать
                buttonLabel = (UI.Program.GetBalanceCore().ActiveLanguage == @"ru") ? @"Прервать загрузку" : @"Interrupt downloading";
                // resumeOnClick records the meaning of the next click;
                // SimpleButtonTraceSymbol_Click branches on it.
                resumeOnClick = false;
            }
            else
            {
                buttonLabel = (UI.Program.GetBalanceCore().ActiveLanguage == @"ru") ? @"Возобновить загрузку" : @"Resume downloading";
                resumeOnClick = true;
            }

            if (!buttonActive) buttonLabel = buttonLabel ?? string.Empty;

            this.SimpleButtonTraceSymbol.Text = buttonLabel;
        }

        /// <summary>
        /// Устанавливает режим и доступность кнопки остановки / возобновления загрузки.
        /// </summary>
        /// <param name="mode">Запустить или остановить процесс.</param>
        /// <param name="enabled">Включить кнопку или нет.</param>
        /// <param name="initiator">Объект, вызвавший изменение.</param>
        public void StartStopButtonSetMode(bool mode, bool enabled, object initiator)
        {
            // The state handlers use this overload for idle states; forced false means the main
            // window is only told to refresh, not given a mode.
            this.StartStopButtonSetMode(mode, enabled, initiator, false);
        }
        /// <summary>
        /// Устанавливает режим и доступность кнопки остановки / возобновления загрузки.
        /// Если работает супервизор процесса обновления в основной форме, вызов передаётся ей.
        /// </summary>
        /// <param name="mode">Запустить или остановить процесс.</param>
        /// <param name="enabled">Включить кнопку или нет.</param>
        /// <param name="initiator">Объект, вызвавший изменение.</param>
        /// <param name="forced">Передавать ли основной форме режим и доступность кнопки.</param>
        public void StartStopButtonSetMode(bool mode, bool enabled, object initiator, bool forced)
        {
            // The call is deferred when it did not come from the main window and that window's
            // supervisor is running. Calls that come from the main window skip this branch, so
            // they do not bounce back to it. In the unforced case this form's button is left
            // unchanged here.
            if ((initiator == null || initiator != this.GetMainWindow()) && this.GetMainWindow().UpdateProcessSupervisorIsRunning())
            {
                if (forced)
                {
                    this.GetMainWindow().DownloaderInfoFormStartStopButtonSetMode(mode, enabled);
                }
                else
                {
                    this.GetMainWindow().DownloaderInfoFormStartStopButtonSetMode();
                }

                return;
            }

            // This is the same lock as in OnUpdaterEvent, so button changes cannot interleave with
            // drawing a state on another thread.
            lock (updater.GetLockObject())
            {
                try
                {
                    // Focus is recorded only while the button is enabled, and before Enabled is
                    // changed, because disabling it would drop the focus.
                    if (this.SimpleButtonTraceSymbol.Enabled) buttonWasFocused = this.SimpleButtonTraceSymbol.Focused;
                    this.SimpleButtonTraceSymbol.Enabled = enabled;
                    if (enabled) this.SimpleButtonTraceSymbol.Focus();
    
                    // buttonActive mirrors enabled; the click handler ignores clicks while it is
                    // false.
                    buttonActive = enabled;
    
                    // The mode is inverted: mode true (idle) gives the resume label, and mode
                    // false (downloading) gives the interrupt label.
                    this.SetDownloadStateToStopButton(!mode);
                }
                finally { }
            }
        }

        /// <summary>
        /// Возвращает ссылку на основную форму.
        /// </summary>
        /// <returns>Основная форма программы.</returns>
        private MainRibbonForm GetMainWindow()
        {
            // A hard cast, so this throws InvalidCastException if the main window is not a
            // MainRibbonForm.
            return (MainRibbonForm)UI.Program.GetBalanceCore().MainWindow;
        }

        /// <summary>
        /// Нажатие кнопки - возобновляет проверку обновлений или прерывает все задачи загрузчика.
        /// </summary>
        private void SimpleButtonTraceSymbol_Click(object sender, EventArgs e)
        {
            // This stops clicks that arrive after the button was deactivated, for example a second
            // click before the state is drawn again.
            if (!buttonActive) return;

            if (this.SimpleButtonTraceSymbol.Enabled) buttonWasFocused = this.SimpleButtonTraceSymbol.Focused;
            // The button is disabled before acting, so repeated clicks are ignored until a state
            // handler enables it again.
            this.SimpleButtonTraceSymbol.Enabled = false;
            buttonActive = false;

            // The label switches at once to the opposite action; for example, after pressing
            // resume it reads as interrupt.
            this.SetDownloadStateToStopButton(!resumeOnClick);

            // Resuming asks the main window to start a new update check; interrupting stops every
            // updater task directly.
            if (resumeOnClick)
            {
                this.GetMainWindow().CheckForOnlineUpdates();
            }
            else
            {
                updater.StopAllTasks();
            }

            // Drawing the current state again calls StartStopButtonSetMode, which re-enables the
            // button and sets its label to match that state.
            OnUpdaterEvent(null);
        }
        /// <summary>
        /// Переводит фокус на кнопку, когда она становится доступной.
        /// </summary>
        private void SimpleButtonTraceSymbol_EnabledChanged(object sender, EventArgs e)
        {
            // Whenever the button becomes enabled, this also runs when StartStopButtonSetMode
            // enables it, giving keyboard focus back to it.
            if (this.SimpleButtonTraceSymbol.Enabled)
            {
                this.SimpleButtonTraceSymbol.Focus();
            }
        }
       	/// <summary>
        /// При показе формы переводит фокус на кнопку, сохраняя её доступность.
        /// </summary>
        private void Form_StyleChanged(object sender, EventArgs e)
        {
            // This runs on the Shown event. A disabled control cannot take focus, so the button is
            // enabled briefly, focused, and then returned to its earlier Enabled value.
            bool oldValue = this.SimpleButtonTraceSymbol.Enabled;
             
            if (!this.SimpleButtonTraceSymbol.Enabled) this.SimpleButtonTraceSymbol.Enabled = true;
            if (!this.SimpleButtonTraceSymbol.Focused) this.SimpleButtonTraceSymbol.Focus();
            
            this.SimpleButtonTraceSymbol.Enabled = oldValue;
        }

#endregion
#endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose and only if one
            // exists; base.Dispose then releases the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region ServiceThings

        #region VarsAndDelegates
        /// <summary>
        /// Делегат, вызываемый при закрытии окошка.
        /// </summary>
        public delegate void UnregisterInMainFormDelegate();
        /// <summary>
        /// Делегат, вызываемый при закрытии окошка.
        /// </summary>
        private UnregisterInMainFormDelegate unregisterInMainForm = null;
        /// <summary>
        /// Ссылка на загрузчик онлайн-обновлений.
        /// </summary>
        OnlineUpdater.OnlineUpdater updater = null;
        /// <summary>
        /// Была ли кнопка остановки загрузки в фокусе.
        /// </summary>
        private bool buttonWasFocused = true;
        /// <summary>
        /// Кнопка реагирует на нажатия только если она активна.
        /// </summary>
        private bool buttonActive = true;
        /// <summary>
        /// Нажатие кнопки возобновляет загрузку (иначе - прерывает).
        /// </summary>
        private bool resumeOnClick = true;
        /// <summary>
        /// Хранит ссылку на отправителя обрабатываемого события.
        /// </summary>
        private object eventSender = null;
        #endregion
        #endregion

        /// <summary>
        /// Variable necessary for the designer.
        /// </summary>
        private IContainer components = null;

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateDownloaderInfo));
            this.SimpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.groupControlNowDownload = new DevExpress.XtraEditors.GroupControl();
            this.textEditStatus = new DevExpress.XtraEditors.TextEdit();
            this.groupControlCurrentDownload = new DevExpress.XtraEditors.GroupControl();
            this.progressBarControlCurrentProgress = new DevExpress.XtraEditors.ProgressBarControl();
            this.textEditCurrentSize = new DevExpress.XtraEditors.TextEdit();
            this.textEditCurrentFile = new DevExpress.XtraEditors.TextEdit();
            this.groupControlSummary = new DevExpress.XtraEditors.GroupControl();
            this.textEditFilesToDownload = new DevExpress.XtraEditors.TextEdit();
            this.textEditTotalFiles = new DevExpress.XtraEditors.TextEdit();
            this.textEditReadyFiles = new DevExpress.XtraEditors.TextEdit();
            this.SimpleButtonTraceSymbol = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlNowDownload)).BeginInit();
            this.groupControlNowDownload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCurrentDownload)).BeginInit();
            this.groupControlCurrentDownload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlCurrentProgress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCurrentSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCurrentFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSummary)).BeginInit();
            this.groupControlSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFilesToDownload.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTotalFiles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditReadyFiles.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // SimpleButtonCancel
            // 
            resources.ApplyResources(this.SimpleButtonCancel, "SimpleButtonCancel");
            this.SimpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SimpleButtonCancel.Name = "SimpleButtonCancel";
            this.SimpleButtonCancel.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // labelControl16
            // 
            resources.ApplyResources(this.labelControl16, "labelControl16");
            this.labelControl16.Name = "labelControl16";
            // 
            // groupControlNowDownload
            // 
            resources.ApplyResources(this.groupControlNowDownload, "groupControlNowDownload");
            this.groupControlNowDownload.Controls.Add(this.textEditStatus);
            this.groupControlNowDownload.Controls.Add(this.labelControl8);
            this.groupControlNowDownload.Name = "groupControlNowDownload";
            // 
            // textEditStatus
            // 
            resources.ApplyResources(this.textEditStatus, "textEditStatus");
            this.textEditStatus.Name = "textEditStatus";
            this.textEditStatus.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.textEditStatus.Properties.Appearance.Options.UseBackColor = true;
            // 
            // groupControlCurrentDownload
            // 
            resources.ApplyResources(this.groupControlCurrentDownload, "groupControlCurrentDownload");
            this.groupControlCurrentDownload.Controls.Add(this.progressBarControlCurrentProgress);
            this.groupControlCurrentDownload.Controls.Add(this.textEditCurrentSize);
            this.groupControlCurrentDownload.Controls.Add(this.textEditCurrentFile);
            this.groupControlCurrentDownload.Controls.Add(this.labelControl7);
            this.groupControlCurrentDownload.Controls.Add(this.labelControl3);
            this.groupControlCurrentDownload.Controls.Add(this.labelControl9);
            this.groupControlCurrentDownload.Name = "groupControlCurrentDownload";
            // 
            // progressBarControlCurrentProgress
            // 
            resources.ApplyResources(this.progressBarControlCurrentProgress, "progressBarControlCurrentProgress");
            this.progressBarControlCurrentProgress.Name = "progressBarControlCurrentProgress";
            // 
            // textEditCurrentSize
            // 
            resources.ApplyResources(this.textEditCurrentSize, "textEditCurrentSize");
            this.textEditCurrentSize.Name = "textEditCurrentSize";
            this.textEditCurrentSize.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.textEditCurrentSize.Properties.Appearance.Options.UseBackColor = true;
            // 
            // textEditCurrentFile
            // 
            resources.ApplyResources(this.textEditCurrentFile, "textEditCurrentFile");
            this.textEditCurrentFile.Name = "textEditCurrentFile";
            this.textEditCurrentFile.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.textEditCurrentFile.Properties.Appearance.Options.UseBackColor = true;
            // 
            // groupControlSummary
            // 
            resources.ApplyResources(this.groupControlSummary, "groupControlSummary");
            this.groupControlSummary.Controls.Add(this.textEditFilesToDownload);
            this.groupControlSummary.Controls.Add(this.textEditTotalFiles);
            this.groupControlSummary.Controls.Add(this.textEditReadyFiles);
            this.groupControlSummary.Controls.Add(this.labelControl14);
            this.groupControlSummary.Controls.Add(this.labelControl15);
            this.groupControlSummary.Controls.Add(this.labelControl16);
            this.groupControlSummary.Name = "groupControlSummary";
            // 
            // textEditFilesToDownload
            // 
            resources.ApplyResources(this.textEditFilesToDownload, "textEditFilesToDownload");
            this.textEditFilesToDownload.Name = "textEditFilesToDownload";
            this.textEditFilesToDownload.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.textEditFilesToDownload.Properties.Appearance.Options.UseBackColor = true;
            // 
            // textEditTotalFiles
            // 
            resources.ApplyResources(this.textEditTotalFiles, "textEditTotalFiles");
            this.textEditTotalFiles.Name = "textEditTotalFiles";
            this.textEditTotalFiles.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.textEditTotalFiles.Properties.Appearance.Options.UseBackColor = true;
            // 
            // textEditReadyFiles
            // 
            resources.ApplyResources(this.textEditReadyFiles, "textEditReadyFiles");
            this.textEditReadyFiles.Name = "textEditReadyFiles";
            this.textEditReadyFiles.Properties.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.textEditReadyFiles.Properties.Appearance.Options.UseBackColor = true;
            // 
            // SimpleButtonTraceSymbol
            // 
            resources.ApplyResources(this.SimpleButtonTraceSymbol, "SimpleButtonTraceSymbol");
            this.SimpleButtonTraceSymbol.Name = "SimpleButtonTraceSymbol";
            this.SimpleButtonTraceSymbol.Click += new System.EventHandler(this.SimpleButtonTraceSymbol_Click);
            this.SimpleButtonTraceSymbol.EnabledChanged += new System.EventHandler(this.SimpleButtonTraceSymbol_EnabledChanged);
            // 
            // UpdateDownloaderInfo
            // 
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.SimpleButtonCancel;
            this.Controls.Add(this.groupControlSummary);
            this.Controls.Add(this.groupControlCurrentDownload);
            this.Controls.Add(this.groupControlNowDownload);
            this.Controls.Add(this.SimpleButtonTraceSymbol);
            this.Controls.Add(this.SimpleButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDownloaderInfo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EntryPoint_Load);
            this.Shown += new System.EventHandler(this.Form_StyleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlNowDownload)).EndInit();
            this.groupControlNowDownload.ResumeLayout(false);
            this.groupControlNowDownload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCurrentDownload)).EndInit();
            this.groupControlCurrentDownload.ResumeLayout(false);
            this.groupControlCurrentDownload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlCurrentProgress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCurrentSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCurrentFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSummary)).EndInit();
            this.groupControlSummary.ResumeLayout(false);
            this.groupControlSummary.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFilesToDownload.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTotalFiles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditReadyFiles.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
      
        /// <summary>
        /// These controls are created in InitializeComponent; their text and layout come from
        /// resources keyed by the names assigned there.
        /// </summary>
        private SimpleButton SimpleButtonCancel;
        private LabelControl labelControl3;
        private LabelControl labelControl7;
        private LabelControl labelControl8;
        private LabelControl labelControl9;
        private LabelControl labelControl14;
        private LabelControl labelControl15;
        private LabelControl labelControl16;
        /// <summary>
        /// This group holds only the overall status text.
        /// </summary>
        private GroupControl groupControlNowDownload;
        /// <summary>
        /// This group holds the current file, its size and progress, and is enabled only while an
        /// update is downloading.
        /// </summary>
        private GroupControl groupControlCurrentDownload;
        /// <summary>
        /// This group holds the ready, remaining and total file counts, and is enabled while
        /// downloading and after finishing.
        /// </summary>
        private GroupControl groupControlSummary;
        private TextEdit textEditStatus;
        private TextEdit textEditCurrentSize;
        private TextEdit textEditCurrentFile;
        private ProgressBarControl progressBarControlCurrentProgress;
        private TextEdit textEditFilesToDownload;
        private TextEdit textEditTotalFiles;
        private TextEdit textEditReadyFiles;
        /// <summary>
        /// This is the interrupt/resume button; its label and meaning are set only through
        /// SetDownloadStateToStopButton.
        /// </summary>
        private SimpleButton SimpleButtonTraceSymbol;
    }
}

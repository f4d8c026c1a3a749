/*
 * Runs a caller's delegate on a BackgroundWorker while the form shows a caption, a progress bar
 * and an optional Cancel button. The worker starts once, either when the form is first shown or
 * through Start, and the delegate reports progress and polls cancellation through the worker it is
 * given. When the worker finishes, the form hands the outcome to ExecutionCompleeted and closes;
 * until then OnFormClosing refuses to close it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Модальный диалог хода выполнения: запускает делегат в BackgroundWorker,
    /// показывает прогресс и (если разрешено) даёт отменить; по окончании
    /// вызывает ExecutionCompleeted в потоке UI и закрывается.
    /// </summary>
    public class AsyncExecutionForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Runs on the worker thread; worker serves ReportProgress and CancellationPending, and
        /// whatever is put in result reaches ExecutionCompleeted.
        /// </summary>
        public delegate void AsyncExecDeleg(object arg, BackgroundWorker worker, out object result);
        public delegate void AsyncExecCompleetedDeleg(bool canceled, Exception error, object result);

        /// <summary>Аргумент для обновления из папки (второй конструктор).</summary>
        public class UpdateExecutionParams
        {
            private readonly string _folder;
            private readonly List<string> _files;

            public UpdateExecutionParams(string folder, List<string> files)
            {
                _folder = folder;
                _files = files;
            }

            public string GetUpdateFolder() { return _folder; }
            public List<string> GetUpdateFiles() { return _files; }
        }

        public event AsyncExecCompleetedDeleg ExecutionCompleeted;

        private readonly AsyncExecDeleg _execDeleg;
        private readonly object _arg;
        private readonly BackgroundWorker _worker = new BackgroundWorker();
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Label _messageLabel = new Label();
        private readonly Button _cancelButton = new Button();
        /// <summary>
        /// _started guards against a second RunWorkerAsync; _completed tells OnFormClosing that the
        /// work is over.
        /// </summary>
        private bool _started;
        private bool _completed;

        public AsyncExecutionForm(string captionKey, AsyncExecDeleg execDeleg, object arg, bool cancellable)
        {
            _execDeleg = execDeleg;
            _arg = arg;

            string caption = null;
            if (!string.IsNullOrEmpty(captionKey))
            {
                caption = StringLocalizer.Instance.GetString(captionKey, Program.GetBalanceCore().ActiveLanguage);
                // Falls back to the key itself when no translation exists; a null or empty key
                // leaves the caption empty.
                if (string.IsNullOrEmpty(caption))
                    caption = captionKey;
            }
            Text = caption ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            // The taller form leaves room for the Cancel button.
            ClientSize = new Size(360, cancellable ? 110 : 75);

            _messageLabel.SetBounds(12, 10, 336, 20);
            _messageLabel.Text = caption ?? string.Empty;
            _progressBar.SetBounds(12, 36, 336, 22);
            _progressBar.Minimum = 0;
            _progressBar.Maximum = 100;
            _cancelButton.SetBounds(273, 72, 75, 26);
            _cancelButton.Text = StringLocalizer.Instance.GetString("AsyncExecutionCancel", Program.GetBalanceCore().ActiveLanguage);
            _cancelButton.Visible = cancellable;
            _cancelButton.Click += delegate
            {
                // CancelAsync only sets CancellationPending, so the delegate has to notice it and
                // return; disabling the button stops repeated clicks.
                _worker.CancelAsync();
                _cancelButton.Enabled = false;
            };
            Controls.Add(_messageLabel);
            Controls.Add(_progressBar);
            Controls.Add(_cancelButton);

            _worker.WorkerReportsProgress = true;
            // Cancellation is enabled only for a cancellable form, whose button is the only caller
            // of CancelAsync.
            _worker.WorkerSupportsCancellation = cancellable;
            _worker.DoWork += new DoWorkEventHandler(OnDoWork);
            _worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnRunWorkerCompleted);
        }

        public AsyncExecutionForm(string captionKey, AsyncExecDeleg execDeleg, string folder, List<string> files, bool cancellable)
            : this(captionKey, execDeleg, new UpdateExecutionParams(folder, files), cancellable)
        {
        }

        /// <summary>Запускает работу без модального показа (диалог показывается немодально).</summary>
        public void Start()
        {
            // Show leads to OnShown, which also calls StartWorker; the _started check keeps the
            // work to one run.
            if (!Visible)
                Show();
            StartWorker();
        }

        /// <summary>Текст сообщения; можно вызывать из рабочего потока.</summary>
        public void SetMessageText(string text)
        {
            if (InvokeRequired)
            {
                // Invoke waits until the UI thread has set the text.
                Invoke(new Action<string>(SetMessageText), text);
                return;
            }
            _messageLabel.Text = text;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            StartWorker();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Пока работа идёт, окно закрывается только по её окончании.
            if (_started && !_completed)
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        private void StartWorker()
        {
            if (_started)
                return;
            _started = true;
            _worker.RunWorkerAsync(_arg);
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            object result;
            // The argument is the object given to the constructor, an UpdateExecutionParams when
            // the folder constructor was used.
            _execDeleg(e.Argument, _worker, out result);
            e.Result = result;
            // A pending cancel marks the run as cancelled even when the delegate finished, so its
            // result is then dropped.
            if (_worker.CancellationPending)
                e.Cancel = true;
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Clamped to 0 to 100: 150 shows as 100 and -5 as 0.
            _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, e.ProgressPercentage));
            if (e.UserState is string)
                _messageLabel.Text = (string)e.UserState;
        }

        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Set before Close so that OnFormClosing lets the form close.
            _completed = true;
            // Reading e.Result after a cancel or an error would throw, so the result is null in
            // those cases.
            object result = (e.Cancelled || e.Error != null) ? null : e.Result;
            // Закрывается и тогда, когда обработчик завершения бросает исключение.
            try
            {
                if (ExecutionCompleeted != null)
                    ExecutionCompleeted(e.Cancelled, e.Error, result);
            }
            finally
            {
                Close();
            }
        }
    }
}

/*
 * Enforces one running instance per Windows user through a named mutex. It also works on other
 * processes with the same process name, either bringing their main windows forward or killing
 * them. IsAlreadyRun creates and keeps the mutex and Close releases it, so Close must come after
 * IsAlreadyRun.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.FileUtility;

namespace ZalvaRa.UI.Utils
{
    static class Runner
    {
        private static Mutex m;
        /// <summary>
        /// Read once, when the type is first used.
        /// </summary>
        private static string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

        public static string GetMutexName()
        { 
            // Including the user name lets each user run an instance of their own.
            return "BalanceRun_User: " + Environment.UserName; 
        }

        public static void Restore()
        {
            try
            {
                IntPtr handle;
                Process[] processes;
                processes = Process.GetProcessesByName(processName);

                // The current process matches the name too, so its own window is restored as well
                // if it has one.
                for (int i = 0; i < processes.Length; i++)
                {
                    Process p = processes[i];
                    handle = p.MainWindowHandle;
                    // Пропустить процессы без главного окна.
                    if (IntPtr.Zero == handle)
                        continue;
                    // Убрать из свернутого состояния.
                    ShowWindow(handle, 9);
                    // Вывести на первый план
                    SetForegroundWindow(handle);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so Restore never throws.
                Logger.Error(ex, @"Error in Restore method");
            }
        }

        public static bool IsAlreadyRun()
        {
            bool Running;
            // Asks for ownership on creation. Running is true only when this call created the
            // mutex, so false means another instance already holds the name. The mutex stays in
            // the static field until Close.
            m = new Mutex(true, GetMutexName(), out Running);

            Logger.Info(String.Format("Отладка принятия решения о запуске. Mutex: {0}, isRunning: {1}.", GetMutexName(), Running));

            return !Running;
        }

        public static void KillProcessesInMemory()
        {
            Process[] proccess = Process.GetProcessesByName(processName);
            foreach (Process p in proccess)
            {
                // Spares the calling process and any process whose start arguments contain
                // /updating. A failed Kill is ignored.
                if (p.Id == Process.GetCurrentProcess().Id)
                    continue;
                if (p.StartInfo.Arguments.Contains(@"/updating"))
                    continue;
                try
                {
                    p.Kill();
                }
                catch
                {
                }
            }
        }

        public static void Close()
        {
            // m is set only in IsAlreadyRun, so calling this first throws NullReferenceException.
            m.Close();
        }

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("User32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);
        [DllImport("User32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
}

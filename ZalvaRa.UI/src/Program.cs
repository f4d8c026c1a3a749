using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.IO;
using DevExpress.XtraEditors;
using ZalvaRa.UI.Forms;
using ZalvaRa.Options;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.UI.SplashScreen;
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI
{
    static class Program
    {
        private static SplashScreen.SplashScreen splashScreen;
        /// <summary>
        /// Version shown on the splash before the build number.
        /// </summary>
        internal const string VERSION_STRING = "2.3";
        /// <summary>
        /// This single instance is created when the type initializes and is shared through
        /// GetBalanceCore. LaunchUpdate disposes it.
        /// </summary>
        private static BalanceCore bc = new BalanceCore();
        /// <summary>
        /// This starts as true, so the first event that finds the key present does nothing, and the
        /// first one that finds it absent opens the warning.
        /// </summary>
        private static bool keyAvailable = true;

        public static BalanceCore GetBalanceCore()
        {
            return bc;
        }

        /// <summary>
        /// This stays null until BalanceSplashScreenShow assigns it, and it is never set on the
        /// command-line paths.
        /// </summary>
        internal static SplashScreen.SplashScreen CurrentSplashScreen
        {
            get { return splashScreen; }
            set { splashScreen = value; }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {
            try
            {
                // This covers exceptions raised on the UI message loop. Exceptions thrown directly
                // in Main go to the outer catch instead.
                Application.ThreadException += Program_UnhandledException;

                Logger.Info("Starting Balance app, " +
                    "configuration=" + CommonOptions.BalanceConfigurationName + ", " +
                    "executing assembly location=" + BalanceUtils.GetExecutingAssemblyDirectory() + ", " +
                    "Args=");

                // We cannot use 3D assisted rendering in MdiChild forms, thats why we use GDI renderer instead. We should use it at all times.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Logger.Info("Application.SetCompatibleTextRenderingDefault(false)");

                // Setting current language

                string lang = CommonOptions.CurrentLanguage == "ru" ? "ru-RU" : "uk-UA";

                // Setting current UI language

                Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
                // Only "ru" selects ru-RU; any other value gives uk-UA.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);

                try
                {
                    BalanceInit();
                }
                catch (Exception ex)
                {
                    // Returning here skips the temporary folder cleanup, and nothing is shown to
                    // the user; the failure is only logged.
                    Logger.Fatal(ex, "BalanceInit() method failed, " + 
                        "Application will be closed without any interaction with Key and Database.");
                    return;
                }

                // Checking for Index Rebuild Key

                ZalvaRa.Options.Options.IsIndexRebuildNeeded = Args.Length > 0 && Args[0] == "rebuild";

                // With "rebuild" first, the program takes the normal splash path and the flag is
                // set. Any other first argument goes to BalanceLaunch with no splash. An argument
                // other than "up" or "dt" does nothing, and the program goes straight to cleanup.
                if (Args.Length > 0 && !ZalvaRa.Options.Options.IsIndexRebuildNeeded)
                {
                    BalanceLaunch(Args);
                }
                else
                {
                    BalanceSplashScreenShow();
                }

                BalanceStop();

                // Clearing the temporary files directory

                try
                {
                    if (Directory.Exists(FileUtility.BalanceTemporaryFolder))
                        Directory.Delete(FileUtility.BalanceTemporaryFolder, true);
                }
                catch (IOException e)
                {
                    Logger.Error(e, "Не удалось очистить временную директорию");
                }
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Unhandled Exception");

                using (ErrorForm ef = new ErrorForm(ex.ToString())) // Without using Key, Database, etc
                {
                    ef.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Loads Splash Screen or closes application if unable.
        /// </summary>
        /// <remarks>This method loads Splash Screen on Windows and closes program on XP</remarks>
        private static void BalanceSplashScreenShow()
        {
            // Parse Localization on Form Startup
            StringLocalizer.Instance.ParseLocalizationFile(Path.Combine(Application.StartupPath, Properties.Settings.Default.LocalizationFilePath.Replace('\\', Path.DirectorySeparatorChar)));

            if (Environment.OSVersion.Platform == PlatformID.Win32NT || Environment.OSVersion.Platform == PlatformID.Unix) // Shows Splash Screen in Windows (Mono on Linux stands in for it)
            {
                splashScreen = new SplashScreen.SplashScreen();
                if (!splashScreen.Show())
                {
                    Logger.Error("Show splash screen failed");
                    Application.Exit();
                }
            }
            else // Shows alert can not work with XP
            {
                // The message language follows the culture set in Main. ru-RU gets Russian, and
                // every other culture gets Ukrainian.
                if (Thread.CurrentThread.CurrentCulture.Name == "ru-RU")
                {
                    XtraMessageBox.Show("Операционная система Windows XP не поддерживается в версии Баланс 2.3" + Environment.NewLine + Environment.NewLine +
                        "Вышлите нам данное выпускное para_bi_mbal.exe по электронной почте pomoshnik@balance.lviv.ua, чтобы получить обновление на предыдущую версию программы, которая будет работать с вашим ключом.",
                        "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    XtraMessageBox.Show("Операційна система Windows XP не підтримується у версії Баланс 2.3" + Environment.NewLine + Environment.NewLine +
                        "Відішліть нам дане випуск para_bi_mbal.exe по електронній пошті pomoshnik@balance.lviv.ua, щоб отримати оновлення на попередню версію програми, яка буде працювати з вашим ключем.",
                        "Помилка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Logger.Error("Version of OS is not currently supported");
                Application.Exit();
            }
        }

        /// <summary>
        /// Launches program according to output file of launcher.exe. It can launch OnlineUpdater 
        /// or write an update to the key.
        /// </summary>
        /// <param name="Args">String with launcher.exe output.</param>
        /// <remarks>This function is separated from Main Method mostly so launcher.exe could use <see cref="Application.Exit()"/> 
        /// in this method without exception.</remarks>
        static private void BalanceLaunch(string[] Args)
        {
            try
            {
                Logger.Info("In BalanceLaunch");

                if (Args[0] == "up") // Launching Online Updater
                    LaunchUpdate(Args);
                else if (Args[0] == "dt") // Launching Update Details
                    LaunchDetails(Args);
            }
            catch (Exception ex)
            {
                // Failures on the "up" and "dt" paths are logged as fatal and shown through the
                // same form used for UI-thread exceptions. Main then continues to cleanup.
                Program_UnhandledException(null, new ThreadExceptionEventArgs(ex));
            }
        }

        /// <summary>
        /// Launches Online Updater
        /// </summary>
        /// <param name="Args">String with program parameters. First string parameter is "up", second "UpdateFullPath"</param>
        static private void LaunchUpdate(string[] Args)
        {
            // Exactly two arguments are expected: the mode and a file path. Any other count is
            // logged, and nothing is installed.
            if (Args.Length != 2)
            {
                Logger.Error("LaunchUpdate fail");
                return;
            }

            // The core is put into Update mode before the updates are installed. Dispose is
            // reached only if InitPreInstalledUpdates returns normally.
            GetBalanceCore().InitInstance(null, CoreExecutionMode.Update);
            UpdateFormatter.InitPreInstalledUpdates(Args[1]);

            ((IDisposable)GetBalanceCore()).Dispose();
        }

        /// <summary>
        /// Writes a secure update from a file to the user key.
        /// </summary>
        /// <param name="Args">String with program parameters. Second string parameter is the update file name.</param>
        static private void LaunchDetails(string[] Args)
        {
            if (Args.Length != 2)
            {
                Logger.Error("LaunchUpdate fail");
                return;
            }

            UserKey key;
            try
            {
                key = new UserKey(false);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Could not create key");
                return;
            }
            
            try
            {
                // The whole file is read into memory before it is written. A missing file and a
                // failed write both end the same way: the error is logged, and the user is not
                // told.
                key.WriteSecureUpdate(File.ReadAllBytes(Args[1]));
            }
            catch (Exception e)
            {
                Logger.Error(e, "Could not write update to key");
                return;
            }
        }

        /// <summary>
        /// Called when unhandled exception is thrown.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">The thread exception.</param>
        static private void Program_UnhandledException(object sender, ThreadExceptionEventArgs e)
        {
            Logger.Fatal(e.Exception);

            using (ErrorForm ef = new ErrorForm(e.Exception.ToString()))
            {
                ef.ShowDialog();
            }
        }
        
        /// <summary>
        /// Checks for key (either demo or user). When keyAvailable equals true and check fails, user is obliged 
        /// to provide key or terminate the program.
        /// </summary>
        /// <param name="sender">Ignored. In order to match delegate</param>
        /// <param name="e"><see cref="System.EventArgs">System.EventArgs</see> In order to match delegate</param>
        public static void Key_USBEvent(object sender, EventArgs e)
        {
            bool iskey = Key.SimpleTest();

            // Only a change in key presence is acted on. Repeated events that report the same
            // state return here, so the warning is not shown again for a removal that is already
            // being handled.
            if (iskey == keyAvailable)
                return;

            // The new state is stored before the modal loop. ShowDialog keeps pumping messages, so
            // events raised while the dialog is open see no change and return early instead of
            // opening more dialogs.
            keyAvailable = iskey;

            if (!iskey) // if key has been taken away
            {
                // Warning message
                bool loop = true;

                // This repeats until ReopenKey succeeds or the user declines. If ReopenKey throws
                // after Retry, the dialog is shown again.
                while (loop)
                {
                    using (KeyNotFound f = new KeyNotFound())
                    {
                        if (f.ShowDialog() == DialogResult.Retry)
                        {
                            try
                            {
                                ((SecurityKey)Key.current).ReopenKey();
                                loop = false;
                                keyAvailable = true;
                            }
                            catch 
                            {
                                loop = true;
                            }
                        }
                        else
                        {
                            // Kill ends the process at once, so control never returns to Main and
                            // the temporary folder there is not deleted.
                            System.Diagnostics.Process.GetCurrentProcess().Kill();
                        }
                    }

                }
            }
        }

        private static void BalanceInit()
        {
            Logger.Info("\tbc.Init(SplashScreen)");
        }

        private static void BalanceStop()
        {
            Logger.Info("\tbc.Stop()");
            // The core is disposed while it still runs (LaunchUpdate disposes its own); the
            // single-instance mutex exists once the splash has checked for another copy.
            if (BalanceCore.IsRunning)
                ((IDisposable)bc).Dispose();
            if (splashScreen != null)
                Runner.Close();
        }
    }
}

/*
 * Drives the startup splash: it opens the welcome window, runs the main form's message loop, and
 * turns named progress events from database startup into a growing bar. Steps are declared in
 * batches (Define, then Define_Name for each step, then Insert) and are reached by name with Tick.
 * Each step's time is a weight, and the pending steps share whatever part of the bar the finished
 * steps have not used. Hide closes the window and drops the step lists, after which progress calls
 * return without effect.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using ZalvaRa.UI.Utils;
using ZalvaRa.UI.Forms;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.UI.SplashScreen
{
    public partial class SplashScreen
    {
        private sealed partial class Step
        {
            /// <summary>
            /// Trimmed and lowercased on construction, and compared without regard to case.
            /// </summary>
            public readonly string name;
            public readonly string text;
            public readonly bool isShowVersion;
            /// <summary>
            /// Relative weight used to split the bar; a step of time 3 gets three times the share
            /// of a step of time 1.
            /// </summary>
            public readonly int time;
            /// <summary>
            /// Milliseconds the step actually took, stored when the next step begins.
            /// </summary>
            private int currentProgressStepTime;
            /// <summary>
            /// This step's share of the whole bar, set by RedistStepsProgress.
            /// </summary>
            private double currentUpdateProgress;
            private double currentProgress;
            public Step(string name, string phraseForUpdater, bool isShowVersion, int time)
            {
                this.name = name.Trim().ToLower();
                this.text = phraseForUpdater;
                this.isShowVersion = isShowVersion;
                this.time = time;
            }
            public void ProgressStepTime(int x)
            {
                currentProgressStepTime = x;
            }
            public int ProgressStepTime()
            {
                return currentProgressStepTime;
            }
            public void UpdateProgress(double x)
            {
                currentUpdateProgress = x;
            }
            public double UpdateProgress()
            {
                return currentUpdateProgress;
            }
        }

        // Declarations
        //////////////////////////////////////////////////////////////////

        private Step currentStep = null;
        /// <summary>
        /// Steps still waiting, in order; front entries are consumed as Ticks arrive.
        /// </summary>
        private List<Step> progressSteps = new List<Step>();
        private List<Step> allSteps = new List<Step>();
        /// <summary>
        /// Sum of the shares of completed steps; this is the value drawn as the bar.
        /// </summary>
        private double totalPreviousProgress = 0;
        private int totalPreviousSymbols = 0;
        private int totalPreviousTime = 0;
        private string totalPhraseForUpdater = string.Empty;
        /// <summary>
        /// Collects steps between a Define and an Insert or Cancel; while it is null, Define_Name
        /// is ignored.
        /// </summary>
        private List<Step> progressStepsDefinitionList = null;


        [DllImport("User32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        private IntPtr formMainHandle = IntPtr.Zero;
        private DateTime lastTimePoint;
        private bool isTemporaryHide;
        private FormWelcome splashForm;

        public SplashScreen()
        {
            isTemporaryHide = true;


            splashForm = null;

            // The startup event is subscribed here and unsubscribed in Hide.
            DatabaseStartupProgress.OnStartupProgress  +=new DatabaseStartupProgress.SplashProgressSetInfo( SplashProgressSetInfo );

        }
        public bool Show()
        {
            // A second launch restores the running instance and returns without making a splash.
            if (Runner.IsAlreadyRun())
            {
                Runner.Restore();
                return false;
            }

            Runner.KillProcessesInMemory();

            splashForm = new FormWelcome();
            splashForm.Show(FloatingWindow.AnimateMode.NONE, 500 );

            // Blocks in the main form's message loop; true comes back only after that form closes.
            Application.Run(new MainRibbonForm());
            
            return true;
        }

        public void TemporaryHide()
        {
            if (splashForm != null)
            {
                splashForm.Hide();
            }
        }

        public void Hide()
        {
            if (formMainHandle != IntPtr.Zero)
                SetForegroundWindow(formMainHandle);

            if (splashForm != null)
            {
                splashForm.Close(FloatingWindow.AnimateMode.NONE, 500);
                splashForm.Dispose();
                splashForm = null;
                
                // After the handler is removed and progressSteps is nulled, later Ticks and
                // SetProgressStep calls return early.
                DatabaseStartupProgress.OnStartupProgress -=  new DatabaseStartupProgress.SplashProgressSetInfo(SplashProgressSetInfo);                
                currentStep = null;
                progressSteps = null;
                allSteps = null;
            }
        }

        public IntPtr FormMainHandle()
        {
            return formMainHandle;
        }
        public void FormMainHandle(IntPtr x)
        {
            formMainHandle = x;
        }

        private void SetUpdaterProgress(double hundredPercentValue, string phraseForUpdater, bool isShowVersion)
        {
            // A window with no handle is shown again, and values over 1.0 are clamped so the bar
            // never passes the form width; any exception is caught and ignored.
            try
            {if (splashForm != null)
                {   if (splashForm.Handle == IntPtr.Zero) splashForm.Show();
                    if (hundredPercentValue > 1.0) hundredPercentValue = 1.0;
                    splashForm.Percent((float)hundredPercentValue);
                    splashForm.UpdaterAction(phraseForUpdater);
                    splashForm.set_ShowVersion(isShowVersion);
                    splashForm.Invalidate();
                }
            }
            catch { }
        }



        public void NextProgressStep()
        {
            if (this.progressSteps == null)
                return;
        }

        public void NextProgressStep(string x)
        {
            SetProgressStep(x);
        }

        public void SetProgressStep(string x)
        {
            if (this.progressSteps == null)
                return;
            NextProgress(DefineCurrentStep(x));
        }

        /// <summary>
        /// Returns the first pending step whose name matches, or the first step when name is null,
        /// and removes it along with every step ahead of it. For example, pending [a, b, c] with
        /// Tick "b" leaves [c]. An unknown name returns null and leaves the list unchanged.
        /// </summary>
        private Step DefineCurrentStep(string name)
        {
            if (this.progressSteps == null || this.progressSteps.Count == 0)
                return null;

            Step res = null;
            foreach (Step step in this.progressSteps)
            {
                if (name != null)
                {
                    if (step.name.ToLower() == name.ToLower())
                    {
                        res = step;
                        break;
                    }
                }
                else
                {
                    res = step;
                    break;
                }
            }

            if (res != null)
            {
                while (this.progressSteps.IndexOf(res) >= 0)
                {
                    this.progressSteps.RemoveAt(0);
                }
            }
            return res;
        }
        private void NextProgress(Step step)
        {
            if (step == null) return;

            DateTime now = DateTime.Now;

            // The first Tick only starts the timing; from the second Tick on, the outgoing step's
            // time and share are added to the totals before the new step takes over.
            if (this.currentStep != null)
            {
                this.currentStep.ProgressStepTime((int)(now - this.lastTimePoint).TotalMilliseconds);
                this.totalPreviousSymbols += this.currentStep.ProgressStepTime();
                this.totalPreviousProgress += this.currentStep.UpdateProgress();
                List<Step> tempSteps = new List<Step>();
                tempSteps.Add(step);
                tempSteps.AddRange(this.progressSteps);
                // Re-splits the unused bar over the new step and the rest. Example: pending a(1)
                // and b(3) start with shares 0.25 and 0.75; after Tick a and then Tick b the total
                // is 0.25, and b alone gets 0.75.
                RedistStepsProgress(tempSteps, this.totalPreviousProgress, this.totalPreviousTime, this.totalPreviousSymbols);
                this.allSteps.Add(this.currentStep);
            }
            this.currentStep = step;
            this.lastTimePoint = now;

            this.totalPreviousTime += step.time;

            // A step with no text keeps the previous phrase on screen.
            if (step.text != null)
                this.totalPhraseForUpdater = step.text;



            // Only completed steps count, so the bar stays at 0 until the second Tick.
            SetUpdaterProgress(this.totalPreviousProgress, this.totalPhraseForUpdater, step.isShowVersion);
        }

        private void RedistStepsProgress(List<Step> steps, double hundredPercentValue, int x, int y)
        {
            int totalSymbols = 0;
            Step step;

            foreach (Step temp in steps)
            {
                step = temp;
                totalSymbols += step.time;
            }



            // Each step gets its weight's fraction of the unused bar, so the shares add up to 1.0
            // minus hundredPercentValue.
            double restProgress = 1.0 - hundredPercentValue;

            foreach (Step temp in steps)
            {
                step = temp;
                step.UpdateProgress(restProgress * (((double)step.time) / ((double)totalSymbols)));
            }
        }

        public void DefineProgressSteps()
        {
            this.progressStepsDefinitionList = new List<Step>();
        }

        public void InsertProgressSteps()
        {
            if (this.progressStepsDefinitionList == null)
                return;

            List<Step> steps = this.progressStepsDefinitionList;
            this.progressStepsDefinitionList = null;
            // Reversing the batch and then inserting each step at index 0 puts the batch, in its
            // defined order, ahead of older pending steps: [a, b] onto [d] gives [a, b, d].
            steps.Reverse();
            foreach (Step step in steps)
                this.progressSteps.Insert(0, step);
            RedistStepsProgress(this.progressSteps, this.totalPreviousProgress, this.totalPreviousTime, this.totalPreviousSymbols);
        }

        public void CancelProgressStepsDefinition()
        {
            this.progressStepsDefinitionList = null;
        }

        public void DefineProgressStep(int time, string name, string phraseForUpdater)
        {
            DefineProgressStep(time, name, phraseForUpdater, true);
        }
        public void DefineProgressStepWithNoVersionText(int time, string name, string phraseForUpdater)
        {
            DefineProgressStep(time, name, phraseForUpdater, false);
        }


        public void DefineProgressStep(int time, string name, string phraseForUpdater, bool isShowVersion)
        {
            if (this.progressStepsDefinitionList == null)
                return;

            // The placeholder key is replaced by the common prefix, with " en" appended when the
            // active language is "en".
            if (phraseForUpdater == Step_Connect_PhraseForUpdate)
            {
                phraseForUpdater = Program.GetBalanceCore().ActiveLanguage == LOCALIZATION_EN ? StepCommon_PhraseForUpdater + " " + LOCALIZATION_EN : StepCommon_PhraseForUpdater;

            }



            this.progressStepsDefinitionList.Add(new Step(name, phraseForUpdater, isShowVersion, time));
        }



        /// <summary>
        /// Handler for the startup progress event; unknown commands are ignored.
        /// </summary>
        public void SplashProgressSetInfo(string command, string name, int time, string phraseForUpdater, bool isShowVersion)
        {
            // Commands are matched after trimming, in the case their senders write them.
            command = command.Trim();
            if (command == Command_Define)
            {
                DefineProgressSteps();
            }
            else if (command == Command_Insert)
            {
                InsertProgressSteps();
            }
            else if (command == Command_Cancel)
            {
                CancelProgressStepsDefinition();
            }
            else if (command == Command_Define_Name)
            {
                DefineProgressStep(time, name, phraseForUpdater, isShowVersion);
            }
            else if (command == Command_Tick)
            {
                NextProgressStep(name);
            }
        }




        const string LOCALIZATION_EN = "en";
        const string Step_Connect_PhraseForUpdate = "Step_Connect_PhraseForUpdate";
        const string StepCommon_PhraseForUpdater = "Обновление: ";
        const string Command_Define = "Define";
        const string Command_Insert = "Insert";
        const string Command_Cancel = "Cancel";
        const string Command_Define_Name = "Define_Name";
        const string Command_Tick = "Tick";
        public DatabaseStartupProgress.DialogFormResultCode DatabaseStartupDialogShow(DatabaseStartupProgress.ToUserMsgDialogsForm x)
        {
            // Answers ABORT without showing anything.
            return DatabaseStartupProgress.DialogFormResultCode.ABORT;
        }
    }
}

/*
 * Reports database start-up progress to a splash screen through the OnStartupProgress event, each
 * message carrying an operation name, a step name, an expected time and text. A clean-up phase is
 * bracketed by the start and close methods: m_cleanUpState lets the start message go out once, and
 * step, done and error messages only while it is set. The c* methods instead build a numbered step
 * definition and send nothing when no handler is attached, whereas the other senders raise the
 * event directly and so need a handler.
 */
using System;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class DatabaseStartupProgress
    {
        /// <summary>
        /// operationID names the command or phase, stepID the step within it; stepExpectedTime and
        /// the text describe that step.
        /// </summary>
        public delegate void SplashProgressSetInfo(String operationID, String stepID, int stepExpectedTime, String stepExplanatoryText, bool showProgramVersionText);
        public static event SplashProgressSetInfo OnStartupProgress;

        public delegate DialogFormResultCode DatabaseStartupDialogShow(ToUserMsgDialogsForm dialogFormType);

        /// <summary>
        /// True between the start of a clean-up and its done or error message; it blocks a second
        /// start and silences messages outside the phase.
        /// </summary>
        private static bool m_cleanUpState = false;

        public enum ToUserMsgDialogsForm
        {
            /// <summary> Предложить оптимизацию структуры базы данных</summary>
            OptimizeDataStructureYesNo = 1
        }

        /// <summary>
        /// OK and Yes share the value 0, so a result of Yes also compares equal to OK.
        /// </summary>
        public enum DialogFormResultCode
        {
            OK = 0,
            Yes = 0,
            No = 1,
            Cancel = 2,
            ABORT = 3
        }

        /// <summary>
        /// Raises the event without a null check, so a handler must be attached before this is
        /// called.
        /// </summary>
        internal static void StartOverallCleanUpProcess()
        {
            if (m_cleanUpState) return;
            m_cleanUpState = true;
            OnStartupProgress("UncommitedOrInvalidDocumentsCleanUp", "initializing", 0, String.Empty, false);
        }

        /// <summary>
        /// Sends done only for an open clean-up, then clears the flag so a later start can announce
        /// again.
        /// </summary>
        internal static void CloseOverallCleanUpProcess()
        {
            if (m_cleanUpState)
            {
                OnStartupProgress("UncommitedOrInvalidDocumentsCleanUp", "done", 0, String.Empty, false);
                m_cleanUpState = false;
            }
        }

        /// <summary>
        /// Like the normal close but reports error; a second call after either close sends nothing.
        /// </summary>
        internal static void CloseOverallCleanUpProcessWithError()
        {
            if (m_cleanUpState)
            {
                OnStartupProgress("UncommitedOrInvalidDocumentsCleanUp", "error", 0, String.Empty, false);
                m_cleanUpState = false;
            }
        }

        /// <summary>
        /// Step announcements made outside an open clean-up are dropped silently.
        /// </summary>
        internal static void NextCleanUpLevelAnnouncement(int stepExpectedTime, String explanatoryText, bool showProgramVersionText)
        {
            if (m_cleanUpState)
            {
                OnStartupProgress("UncommitedOrInvalidDocumentsCleanUp", "step", stepExpectedTime, explanatoryText, showProgramVersionText);
            }
        }

        /// <summary>
        /// Sent regardless of the clean-up flag, and without a null check on the event.
        /// </summary>
        internal static void StartFinailization()
        {
            OnStartupProgress("Finalize", "finalizing", 0, String.Empty, false);
        }

        /// <summary>
        /// Number of the last step defined, giving each defined step its own name.
        /// </summary>
        private static int m_definedSteps = 0;

        /// <summary>
        /// The c* methods speak the splash screen's commands: a definition opens with Define, gets
        /// one Define_Name per step, is closed by Insert, and each Tick moves to the next step.
        /// Nothing is sent when no handler is attached.
        /// </summary>
        internal static void cSetDatabaseStartupProgress()
        {
            cSendStartupProgress("Define", null, 0, null, false);
        }

        internal static void cSetDatabaseStartupProgress(int stepExpectedTime, String explanatoryText, bool showProgramVersionText)
        {
            // The counter is incremented before use, so the first step is DatabaseStep1; it is
            // never reset here, so a later definition continues from the last number.
            cSendStartupProgress("Define_Name", "DatabaseStep" + (++m_definedSteps), stepExpectedTime, explanatoryText, showProgramVersionText);
        }

        internal static void cStepDatabaseStartupProgress()
        {
            cSendStartupProgress("Tick", null, 0, null, false);
        }

        internal static void cEndDatabaseStartupProgress()
        {
            cSendStartupProgress("Insert", null, 0, null, false);
        }

        private static void cSendStartupProgress(String operationID, String stepID, int stepExpectedTime, String stepExplanatoryText, bool showProgramVersionText)
        {
            if (OnStartupProgress != null)
                OnStartupProgress(operationID, stepID, stepExpectedTime, stepExplanatoryText, showProgramVersionText);
        }
    }
}

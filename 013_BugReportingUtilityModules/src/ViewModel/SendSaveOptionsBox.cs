/*
 * Carries the user's send and save choice together with the titles for the success and failure
 * dialogs. IsSend and IsSave test single bits of Options, so one value can request either step or
 * both.
 */
using System;

namespace BugReportingUtilityModules.ViewModel
{
    public class SendSaveOptionsBox
    {
        [Flags]
        public enum SendSaveOptions
        {
            Send = 1,
            Save = 2,
            /// <summary>
            /// Equals Send | Save, so IsSend and IsSave are both true.
            /// </summary>
            SendAndSave = 3
        }

        public SendSaveOptions Options { get; private set; }
        public string SuccessDialogTitle { get; private set; }
        public string FailureDialogTitle { get; private set; }

        public SendSaveOptionsBox(SendSaveOptions sendSaveOptions, string successDialogTitle, string failureDialogTitle)
        {
            Options = sendSaveOptions;
            SuccessDialogTitle = successDialogTitle;
            FailureDialogTitle = failureDialogTitle;
        }

        /// <summary>
        /// True for Send and SendAndSave.
        /// </summary>
        public bool IsSend => (Options & SendSaveOptions.Send) != 0;

        public bool IsSave => (Options & SendSaveOptions.Save) != 0;
    }
}

/*
 * Bundles the outcome of a file operation such as a save or send for completion event handlers:
 * the report, whether it succeeded, titles for the success and failure dialogs, any exception
 * caught and the options box. The constructor sets every value, and the private setters keep other
 * classes from changing them.
 */
using BugReportingUtilityModules.ViewModel;
using System;

namespace BugReportingUtilityModules.Model
{
  /// <summary>
  /// Event Arguments for file operation (Save / Send etc.) completion
  /// </summary>
  public class EventArgsFileOperationCompleted : EventArgs
  {
    public bool Succeeded { get; private set; }

    public string SuccessDialogTitle { get; private set; }

    public string FailureDialogTitle { get; private set; }

    public Exception ExceptionCaught { get; private set; }

    public SendSaveOptionsBox SsoBox { get; private set; }

    public Report Report { get; private set; }

    public EventArgsFileOperationCompleted(Report report, bool succeeded, string successDialogTitle, string failureDialogTitle, Exception exceptionCaught, SendSaveOptionsBox ssoBox)
    {
      this.Report = report;
      Succeeded = succeeded;
      SuccessDialogTitle = successDialogTitle;
      FailureDialogTitle = failureDialogTitle;
      ExceptionCaught = exceptionCaught;
      SsoBox = ssoBox;
    }
  }
}

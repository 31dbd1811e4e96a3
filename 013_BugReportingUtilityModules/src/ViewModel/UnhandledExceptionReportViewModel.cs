/*
 * Crash-report form: it marks itself as a crash report, makes ProblemDetails a required validated
 * field and keeps the provided exception's text received through SetExceptionText. When the base
 * prepares the report, it fills summary, observed behaviour and steps from the exception and the
 * form.
 */
using System.Windows;
using BugReportingUtilityModules.Model;
using NLog;

namespace BugReportingUtilityModules.ViewModel
{
    public class UnhandledExceptionReportViewModel : ReportViewModel
    {
        /// <summary>
        /// The static logger is initialized before any instance constructor runs, so the base
        /// receives a non-null logger.
        /// </summary>
        public UnhandledExceptionReportViewModel()
            : base(logger)
        {
        }

        private string exceptionText;
        public string ExceptionText
        {
            get
            {
                return this.exceptionText;
            }
            private set
            {
                if (this.exceptionText != value)
                {
                    this.exceptionText = value;
                    this.OnPropertyChanged(nameof(this.ExceptionText));
                }
            }
        }

        public override bool IsReportModified
        {
            get
            {
                // Typed problem details also count as an edit, since this form requires them.
                return base.IsReportModified | (string.IsNullOrEmpty(this.ProblemDetails.FieldValue) == false);
            }
        }

        public override bool ProblemReportUsedAsFormField
        {
            get
            {
                return true;
            }
        }

        public string UnhandledExceptionTitle
        {
            get { return "Unhandled Error"; }
        }

        public override bool IsCrashReport
        {
            get { return true; }
        }

        protected override void SetExceptionText(string exceptionText)
        {
            this.ExceptionText = exceptionText;
        }

        protected override void SetReportSpecificFields()
        {
            // Requires the report to carry a provided exception; its message becomes the summary
            // and its ToString text the steps to reproduce.
            this.TheReport.Summary = this.TheReport.ProvidedException.Message;
            this.TheReport.ObservedBehavior = this.ProblemDetails.FieldValue;
            this.TheReport.StepsToReproduce = this.ExceptionText;
        }

        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}

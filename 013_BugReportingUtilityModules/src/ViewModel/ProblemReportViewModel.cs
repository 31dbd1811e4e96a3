using NLog;

namespace BugReportingUtilityModules.ViewModel
{
    public class ProblemReportViewModel : ReportViewModel
    {
        public ProblemReportViewModel()
            : base(logger)
        {
            this.problemSummary = new ValidatedField();
            this.observedBehavior = new ValidatedField();
            this.stepsToReproduce = new ValidatedField();

            this.MonitorValidatedField(this.problemSummary);
            this.MonitorValidatedField(this.observedBehavior);
            this.MonitorValidatedField(this.stepsToReproduce);
        }

        private ValidatedField problemSummary;
        public ValidatedField ProblemSummary
        {
            get
            {
                return this.problemSummary;
            }
        }

        private ValidatedField observedBehavior;
        public ValidatedField ObservedBehavior
        {
            get
            {
                return this.observedBehavior;
            }
        }

        private ValidatedField stepsToReproduce;
        public ValidatedField StepsToReproduce
        {
            get
            {
                return this.stepsToReproduce;
            }
        }

        public override bool IsCrashReport
        {
            get { return false; }
        }

        protected override void SetReportSpecificFields()
        {
            this.TheReport.Summary = this.ProblemSummary.FieldValue;
            this.TheReport.ObservedBehavior = this.ObservedBehavior.FieldValue;
            this.TheReport.StepsToReproduce = this.StepsToReproduce.FieldValue;
        }

        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}

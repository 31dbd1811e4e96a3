namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// A text field of the report form together with whether its view found it valid.
    /// </summary>
    public class ValidatedField : ViewModelBase
    {
        private string fieldValue;
        private bool isValidated;

        public string FieldValue
        {
            get
            {
                return this.fieldValue;
            }
            set
            {
                if (value != this.fieldValue)
                {
                    this.fieldValue = value;
                    this.OnPropertyChanged(nameof(this.FieldValue));
                }
            }
        }

        public bool IsValidated
        {
            get
            {
                return this.isValidated;
            }
            set
            {
                if (value != this.isValidated)
                {
                    this.isValidated = value;
                    this.OnPropertyChanged(nameof(this.IsValidated));
                }
            }
        }
    }
}

/*
 * A WPF validation rule that needs non-blank text of a minimum length and, if required, a minimum
 * number of non-empty lines. Both limits are settable properties; the defaults are 10 characters
 * and 1 line.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace BugReportingUtilityModules.Views.ValidationRules
{
    public class ValidationRuleTextField : ValidationRule
    {
        public ValidationRuleTextField()
        {
            this.MinimumFieldLength = 10;
            this.LinesRequired = 1;
        }

        public int MinimumFieldLength { get; set; }

        public int LinesRequired { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string stringValue = value as string;

            if (string.IsNullOrEmpty(stringValue?.Trim()))
            {
                return new ValidationResult(false, "Please enter some text.");
            }

            // Length counts the untrimmed text, including spaces and line breaks. Example: 7
            // characters against the default of 10 gives a shortage of 3 and the message "This
            // field must contain 3 more characters."
            int shortage = this.MinimumFieldLength - stringValue.Length;
            if (shortage > 0)
            {
                string text = shortage == 1 ? "character" : "characters";
                return new ValidationResult(false, $"This field must contain {shortage} more {text}.");
            }
            // With the default of 1 the line count is skipped, because non-blank text already has
            // at least one line.
            if (this.LinesRequired > 1)
            {
                // Splits only on Environment.NewLine and drops empty entries, so blank lines do
                // not count, while lines holding only spaces do.
                string[] lines = stringValue.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                int moreLinesNeeded = this.LinesRequired - lines.Length;
                if (moreLinesNeeded > 0)
                {
                    string text = moreLinesNeeded == 1 ? "line" : "lines";
                    return new ValidationResult(false, $"This field must contain {moreLinesNeeded} more {text}.");
                }
            }

            return new ValidationResult(true, null);
        }
    }
}

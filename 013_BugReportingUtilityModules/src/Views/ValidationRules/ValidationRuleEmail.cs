/*
 * A WPF validation rule that tests an email address with simple text checks in a fixed order. It
 * returns the message for the first check that fails, or success. The order is: blank text, empty
 * parts between periods, presence of an @ sign, a non-empty account part, a single @, then the
 * host's periods and its number of parts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace BugReportingUtilityModules.Views.ValidationRules
{
    public class ValidationRuleEmail : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string stringValue = value as string;

            if (string.IsNullOrEmpty(stringValue?.Trim()))
            {
                return new ValidationResult(false, "Please enter an email address.");
            }

            string[] dotArray = stringValue.Split(new char[] { '.' }, StringSplitOptions.None);
            for (int dotIndex = 0; dotIndex < dotArray.Length - 1; ++dotIndex)
            {
                if (string.IsNullOrEmpty(dotArray[dotIndex]))
                {
                    return new ValidationResult(false, "An email address must not contain successive periods.");
                }
            }

            int atSignPosition = stringValue.IndexOf('@');
            if (atSignPosition < 0)
            {
                return new ValidationResult(false, "An email address must include an @ sign.");
            }

            if (atSignPosition == 0)
            {
                return new ValidationResult(false, "An email address must include an account name.");
            }
            // Everything after the first @; empty when @ is the last character.
            string emailHost = stringValue.Length > atSignPosition + 1 ? stringValue.Substring(atSignPosition + 1) : string.Empty;
            if (emailHost.IndexOf('@') > -1)
            {
                return new ValidationResult(false, "An email address must include only one @ sign.");
            }

            int emailHostLength = emailHost.Length;
            if (emailHostLength == 0)
            {
                return new ValidationResult(false, "An email domain must be provided.");
            }

            if(emailHost[0] == '.' || emailHost[emailHostLength - 1] == '.')
            {
                return new ValidationResult(false, "An email domain must not begin or end with a period.");

            }
            // Example: host "localhost" gives one part and fails, while "mail.example.com" gives
            // three and passes.
            var domainCount = emailHost.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Count();
            if(domainCount < 2)
            {
                return new ValidationResult(false, "An email domain must include a computer name and a top-level domain.");
            }

            return new ValidationResult(true, null);
        }
    }
}

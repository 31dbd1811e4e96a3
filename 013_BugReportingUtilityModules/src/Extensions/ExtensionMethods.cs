using System;
using System.Text;

namespace BugReportingUtilityModules.Extensions
{
    public static class ExtensionMethods
    {
        private const int MaximumTitleLength = 255;

        /// <summary>
        /// Cuts a string down to the 255 characters a work item title may hold.
        /// </summary>
        public static string TruncateToTwoFiftyFive(this string text)
        {
            return (text?.Length > MaximumTitleLength) ? text.Substring(0, MaximumTitleLength) : text;
        }

        /// <summary>
        /// Breaks the lines of a text that are longer than the given length, at the last space before it where there is one.
        /// </summary>
        public static string LimitLineLength(this string text, int maximumLineLength)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder sb = new StringBuilder();
            string[] lines = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; ++i)
            {
                string line = lines[i];
                while (line.Length > maximumLineLength)
                {
                    int breakAt = line.LastIndexOf(' ', maximumLineLength);
                    if (breakAt <= 0)
                    {
                        breakAt = maximumLineLength;
                    }

                    sb.Append(line.Substring(0, breakAt)).Append(Environment.NewLine);
                    line = line.Substring(breakAt).TrimStart(' ');
                }

                sb.Append(line);
                if (i < lines.Length - 1)
                {
                    sb.Append(Environment.NewLine);
                }
            }

            return sb.ToString();
        }
    }
}

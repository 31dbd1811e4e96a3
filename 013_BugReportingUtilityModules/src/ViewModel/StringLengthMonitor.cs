/*
 * Builds text that wraps at a soft line width: a break is added only before the next append, once
 * the current line has reached the width. Words are never split, so a line can run past the limit.
 * AppendListItem puts a separator between items, or puts the separator before the break when it
 * wraps. Between StartMultiInsertion and EndMultiInsertion no breaks are made, and
 * EndMultiInsertion applies any break that is due.
 */
using System.Text;
using ZenroFen.Model;

namespace BugReportingUtilityModules.ViewModel
{
    public class StringLengthMonitor
    {
        private bool isMultiInsertion = false;
        private int lineLength;
        private int currentLength;
        private StringBuilder stringBuilder;

        public StringLengthMonitor(int lineLength, string initialString)
        {
            stringBuilder = new StringBuilder(initialString);
            this.lineLength = lineLength;
            // The initial string counts toward the first line, so a prefix at least lineLength
            // long forces a break before the first item.
            currentLength = stringBuilder.Length;
        }

        /// <summary>
        /// Returns true only when it added both a break and a separator before it, which tells
        /// AppendListItem not to add its own separator.
        /// </summary>
        private bool InsertCRLFAsNeeded(bool insertComma = false, char? commaSubstitute = null)
        {
            bool rv = false;

            if (!isMultiInsertion && (currentLength >= lineLength))
            {
                if (insertComma)
                {
                    rv = true;

                    if (commaSubstitute != null)
                    {
                        stringBuilder.Append((char)commaSubstitute);
                    }
                    else
                    {
                        stringBuilder.Append(Definitions.Comma);
                    }
                }

                stringBuilder.Append(Definitions.CRLF);
                currentLength = 0;
            }

            return rv;
        }

        public StringLengthMonitor Append(string inputString)
        {
            InsertCRLFAsNeeded();
            stringBuilder.Append(inputString);
            currentLength += inputString.Length;
            return this;
        }

        public StringLengthMonitor AppendListItem(string inputString, bool firstTime, char? commaSubstitute = null)
        {
            // For example, with 42 characters on the line and a later item, a comma and a line
            // break are appended with no space, and the count restarts at 0. Below the limit, ", "
            // is appended instead.
            if (!InsertCRLFAsNeeded(!firstTime, commaSubstitute) && !firstTime)
            {
                if (commaSubstitute == null)
                {
                    stringBuilder.Append(Definitions.Comma);
                    stringBuilder.Append(Definitions.Space);
                    // The count covers the separator and the space, both single characters.
                    currentLength += 2;
                }
                else
                {
                    stringBuilder.Append((char)commaSubstitute);
                    stringBuilder.Append(Definitions.Space);
                    currentLength += 2;
                }
            }

            stringBuilder.Append(inputString);
            currentLength += inputString.Length;
            return this;
        }

        public override string ToString()
        {
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Suspends line breaks so several appends stay on one line.
        /// </summary>
        public void StartMultiInsertion()
        {
            isMultiInsertion = true;
        }

        public void EndMultiInsertion()
        {
            isMultiInsertion = false;
            // Adds a line break if the suspended appends have reached the width.
            InsertCRLFAsNeeded();
        }
    }
}

namespace Utilities
{
    public static class Definitions
    {
        /// <summary>
        /// Stores extension of .csv file
        /// </summary>
        public const string CSVFileExtension = ".CSV";

        /// <summary>
        ///  Stores Ellipsis
        /// </summary>
        public const string Ellipsis = "...";

        /// <summary>
        /// Stores the comma constant string value.
        /// </summary>
        public const string Comma = ",";

        /// <summary>
        /// Comma and space character values.
        /// </summary>
        public const string CommaSpace = ", ";

        /// <summary>
        /// Colon character value.
        /// </summary>
        public const string Colon = ":";

        /// <summary>
        /// Colon plus space character values.
        /// </summary>
        public const string ColonSpacer = ": ";

        /// <summary>
        /// semicolon character.
        /// </summary>
        public const string Semicolon = ";";

        /// <summary>
        /// Stores the CRLF constant string value.
        /// </summary>
        public const string CRLF = "\r\n";

        /// <summary>
        /// Stores the constant string value of a space.
        /// </summary>
        public const string Spacer = " ";

        /// <summary>
        /// Two spaces
        /// </summary>
        public const string DoubleSpacer = "  ";

        /// <summary>
        /// Stores constant string value of a space, followed by an opening parenthesis.
        /// </summary>
        public const string SpacerOpenParenthesis = " (";

        /// <summary>
        /// Stores the constant string value of a opening parenthesis.
        /// </summary>
        public const string OpenParenthesis = "(";

        /// <summary>
        /// Stores the constant string of closing parenthesis
        /// </summary>
        public const string CloseParenthesis = ")";

        /// <summary>
        /// Stores the constant string value of an opening bracket.
        /// </summary>
        public const string LeftBracket = "[";

        /// <summary>
        /// Stores the constant string value of a space, followed by an opening bracket.
        /// </summary>
        public const string SpacerLeftBracket = " [";

        /// <summary>
        /// Defines the right bracket.
        /// </summary>
        public const string RightBracket = "]";

        /// <summary>
        /// Stores the constant string value of a closing bracket followed by a space.
        /// </summary>
        public const string RightBracketSpacer = "] ";

        /// <summary>
        /// Stores the constant string value of an underscore.
        /// </summary>
        public const string Underscore = "_";

        /// <summary>
        /// Stores the constant string value of a period.
        /// </summary>
        public const string Period = ".";

        /// <summary>
        /// Stores the constant string value of a backslash, while the
        /// standard C strings uses this to signal an escaped character, we
        /// use this to confirm we've removed such characters and are
        /// ready to go.
        /// </summary>
        public const string Backslash = "\\";

        /// <summary>
        /// Stores the constant char value of a comma.
        /// </summary>
        public const char CharComma = ',';

        /// <summary>
        /// Stores the constant char value of a space.
        /// </summary>
        public const char CharSpacer = ' ';

        /// <summary>
        /// Stores the constant char value of an underscore.
        /// </summary>
        public const char CharUnderscore = '_';

        /// <summary>
        /// Stores the constant char value of a period.
        /// </summary>
        public const char CharPeriod = '.';
    }
}

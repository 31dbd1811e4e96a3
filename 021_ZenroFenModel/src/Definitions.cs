/*
 * Shared string and character literals used when building text, such as separators, parentheses,
 * brackets, line endings and lower-case file extensions.
 */
namespace ZenroFen.Model
{
    public static class Definitions
    {
        /// <summary>
        /// These are static readonly rather than const, so their values are read at run time
        /// instead of being embedded in callers when they compile.
        /// </summary>
        public static readonly string DeviceIDDescription = "DevId:";
        public static readonly string ColonSpace = ": ";
        public static readonly string Space = " ";
        public static readonly string SpaceOpenParenthesis = " (";
        public static readonly string CloseParenthesisSpace = ") ";
        public static readonly string CloseParenthesis = ")";
        public static readonly string Underscore = "_";

        /// <summary>
        /// The escaped literal holds a single backslash character; the char variants suit APIs such
        /// as Split that take characters.
        /// </summary>
        public static readonly string Backslash = "\\";
        public static readonly char BackslashAsCharacter = '\\';
        public static readonly char ForwardSlashAsCharacter = '/';
        public static readonly string Comma = ",";
        public static readonly string CommaSpace = ", ";
        public static readonly string Period = ".";
        public static readonly char PeriodAsCharacter = '.';
        public static readonly string Ellipsis = "...";
        /// <summary>
        /// LF and CRLF are kept separate; CRLF is the Windows line ending.
        /// </summary>
        public static readonly string LF = "\n";
        public static readonly string CRLF = "\r\n";
        /// <summary>
        /// The extensions are lower-case, so ordinal or culture-sensitive comparisons against them
        /// match only lower-case names unless the caller ignores case.
        /// </summary>
        public static readonly string LowerCaseExe = ".exe";
        public static readonly string LowerCaseDll = ".dll";
        public static readonly string OpenBracketPrefixedSpace = " [";
        public static readonly string OpenBracket = "[";
        public static readonly string CloseBracket = "]";
        public static readonly string CloseBracketWithComma = "],";
    }
}

/*
 * Shared string constants: single-character separators, date and time format patterns, file
 * extensions and identification names. The file-name date formats use semicolons where the display
 * formats use colons, since colons are not allowed in Windows file names. The fff and ffffff
 * variants keep milliseconds or microseconds respectively.
 */
namespace PriraTor
{
    public static class Definitions
    {
        public const string Space = " ";
        public const string Period = ".";
        public const string Underscore = "_";     
        public const string StandardizedDateTimeFormatUsingSemicolonsForFileNames_fff = "yyyy-MM-dd HH;mm;ss.fff";
        public const string StandardizedDateTimeFormatUsingSemicolonsForFileNames_ffffff = "yyyy-MM-dd HH;mm;ss.ffffff";
        public const string StandardizedDateTimeFormatUsingColons_fff = "yyyy-MM-dd HH:mm:ss.fff";
        public const string StandardizedDateTimeFormatUsingColons_ffffff = "yyyy-MM-dd HH:mm:ss.ffffff";
        public const string StandardizedDateFormat = "yyyy-MM-dd";
        public const string BMPExtension = ".bmp";
        public const string JPegExtension = ".jpg";
        public const string Backslash = "\\";

        public const string Dash = "-";

        public const string CompanyName = "ZALMETO";
        public const string ProductName = "EVRARIAScan";
    }
}

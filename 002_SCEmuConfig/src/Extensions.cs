/*
 * Provides a string extension that drops exactly one trailing period, and returns null, empty and
 * period-free strings unchanged.
 */
namespace SCEmuConfig
{
    public static class Extensions
    {
        public static string LessAnyTerminalPeriod(this string inputString)
        {
            var result = inputString;

            if ((result != null) && (result.Length >= 1))
            {
                // Only the last character is checked, so "end.." becomes "end.".
                if (result[result.Length - 1] == '.')
                {
                    result = result.Substring(0, result.Length - 1);
                }
            }

            return result;
        }
    }
}

/*
 * Renders a nanosecond count as text with a scaled unit, and also offers a static helper that
 * builds a date-time string from flags. Convert accepts only a boxed uint; anything else, null
 * included, yields "Invalid".
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(UInt64), typeof(string))]
    public class ConverterSampleIntervalToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string ret = "Invalid";
            
            double valueInNS = 0.0;

            if (value is uint)
            {
                valueInNS = (uint)value;

                int scale = 0;
                // Divides by 1000 while the value exceeds 1000, at most three times, so 2,500,000
                // becomes 2.5 at scale 2 and reads "2.5 ms"; exactly 1000 stays "1000.0 ns" since
                // the test is strictly greater.
                while ((scale < 3) && (valueInNS > 1000))
                {
                    valueInNS = valueInNS / 1000.0;
                    ++scale;
                }

                string units = "?";
                switch (scale)
                {
                    case 0:
                        units = "ns";
                        break;

                    case 1:
                        units = "μs";
                        break;

                    case 2:
                        units = "ms";
                        break;

                    case 3:
                        units = "s";
                        break;
                }

                // Formatting uses the current culture, not the culture argument.
                ret = string.Format("{0:F1} {1}", valueInNS, units);
            }

            return ret;
        }

        public static string BuildTimeString(DateTime dateTime, bool showTimes, bool showYear, bool showDate = true)
        {
            // Assembles a composite format such as "{0:yyyy-MMM-dd HH:mm:ss}" when every flag is
            // set, adding the dash and space only between parts that are present.
            StringBuilder sb = new StringBuilder("{0:");
            if (showYear) { sb.Append("yyyy"); }
            if (showDate)
            {
                if (showYear) { sb.Append("-"); }
                sb.Append("MMM-dd");
            }
            if (showTimes)
            {
                if (showYear || showDate) { sb.Append(" "); }
                sb.Append("HH:mm:ss");
            }
            sb.Append("}");
            
            return string.Format(sb.ToString(), dateTime);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("ConvertBack for ConverterDoublePercentToString is not implemented.");
        }
    }
}

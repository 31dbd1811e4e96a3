/*
 * Formats a double as fixed-point text, with the number of decimals taken from the binding
 * parameter. Convert forwards to a static helper that other code can also call with an optional
 * function applied to the number before formatting. Null input comes back as null, other
 * non-double input throws, and the target must be string.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class ConverterDoubleToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertDoubleToString(value, targetType, parameter, culture);
        }

        public static object ConvertDoubleToString(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture,
            Func<double, double> func = null)
        {
            object targetValue = value;

            bool isDouble = (value is double);
            bool isNullableDouble = (value is double?);

            if (value != null && !isDouble && !isNullableDouble)
            {
                throw new InvalidOperationException("The source datum must be a double or Nullable<double>");
            }

            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string");
            }

            // A string parameter must hold an integer, since int.Parse throws otherwise; any other
            // parameter, null included, means one decimal.
            int precision = ((parameter is String) ? int.Parse((String)parameter) : 1);

            if ((value is double) || (value is double?) && (value != null))
            {
                StringBuilder sb = new StringBuilder("F");
                // A negative precision leaves the format as bare "F", so the culture's default
                // decimal count applies; for example 3.14159 with parameter "2" gets format "F2"
                // and becomes "3.14" under the invariant culture.
                if (precision >= 0)
                {
                    sb.Append(precision.ToString(CultureInfo.InvariantCulture));
                }
                string format = sb.ToString();

                targetValue = (func != null ? func((double)value) : (double)value).ToString(format, culture);
            }

            return targetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("ConvertBack for ConverterDoublePercentToString is not implemented.");
        }
    }
}

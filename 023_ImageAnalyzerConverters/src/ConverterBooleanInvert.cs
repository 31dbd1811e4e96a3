/*
 * Negates boolean values in both directions of a binding, leaving other values as they come.
 * Convert turns non-boolean input, null included, into null, while ConvertBack hands such input
 * back unchanged after first requiring that the target type is bool or bool?.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Boolean))]
    public class ConverterBooleanInvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = null;

            // A boxed bool? is either a bool or null, so both tests match the same values; null
            // fails both and yields null.
            if (value is bool || value is bool?)
            {
                ret = !((bool)value);
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            if (targetType != typeof(bool) && targetType != typeof(bool?))
            {
                throw new System.InvalidOperationException("The target must be a boolean");
            }

            if (value is bool || value is bool?)
            {
                if (value is bool?)
                {
                    if (value == null)
                    {
                        ret = value;
                    }
                    else
                    {
                        ret = !((bool)value);
                    }
                }
                else
                {
                    ret = !((bool)value);
                }
            }

            return ret;
        }
    }
}

/*
 * Turns a percentage held in a GridLength into its complement, 100 minus the value, keeping the
 * unit type. ConvertBack applies the same complement to GridLength input and negates booleans,
 * passing anything else through.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(GridLength), typeof(GridLength))]
    public class ConverterInvertPercentageAsGridLength : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            // Value must not be null, because GetType is called on it directly.
            if (value.GetType() == typeof(GridLength))
            {
                GridLength glValue = (GridLength)value;

                Double newValue = 100.0 - glValue.Value;
                // The result is floored at 0.5, so 30 becomes 70 but 100 or 150 both become 0.5
                // rather than zero or negative.
                if (newValue < 0.5) { newValue = 0.5; }

                ret = new GridLength(newValue, glValue.GridUnitType);
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            if (value is GridLength)
            {
                return Convert(value, targetType, parameter, culture);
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

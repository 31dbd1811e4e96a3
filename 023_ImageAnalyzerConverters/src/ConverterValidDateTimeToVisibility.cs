/*
 * Shows an element only for a DateTime that is not DateTime.MinValue, passing IsHidden and
 * IsInverted to ToVisibility; any other value, null included, passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Utilities;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(DateTime), typeof(Visibility))]
    public class ConverterValidDateTimeToVisibility : IValueConverter
    {
        public Boolean IsInverted { get; set; }
        public Boolean IsHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            if (value is DateTime || value is DateTime?)
            {
                ret = ((DateTime)value != DateTime.MinValue).ToVisibility(IsHidden, IsInverted);
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            if (value is Visibility)
            {
                // Both Hidden and Collapsed count as not visible, so they map back to IsInverted,
                // and Visible maps to its negation.
                ret = (((Visibility)value == Visibility.Visible) ^ IsInverted);
            }

            return ret;
        }
    }
}

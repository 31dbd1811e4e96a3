/*
 * Maps a boolean to a Visibility and back, with IsInverted flipping the sense and IsHidden
 * choosing Hidden rather than Collapsed for the false case. Values of any other type pass through
 * both directions untouched.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Visibility))]
    public class ConverterBooleanToVisibility : IValueConverter
    {
        public Boolean IsInverted { get; set; }
        public Boolean IsHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            if (value is bool || value is bool?)
            {
                bool inValue = (bool)value;

                if (IsInverted)
                {
                    inValue = !inValue;
                }

                ret = inValue ? Visibility.Visible : (IsHidden ? Visibility.Hidden : Visibility.Collapsed);

            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            if (value is Visibility)
            {
                // Hidden and Collapsed both read as not visible; for example Collapsed with
                // IsInverted set yields true, undoing the forward inversion.
                ret = (((Visibility)value == Visibility.Visible) ^ IsInverted);
            }

            return ret;
        }
    }
}

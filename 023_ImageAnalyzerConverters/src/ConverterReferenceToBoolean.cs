/*
 * Reports whether a bound reference is present, as a boolean or, when IsVisibility is set, as a
 * Visibility, with IsInverted flipping the answer and IsHidden choosing Hidden over Collapsed.
 * ConvertBack ignores these settings and simply negates a boolean.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(Object), typeof(bool))]
    public class ConverterReferenceToBoolean : IValueConverter
    {
        public Boolean TreatEmptyStringAsNull { get; set; }
        public Boolean IsInverted { get; set; }
        public Boolean IsHidden { get; set; }
        public Boolean IsVisibility { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null is never valid; when TreatEmptyStringAsNull is set an empty string also
            // counts as absent, while non-string values and other strings count as present. For
            // example "" with that flag, IsVisibility set and IsHidden clear gives Collapsed.
            bool isValid = ((value != null) && (!TreatEmptyStringAsNull || (!(value is String) || !String.IsNullOrEmpty(value as String))));

            isValid ^= IsInverted;

            return IsVisibility ? isValid ? (Object)Visibility.Visible : IsHidden ? Visibility.Hidden : Visibility.Collapsed : isValid;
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

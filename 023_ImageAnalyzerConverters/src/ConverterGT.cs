/*
 * Tests whether a bound Double or Int32 is greater than the number written in the converter
 * parameter. It returns the boolean itself or, when IsVisibility is set, a Visibility built from
 * it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Utilities;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(DateTime), typeof(Visibility))]
    public class ConverterGT : IValueConverter
    {
        public Boolean IsVisibility { get; set; }
        public Boolean IsInverted { get; set; }
        public Boolean IsHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Double lhsValue = 0.0;
            bool result = false;
            Boolean parsed = false;

            if (value is Double)
            {
                lhsValue = (Double)value;
                parsed = true;
            }
            else if (value is Int32)
            {
                lhsValue = (Int32)value;
                parsed = true;
            }

            Double referenceValue;
            // Any other source type, a null or non-numeric parameter, or a failed parse leaves the
            // result false; for example value 5 with parameter "3" gives true. Double.TryParse
            // here reads the parameter with the current culture.
            if (parsed && (Double.TryParse(parameter as string, out referenceValue)))
            {
                result = (lhsValue > referenceValue);
            }

            object ret = result;

            // IsInverted and IsHidden only take effect in this path; the plain boolean result is
            // never inverted.
            if (IsVisibility)
            {
                ret = result.ToVisibility(IsHidden, IsInverted);
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = value;

            if (value is Visibility)
            {
                ret = (((Visibility)value == Visibility.Visible) ^ IsInverted);
            }

            return ret;
        }
    }
}

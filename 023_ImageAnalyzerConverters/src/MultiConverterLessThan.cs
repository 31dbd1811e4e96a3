/*
 * Compares exactly two bound values, converted to double, and reports whether the first is less
 * than the second, as a boolean or, with IsVisibility set, as a Visibility.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Utilities;

namespace ImageAnalyzer.Converters
{
    public class MultiConverterLessThan : IMultiValueConverter
    {
        public Boolean IsVisibility { get; set; }
        public Boolean IsHidden { get; set; }
        public Boolean IsInverted { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other number of values, or a null array, gives false, or true when IsInverted is
            // set.
            bool val = IsInverted;

            if ((values != null) && (values.Length == 2))
            {
                double a = values[0].TranslateToDouble(false);
                double b = values[1].TranslateToDouble(false);

                val = (a < b) ^ IsInverted;
            }

            // Inversion has already been applied, so ToVisibility gets false for it.
            return IsVisibility ? val.ToVisibility(IsHidden, false) : val as object;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("ConvertBack for MultiConverterMultiplyDoubles is not implemented.");
        }
    }
}

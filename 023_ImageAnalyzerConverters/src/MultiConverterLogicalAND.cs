/*
 * Combines bound values with logical AND, optionally negated by IsInverted and optionally returned
 * as a Visibility where IsHidden picks Hidden over Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    public class MultiConverterLogicalAND : IMultiValueConverter
    {
        public bool IsInverted { get; set; }
        public bool IsVisibility { get; set; }
        public bool IsHidden { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if ((values != null) && (values.Length > 0))
            {
                Boolean val = true;

                // Stops at the first value that is false or not a Boolean, such as
                // DependencyProperty.UnsetValue while a binding is still resolving; for example
                // true, true and "x" give false.
                foreach (object v in values)
                {
                    if (v is Boolean)
                    {
                        if (!((Boolean)v)) 
                        {
                            val = false; 
                            break;
                        }
                    }
                    else
                    {
                        val = false;
                        break;
                    }
                }

                // With IsInverted the result acts as NAND, so a single false input yields true.
                if (IsInverted)
                {
                    val = !val;
                }

                if (IsVisibility)
                {
                    return val ? Visibility.Visible : IsHidden ? Visibility.Hidden : Visibility.Collapsed;
                }
                else
                {
                    return val;
                }
            }

            // A null or empty array is returned as is rather than as a boolean or Visibility.
            return values;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("ConvertBack for MultiConverterLogicalAnd is not implemented.");
        }
    }
}

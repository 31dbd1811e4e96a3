/*
 * Shows a UInt32 as an eight-digit uppercase hexadecimal string with a 0x prefix and parses such
 * text back. Convert throws unless the input is a boxed UInt32 and the target is string;
 * ConvertBack returns null for non-string input or text that does not parse.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(UInt32), typeof(string))]
    public class ConverterToFromHexStringUInt32 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertUINT32ToHexString(value, targetType, parameter, culture);
        }

        public static object ConvertUINT32ToHexString(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture,
            Func<double, double> func = null)
        {
            bool isUInt32 = (value is UInt32);
            bool isNullableUInt32 = (value is UInt32?);
            UInt32 valueToConvert = 0;

            if (!isUInt32 && !isNullableUInt32)
            {
                throw new InvalidOperationException("The source datum must be a UInt32 or Nullable<UInt32>");
            }

            if (isUInt32)
            {
                valueToConvert = (UInt32)value;
            }
            else if (isNullableUInt32)
            {
                UInt32? v = (UInt32?)value;
                valueToConvert = (UInt32)(v.HasValue ? v.Value : 0);
            }

            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string");
            }

            // X8 pads to eight digits, so 255 becomes "0x000000FF".
            return string.Format("0x{0:X8}", valueToConvert);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object targetValue = null;

            if (value is string)
            {
                string s = value as string;
                
                // A leading 0x or 0X is removed only when it sits at the very start, because
                // HexNumber parsing does not accept the prefix; so "0xff" and "ff" both give 255,
                // while " 0xff" keeps its prefix and fails.
                if (s.Length >= 2)
                {
                    if (s[0] == '0')
                    {
                        if ((s[1] == 'x') || (s[1] == 'X'))
                        {
                            s = s.Substring(2);
                        }
                    }
                }

                UInt32 result = 0;
                // More than eight significant digits overflow UInt32, so TryParse fails and null
                // is returned.
                bool parsed = UInt32.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result);
                if (parsed)
                {
                    targetValue = result;
                }
            }

            return targetValue;
        }
    }
}

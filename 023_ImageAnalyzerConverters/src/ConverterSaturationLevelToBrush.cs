/*
 * Turns an int saturation level into a solid brush: negative levels get a fixed opaque color, zero
 * is transparent, and positive levels give opaque red whose intensity grows with the level. Input
 * must be a boxed int and the target exactly Brush, otherwise it throws; the brush then passes
 * through FreezeIfPossible.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Utilities;

namespace ImageAnalyzer.Converters
{
    [ValueConversion(typeof(int), typeof(System.Windows.Media.Brush))]
    public class ConverterSaturationLevelToBrush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isInt = (value is int);
            bool isNullableInt = (value is int?);

            if (!isInt && !isNullableInt)
            {
                throw new InvalidOperationException("The source datum must be an int or Nullable<int>");
            }

            if (targetType != typeof(Brush))
            {
                throw new InvalidOperationException("The target must be a Brush");
            }

            int level = (int)value;

            Color saturationColor;
            if (level < 0)
            {
                saturationColor = new Color() { A = 255, B = 0, G = 128, R = 128 };
            }
            else if (level == 0)
            {
                saturationColor = Colors.Transparent;
            }
            else
            {
                // 255 / 25 is integer division, so levels clamp at 10 and red runs in steps of 25,
                // from 25 at level 1 to 250 at level 10; level 12 also gives 250.
                if (level > (255 / 25))
                {
                    level = (255 / 25);
                }
                saturationColor = new Color() { A = 255, B = 0, G = 0, R = (byte)(25 * level) };
            }

            return new SolidColorBrush(saturationColor).FreezeIfPossible<SolidColorBrush>();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("ConvertBack for ConverterSaturationLevelToBrush is not implemented.");
        }
    }
}

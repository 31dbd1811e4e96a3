using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects.DataConverters
{
	/// <summary>
	/// Shows a <see cref="ColorHelper.GrayScaleColor"/> in the property grid as its text
	/// ("Gray Scale(128)") and reads back a typed grey level (0 - 255, with or without the text around it).
	/// </summary>
	public class GrayScaleColorConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string text)
			{
				Match match = Regex.Match(text, @"^\D*(\d+)\D*$");
				if (!match.Success || !byte.TryParse(match.Groups[1].Value, out byte gray))
				{
					throw new FormatException(text);
				}

				return new ColorHelper.GrayScaleColor { Value = gray };
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ColorHelper.GrayScaleColor grayScale)
			{
				return grayScale.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

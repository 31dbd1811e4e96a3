/*
 * WPF binding converter that adds a constant, given as the converter parameter, to a double source
 * value. Other values pass through unchanged, and converting back throws.
 */
using BugReportingUtilityModules.Extensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Data;

namespace BugReportingUtilityModules.Converters
{
	[ValueConversion(typeof(bool), typeof(Visibility))]
	public class ConverterAddConstant : IValueConverter
	{
		#region Public Methods

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			object retval = value;
			double constant = 0;
			var convertString = parameter as string;

			if (!string.IsNullOrEmpty(convertString))
			{
				// Parsing uses invariant culture, so "12.5" means the same in every locale. A
				// parameter that fails to parse leaves the constant at 0, so value 10 with
				// parameter "abc" returns 10.
				if (double.TryParse(convertString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var tryParseConstant))
				{
					constant = tryParseConstant;
				}
			}

			
			// Only boxed doubles are shifted; an int or string source is returned as is.
			if(value is double)
			{
				retval = (double)value + constant;
			}

			return retval;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new Exception("Do not operate this converter backwards!");
		}



		#endregion Public Methods
	}

}

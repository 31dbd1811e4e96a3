/*
 * Turns a string's emptiness into a bool or a Visibility for bindings. A non-empty string counts
 * as true, and then IsInverted, IsVisibility and IsHidden shape the result the same way as in the
 * boolean converter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Data;
using BugReportingUtilityModules.Extensions;

namespace BugReportingUtilityModules.Converters
{
	[ValueConversion(typeof(bool), typeof(Visibility))]
	public class ConverterStringNotNullOrEmpty : IValueConverter
	{
		#region Public Properties

		public bool IsInverted { get; set; }

		public bool IsHidden { get; set; }

		public bool IsVisibility { get; set; }

		#endregion Public Properties

		#region Public Methods

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var retval = value;

			// A null source is not a string, so it is returned unchanged rather than treated as
			// empty. An empty string becomes false and "a" becomes true, before any inversion.
			if (value is string)
			{
				var capturedBooleanValue = !string.IsNullOrEmpty(value as string);

				if (IsInverted)
				{
					capturedBooleanValue = !capturedBooleanValue;
				}

				if (IsVisibility)
				{
					retval = capturedBooleanValue ? Visibility.Visible
						: IsHidden ? Visibility.Hidden
						: Visibility.Collapsed;
				}
				else
				{
					retval = capturedBooleanValue;
				}
			}

			return retval;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var retVal = value;
			if (value is Visibility)
			{
				// ConvertBack yields a bool, never a string: Visible becomes true unless
				// IsInverted is set.
				retVal = ((Visibility)value == Visibility.Visible) ^ IsInverted;
			}

			return retVal;
		}

		#endregion Public Methods
	}
}

/*
 * Turns a bool binding source into either a Visibility or a bool, after optional inversion, and
 * maps a Visibility back to a bool. The three properties, set where the converter is declared,
 * choose the behavior.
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
	public class ConverterBooleanToVisibility : IValueConverter
	{
		#region Public Properties

		public bool IsInverted { get; set; }

		/// <summary>
		/// Read only for false results in Visibility mode: Hidden keeps the layout space, otherwise
		/// the result is Collapsed.
		/// </summary>
		public bool IsHidden { get; set; }

		public bool IsVisibility { get; set; }

		#endregion Public Properties

		#region Public Methods

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var retval = value;

			// A bool? that has a value is boxed as a plain bool, so both tests match the same
			// objects. A null source fails both tests and is returned unchanged.
			if (value is bool || value is bool?)
			{
				var capturedBooleanValue = (bool)value;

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
				// Visible gives true and Hidden or Collapsed give false; the XOR flips both
				// answers when IsInverted is set.
				retVal = ((Visibility)value == Visibility.Visible) ^ IsInverted;
			}

			return retVal;
		}

		#endregion Public Methods
	}

}

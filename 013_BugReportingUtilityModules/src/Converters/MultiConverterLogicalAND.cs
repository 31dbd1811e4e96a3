/*
 * Multi-binding converter that ANDs all its inputs, then optionally inverts the result and maps it
 * to Visibility in the same way as the single-value converters. Converting back throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Data;

namespace BugReportingUtilityModules.Converters
{
	public class MultiConverterLogicalAND : IMultiValueConverter
	{
		#region Public Properties

		public bool IsInverted { get; set; }

		public bool IsVisibility { get; set; }

		public bool IsHidden { get; set; }

		#endregion Public Properties

		#region Public Methods

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values != null && values.Length > 0)
			{
				bool retval = true;
				foreach (var val in values)
				{
					// Any input that is not a bool, such as null or DependencyProperty.UnsetValue,
					// counts as false and ends the scan. For example, {true, true} gives true, and
					// {true, "x"} gives false.
					if (val is bool)
					{
						var boolVal = (bool)val;

						if (boolVal == false)
						{
							retval = false;
							break;
						}
					}
					else
					{
						retval = false;
						break;
					}
				}

				if (IsInverted)
				{
					retval = !retval;
				}

				if (IsVisibility)
				{
					return retval ? Visibility.Visible
						: IsHidden ? Visibility.Hidden
						: Visibility.Collapsed;
				}

				return retval;
			}

			// With a null or empty input array, the array itself is returned instead of a bool or
			// a Visibility.
			return values;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new Exception("ConvertBack for MultiConverterLogicalAnd is not implemented.");
		}

		#endregion Public Methods
	}
}

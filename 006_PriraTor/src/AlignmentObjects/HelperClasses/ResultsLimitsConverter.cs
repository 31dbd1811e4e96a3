using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace PriraTor.AlignmentObjects.HelperClasses
{
	/// <summary>
	/// Equivalent of the type converter class that is attached to the type.
	/// Hides irrelevant properties (that are not enabled) for display in the display field.
	/// </summary>
	internal class ResultsLimitsConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return destType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if ((destType == typeof(string)) && (value is ResultsLimits))
			{
				return string.Empty;
			}

			return base.ConvertTo(context, culture, value, destType);  // will return at least the base class name.
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
			object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection propDescColl = TypeDescriptor.GetProperties(value, false);
			List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

			ResultsLimits limits = (ResultsLimits)value;

			foreach (PropertyDescriptor p in propDescColl)
			{
				if (p.Name == "XLimit" && !limits.XLimitEnabled)
					continue;
				if (p.Name == "YLimit" && !limits.YLimitEnabled)
					continue;
				if (p.Name == "AngleRz" && !limits.AngleLimitEnabled)
					continue;

				properties.Add(p);
			}

			return new PropertyDescriptorCollection(properties.ToArray());
		}
	}
}

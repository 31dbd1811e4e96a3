using System;
using System.ComponentModel;
using System.Globalization;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.ReferenceOffset;
using PriraTor.AlignmentObjects.HelperClasses.Location;
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.AlignmentObjects.DataConverters
{
	/// <summary>
	/// <remarks>
	/// The below mentioned solution doesn't seem to work for doubles. I don't know why, but
	/// this is needed in order to make doubles display properly, in the way we want, with our
	/// custom localization.
	/// </remarks>
	/// Class responsible for displaying Double data types within our Data Binding grid the way we want.
	/// <br></br>
	/// Modified from: https://social.msdn.microsoft.com/Forums/en-US/6fe62e4b-c0cc-40d7-a7ea-8e726a43a49d/propertygrid-culture-settings
	/// </summary>
	public class DoubleDataConverter : DoubleConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value is double d)
				{
					return d.ToString("0.###");
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Class responsible for displaying Location data types within our Data Binding grid the way we want.
	/// <br></br>
	/// Modified from: https://social.msdn.microsoft.com/Forums/en-US/6fe62e4b-c0cc-40d7-a7ea-8e726a43a49d/propertygrid-culture-settings
	/// </summary>
	class LocationConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return (destType == typeof(string));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if ((destType == typeof(string)) && (value != null))
			{
				return string.Empty;
			}

			return base.ConvertTo(context, culture, value, destType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value == null)
				return base.GetProperties(context, value, attributes);

			var props = TypeDescriptor.GetProperties(value, attributes);

			var filtered = new System.Collections.Generic.List<PropertyDescriptor>();

			foreach (PropertyDescriptor pd in props)
			{
				// Filter for Location reference offset (so that it only displays when UseReferenceOffset is checked)
				if (value is LocationBase<Point2d> loc2d &&
					pd.Name == nameof(LocationBase<Point2d>.ReferenceOffset) &&
					!loc2d.UseReferenceOffset)
				{
					continue;
				}

				if (value is LocationBase<Point3d> loc3d &&
					pd.Name == nameof(LocationBase<Point3d>.ReferenceOffset) &&
					!loc3d.UseReferenceOffset)
				{
					continue;
				}

				filtered.Add(pd);
			}

			return new PropertyDescriptorCollection(filtered.ToArray(), true);

		}
	}

	/// <summary>
	/// Class responsible for displaying Transform data types within our Data Binding grid the way we want.
	/// <br></br>
	/// Modified from: https://social.msdn.microsoft.com/Forums/en-US/6fe62e4b-c0cc-40d7-a7ea-8e726a43a49d/propertygrid-culture-settings
	/// </summary>
	public class TransformsConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if ((destType == typeof(string)) && (value is int i))
			{
				return Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[i].Name;
			}

			return base.ConvertTo(context, culture, value, destType);
		}
	

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value == null)
				return base.GetProperties(context, value, attributes);

			var properties = TypeDescriptor.GetProperties(value, attributes);
			var filtered = new System.Collections.Generic.List<PropertyDescriptor>();

			foreach (PropertyDescriptor pd in properties)
			{
				// Filter for Transform reference offset (i.e. so that it only displays when UseReferenceOffset is checked)
				if (value is ReferenceOffsetWrapper wrapper &&
					pd.Name == nameof(ReferenceOffsetWrapper.ReferenceOffset) &&
					!wrapper.UseReferenceOffset)
				{
					continue;
				}

				filtered.Add(pd);
			}

			return new PropertyDescriptorCollection(filtered.ToArray(), true);
		}
	}

	/// <summary>
	/// Class responsible for displaying common properties types from within our Data Binding grid the way we want.
	/// <br></br>
	/// Modified from: https://social.msdn.microsoft.com/Forums/en-US/6fe62e4b-c0cc-40d7-a7ea-8e726a43a49d/propertygrid-culture-settings
	/// </summary>
	public class CommonDataConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Custom convert to, so that the property is clear in the list (i.e. it's just a set of objects, but the data below it is visible)
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if ((destType == typeof(string)) && (value != null))
			{
				return $"";
			}

			return base.ConvertTo(context, culture, value, destType);
		}
	}

	/// <summary>
	/// Class responsible for displaying <see cref="VISION_ECR"/> error codes from within our Data Binding grid the way we want.
	/// <br></br>
	/// Modified from https://stackoverflow.com/questions/138530/databinding-an-enum-property-to-a-winforms-combobox-how-to-set-displaymember-an
	/// </summary>
	class VisionEcrConverter : EnumConverter
	{
		public VisionEcrConverter() : base(typeof(VISION_ECR))
		{ }

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is VISION_ECR ecr)
			{
				return VisionErrorHelper.GetErrorString(ecr);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return base.ConvertFrom(context, culture, value);
		}
	}
}

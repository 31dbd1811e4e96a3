/*
 * Lets a PropertyGrid show a Point3DWrapper as one line of text that can be expanded into its own
 * properties. CanConvertTo and ConvertTo handle only conversion to string and pass every other
 * case to ExpandableObjectConverter. GetPropertiesSupported and GetProperties supply the child
 * rows shown under the expanded entry.
 */
using PriraTor.AlignmentObjects.DataConverters;
using System;
using System.ComponentModel;
using System.Globalization;

namespace PriraTor.AlignmentObjects.ExpandableObjectConverters
{
    /// <summary>
    /// Custom <see cref="TypeConverter"/> for <see cref="Point3DWrapper"/> to enable
    /// a "X, Y, Z" string display within a PropertyGrid control and to show
    /// the coordinates as expandable child properties
    /// </summary>
    internal class Point3DWrapperConverter : ExpandableObjectConverter
    {
        /// <inheritdoc />
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // support this conversion
            if (destinationType == typeof(string))
            {
                return true;
            }

            // pass to base for processing
            return base.CanConvertTo(context, destinationType);
        }

        /// <inheritdoc />
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // handle supported conversion
            if (destinationType == typeof(string))
            {
                var instance = value as Point3DWrapper;
                // A null value, or a value of another type, falls through to the base conversion.
                if (instance != null)
                {
                    // string.Format here uses the current culture. For example, X 1.5, Y 2 and Z 0
                    // give "1.5, 2, 0", while a culture with a decimal comma gives "1,5, 2, 0".
                    return string.Format("{0}, {1}, {2}", instance.X, instance.Y, instance.Z);
                }
            }

            // pass to base for processing
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <inheritdoc />
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // indicate that the child properties of a Point3DWrapper instance
            // should be displayed in a PropertyGrid control
            return true;
        }

        /// <inheritdoc />
        /// <remarks>
        /// Assume we ALWAYS want the child properties of a Point3DWrapper instance
        /// to be displayed in a PropertyGrid control
        /// </remarks>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Returns the property descriptors of the value's runtime type, filtered by the
            // attributes the grid passes in. This needs a non-null value, because GetType is
            // called on it.
            return TypeDescriptor.GetProperties(value.GetType(), attributes);
        }
    }
}

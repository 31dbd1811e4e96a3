/*
 * Turns a Pose into one line listing its six coordinates, leaving other conversions and member
 * expansion to ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects.DataConverters;

public class PoseDataConverter : ExpandableObjectConverter
{
    public override object? ConvertTo(ITypeDescriptorContext? context, System.Globalization.CultureInfo? culture, object? value, Type destinationType)
    {
        // The 0.### format rounds to three decimals and drops trailing zeros, so 2.50 shows as
        // 2.5.
        if (destinationType == typeof(string) && value is Pose pose) return $"(X={pose.X:0.###}, Y={pose.Y:0.###}, Z={pose.Z:0.###}, RX={pose.RX:0.###}, RY={pose.RY:0.###}, RZ={pose.RZ:0.###})";
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

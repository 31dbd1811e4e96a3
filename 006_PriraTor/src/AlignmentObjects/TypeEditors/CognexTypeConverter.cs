/*
 * Supplies property-grid text for Cognex toolsets and detectors: a prompt when the toolset is
 * valid, otherwise its deserialization error.
 */
using System;
using System.ComponentModel;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.TypeEditors;

internal class CognexTypeConverter : TypeConverter
{
    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
    {
        return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, System.Globalization.CultureInfo? culture, object? value, Type? destinationType)
    {
        // A valid toolset shows the editor prompt from resources, and an invalid one shows its
        // DeserializationError text.
        if (destinationType == typeof(string) && value is CognexToolsetWrapper r) return r.CognexToolset.IsValid ? Resources.CognexPatMaxTypeEditorPrompt : r.CognexToolset.DeserializationError;
        // Reached only when the value is not a CognexToolsetWrapper, and the detector wrapped by
        // the grid instance supplies the text.
        if (destinationType == typeof(string) && context!.Instance is VariantPropertiesWrapper { WrappedObject: ICognexDetector detector }) return detector.DeserializationError;
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

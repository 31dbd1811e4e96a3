using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Operators;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects.DataConverters;

/// <summary>
/// Used to convert an Enum to a descriptor value, the descriptor value comes from the DescriptionAttribute
/// value on the item in the enum.
/// </summary>
public class GetSimilarComponentToolsEnumConverter : EnumDataConverter
{
    #region Fields

    private readonly Type _enumType;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor takes the type of the enum as a parameter, used to create the 
    /// EnumConverter base (since the type is otherwise &quot;hidden&quot; in a private field so it can't 
    /// be accessed)
    /// </summary>
    /// <param name="type">enum type</param>
    public GetSimilarComponentToolsEnumConverter(Type type) : base(type)
    {
        _enumType = type;
    }

    #endregion

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext? context)
    {
        if (((BasePropertiesWrapper)context!.Instance).WrappedObject is not AlignmentComponent component) return new StandardValuesCollection(Enum.GetValues(_enumType));
        var enumValues = HelperMethods.GetSimilarComponentToolsEnum(component.Tool);
        if (component.ComponentType == AlignmentComponentTypes.Operator)
            enumValues = HelperMethods.GetSimilarComponentToolsForOperatorCategory(((OperatorComponent)component).OperatorCategory);

        return new StandardValuesCollection(enumValues);
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
    {
        return true;
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
    {
        return true;
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        if (value is string item &&
            (item.Equals(Properties.Resources.AlignmentComponentTools_DetectorCognexFindCircle) ||
             item.Equals(Properties.Resources.AlignmentComponentTools_SensorCircle)))
            if (context.Instance is BasePropertiesWrapper basePropertiesWrapper)
            {
                if (basePropertiesWrapper.WrappedObject is Components.Sensors.SensorComponent) return AlignmentComponentTools.SensorCircle;
                if (basePropertiesWrapper.WrappedObject is Components.Detectors.DetectorComponent) return AlignmentComponentTools.DetectorCognexFindCircle;
            }

        return base.ConvertFrom(context, culture, value);
    }
}

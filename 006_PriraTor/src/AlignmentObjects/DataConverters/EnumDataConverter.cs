using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace PriraTor.AlignmentObjects.DataConverters;

/// <summary>
/// Used to convert an Enum to a descriptor value, the descriptor value comes from the DescriptionAttribute
/// value on the item in the enum.
/// </summary>
public class EnumDataConverter : EnumConverter
{
    #region Fields

    private Type _enumType;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor takes the type of the enum as a parameter, used to create the 
    /// EnumConverter base (since the type is otherwise &quot;hidden&quot; in a private field so it can't 
    /// be accessed)
    /// </summary>
    /// <param name="type">enum type</param>
    public EnumDataConverter(Type type) : base(type)
    {
        _enumType = type;
    }

    #endregion

    #region Public/Override Methods

    /// <summary>
    /// Returns true of the type converter can convert a string
    /// </summary>
    /// <param name="context">TypeDescriptorContext</param>
    /// <param name="destType">The Type being converted to</param>
    /// <returns>bool</returns>
    public override bool CanConvertTo(ITypeDescriptorContext? context, Type destType)
    {
        return destType == typeof(string);
    }

    /// <summary>
    /// Converts the given object to a string, the string is the description attribute 
    /// string in the enum if it exists, otherwise, just converts the object to a string
    /// </summary>
    /// <param name="context">TypeDescriptorContext</param>
    /// <param name="culture">The culture being used</param>
    /// <param name="value">The value we're converting</param>
    /// <param name="destType">The Type we're converting to</param>
    /// <returns></returns>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
    {
        var name = Enum.GetName(_enumType, value);
        if (name != null && Attribute.GetCustomAttribute(_enumType.GetField(name), typeof(DescriptionAttribute)) is DescriptionAttribute descAttrib) return descAttrib.Description;
        return value.ToString();
    }

    /// <summary>
    /// Returns true if the converter can convert the type from a string
    /// </summary>
    /// <param name="context">TypeDescriptorContext</param>
    /// <param name="srcType">The Type</param>
    /// <returns>bool</returns>
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type srcType)
    {
        return srcType == typeof(string);
    }

    /// <summary>
    /// Converts a descriptor string to the enum to which it refers
    /// </summary>
    /// <param name="context">TypeDescriptorContext</param>
    /// <param name="culture">The culture we are using</param>
    /// <param name="value">The string value we're converting into the enum</param>
    /// <returns></returns>
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        foreach (var enumType in _enumType.GetFields())
            if (Attribute.GetCustomAttribute(enumType, typeof(DescriptionAttribute)) is DescriptionAttribute descAttrib)
            {
                if ((string)value == descAttrib.Description) return Enum.Parse(_enumType, enumType.Name);
            }

        return Enum.Parse(_enumType, (string)value);
    }

    #endregion
}

/*
 * Builds, without throwing, a NotSupportedException whose message fills a resource format with the
 * enum's type name and value, such as DiskStatus and Full.
 */
using System;
using PriraTor.Properties;


namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal class EnumHelper
    {
        internal static Exception GetEnumNotHandledException<T>(T enumInstance) where T : Enum
        {
            return new NotSupportedException(string.Format(Resources.EnumTypeNotSupported, enumInstance.GetType().Name, enumInstance.ToString()));
        }
    }
}

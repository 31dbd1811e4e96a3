using System;

namespace PriraTor.EVRARIACommon.Localization
{
    #region EnumLocalizerAttribute class

    /// <summary>
    /// This attribute class designates an enum that needs a string resource of which Value is supplied.
    /// </summary>
    /// <example>
    /// <code>
    /// [EnumLocalizer( typeof( PrintMode ), typeof( Res ) )]
    /// public enum PrintMode
    /// {
    ///     Preview,
    ///     PrintOnly,
    ///     PrintAndPersist
    /// }
    /// </code>
    /// </example>
    [AttributeUsage( AttributeTargets.Enum, AllowMultiple = false, Inherited = false )]
    public class EnumLocalizerAttribute : Attribute
    {
        #region Members

        private Type m_EnumType;
        private Type m_ResourceClassType;

        #endregion

        #region construction

        /// <summary>
        /// Designates an enum
        /// </summary>
        /// <param name="enumType">System.Type of the enum</param>
        /// <param name="stronglyTypedResourceClass">The class type of the strongly typed resource of which member names equal the Values of the enum</param>
        public EnumLocalizerAttribute( Type enumType, Type stronglyTypedResourceClass )
        {
            m_EnumType = enumType;
            m_ResourceClassType = stronglyTypedResourceClass;

            ResourceLib.RegisterResource( stronglyTypedResourceClass );
        }

        #endregion

        #region Methods

        internal string ToString( string enumValue )
        {
            string result = ResourceLib.GetStringResource( m_ResourceClassType, enumValue );

            if( null == result )
                return enumValue;
            else
                return result;
        }

        #endregion
    }

    #endregion
}

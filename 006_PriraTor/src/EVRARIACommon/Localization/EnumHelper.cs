/*
 * Turns enum values into display text, either through an EnumLocalizerAttribute on the enum type
 * or through a supplied ResourceManager and culture. Each ToString overload falls back to
 * value.ToString() when the value is not an enum, the lookup throws, or the result is null or
 * empty. Max gives the largest underlying value of an enum type.
 */
using System;
using System.Resources;
using System.Globalization;

namespace PriraTor.EVRARIACommon.Localization
{
    #region EnumHelper class

    public static class EnumHelper
    {
        #region Public Methods

        /// <summary>
        /// Get the localized string representation of the value of an enum.
        /// </summary>
        /// <typeparam name="T">The enum type</typeparam>
        public static string ToString<T>( T value ) where T : IComparable, IFormattable, IConvertible
        {
            string result = "";

            // For a value that is not an enum, no lookup is attempted and the plain ToString
            // result is returned.
            if( value is Enum )
            {
                object[] attr = typeof( T ).GetCustomAttributes( typeof( EnumLocalizerAttribute ), false );
                if( null != attr && attr.Length > 0 )
                {
                    try
                    {
                        // The lookup key is the member name, as returned by value.ToString().
                        // Exceptions are swallowed, so a failed lookup still yields that name.
                        result = ( ( EnumLocalizerAttribute )attr[ 0 ] ).ToString( value.ToString() );
                    }
                    catch( Exception )
                    {
                        /* Do nothing */
                    }
                }
            }

            // If result is empty, use the value itself.
            if( false == String.IsNullOrEmpty( result ) )
                return result;
            else
                return value.ToString();
        }

        public static string ToString<T>( T value, ResourceManager manager )
        {
            // Uses the culture currently stored in AppCulture.UICulture.
            return ToString( value, manager, AppCulture.UICulture );
        }

        public static string ToString<T>( T value, ResourceManager manager, CultureInfo culture )
        {
            string result = "";

            if( value is Enum )
            {
                try
                {
                    // GetString returns null for a missing key, which leads to the fallback below.
                    // A null manager throws NullReferenceException, which is caught the same way.
                    result = manager.GetString( value.ToString(), culture );
                }
                catch( Exception )
                {
                    /* Do nothing */
                }
            }

            // If result is empty, use the value itself.
            if( false == String.IsNullOrEmpty( result ) )
                return result;
            else
                return value.ToString();
        }

        /// <summary>
        /// T must be an enum whose values unbox to int, and counting starts at 0. For example,
        /// values 0, 3 and 7 give 7, while values -2 and -1 give 0.
        /// </summary>
        public static int Max<T>()
        {
            int max = 0;

            foreach( int item in Enum.GetValues( typeof( T ) ) )
            {
                if( item > max )
                    max = item;
            }

            return max;
        }

        #endregion
    }

    #endregion
}

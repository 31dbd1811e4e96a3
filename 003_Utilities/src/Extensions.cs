using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace Utilities
{
    /// <summary>
    /// This class contains common extensions to the .Net Framework classes.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Freezes a WPF Freezable object if and only if it can be frozen. We call this to minimize overhead 
        /// in xaml-based resources, otherwise we pay for code traversal every time it's instantiated. 
        /// </summary>
        /// <typeparam name="T">A freezable WPF object.</typeparam>
        /// <param name="freezable"></param>
        /// <returns></returns>
        public static T FreezeIfPossible<T>(this T freezable)
            where T : System.Windows.Freezable
        {
            if (freezable.CanFreeze)
            {
                freezable.Freeze();
            }

            return freezable;
        }

        /// <summary>
        /// IsEven() will return whether or not the specific value is even.
        /// </summary>
        /// <param name="item">
        /// The item for which we want to know whether it is even or not.
        /// </param>
        /// <returns>True if even, false otherwise.</returns>
        public static bool IsEven(this int item)
        {
            return (item) % 2 == 0;
        }

        /// <summary>
        /// Return true if a particular year is a leap year, using doubles as if they were ints.
        /// </summary>
        /// <param name="year">the given year, though in double, not int</param>
        /// <returns>true if the year is a leap year</returns>
        public static bool IsLeapYear(this double year)
        {
            // note the extrra argument to force an int and not a double
            return IsLeapYear((int)(0.5 + year));
        }

        /// <summary>
        /// Return true if a particular year is a leap year.
        /// </summary>
        /// <param name="year">the given year</param>
        /// <returns>true if the year is a leap year</returns>
        public static bool IsLeapYear(this int year)
        {
            return
                (((year % 4) == 0)
                && (((year % 100) != 0)
                    || ((year % 400) == 0)));
        }

        /// <summary>
        /// ISLetter will return true if a specific character is a letter, either upper or lower case.
        /// 
        /// @Passed a character
        ///
        /// @returns true if the character is a letter
        /// </summary>
        public static bool IsLetter(this char coi)
        {
            return ((coi < 'A' || coi > 'Z') && (coi < 'a' || coi > 'z')) == false;
        }

        /// <summary>
        /// ISLetter will return true if a specific character is a number.
        /// @Passed a character
        ///
        /// @returns true if the character is a number
        /// </summary>
        public static bool IsNumber(this char coi)
        {
            return ((coi >= '0') && (coi <= '9'));
        }

        /// <summary>
        /// Determine if parameter soi contains any digits.
        /// </summary>
        /// <param name="soi">a single string (no sense null types!)</param>
        /// <returns>true if soi contains at least one digit</returns>
        public static bool ContainsNumbers(this string soi)
        {
            bool retval = false;

            // It seems faster to not use an iterator here, standard for loop looks best.
            for (int i = 0, j = soi.Length; i < j; ++i)
            {
                if (IsNumber(soi[i]))
                {
                    retval = true;
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// This function returns the number of enum items as available in the enumerator named passed as T. 
        /// </summary>
        /// <typeparam name="T">
        /// This has to be an enumerated type. 
        /// </typeparam>
        /// <returns>
        /// The number of elements available in the given enumerator named T. 
        /// </returns>
        public static int GetEnumEntries<T>() where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }

            return Enum.GetNames(typeof(T)).Length;
        }

        /// <summary>
        /// Fast round to int. Note Math.Round() returns type double!
        /// </summary>
        /// <param name="parameter">
        /// parameter to be converted to an int
        /// </param>
        /// <returns>
        /// the int
        /// </returns>
        public static int ToInt(this double parameter)
        {
            return parameter <= 0.0 ? (int)(parameter - 0.5) : (int)(parameter + 0.5);
        }

        /// <summary>
        /// The translate to int. This function translates a string, a double or an int into an int
        /// using standardized processing. Rules for strings are (AUDIT trail?) that it gets modified
        /// (but not copied) into number; if the string contains a "." character, that's the decimal
        /// point and the least significant part of the given number. That's about it.
        /// </summary>
        /// <param name="parameter">
        /// The parameter to be converted into an int using standard rules.
        /// </param>
        /// <param name="throwOnError">
        /// Indicates if conversion errors should be silently ignored (returning 0), or
        /// explode the heap.
        /// </param>
        /// <exception cref="Exception">
        /// Thrown when throwOnError is TRUE and the conversion doesn't go well.
        /// </exception>
        /// <returns>
        /// Returns the translated value, or 0 if the string is malformed.
        /// </returns>
        public static int TranslateToInt(this object parameter, bool throwOnError = false)
        {
            int ret = 0;

            if (parameter is string)
            {
                // first we try if it's a well formatted double, including dot.
                double num = 0;
                if (!double.TryParse(parameter as string, out num))
                {
                    // kept as int here to allow more checking in the future
                    int inum = 0;
                    if (int.TryParse(parameter as string, out inum))
                    {
                        num = inum;
                    }
                    else if (throwOnError)
                    {
                        throw new System.Exception("Conversion from string: " + parameter + " to int failed.");
                    }
                }

                ret = num.ToInt();
            }
            else if (parameter is double)
            {
                ret = ((double)parameter).ToInt();
            }
            else if (parameter is float)
            {
                ret = ((double)(float)parameter).ToInt();
            }
            else if (parameter is int)
            {
                ret = (int)parameter;
            }

            return ret;
        }

        /// <summary>
        /// The translate to double routine. This function translates a string, a double or an int into a double using standardized processing. Rules for strings are
        /// (AUDIT trail?) that it gets modified (but not copied) into number; if the string contains a "." character, that's the decimal point and the least significant 
        /// part of the given number. That's about it.
        /// </summary>
        /// <param name="parm">The parameter to be converted into a double using standard rules.</param>
        /// <param name="throwOnError">Indicates if conversion errors should be silently ignored (returning 0.0) or explode the heap.</param>
        /// <returns>Returns the translated value</returns>
        public static double TranslateToDouble(this object parm, bool throwOnError = false)
        {
            double ret = 0.0;

            if (parm is double)
            {
                ret = (double)parm;
            }
            else if (parm is float)
            {
                ret = (float)parm;
            }
            else if (parm is int)
            {
                ret = (int)parm;
            }
            else if (parm is string)
            {
                // first we try if it's a well formed double, including dot.
                if (!double.TryParse(parm as string, out ret))
                {
                    if (throwOnError)
                    {
                        throw new System.Exception("Conversion from string: " + parm + " to double failed.");
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Provide conversion of a boolean to a visibility.
        /// The default situation is visible = true, not hidden, no inversion.
        /// This means we knock off the visibility if we need to. The optional
        /// arguments of hiding (visible?Hidden:Collapsed) and inverting (visible?"Visible";"Not visible") allow fancier versions of
        /// visibility determination.
        /// </summary>
        /// <param name="isVisible">the boolan upon which determinations are to be made</param>
        /// <param name="isHidden">a switch that makes not visible==Hidden instead of Collapsed</param>
        /// <param name="isInverted">converts the standard visible? Visible : Collapsed/Hidden responses to Collapsed/Hidden : Visible</param>
        /// <returns></returns>
        public static System.Windows.Visibility ToVisibility(this bool isVisible, bool isHidden = false, bool isInverted = false)
        {
            if (isVisible ^ isInverted)
            {
                // we want to see the GUI element
                return System.Windows.Visibility.Visible;
            }
            else
            {
                // we want to knock off the GUI
                return isHidden ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Compare a given DateTime object to see if it has some valid (RALSIM-accepted) date and time in it. This was added as
        /// RALSIM interface methods to keep track of the date of first transition, for example, signalled into the overall diagnostic
        /// data structure using MinValue in such case. I could have used the double "checked" hack but I had to increment that
        /// all over the place and I hate, *hate* doing that and as far as I can tell this should be faster and more flexible.
        /// </summary>
        /// <param name="dateTime">a given DateTime object</param>
        /// <returns>true if the given date and time is something other than MinValue</returns>
        public static bool IsValid(this DateTime dateTime)
        {
            return dateTime != DateTime.MinValue;
        }

        /// <summary>
        /// Initialize and return an initialized array of T. Why? Because we need to and it's quicker than the usual list thing!
        /// Takes 0.25 seconds to construct and initialize 1280 items as opposed to 1+ seconds of the list thing. Yes, 1 second out of 9.8!
        /// </summary>
        /// <typeparam name="T">A type that knows how to initialize itself.</typeparam>
        /// <param name="array">An array of said type.</param>
        /// <returns>The inn parm, with its contents initialized to the default "new" constructor.</returns>
        public static T[] Init<T>(this T[] array) where T : new()
        {
            if (array != null)
            {
                for (var k = 0; k < array.Length; ++k)
                {
                    array[k] = new T();
                }
            }

            return array;
        }

        /// <summary>
        /// The st dev.
        /// </summary>
        /// <param name="array">
        /// The array.
        /// </param>
        /// <param name="average">
        /// The average.
        /// </param>
        /// <returns>
        /// The System.Double.
        /// </returns>
        public static double StdDev(this double[] array, double average)
        {
            double theStdDev = 0.0;
            double sum = 0.0;

            if (array != null && array.Length > 0)
            {
                foreach (var item in array)
                {
                    sum += Math.Pow(item - average, 2.0);
                }

                theStdDev = Math.Pow(sum / array.Length, 1.0 / 2.0);
            }

            return theStdDev;
        }

        /// <summary>
        /// Average - Provide an average on arrays using a particular pluck expression (arg1+arg2+...).
        /// </summary>
        /// <typeparam name="T">The generic array type</typeparam>
        /// <param name="array">The array of type T</param>
        /// <param name="plucker">An instance of Func<T,double> which returns a double given something of type T.</param>
        /// <returns>The requested average.</returns>
        public static double Average<T>(this T[] array, Func<T, double> plucker)
        {
            if (array == null || array.Length == 0)
            {
                return 0.0;
            }

            var sum = Sum(array, plucker);
            return sum / array.Length;
        }

        /// <summary>
        /// Average - Provide an average on double arrays easily.
        /// </summary>
        /// <param name="array">The array of type T</param>
        /// <returns>The requested average.</returns>
        public static double Average(this double[] array)
        {
            if (array == null || array.Length == 0)
            {
                return 0.0;
            }

            var sum = Sum(array);
            return sum / array.Length;
        }

        /// <summary>
        /// Sum - Run a sum over a given array using an appropriate pluck mechanism.
        /// </summary>
        /// <typeparam name="T">The generic array type</typeparam>
        /// <param name="array">The array of type T</param>
        /// <param name="plucker">An instance of Func<T,double> which returns a double given something of type T.</param>
        /// <returns>The requested sum.</returns>
        public static double Sum<T>(this T[] array, Func<T, double> plucker)
        {
            double sum = 0.0;

            if (array != null)
            {
                for (int k = 0; k < array.Length; ++k)
                {
                    sum += plucker(array[k]);
                }
            }

            return sum;
        }

        /// <summary>
        /// Sum - Run a sum over a given double array.
        /// </summary>
        /// <param name="array">The array of doubles already formed.</param>
        /// <returns>The requested sum.</returns>
        public static double Sum(this double[] array)
        {
            double sum = 0.0;

            if (array != null)
            {
                for (int k = 0; k < array.Length; ++k)
                {
                    sum += array[k];
                }
            }

            return sum;
        }

        /// <summary>
        /// Finds peaks in a 2-D array assumed to be User --> LineIdx --> PointIdx.
        /// </summary>
        /// <param name="array">
        /// The array of ushorts.
        /// </param>
        /// <param name="lines">
        /// The number of lines in the array.
        /// </param>
        /// <param name="points">
        /// The number of points in the array.
        /// </param>
        /// <returns>
        /// An array of Points containing X (point index) and Y (intensity) values.
        /// X reflectss the column index where the Y/intensity value was located (this is why it's a Double - Double precision)
        /// </returns>
        public static Point[] FindPeaks(this ushort[,] array, int lines, int points)
        {
            Point[] retval = new Point[lines];

            for (int i = 0; i < lines; ++i)
            {
                for (int j = 0; j < points; ++j)
                {
                    if (retval[i].Y < array[i, j])
                    {
                        retval[i].Y = array[i, j];
                        retval[i].X = (double)j; // retain the coordinate index
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// The lower bound.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <param name="lowerBound">
        ///  The lower bound.
        /// </param>
        /// <returns>
        /// The lower bound.
        /// </returns>
        public static int LowerBound(this int arg, int lowerBound)
        {
            int t = arg;

            // lower bound to mininum
            if (t < lowerBound)
            {
                t = lowerBound;
            }

            return t;
        }

        /// <summary>
        /// The lower bound.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <param name="lowerBound">
        ///  The lower bound.
        /// </param>
        /// <returns>
        /// The lower bound.
        /// </returns>
        public static double LowerBound(this double arg, double lowerBound)
        {
            double t = arg;

            // lower bound to mininum
            if (t < lowerBound)
            {
                t = lowerBound;
            }

            return t;
        }

        /// <summary>
        /// The upper bound.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <param name="upperBound">
        /// The upper bound.
        /// </param>
        /// <returns>
        /// The upper bound.
        /// </returns>
        public static int UpperBound(this int arg, int upperBound)
        {
            int t = arg;

            // upper bound to maximum
            if (t > upperBound)
            {
                t = upperBound;
            }

            return t;
        }

        /// <summary>
        /// The upper bound.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <param name="upperBound">
        /// The upper bound.
        /// </param>
        /// <returns>
        /// The upper bound.
        /// </returns>
        public static double UpperBound(this double arg, double upperBound)
        {
            double t = arg;

            // upper bound to maximum
            if (t > upperBound)
            {
                t = upperBound;
            }

            return t;
        }

        /// <summary>
        /// Concatenate an array of strings. CRLF is not added.
        /// </summary>
        /// <param name="lines">
        /// The lines - string array.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        public static string Concat(this string[] lines)
        {
            var retval = new StringBuilder();
            foreach (var item in lines)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    retval.Append(item);
                }
            }

            return retval.ToString();
        }

        /// <summary>
        /// Concatenate a collection of strings to make a single large string. CRLF is not added, strings can be null etc. 
        /// Force CRLF yourself!
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <returns>
        /// The concatinated string!
        /// </returns>
        public static string Concat(this Collection<string> lines)
        {
            return lines.ToArray().Concat();
        }

        /// <summary>
        /// The timestamp.
        /// </summary>
        /// <param name="dateTime">
        ///  The DateTime object.
        /// </param>
        /// <param name="originalString">
        /// The original String.
        /// </param>
        /// <param name="includeDate">
        ///  The include date.
        /// </param>
        /// <param name="includeMilliSeconds">
        /// The include milli seconds.
        /// </param>
        /// <param name="includeSubMilliSeconds">
        /// The include sub milli seconds.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        public static string Timestamp(
            this DateTime dateTime,
            string originalString, 
            bool includeDate = false, 
            bool includeMilliSeconds = true, 
            bool includeSubMilliSeconds = false)
        {
            var retval = new StringBuilder("[");
            var sb = new StringBuilder();

            // Format the timestamp
            if (includeDate)
            {
                sb.Append("yyyy-MM-dd ");
            }

            sb.Append("HH:mm:ss");

            if (includeSubMilliSeconds)
            {
                includeMilliSeconds = true;
            }

            if (includeMilliSeconds)
            {
                sb.Append(".fff");
            }

            if (includeSubMilliSeconds)
            {
                sb.Append("ffff");
            }

            // Build the timestamp
            string dateTimeString = dateTime.ToString(sb.ToString());

            retval.Append(dateTimeString);

            // Close the timestamp
            retval.Append("] ");

            // Add the actucal debug output
            if (!string.IsNullOrEmpty(originalString))
            {
                retval.Append(originalString);
            }

            // Return the total string
            return retval.ToString();
        }

        /// <summary>
        /// Take the lower order byte of a ushort.
        /// </summary>
        /// <param name="source">the source ushort, assumed to be little/PC endian</param>
        /// <returns>the lower-order byte of the ushort</returns>
        public static byte LowerByte(this ushort source)
        {
            // discards the upper byte
            return (byte)(source & 0x00ff);
        }
        
        /// <summary>
        /// Take the upper order byte of a ushort.
        /// </summary>
        /// <param name="source">the source ushort, assumed to be little/PC endian</param>
        /// <returns>the upper-order byte of the ushort</returns>
        public static byte UpperByte(this ushort source)
        {
            // discards the lower byte
            return (byte)(source >> 8);
        }

        /// <summary>
        /// The compare files.
        /// </summary>
        /// <param name="file1">
        /// File 1.
        /// </param>
        /// <param name="file2">
        /// File 2.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        public static bool CompareFiles(this string file1, string file2)
        {
            if (string.CompareOrdinal(file1, file2) == 0)
            {
                return true;
            }

            // Do non-existence as a negative result
            if (!File.Exists(file1) || !File.Exists(file2))
            {
                return false;
            }

            try
            {
                using (var fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        if (fs1.Length != fs2.Length)
                        {
                            return false;
                        }

                        int value = 0, value2 = 0;
                        while ((value == value2) && (value != -1))
                        {
                            value = fs1.ReadByte();
                            value2 = fs2.ReadByte();
                        }

                        return (value == value2);
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Provide converion from string representations (e.g. C:/Program%20Files/test.ini) to Windows conventions (in this case, C:\Program%20Files\test.ini).
        /// It would be nice to Replace("%20", " ")/"%30",":") etc but that seems to take care of itself just at this point!
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        public static string Windowsified(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            return input.Replace('/', '\\');
        }

        /// <summary>
        /// The percent decoder function translates a %NN format into applicable unicode characters.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The converted string
        /// </returns>
        public static string PercentDecoded(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            return System.Uri.UnescapeDataString(input);
        }

        /// <summary>
        /// The percent encoded function puts spaces and other special characters into safe %NN format.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The converted string
        /// </returns>
        public static string PercentEncoded(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            return System.Uri.EscapeDataString(input);
        }

        /// <summary>
        /// Appends a character to the end of a string if and only if it's not already there. Test the result of the append 
        /// to see if it worked (if the character was not the end character before, the result normally MUST end with characterToAppend)
        /// </summary>
        /// <param name="input">the string to possibly extend</param>
        /// <param name="characterToAppend">the character to make sure it ends with, appended if the character isn't there</param>
        /// <returns>the character as required</returns>
        public static string AppendCharacterIfNotLast(this string input, char characterToAppend)
        {
            var retval = input ?? string.Empty + characterToAppend;
            if (retval.Length == 0 || retval[retval.Length - 1] != characterToAppend)
            {
                retval += characterToAppend;
            }

            return retval;
        }

        /// <summary>
        /// Returns a string object with the given initial character taken off if the string starts with that character.
        /// </summary>
        /// <param name="input">the string to possibly transform</param>
        /// <param name="initialCharacterToRemove">the character to be removed if it's in position 1</param>
        /// <returns>the string with the said character removed</returns>
        public static string RemoveInitialIfPresent(this string input, char initialCharacterToRemove)
        {
            var retval = input;
            if (string.IsNullOrEmpty(input) == false)
            {
                if (input[0] == initialCharacterToRemove)
                {
                    retval = input.Substring(1);
                }
            }

            return retval;
        }
    }
}

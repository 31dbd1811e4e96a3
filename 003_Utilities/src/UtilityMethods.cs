using System;
using System.Reflection;
using System.Threading;

namespace Utilities
{
    public class UtilityMethods
    {
        public static void StoopidLogOutput(string message)
        {
        }

        public static T Retry<T>(
            int delayMs,
            int triesMax,
            Func<T> func,
            Func<T, bool> predicate)
        {
            int tries = 0;
            bool done;
            T ret;

            do
            {
                ret = func();
                done = predicate(ret) || (++tries >= triesMax);
                if (!done)
                {
                    Thread.Sleep(delayMs);
                }
            }
            while (!done);

            return ret;
        }

        /// <summary>
        /// This function contains the dispose pattern, because writing the dispose pattern is horrible given the many choices.
        /// The pattern addressed for this is one where you have a lot of sub-dispose calls to make, a boolean isDisposed that is kept
        /// in the class that has this method, and a managed object true/false thing, and an unmanaged object true/false thing - thus, 
        /// 4 execution cases. The "disposing" parameter drives the work; if we're disposing already, there is an unspecified process 
        /// involving calling dispose recursively on things, which will then finalize all of them. As a result, we have 3 actions
        /// which are in multicast delegates that are called correctly here. Since no class apparently dispose-pattern themselves correctly,
        /// this utility should be applied to all classes. Read up on it here: http://www.codeproject.com/Articles/15360/Implementing-IDisposable-and-the-Dispose-Pattern-P
        /// </summary>
        /// <param name="disposing">
        /// true if it's the usual case, and dispose pattern stuff is called. Given directly from the dispose pattern itself.
        /// </param>
        /// <param name="isDisposed">
        /// A boolean variable defined within the class. This is a ref value that we read and possibly update in this method
        /// </param>
        /// <param name="actManaged">
        /// This Action object can be null or not, and is the completion point to handle things within the class for managed defintions,
        /// and should (normally) call the dispose method of objects instantiated within the class calling this method.
        /// </param>
        /// <param name="actCallBase">
        /// This Action object can be null or not, and is the completion point to handle things within the class for the base object,
        /// is called with a lambda in the call to us (still for both the managed and unmanaged cases, though), and in general should
        /// invoke the dispose method of the base class instantiated when this class was created. This is intended to be called by
        /// all dispose pattern implementations to base classes' dispose pattern implementation, though implicitly.
        /// </param>
        /// <param name="actUnmanaged">
        /// This Action object can be null or not, and is the completion point to handle things within the class for unmanaged defintions,
        /// most of the time this is not defined as there are no unmanaged constructs that need dsiposal. It is a nicety that this method
        /// takes care of in any event if someone supplies a nonstandard action.
        /// </param>
        public static void DisposeImplementation(bool disposing, ref bool isDisposed, Action actManaged, Action actCallBase, Action actUnmanaged = null)
        {
            // Check to see if Dispose has already been called.
            if (!isDisposed)
            {
                isDisposed = true;

                // If disposing equals true, dispose appropriately, calling custom actions if we have any.
                if (disposing)
                {
                    if (actManaged != null)
                    {
                        // Dispose managed resources; this generally means invoking the same Dispose() method on active objects.
                        actManaged();
                    }
                }

                // Call the appropriate methods of any unmanaged resources, not common in our case were in C# seldom see unmanaged reference objects
                if (actUnmanaged != null)
                {
                    actUnmanaged();
                }

                // Always call the most specific (base) class Dispose (function). 
                if (actCallBase != null)
                {
                    // tell the Dispose as defined in the base class to run now
                    actCallBase();
                }
            }
        }

        /// <summary>
        /// Return the AssemblyFileVersion attribute of an arbitrary assembly. All .Net assemblies must contain at least one AssemblyFileVersion
        /// assuming the default created Assembly.cs class is used. This function obtains the contextually/dynamically assigned version number string 
        /// from the given assembly.
        /// </summary>
        /// <param name="assembly">Assembly instance to return the version number from</param>
        /// <returns>the version (string) assigned to the Assembly by the AssemblyFileVersion attribute</returns>
        public static string GetAssemblyFileVersion(Assembly assembly)
        {
            return ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute), false)).Version;
        }

        /// <summary>
        /// Return the Assembly version string.
        /// </summary>
        /// <param name="assembly">
        /// The assembly.
        /// </param>
        /// <returns>
        /// The version (string) assigned to the Assembly.
        /// </returns>
        public static string GetAssemblyVersion(Assembly assembly)
        {
            string ver = string.Empty;

            if (assembly != null)
            {
				var verPart = assembly.GetName();
				if (verPart != null)
				{
					ver = verPart.Version.ToString();
				}
            }

            return ver;
        }

        /// <summary>
        /// This method extracts a 12-bit value from a packed array of VX810 data.
        /// </summary>
        /// <param name="scanline">The scanline containing the image points.</param>
        /// <param name="col">The column containing the image to be constructed.</param>
        /// <param name="negativeOffset">Negative bias to be applied when converting a scanline to an image.</param>
        /// <returns>The column/scanline byte pair, as ushort, as generated with bit packing/12-bit truncation.</returns>
        public static ushort ConstructWord(byte[] scanline, int col, uint negativeOffset)
        {
            var origword = (ushort)((scanline[(2 * col) + 1] << 8) + scanline[2 * col]);

            if (origword <= negativeOffset)
            {
                return 0;
            }

            return (ushort)(origword - negativeOffset);
        }

        /// <summary>
        /// USed to GetOneDayPassword if ScanConnect does not work.
        /// </summary>
        /// <returns>
        /// The get one day password.
        /// </returns>
        /// <exception cref="ArgumentNullException">exception if password computation fails</exception>
        public static string GetOneDayPassword()
        {
            var thisMoment = System.DateTime.Now;
            var clearText = thisMoment.Date.ToString() + thisMoment.Month + thisMoment.Year;

            if (string.IsNullOrEmpty(clearText))
            {
                throw new System.ArgumentNullException();
            }

            // See http://stackoverflow.com/questions/4265399/how-to-get-a-consistent-byte-representation-of-strings-in-c-sharp-without-manual
            var passwordbytes = System.Text.Encoding.UTF8.GetBytes(clearText);

            // NOTE - "using" works because the used object type is IDisposable
            using (var sha = System.Security.Cryptography.SHA512.Create())
            {
                passwordbytes = sha.ComputeHash(passwordbytes);
            }

            var encodedstring = Convert.ToBase64String(passwordbytes);

            return encodedstring.Substring(0, 8); //// I'll take only 8 characters of the hashed data!"
        }
    }
}

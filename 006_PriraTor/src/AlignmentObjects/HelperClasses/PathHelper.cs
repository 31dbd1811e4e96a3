using System.IO;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    class PathHelper
    {
        private static int MaxPathLength { get; set; }

        static PathHelper()
        {
            MaxPathLength = (int)typeof(Path).GetField("MaxPath",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetField).GetValue(null);

            MaxPathLength -= 1; //For safety reasons make it -1
        }

        /// <summary>
        /// Specifies whether the selected file falls inside the MaxPathLength limit that is calculated by this class
        /// </summary>
        internal static bool IsPathWithinLimits(string fullPathAndFilename)
        {
            return (string.IsNullOrEmpty(fullPathAndFilename) == false && fullPathAndFilename.Length <= PathHelper.MaxPathLength);
        }
    }
}

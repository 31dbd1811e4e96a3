/*
 * Converts angles between degrees and radians by plain scaling, without wrapping the result into
 * any range.
 */
using System;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// Angle conversion class
    /// </summary>
    public class AngleConverter
    {
        /// <summary>
        /// Convert degrees to radians
        /// </summary>
        /// <param name="degrees">Angle in degrees</param>
        /// <returns>Angle in radians</returns>
        public static double DegreesToRadians(double degrees)
        {
            // 90 gives π/2, about 1.5708. 720 gives 4π, because nothing is normalized.
            return (degrees * (Math.PI / 180.0));
        }

        /// <summary>
        /// Convert radians to degrees
        /// </summary>
        /// <param name="radians">Angle in Radians</param>
        /// <returns>Angle in Degrees</returns>
        public static double RadiansToDegrees(double radians)
        {
            // π gives 180, and a negative input stays negative.
            return (radians * (180.0 / Math.PI));
        }
    }
}

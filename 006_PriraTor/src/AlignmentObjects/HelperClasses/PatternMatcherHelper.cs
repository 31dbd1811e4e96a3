/*
 * Reduces a pattern's size to one rotational weight, its larger side: 30 by 50 gives 50.
 */
using System;
using System.Drawing;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal static class PatternMatcherHelper
    {
        internal static float GetRotationalWeight(SizeF patternSize)
        {
            return Math.Max(patternSize.Width, patternSize.Height);
        }
    }
}

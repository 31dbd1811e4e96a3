//
// Light weight comparers and extended comparers for the new model,
// CompareTo is the IComptable operator.
//
using System.Collections.Generic;

namespace FirmwareUpdateUtilities
{
    /// <summary>
    /// Ascending order by ControllerVersionInfo.CompareTo; if either argument is null, the result
    /// is 1, even when both are null.
    /// </summary>
    public class ControllerVersionInfoComparer : Comparer<ControllerVersionInfo>
    {
        public override int Compare(ControllerVersionInfo x, ControllerVersionInfo y)
        {
            int result = 1;
            if (x != null && y != null)
            {
                result = x.CompareTo(y);
            }
            return result;
        }
    }

    /// <summary>
    /// Descending order by swapping the operands of CompareTo; if either argument is null, the
    /// result is -1.
    /// </summary>
    public class ControllerVersionInfoComparerDescending : Comparer<ControllerVersionInfo>
    {
        public override int Compare(ControllerVersionInfo x, ControllerVersionInfo y)
        {
            int result = -1;
            if (x != null && y != null)
            {
                // Swapping the operands reverses the order without negating the result.
                result = y.CompareTo(x);
            }
            return result;
        }
    }
}

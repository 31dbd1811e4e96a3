/*
 * Bit flags with one value per axis, X through RZ, so several can be combined with OR; for example
 * X | RZ is 1 + 32 = 33.
 */
using System;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting
{
    [Flags]
    internal enum AlignmentResultDegreesOfFreedom
    {
        None = 0,
        X = 1 << 0,
        Y = 1 << 1,
        Z = 1 << 2,
        RX = 1 << 3,
        RY = 1 << 4,
        RZ = 1 << 5
    }
}

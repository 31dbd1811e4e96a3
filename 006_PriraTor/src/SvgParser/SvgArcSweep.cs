/*
 * Arc sweep direction: Negative is the zero default and Positive is 1.
 */
using System;

namespace PriraTor.SvgParser;

[Flags]
internal enum SvgArcSweep
{
    Negative = 0,
    Positive = 1,
}

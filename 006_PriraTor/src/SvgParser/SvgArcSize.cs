/*
 * Arc size choice: Small is the zero default and Large is 1.
 */
using System;

namespace PriraTor.SvgParser;

[Flags]
internal enum SvgArcSize
{
    Small = 0,
    Large = 1,
}

/*
 * Holds an inclusive integer range from Start to End, throwing if End is below Start, and reports
 * its length, whether a value falls inside it, and a bit mask for it.
 */
using System;

namespace HelperClasses.DataClasses
{
    public class RangeInclusive
    {
        public int Start { get; private set; }
        public int End { get; private set; }

        public uint Length => (uint)(End - Start + 1);

        /// <summary>
        /// Sets bit positions Start through End: Start 4 and End 7 give 0xF shifted left 4, so
        /// 0xF0. Lengths of 32 or more take the first branch because C# takes a uint shift count
        /// modulo 32.
        /// </summary>
        public uint Mask => Length >= 32
            ? 0xffffffff << Start
            : ~(0xffffffff << (End - Start + 1)) << Start;

        public RangeInclusive(int start, int end)
        {
            if (end < start)
            {
                throw new ArgumentException("end value must be greater than start value.");
            }

            Start = start;
            End = end;
        }

        public RangeInclusive(int start, uint length)
         : this(start, (int)(start + length - 1))
        {
        }

        public bool WithinRange(int targetValue)
        {
            return (targetValue >= Start) && (targetValue <= End);
        }

        public bool WithinRange(uint targetValue)
        {
            return WithinRange((int)targetValue);
        }
    }
}

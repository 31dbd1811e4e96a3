/*
 * Converts signed 8-, 16- and 32-bit integers to the unsigned values that hold the same
 * two's-complement bits, and back again. Encoding passes non-negative inputs straight through and
 * sends negative ones through TwosComplement before the unchecked narrowing cast. Decoding tests
 * the top bit of the width first. A field narrower than 32 bits is sign-extended to a full uint
 * before it goes through the 32-bit decode.
 */
using System;

namespace HelperClasses.FunctionalClasses
{
    public class TwosComplementEncoding
    {
        private static readonly int BYTE_MSB_MASK = 0x80;
        private static readonly int USHORT_MSB_MASK = 0x8000;
        private static readonly int UINT_MSB_MASK = unchecked((int)0x80000000);
        private const int UINT_NUMBER_OF_BITS = 32;

        public static byte EncodeToTwosComplement(sbyte input)
        {
            if (input >= 0)
            {
                return (byte)input;
            }

            return (byte)TwosComplement(input);
        }

        public static ushort EncodeToTwosComplement(short input)
        {
            if (input >= 0)
            {
                return (ushort)input;
            }

            return (ushort)TwosComplement(input);
        }

        public static uint EncodeToTwosComplement(int input)
        {
            if (input >= 0)
            {
                return (uint)input;
            }

            return (uint)TwosComplement(input);
        }

        public static sbyte DecodeFromTwosComplement(byte input)
        {
            // Example: 0xFD has bit 7 set, and (sbyte)253 gives -3.
            if ((input & BYTE_MSB_MASK) == 0)
            {
                return (sbyte)input;
            }

            return (sbyte)TwosComplement(input);
        }

        public static short DecodeFromTwosComplement(ushort input)
        {
            if ((input & USHORT_MSB_MASK) == 0)
            {
                return (short)input;
            }

            return (short)TwosComplement(input);
        }

        public static int DecodeFromTwosComplement(uint input)
        {
            if ((input & UINT_MSB_MASK) == 0)
            {
                return (int)input;
            }

            return TwosComplement((int)input);
        }

        /// <summary>
        /// Example with 12 bits: 0xFFD has bit 11 set, so it is extended to 0xFFFFFFFD and decodes
        /// to -3, while 0x7FD stays 2045.
        /// </summary>
        public static int DecodeFromTwosComplement(uint input, Byte numberOfBits)
        {
            if (numberOfBits > UINT_NUMBER_OF_BITS)
            {
                throw new ArgumentOutOfRangeException("numberOfBits must be less than or equal to 32");
            }

            input = ApplySignExtension(input, numberOfBits);
            return DecodeFromTwosComplement(input);
        }

        private static uint ApplySignExtension(uint input, Byte numberOfBits)
        {
            if (numberOfBits > UINT_NUMBER_OF_BITS)
            {
                throw new ArgumentOutOfRangeException("numberOfBits must be less than or equal to 32");
            }

            //
            // Do nothing and return input if numberOfBits is equal to 32
            //

            if (numberOfBits == UINT_NUMBER_OF_BITS)
            {
                return input;
            }

            //
            // Apply sign extension
            //

            int signMask = (1 << (numberOfBits - 1));

            if ((input & signMask) == 0)
            {
                //
                // This is a positive number
                // Mask out the bits that are larger than the numberOfBits
                //

                uint maskToClearExtraBits = 0xffffffff >> (UINT_NUMBER_OF_BITS - numberOfBits);

                input = input & maskToClearExtraBits;
            }
            else
            {
                //
                // This is a negative number
                // Mask out the bits that are larger than the numberOfBits
                //

                uint maskToSetExtraBitsToOne = 0xffffffff << numberOfBits;

                input = input | maskToSetExtraBitsToOne;
            }

            return input;
        }

        /// <summary>
        /// Returns its input unchanged: ~x + 1 equals -x, and multiplying by -1 restores x. For
        /// example, -3 gives 2, then 3, then -3. The bit reinterpretation comes from the callers'
        /// casts.
        /// </summary>
        private static int TwosComplement(int input)
        {
            return ((~input) + 1) * -1;
        }
    }
}

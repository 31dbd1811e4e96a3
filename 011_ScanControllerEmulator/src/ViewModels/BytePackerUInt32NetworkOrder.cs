/*
 * Packs a stream of bytes into an existing uint array four at a time, most significant byte first.
 * Each Add shifts the current word left by 8 and adds the byte, so 0x01, 0x02, 0x03, 0x04 give
 * 0x01020304. Close left-aligns a partial last word: after 0x0A, 0x0B the word is 0x0A0B, two
 * bytes are missing, and a 16-bit shift gives 0x0A0B0000.
 */
using System;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    public class BytePackerUInt32NetworkOrder : ViewModelBaseDispatcher
    {
        bool isDisposed = false;
        bool isClosed = false;

        int arrayIndex;
        int phaseIndex;
        uint[] data;

        public BytePackerUInt32NetworkOrder(uint[] data)
        {
            if (data == null)
                throw new Exception("Null data passed to a NetworkOrderBytePacker. Forsooth. FAULT! I mean FAULT!");
            this.data = data;
        }

        public void Add(byte datum)
        {
            data[arrayIndex] <<= 8;
            data[arrayIndex] += datum;
            phaseIndex++;
            if (phaseIndex >= 4)
            {
                arrayIndex++;
                phaseIndex = 0;
            }
        }

        public void Close()
        {
            // pad out the last data word         
            if (!isClosed && phaseIndex != 0)
            {
                int filler = 4 - phaseIndex;
                int shift = filler * 8;
                data[arrayIndex] <<= shift;
            }

            isClosed = true;
        }

        protected override void Dispose(bool disposing)
        {
            UtilityMethods.DisposeImplementation
                (disposing,
                ref isDisposed,
                () =>
                {
                    Close();
                },
                () =>
                {
                    base.Dispose(disposing);
                });
        }
    }
}

/*
 * Packs a stream of bytes into an existing uint array four at a time, least significant byte
 * first. Each Add adds the byte shifted by 8 times its position within the word, so the words must
 * start at zero; bytes 0x01, 0x02, 0x03, 0x04 give 0x04030201. A partial last word keeps its bytes
 * in the low-order positions, since Close changes nothing.
 */
using System;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    public class BytePackerUInt32LittleEndian : ViewModelBaseDispatcher
    {
        private bool isDisposed = false;
        private int arrayIndex;
        private int phaseIndex;
        uint[] data;

        public BytePackerUInt32LittleEndian(uint[] data)
        {
            if (data == null)
                throw new Exception("Null data passed to a NetworkOrderBytePacker. Forsoothe. FAULT! I mean FAULT!");
            this.data = data;
        }

        public void Add(byte datum)
        {
            int shift = phaseIndex * 8;
            uint add = ((uint)datum) << shift;
            data[arrayIndex] += add;
            phaseIndex++;
            if (phaseIndex >= 4)
            {
                arrayIndex++;
                phaseIndex = 0;
            }
        }

        public void Close()
        {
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

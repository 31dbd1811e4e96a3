/*
 * Builds the byte frames sent to the device, one method per request, each returning a new array.
 * Every frame starts with a 4-byte header. Byte 0 is the command code, with 0x80 added for reads.
 * Byte 1 picks a variant, byte 2 equals the number of 4-byte words after the header, and byte 3
 * gets 0x40 when a reply is requested. Each read frame that carries a payload repeats the byte 2
 * count as its first word. Payload integers come from BitConverter in the machine's byte order,
 * which is little-endian on common x86 hardware.
 */
using System;

namespace ZenroFen.Model
{
    /// <summary>
    /// Holds only the two period settings, so instances can be reused and the methods called in any
    /// order; with no access modifier the class is internal to its assembly.
    /// </summary>
    class Messages
    {
        #region Member Variables
        /// <summary>
        /// This value is added to byte 0 rather than OR-ed into it. Every command code used here is
        /// below 0x80, so the sum equals setting the top bit: for example, 0x04 + 0x80 gives 0x84
        /// in TimeGet.
        /// </summary>
        private const byte TT_READ_TRANSACTION = 0x80;        // This is read transaction bit
        /// <summary>
        /// Always added to a byte 3 that was just set to zero, so the byte becomes exactly 0x40;
        /// frames built without it, such as AxisSet, leave byte 3 at zero.
        /// </summary>
        private const byte TT_RESPONSE_REQUEST = 0x40;       // This is command response bit

        /// <summary>
        /// Sent by AutoStatusMinimumPeriod; 15000 is 0x3A98, which is written as bytes 98 3A 00 00
        /// on little-endian hardware.
        /// </summary>
        int minPeriod = 15000;  // ms
        /// <summary>
        /// Sent by AutoStatusMaximumPeriod; 65000 is 0xFDE8, written as E8 FD 00 00, and it still
        /// occupies a full 4-byte word.
        /// </summary>
        int maxPeriod = 65000;  // ms
        #endregion

        /// <summary>
        /// Header-only read frame for code 0x40. Byte 0 becomes 0x40 + 0x80 = 0xC0, byte 2 stays
        /// zero because no words follow, and byte 3 becomes 0x40, giving C0 00 00 40.
        /// </summary>
        public byte[] BridgeStatusRequest()
        {
            byte[] status = { 0x40, 0, 0, 0 };

            status[0] = (byte)(status[0] + TT_READ_TRANSACTION);
            status[1] = 0;

            status[2] = 0;
            status[3] = 0;

            //Include the response bit
            status[3] = (byte)(status[3] + TT_RESPONSE_REQUEST);

            return status;
        }

        /// <summary>
        /// Variant 0 of code 0x41, with byte 2 = 1 for a single payload word that is zero; it sets
        /// neither the read bit nor the response bit.
        /// </summary>
        public byte[] AutoStatusOff()
        {
            // 41    00    01   000000    00000000
            // Send command
            // Send auto right 4 bytes 00
            // Send auto left 4 bytes 00
            byte[] data = new byte[] { 0x41, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // GetBytes(0) yields four zero bytes, so the copy below leaves the zeros from the
            // initializer unchanged.
            byte[] bytes = BitConverter.GetBytes(0);
            data[4] = bytes[0];
            data[5] = bytes[1];
            data[6] = bytes[2];
            data[7] = bytes[3];

            return data;
        }

        /// <summary>
        /// Identical to AutoStatusOff except that byte 1 is 01 instead of 00; the payload word is
        /// still zero.
        /// </summary>
        public byte[] AutoStatusOn()
        {
            // 41    01    01   000000    00000000
            // Send command
            // Send auto right 4 bytes 00
            // Send auto left 4 bytes 00
            byte[] data = new byte[] { 0x41, 0x01, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] bytes = BitConverter.GetBytes(0);  // Normal Auto Mode
            data[4] = bytes[0];
            data[5] = bytes[1];
            data[6] = bytes[2];
            data[7] = bytes[3];

            return data;
        }

        /// <summary>
        /// Variant 2 carries minPeriod in bytes 4-7, so editing that field changes this frame; with
        /// 15000 the result is 41 02 01 00 98 3A 00 00.
        /// </summary>
        public byte[] AutoStatusMinimumPeriod()
        {
            byte[] data = new byte[] { 0x41, 0x02, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] bytes = BitConverter.GetBytes(minPeriod);
            data[4] = bytes[0];
            data[5] = bytes[1];
            data[6] = bytes[2];
            data[7] = bytes[3];

            return data;
        }

        /// <summary>
        /// Variant 3 carries maxPeriod. Bytes 4-7 of the initializer are overwritten by the copy,
        /// so with 65000 the result is 41 03 01 00 E8 FD 00 00.
        /// </summary>
        public byte[] AutoStatusMaximumPeriod()
        {
            byte[] data = new byte[] { 0x41, 0x03, 0x01, 0x28, 0x00, 0x00, 0x00, 0x00 };
            byte[] bytes = BitConverter.GetBytes(maxPeriod);
            data[4] = bytes[0];
            data[5] = bytes[1];
            data[6] = bytes[2];
            data[7] = bytes[3];

            return data;
        }

        /// <summary>
        /// Write frame for code 1: byte 1 is zero, byte 2 is 2 for the two words, and byte 3 is
        /// zero. The 12-byte array holds exactly the header plus the ints 10000 and 20000. idx ends
        /// at 12, so writing one more word without enlarging the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public byte[] AxisSet()
        {
            int idx = 0;
            byte[] data = new byte[12];

            data[idx] = 1;
            idx += 1;

            data[idx++] = 0x00;
            data[idx++] = (byte)(2);         // Command index must increment by 1 for each axis
            data[idx] = 0;
            idx += 1;

            // 10000 is 0x2710, so bytes 4-7 become 10 27 00 00.
            byte[] bytes = BitConverter.GetBytes(10000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(20000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Read frame for code 1. Byte 0 is 1 + 0x80 = 0x81 and byte 3 is 0x40. Two words follow:
        /// 2, which matches byte 2, and then 0. The full frame is 81 00 02 40 02 00 00 00 00 00 00
        /// 00.
        /// </summary>
        public byte[] AxisGet()
        {
            byte[] data = new byte[12];  // 1 axis 4 commands 

            // Set command
            data[0] = 1;
            data[0] = (byte)(data[0] + TT_READ_TRANSACTION);

            data[1] = 0;
            data[2] = 2;         // Command index must increment by 1 for each axis
            data[3] = 0;

            //Include the response bit
            data[3] = (byte)(data[3] + TT_RESPONSE_REQUEST);

            // This is telling us what axis to report status for
            byte[] bytes = BitConverter.GetBytes(2);
            data[4] = bytes[0];
            data[5] = bytes[1];
            data[6] = bytes[2];
            data[7] = bytes[3];

            bytes = BitConverter.GetBytes(0);
            data[8] = bytes[0];
            data[9] = bytes[1];
            data[10] = bytes[2];
            data[11] = bytes[3];
            return data;
        }

        /// <summary>
        /// Write frame for code 2. Unlike the other set frames, byte 1 is 0x40. It carries three
        /// words, 10000, 1 and 1, so the 16 bytes are the header plus three ints, and byte 2 is 3.
        /// </summary>
        public byte[] LaserSet()
        {
            int idx = 0;
            byte[] data = new byte[16];

            data[idx] = 2;
            idx += 1;

            data[idx++] = 0x40;
            data[idx++] = (byte)(3);         // Command index must increment by 1 for each laser
            data[idx] = 0;
            idx += 1;

            byte[] bytes = BitConverter.GetBytes(10000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(1);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(1);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Read frame for code 2, with byte 0 = 0x82, byte 1 kept at 0x40 and byte 3 = 0x40. The
        /// first word is 3, equal to byte 2, and two zero words follow, filling all 16 bytes.
        /// </summary>
        public byte[] LaserGet()
        {
            byte[] data = new byte[16];

            int idx = 0;

            // Set command
            data[idx] = 2;
            data[idx] = (byte)(data[idx] + TT_READ_TRANSACTION);
            idx += 1;

            data[idx++] = 0x40;
            data[idx++] = (byte)(3);         // Command index must increment by 1 for each axis
            data[idx] = 0;
            data[idx] = (byte)(data[idx] + TT_RESPONSE_REQUEST);
            idx += 1;

            // This is telling us what axis to report status for
            byte[] bytes = BitConverter.GetBytes(3);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(0);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(0);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Write frame for code 3 with the words 10000, 20000 and 123456789. The last is 0x075BCD15
        /// and is written as 15 CD 5B 07. StageSet and SystemStatusSet send the same three words
        /// under codes 5 and 70.
        /// </summary>
        public byte[] FlowSet()
        {
            int idx = 0;
            byte[] data = new byte[16];

            data[idx] = 3;
            idx += 1;

            data[idx++] = 0x00;
            data[idx++] = (byte)(3);         // Command index must increment by 1 for each flow
            data[idx] = 0;
            idx += 1;

            byte[] bytes = BitConverter.GetBytes(10000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(20000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(123456789);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Read frame for code 3. It has the same layout as LaserGet, except that byte 1 is zero
        /// and byte 0 is 0x83.
        /// </summary>
        public byte[] FlowGet()
        {
            byte[] data = new byte[16];

            int idx = 0;

            // Set command
            data[idx] = 3;
            data[idx] = (byte)(data[idx] + TT_READ_TRANSACTION);
            idx += 1;

            data[idx++] = 0;
            data[idx++] = (byte)(3);         // Command index must increment by 1 for each axis
            data[idx] = 0;
            data[idx] = (byte)(data[idx] + TT_RESPONSE_REQUEST);
            idx += 1;

            // This is telling us what values to report for
            byte[] bytes = BitConverter.GetBytes(3);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(0);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(0);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Write frame for code 4 with one word of 10000, giving 04 00 01 00 10 27 00 00. The
        /// 8-byte initializer already holds the header.
        /// </summary>
        public byte[] TimeSet()
        {
            // Send time 2 bytes
            byte[] data = new byte[] { 0x04, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] bytes = BitConverter.GetBytes(10000);
            data[4] = bytes[0];
            data[5] = bytes[1];
            data[6] = bytes[2];
            data[7] = bytes[3];

            return data;
        }

        /// <summary>
        /// Read frame for code 4, giving 84 00 01 40 01 00 00 00. Its only payload word is the
        /// count 1.
        /// </summary>
        public byte[] TimeGet()
        {
            byte[] data = new byte[8];

            // Set command
            data[0] = 4;
            data[0] = (byte)(data[0] + TT_READ_TRANSACTION);

            data[1] = 0;
            data[2] = 1;
            data[3] = 0;

            // Include the response bit
            data[3] = (byte)(data[3] + TT_RESPONSE_REQUEST);

            // This is telling us what axis to report status for
            byte[] bytes = BitConverter.GetBytes(1);
            data[4] = bytes[0];
            data[5] = bytes[1];
            data[6] = bytes[2];
            data[7] = bytes[3];

            return data;
        }

        /// <summary>
        /// Same three words and layout as FlowSet, under code 5.
        /// </summary>
        public byte[] StageSet()
        {
            int idx = 0;
            byte[] data = new byte[16];

            data[idx] = 5;
            idx += 1;

            data[idx++] = 0x00;
            data[idx++] = (byte)(3);          // Command index must increment by 1 for each stage
            data[idx] = 0;
            idx += 1;

            byte[] bytes = BitConverter.GetBytes(10000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(20000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(123456789);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Read frame for code 5. Byte 0 is 0x85, byte 1 is zero, and the words are 3, 0 and 0.
        /// </summary>
        public byte[] StageGet()
        {
            byte[] data = new byte[16];

            int idx = 0;

            // Set command
            data[idx] = 5;
            data[idx] = (byte)(data[idx] + TT_READ_TRANSACTION);
            idx += 1;

            data[idx++] = 0;
            data[idx++] = (byte)(3);         // Command index must increment by 1 for each axis
            data[idx] = 0;
            data[idx] = (byte)(data[idx] + TT_RESPONSE_REQUEST);
            idx += 1;

            // This is telling us what values to report for
            byte[] bytes = BitConverter.GetBytes(3);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(0);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(0);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Write frame for code 6. It carries the four words 15, 2000, 3000 and 4000 in the order
        /// of the list above, so the frame is 20 bytes and byte 2 is 4.
        /// </summary>
        public byte[] EventSet()
        {
            // eventSettings.format  - 15
            // eventSettings.delay1  - 2000
            // eventSettings.duration1  - 3000
            // eventSettings.delay2  - 4000
            int idx = 0;
            byte[] data = new byte[20];

            data[idx] = 6;
            idx += 1;

            // For hard coded values FLAG[1][1-18]
            data[idx++] = 0x00;
            data[idx++] = (byte)(4);
            data[idx] = 0;
            idx += 1;

            // For setting event id0
            byte[] bytes = BitConverter.GetBytes(15);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(2000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(3000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(4000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Read frame for code 6 with byte 0 = 0x86 and byte 2 = 5. The first word is 5 and the
        /// loop adds four zero words, so the total is 4 + 4 + 16 = 24 bytes.
        /// </summary>
        public byte[] EventGet()
        {
            int idx = 0;
            byte[] data = new byte[24];

            // Set command
            data[idx] = 6;
            data[idx] = (byte)(data[idx] + TT_READ_TRANSACTION);
            idx += 1;

            // Set commands based on how many event settings we're asking data for
            byte[] bytes;
            data[idx++] = 0x00;
            data[idx++] = (byte)(5);
            data[idx] = 0;
            data[idx] = (byte)(data[idx] + TT_RESPONSE_REQUEST);
            idx++;

            // This is the number of FLAG1 which is push in for comparison between c Interface
            bytes = BitConverter.GetBytes(5);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            // 5 settings here would be nice to have a better way of doing it
            for (int i = 0; i < 4; i++)
            {
                // The four passes fill bytes 8-23, so the loop bound, the array size and byte 2
                // must be changed together.
                bytes = BitConverter.GetBytes(0);
                data[idx++] = bytes[0];
                data[idx++] = bytes[1];
                data[idx++] = bytes[2];
                data[idx++] = bytes[3];
            }

            return data;
        }

        /// <summary>
        /// Write frame for code 7 with byte 1 = 1 and byte 2 = 2. It carries the words 1 and 2 in
        /// 12 bytes.
        /// </summary>
        public byte[] MiscIoSet()
        {
            int idx = 0;
            byte[] data = new byte[12];

            data[idx] = 7;
            idx += 1;


            data[idx++] = 0x01;
            data[idx++] = (byte)(2);
            data[idx] = 0;
            idx++;

            // Only two values to send, but we'll leave this here in case we need more
            byte[] bytes = BitConverter.GetBytes(1);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(2);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Read frame for code 7. Byte 0 is 0x87, byte 1 is zero and byte 2 is 3. The first word is
        /// 3 and the loop adds two zero words, giving 16 bytes.
        /// </summary>
        public byte[] MiscIoGet()
        {
            int idx = 0;
            byte[] data = new byte[16];

            data[idx] = 7;
            data[idx] = (byte)(data[idx] + TT_READ_TRANSACTION);
            idx += 1;

            data[idx++] = 0x00;
            data[idx++] = (byte)(3);
            data[idx] = 0;
            data[idx] = (byte)(data[idx] + TT_RESPONSE_REQUEST);
            idx++;

            byte[] bytes;
            // This is the value to query
            bytes = BitConverter.GetBytes(3);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            // This two settings
            for (int i = 0; i < 2; i++)
            {
                // The two passes fill bytes 8-15, which is the end of the 16-byte array.
                bytes = BitConverter.GetBytes(0);
                data[idx++] = bytes[0];
                data[idx++] = bytes[1];
                data[idx++] = bytes[2];
                data[idx++] = bytes[3];
            }
            return data;
        }

        /// <summary>
        /// Header-only read with byte 0 = 0x44 + 0x80 = 0xC4 and subCmd in byte 1. For subCmd 1 the
        /// result is C4 01 00 40. Convert.ToByte throws OverflowException for any subCmd outside
        /// 0-255, such as 256 or -1.
        /// </summary>
        public byte[] GetVersion(int subCmd)
        {
            byte[] data = new byte[4];

            int idx = 0;
            data[idx] = 0x44;
            data[idx] = (byte)(data[idx] + (byte)0x80);
            idx += 1;
            data[idx] = Convert.ToByte(subCmd);
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;

            return data;
        }

        /// <summary>
        /// Write frame for code 70 (0x46) with the same three words as FlowSet. SystemStatusGet
        /// uses the same code 0x46 as a header-only read.
        /// </summary>
        public byte[] SystemStatusSet()
        {
            int idx = 0;
            byte[] data = new byte[16];

            data[idx] = 70;
            idx += 1;

            data[idx++] = 0x00;
            data[idx++] = (byte)(3);          // Command index must increment by 1 for each axis
            data[idx] = 0;
            idx += 1;

            byte[] bytes = BitConverter.GetBytes(10000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(20000);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            bytes = BitConverter.GetBytes(123456789);
            data[idx++] = bytes[0];
            data[idx++] = bytes[1];
            data[idx++] = bytes[2];
            data[idx++] = bytes[3];

            return data;
        }

        /// <summary>
        /// Gives C6, then subCmd, then 00 40. The same 0-255 range rule as GetVersion applies to
        /// subCmd.
        /// </summary>
        public byte[] SystemStatusGet(int subCmd)
        {
            byte[] data = new byte[4];

            int idx = 0;
            data[idx] = 0x46;
            data[idx] = (byte)(data[idx] + (byte)0x80);
            idx += 1;
            data[idx] = Convert.ToByte(subCmd);
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;

            return data;
        }

        /// <summary>
        /// Gives C7 01 00 40. IgnoreJobDefFileClear builds the same frame with 02 in byte 1.
        /// </summary>
        public byte[] IgnoreJobDefFileSet()
        {
            byte[] data = new byte[4];

            int idx = 0;
            data[idx] = 0x47;
            data[idx] = (byte)(data[idx] + (byte)0x80);
            idx += 1;
            data[idx] = 0x01;
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;

            return data;
        }

        /// <summary>
        /// Gives C7 02 00 40.
        /// </summary>
        public byte[] IgnoreJobDefFileClear()
        {
            byte[] data = new byte[4];

            int idx = 0;
            data[idx] = 0x47;
            data[idx] = (byte)(data[idx] + (byte)0x80);
            idx += 1;
            data[idx] = 0x02;
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;

            return data;
        }

        /// <summary>
        /// Read of code 0x45 variant 0, giving C5 00 00 40. This is the only probe frame that sets
        /// the read bit.
        /// </summary>
        public byte[] RequestProbePort()
        {
            byte[] data = new byte[4];

            int idx = 0;
            data[idx] = 0x45;
            data[idx] = (byte)(data[idx] + (byte)0x80);
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;

            return data;
        }

        /// <summary>
        /// Gives 45 01 00 40. The response bit is set but the read bit is not added to byte 0.
        /// </summary>
        public byte[] ProbeManualTrigger()
        {
            byte[] data = new byte[4];

            int idx = 0;
            data[idx] = 0x45;
            idx += 1;
            data[idx] = 0x01;
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;

            return data;
        }

        /// <summary>
        /// Code 0x45 variant 2, followed by a one-byte text length and the ASCII text with no
        /// padding. For "axis.head.x" (11 bytes) the array is 5 + 11 = 16 bytes. Byte 2 is 3, the
        /// length byte 11 goes at index 4, and the text fills indexes 5-15, so the payload is
        /// exactly three words.
        /// </summary>
        public byte[] ProbeInsert()
        {
            string axisProber = "axis.head.x";

            int idx = 0;
            byte[] bytesAxis = System.Text.Encoding.ASCII.GetBytes(axisProber);
            byte[] data = new byte[5 + bytesAxis.Length];
            data[idx] = 0x45;
            idx += 1;
            data[idx] = 0x02;
            idx += 1;
            // This is a ceiling division: 11 / 4 = 2, and the remainder of 3 adds 1, giving 3. A
            // text of exactly 8 bytes would give 2 with no increment.
            data[idx] = Convert.ToByte(bytesAxis.Length / 4);
            if ((bytesAxis.Length % 4) > 0)
            {
                data[idx] += 1;  // Partial extra longs to send
            }
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;
            // Convert.ToByte throws OverflowException if the text is longer than 255 bytes.
            data[idx] = Convert.ToByte(bytesAxis.Length);
            idx += 1;
            for (int i = 0; i < bytesAxis.Length; i++)
            {
                data[idx] = bytesAxis[i];
                idx += 1;
            }

            return data;
        }

        /// <summary>
        /// Gives 45 03 00 40. It is header-only, like ProbeManualTrigger.
        /// </summary>
        public byte[] ProbeRemoveAll()
        {
            byte[] data = new byte[4];

            int idx = 0;
            data[idx] = 0x45;
            idx += 1;
            data[idx] = 0x03;
            idx += 1;
            data[idx] = 0x00;
            idx += 1;
            data[idx] = 0x00;
            data[idx] = (byte)(data[idx] + (byte)0x40);
            idx += 1;

            return data;
        }
    }
}

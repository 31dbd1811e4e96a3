/*
 * Models one received command word and its payload for display. The constructor splits the word
 * into header fields and flag bits through decode helpers, sizes a payload buffer from the decoded
 * length, and works out the reply header. Payload bytes are then fed in one at a time, in network
 * or little-endian order, through a shared byte counter that fills the buffer word by word. Once
 * enough bytes have arrived, GetReadLengthFromPayload0 reads the requested reply length from the
 * first payload word for read commands. ToString, with AppendFlags, renders the decoded fields as
 * one line of text.
 */
using System;
using System.Text;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    public class ViewModelCommand : ViewModelBaseDispatcher
    {
        /// <summary>
        /// Reply length in words, taken from the first payload word. It stays 0 until
        /// GetReadLengthFromPayload0 runs, and it is 0 for commands that are not reads.
        /// </summary>
        private uint responseLengthWords;
        private uint command;
        private uint headerCommand;
        private uint headerSub;
        private uint headerLength;
        private uint payloadSizeBytes;
        private uint[] data;
        /// <summary>
        /// Count of payload bytes appended so far by either append method. Divided by 4 it gives
        /// the word being filled, so each method carries on where the other left off.
        /// </summary>
        private int bytesAppended;
        private bool isRead;
        private bool isResponseRequested;
        private bool isResponse;
        private uint flags;
        private bool isInCommandMode;
        private uint responseHeader;

        public ViewModelCommand(uint command)
        {
            this.command = command;
            // Keeps the low 16 bits of the command and sets bit 31; for example 0x1234ABCD gives
            // 0x8000ABCD.
            responseHeader = ((command & 0xffff) | 0x8000_0000);
            HeaderCommand = command.HeaderCommandDecode();
            headerSub = command.HeaderSubDecode();
            headerLength = command.HeaderLengthDecode();
            // One uint per length unit, so the buffer holds headerLength words and
            // PayloadSizeBytes is four times that. A length of 0 gives an empty buffer, and any
            // append then throws.
            data = new uint[headerLength];
            payloadSizeBytes = headerLength * 4;
            // A command with no payload bytes is treated as command mode.
            isInCommandMode = payloadSizeBytes == 0;
            flags = command.HeaderFlagsDecode();
            IsRead = command.ReadDecode() != 0;
            IsResponseRequested = command.HeaderTTRReqDecode() != 0;
            IsResponse = command.HeaderTTRespDecode() != 0;
        }

        public uint Command
        {
            get => command;

            private set
            {
                if (command != value)
                {
                    command = value;
                    OnPropertyChanged();
                }
            }
        }

        public uint HeaderCommand
        {
            get => headerCommand;

            private set
            {
                if (headerCommand != value)
                {
                    headerCommand = value;
                    OnPropertyChanged();
                }
            }
        }

        public uint HeaderSub
        {
            get => headerSub;

            private set
            {
                if (headerSub != value)
                {
                    headerSub = value;
                    OnPropertyChanged();
                }
            }
        }

        public uint HeaderLength
        {
            get => headerLength;

            private set
            {
                if (headerLength != value)
                {
                    headerLength = value;
                    OnPropertyChanged();
                }
            }
        }

        public uint PayloadSizeBytes
        {
            get => payloadSizeBytes;

            private set
            {
                if (payloadSizeBytes != value)
                {
                    payloadSizeBytes = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsInCommandMode
        {
            get => isInCommandMode;

            private set
            {
                if (isInCommandMode != value)
                {
                    isInCommandMode = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsRead
        {
            get => isRead;

            private set
            {
                if (isRead != value)
                {
                    isRead = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsResponseRequested
        {
            get => isResponseRequested;

            private set
            {
                if (isResponseRequested != value)
                {
                    isResponseRequested = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsResponse
        {
            get => isResponse;

            private set
            {
                if (isResponse != value)
                {
                    isResponse = value;
                    OnPropertyChanged();
                }
            }
        }

        public uint[] Data => data;

        public uint ResponseLengthWords
        {
            get => responseLengthWords;

            private set
            {
                if (responseLengthWords != value)
                {
                    responseLengthWords = value;
                    OnPropertyChanged();
                }
            }
        }

        public void AppendDataByteNetworkOrder(byte byteNetworkOrder)
        {
            // Each word takes four bytes, so bytes 0 to 3 land in data[0], bytes 4 to 7 in
            // data[1], and so on. Once the index reaches headerLength the buffer is full and the
            // byte is rejected.
            var indexData = bytesAppended / 4;
            if (indexData >= headerLength)
            {
                throw new Exception("Buffer overflow");
            }

            //Big-Endian like the network.
            data[indexData] <<= 8;
            // Together with the shift above, each new byte pushes earlier bytes up by 8 bits, so
            // after four calls the first byte sits at the top: 0x12, 0x34, 0x56, 0x78 give
            // 0x12345678. The word starts at 0 from the array allocation, so the first shift has
            // no effect.
            data[indexData] += byteNetworkOrder;

            ++bytesAppended;
        }

        // The ICS and 327xx are Little-Endian systems, So shift Little-Endian data into the data word
        // accordingly.
        public void AppendDataByteLittleEndian(byte byteLittleEndian)
        {
            var indexData = bytesAppended / 4;
            // Gives offsets 0, 8, 16 and 24 for the four bytes of a word, so 0x78, 0x56, 0x34,
            // 0x12 give 0x12345678.
            var shiftC = (bytesAppended % 4) * 8; // Byte-wise, little-endian bit shift offset.
            if (indexData >= headerLength)
            {
                throw new Exception("Buffer overflow");
            }

            //Little Endian like the received samples.
            uint x = (uint)byteLittleEndian << shiftC;
            // Adding places the byte at its offset without disturbing bytes already written,
            // because those occupy different bit positions.
            data[indexData] += x;

            ++bytesAppended;
        }

        public uint GetReadLengthFromPayload0()
        {
            // The field is reset directly, so a non-read command always returns 0 and the reset
            // raises no change notification.
            responseLengthWords = 0;

            if (IsRead)
            {
                // The first payload word is complete only after four bytes. With fewer, data[0]
                // would hold a partial value, so the call throws instead.
                if (bytesAppended < sizeof(uint))
                {
                    throw new Exception("ReadResponse length has not been set.");
                }

                // Assigned to the field; the property getter below returns this same value.
                responseLengthWords = data[0];
            }

            return ResponseLengthWords;
        }

        public StringBuilder AppendFlags(StringBuilder sb)
        {
            // A null builder is returned unchanged, with nothing appended.
            if (sb != null)
            {
                sb.Append(" Flags: ").Append(flags.ToString("X"));
                // Each flag is printed in upper case when set and lower case when clear; for
                // example, a read command with no other flags set adds " READ req resp cmd" after
                // the hex flags.
                sb.Append(IsRead ? " READ" : " read");
                sb.Append(IsResponseRequested ? " REQ" : " req");
                sb.Append(IsResponse ? " RESP" : " resp");
                sb.Append(isInCommandMode ? " CMD" : " cmd");
            }

            return sb;
        }

        public override string ToString()
        {
            #pragma warning disable CA1305
            // CA1305 is suppressed because the hex ToString calls below pass no format provider.
            StringBuilder sb = new StringBuilder("Command: ");
            sb.Append(command.ToString("X8"));
            sb.Append(" Code: ").Append(headerCommand.ToString("X"));
            sb.Append(" Sub: ").Append(headerSub.ToString("X"));
            // The length is shown in words, followed by the byte count in parentheses, for example
            // "Length: 3 (12)".
            sb.Append(" Length: ").Append(headerLength).Append(" (").Append(payloadSizeBytes).Append(")");
            AppendFlags(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Computed once in the constructor from the command word.
        /// </summary>
        public uint ResponseHeader => responseHeader;
    }
}

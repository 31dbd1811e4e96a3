using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using ScanControllerEmulator.ViewModels;
using Utilities.OutputArea;
using Xunit;

namespace Tests.ScanControllerEmulatorTests
{
    // Real ECI bytes to the command/message/signal-monitor processors over loopback.
    public class ProtocolTests : IDisposable
    {
        private const uint ResponseRequested = 0x40000000u;
        private readonly EmulatorHarness emulator = new EmulatorHarness();

        public void Dispose() => emulator.Dispose();

        private NetworkStream Messages() => emulator.Connect(s => new ViewModelProcessorTCPMessages(emulator.Root, new ViewModelTCPListenerMessages(emulator.Root, DisplayMessage.MessageOrigin.Messages, "m", 0, DisplayMessage.MessageSource.IncomingMessages), s));

        private static void Send(NetworkStream stream, CommandCommand command, byte sub, bool wantResponse, params uint[] payload)
        {
            uint header = (uint)command | ((uint)sub << 8) | ((uint)payload.Length << 16) | (wantResponse ? ResponseRequested : 0);
            var bytes = new[] { header }.Concat(payload).SelectMany(BitConverter.GetBytes).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        // Returns header, status and data words of one response.
        private static uint[] Receive(NetworkStream stream)
        {
            var head = EmulatorHarness.ReadExactly(stream, 8);
            uint header = BitConverter.ToUInt32(head, 0);
            int dataWords = (int)((header >> 16) & 0xFF) - 1;
            var data = EmulatorHarness.ReadExactly(stream, dataWords * 4);
            return new[] { header, BitConverter.ToUInt32(head, 4) }.Concat(Enumerable.Range(0, dataWords).Select(i => BitConverter.ToUInt32(data, i * 4))).ToArray();
        }

        private static uint[] Ask(NetworkStream stream, CommandCommand command, byte sub, params uint[] payload)
        {
            Send(stream, command, sub, true, payload);
            return Receive(stream);
        }

        // A request as 021's Messages makes it (Messages is internal to 021: the same bytes).
        private static uint[] Ask(NetworkStream stream, params byte[] request)
        {
            stream.Write(request, 0, request.Length);
            return Receive(stream);
        }

        private static string Text(uint[] response)
        {
            var bytes = response.Skip(2).SelectMany(BitConverter.GetBytes).ToArray();
            return Encoding.ASCII.GetString(bytes, 1, bytes[0]);
        }

        [Fact]
        public void SystemStatusNamesTheHostOnTheCommandPortOnly()
        {
            var commands = emulator.Connect(s => new ViewModelProcessorTCPCommands(emulator.Root, new ViewModelTCPListenerCommands(emulator.Root, DisplayMessage.MessageOrigin.Commands, "c", 0, DisplayMessage.MessageSource.IncomingCommands), s));
            var reply = Ask(commands, CommandCommand.SW_SYS_STATUS, 0);
            Assert.Equal(0x80FF0046u, reply[0]);
            Assert.Equal(254, reply.Length - 2);
            Assert.Equal("emulator.local", Text(reply));

            Assert.Equal("System Not Locked", Text(Ask(Messages(), CommandCommand.SW_SYS_STATUS, 0)));
        }

        [Fact]
        public void VersionRetrievalNamesTheFilesOfTheController()
        {
            var messages = Messages();
            // Messages.GetVersion(2) and GetVersion(3): VERSION_RETRIEVAL 0x44 with the read flag 0x80, the subcommand, no payload, response request 0x40
            Assert.Equal("/tmp/evraria-part-record.xml", Text(Ask(messages, 0xC4, 0x02, 0x00, 0x40)));
            Assert.Equal("/tmp/rpm-output.txt", Text(Ask(messages, 0xC4, 0x03, 0x00, 0x40)));
        }

        [Fact]
        public void LaserPortWritesAreReadBack()
        {
            var messages = Messages();
            Ask(messages, CommandCommand.LASER, (byte)CommandSub.SET_PORT_C, 0x0Fu);
            Ask(messages, CommandCommand.LASER, (byte)CommandSub.CLEAR_PORT_C, 0x05u);
            Assert.Equal(0x0Au, Ask(messages, CommandCommand.LASER, (byte)CommandSub.READ_PORT_C)[2]);
            Ask(messages, CommandCommand.LASER, (byte)CommandSub.SET_LASER_OUT, 0x3u);
            Assert.Equal(0x3u, emulator.Root.LaserOut.Register);
            Assert.Equal(0u, Ask(messages, CommandCommand.LASER, (byte)CommandSub.READ_PORT_A)[2]);
        }

        [Fact]
        public void FlowCountersShowInTheBridgeStatus()
        {
            var messages = Messages();
            Ask(messages, CommandCommand.FLOW, (byte)CommandSub.FLOW_EOJ, 5u, 1u, 1u);
            Ask(messages, CommandCommand.FLOW, (byte)CommandSub.FLOW_EOJ, 5u, 1u, 1u);
            Ask(messages, CommandCommand.FLOW, (byte)CommandSub.FLOW_EOO, 2u, 3u);
            // Messages.BridgeStatusRequest: READ_BRIDGE 0x40 with the read flag, subcommand STATUS 0
            var status = Ask(messages, 0xC0, 0x00, 0x00, 0x40).Skip(2).ToArray();
            Assert.Equal(11, status.Length);
            // objects, event (enable bit 3), job, object, frame, frames, jobs
            Assert.Equal(new uint[] { 2, 8, 5, 2, 3, 2, 2 }, new[] { status[1], status[3], status[5], status[6], status[7], status[8], status[9] });

            Ask(messages, CommandCommand.FLOW, (byte)CommandSub.FLOW_CONTROL_SET, 0x100u);
            Assert.Equal(0u, Ask(messages, CommandCommand.READ_BRIDGE, (byte)CommandSub.STATUS)[2 + 1]);
        }

        [Fact]
        public void AutoStatusSendsBridgeStatusUnasked()
        {
            var messages = Messages();
            // Messages.AutoStatusOn: AUTO_STATUS 0x41, subcommand ON 1, one payload word (normal mode 0), no response asked
            var on = new byte[] { 0x41, 0x01, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 };
            messages.Write(on, 0, on.Length);
            var unasked = Receive(messages);
            Assert.Equal(0x80000000u | ((uint)CommandSub.ON << 8) | (uint)CommandCommand.AUTO_STATUS, unasked[0] & 0xFF00FFFFu);
            Assert.Equal(13, unasked.Length);
        }

        [Fact]
        public void LaserMonitorAndUnknownCommandsGetTheirReplySizes()
        {
            var messages = Messages();
            Assert.Equal(2, Ask(messages, CommandCommand.LASER_MONITOR, (byte)CommandSub.GET_LASER_STATUS).Length - 2);
            Assert.Equal(81, Ask(messages, CommandCommand.LASER_MONITOR, (byte)CommandSub.GET_ERROR_INFO).Length - 2);
            var unknown = Ask(messages, CommandCommand.AXIS, 0x42, 7u);
            Assert.Equal(0x80FF4201u, unknown[0]);
        }

        [Fact]
        public void OnlyRequestedResponsesAreSent()
        {
            var messages = Messages();
            Send(messages, CommandCommand.LASER, (byte)CommandSub.SET_PORT_C, false, 0x1u);
            var reply = Ask(messages, CommandCommand.LASER, (byte)CommandSub.READ_PORT_C);
            Assert.Equal((uint)CommandSub.READ_PORT_C, (reply[0] >> 8) & 0xFF);
            Assert.Equal(0x1u, reply[2]);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using ScanControllerEmulator.ViewModels;

namespace Tests.ScanControllerEmulatorTests
{
    // ViewModelMain's constructor builds the WPF output areas (012 OutputArea: PresentationCore), which
    // Mono cannot load. The view model is made without it and given what its constructor and
    // Initialize set up for the processors (settings, ports, bridge status, host name, auto-status timer).
    // A processor is made as its listener makes it: with the accepted end of a loopback connection.
    internal sealed class EmulatorHarness : IDisposable
    {
        public readonly ViewModelMain Root;
        public readonly string DataRoot = Path.Combine(Path.GetTempPath(), "sce-" + Guid.NewGuid().ToString("N"));
        private readonly TcpListener accepter = new TcpListener(IPAddress.Loopback, 0);

        public EmulatorHarness()
        {
            Root = (ViewModelMain)FormatterServices.GetUninitializedObject(typeof(ViewModelMain));
            var settings = new ViewModelEmulatorSettings(Root) { DataRootFolder = DataRoot };
            Set("viewModelEmulatorSettings", settings);
            Set("portA", new ViewModelBindableRegisterGroupSelectionAndStrobe("Group Selection and Strobe", "Port A:", 32, 0));
            Set("portB", new ViewModelBindableRegister("Port B:", 32, 0));
            Set("portC", new ViewModelBindableRegister("Port C:", 32, 0));
            Set("laserOut", new ViewModelBindableRegister("Laser Out:", 32, 0));
            Set("bridgeStatus", new BridgeStatus(Root));
            Set("bridgeStatusGenerators", new Dictionary<ViewModelProcessorTCP, EciResponseParameters>());
            Set("bridgeDelayms", 1000u);
            Set("hostName", "emulator.local");
            typeof(ViewModelMain).GetMethod("InitializeBridgeStatusTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Root, null);
            Directory.CreateDirectory(DataRoot);
            accepter.Start();
        }

        private void Set(string field, object value) =>
            typeof(ViewModelMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Root, value);

        // Connects a client and hands the accepted socket to the processor made by create.
        public NetworkStream Connect(Func<Socket, ViewModelProcessorRoot> create)
        {
            var client = new TcpClient();
            client.Connect((IPEndPoint)accepter.LocalEndpoint);
            create(accepter.AcceptSocket());
            var stream = client.GetStream();
            stream.ReadTimeout = 10000;
            return stream;
        }

        public static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(buffer, read, count - read);
                if (n == 0) { throw new EndOfStreamException(); }
            }
            return buffer;
        }

        public void Dispose()
        {
            accepter.Stop();
            try { Directory.Delete(DataRoot, true); } catch (IOException) { }
        }
    }
}

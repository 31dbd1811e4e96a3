using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Examples
{
    /// <summary>
    /// Stands in for the message port of a scan controller, speaking the ECI requests as 021's Messages
    /// sends them (command in the low 7 bits of the first byte, subcommand in the second, payload words in
    /// the third, response request 0x40 in the fourth): VERSION_RETRIEVAL (0x44) subcommand 2 is answered
    /// with the path of the controller's part record, subcommand 3 with that of its RPM list, in the reply
    /// layout of 011's emulator (header with the response flag and the word count, status word, a length
    /// byte and the path); any other request that asks for a response gets the status word only.
    /// </summary>
    internal static class ControllerMessagePort
    {
        public static void Start(IPAddress address, int port, string partRecordPath, string rpmListPath)
        {
            var listener = new TcpListener(address, port);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    Task.Run(() => Serve(client, partRecordPath, rpmListPath));
                }
            });
        }

        private static void Serve(TcpClient client, string partRecordPath, string rpmListPath)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var header = new byte[4];
                while (Read(stream, header) && Read(stream, new byte[4 * header[2]]))
                {
                    if ((header[3] & 0x40) == 0)
                    {
                        continue;
                    }
                    bool version = (header[0] & 0x7F) == 0x44;
                    string path = version && header[1] == 2 ? partRecordPath : version && header[1] == 3 ? rpmListPath : null;
                    var data = path == null ? new byte[0] : new[] { (byte)path.Length }.Concat(Encoding.ASCII.GetBytes(path)).ToArray();
                    Array.Resize(ref data, (data.Length + 3) / 4 * 4);
                    uint reply = 0x80000000u | (uint)(1 + data.Length / 4) << 16 | (uint)header[1] << 8 | header[0];
                    var bytes = BitConverter.GetBytes(reply).Concat(BitConverter.GetBytes(0u)).Concat(data).ToArray();
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        private static bool Read(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using Cognex.VisionPro;
using Cognex.VisionPro.PMAlign;
using CognexIpc;
using Xunit;

namespace Tests.CognexIpcTests
{
    public class PayloadSerializerTests
    {
        [Fact]
        public void RoundTripsToolsNullStringsAndBitmaps()
        {
            var tool = new CogPMAlignTool { Name = "fiducial" };
            tool.RunParams.AcceptThreshold = 0.8;
            var back = PayloadSerializer.DeserializeVpObject<CogPMAlignTool>(PayloadSerializer.SerializeVpObject(tool));
            Assert.Equal("fiducial", back.Name);
            Assert.Equal(0.8, back.RunParams.AcceptThreshold);
            // The client's null markup travels as a message of its own.
            Assert.Null(PayloadSerializer.DeserializeVpObject<CogGraphicCollection>(PayloadSerializer.SerializeVpObject(null)));
            Assert.Equal("Unknown 'Ä'", PayloadSerializer.DeserializeString(PayloadSerializer.SerializeString("Unknown 'Ä'")));

            using (var bmp = new Bitmap(3, 2, PixelFormat.Format24bppRgb))
            {
                bmp.SetPixel(2, 1, Color.FromArgb(10, 20, 30));
                using (var copy = PayloadSerializer.DeserializeBitmap(PayloadSerializer.SerializeBitmap(bmp)))
                {
                    Assert.Equal(PixelFormat.Format32bppArgb, copy.PixelFormat);
                    Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), copy.GetPixel(2, 1).ToArgb());
                }
            }
        }
    }

    public class PipeTransportTests
    {
        [Fact]
        public void MessagesKeepTheirBoundariesAndAClosedPipeThrows()
        {
            string suffix = Guid.NewGuid().ToString("N");
            using (var server = PipeTransport.CreateServerPipe(suffix))
            using (var client = PipeTransport.CreateClientPipe(suffix))
            {
                var connected = server.WaitForConnectionAsync();
                client.Connect(5000);
                connected.Wait();
                PipeTransport.WriteOk(client);
                PipeTransport.WriteMessage(client, new byte[0]);
                Assert.Equal("OK", PayloadSerializer.DeserializeString(PipeTransport.ReadMessage(server)));
                // An empty message (a null argument) is read without waiting for more bytes.
                var empty = Task.Run(() => PipeTransport.ReadMessage(server));
                Assert.True(empty.Wait(5000));
                Assert.Empty(empty.Result);

                var big = new byte[10000];
                big[9999] = 7;
                PipeTransport.WriteMessage(client, big);
                PipeTransport.WriteErr(client);
                client.Dispose();
                Assert.Equal(big, PipeTransport.ReadMessage(server));
                Assert.Equal("ERR", PayloadSerializer.DeserializeString(PipeTransport.ReadMessage(server)));
                Assert.Throws<EndOfStreamException>(() => PipeTransport.ReadMessage(server));
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Implementation;
using Cognex.VisionPro.PMAlign;
using CognexIpc;
using Xunit;

namespace Tests.CognexDesignWorkerTests
{
    /// <summary>
    /// Starts CognexDesignWorker.exe from where 006's CognexDesignIpcClient looks for it and speaks the client's
    /// protocol over the pipe (the client itself stays behind the Cognex licence gate, which refuses here).
    /// </summary>
    public class CognexDesignWorkerTests
    {
        private static readonly string WorkerExe = Path.Combine(
            Path.GetDirectoryName(typeof(PriraTor.Scanner).Assembly.Location), "CognexDesignWorker", IpcConstants.CognexDesignHostExeName);

        /// <summary>Sends the command, then each argument after an OK; returns the last status and the message after it.</summary>
        private static (string Status, byte[] Answer) Run(string command, string editorTitle, params object[] args)
        {
            string suffix = Guid.NewGuid().ToString("N");
            using (var pipe = PipeTransport.CreateServerPipe(suffix))
            using (var worker = Process.Start(new ProcessStartInfo(WorkerExe, suffix) { UseShellExecute = false }))
            {
                pipe.WaitForConnection();
                PipeTransport.WriteStr(pipe, command);
                string status = PayloadSerializer.DeserializeString(PipeTransport.ReadMessage(pipe));
                for (int i = 0; i < args.Length && status == IpcConstants.ResponseOk; i++)
                {
                    PipeTransport.WriteMessage(pipe, PayloadSerializer.SerializeVpObject(args[i]));
                    if (editorTitle != null)
                        Assert.True(X11Windows.Close(editorTitle), editorTitle + " editor not shown");
                    status = PayloadSerializer.DeserializeString(PipeTransport.ReadMessage(pipe));
                }
                byte[] answer = PipeTransport.ReadMessage(pipe);
                Assert.True(worker.WaitForExit(10000));
                return (status, answer);
            }
        }

        [Theory]
        [InlineData(IpcConstants.CmdEditPM, "PatMax", typeof(CogPMAlignTool))]
        [InlineData(IpcConstants.CmdEditCaliper, "Caliper", typeof(CogCaliperTool))]
        [InlineData(IpcConstants.CmdEditBlob, "Blob", typeof(CogBlobTool))]
        [InlineData(IpcConstants.CmdEditFindLine, "Edge Segment", typeof(CogFindLineTool))]
        [InlineData(IpcConstants.CmdEditFindCircle, "Circle", typeof(CogFindCircleTool))]
        [InlineData(IpcConstants.CmdEditFindEllipse, "Ellipse", typeof(CogFindEllipseTool))]
        public void EditorFormOpensOnTheToolAndHandsItBack(string command, string editorTitle, Type toolType)
        {
            var tool = (CogToolBase)Activator.CreateInstance(toolType);
            tool.Name = "sent";
            var (status, answer) = Run(command, editorTitle, tool);
            Assert.Equal(IpcConstants.ResponseOk, status);
            var back = PayloadSerializer.DeserializeVpObject<CogToolBase>(answer);
            Assert.IsType(toolType, back);
            Assert.Equal("sent", back.Name);
        }

        [Fact]
        public void BitmapsShowTheImageWithItsGraphics()
        {
            var image = new CogImage8Grey(40, 30);
            for (int i = 0; i < image.Pixels.Length; i++)
                image.Pixels[i] = 100;
            var markup = new CogGraphicCollection { new CogLineSegment { StartX = 0, StartY = 10, EndX = 39, EndY = 10, Color = CogColorConstants.Red } };
            var results = new CogCompositeShape();
            results.Shapes.Add(new CogRectangle { X = 5, Y = 5, Width = 10, Height = 10, Color = CogColorConstants.Blue });

            foreach (var (command, graphics, x, y, color) in new (string, object, int, int, Color)[]
            {
                (IpcConstants.CmdGetTrainingBmp, markup, 20, 10, Color.Red),
                (IpcConstants.CmdGetResultBmp, results, 5, 10, Color.Blue),
                (IpcConstants.CmdGetTrainingBmp, null, 20, 10, Color.FromArgb(100, 100, 100)),
            })
            {
                var (status, png) = Run(command, null, image, graphics);
                Assert.Equal(IpcConstants.ResponseOk, status);
                using (var bmp = PayloadSerializer.DeserializeBitmap(png))
                {
                    Assert.Equal(new Size(40, 30), bmp.Size);
                    Assert.Equal(color.ToArgb(), bmp.GetPixel(x, y).ToArgb());
                    Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), bmp.GetPixel(30, 25).ToArgb());
                }
            }
        }

        [Fact]
        public void UnknownCommandIsAnsweredErrWithItsText()
        {
            var (status, answer) = Run("Frobnicate", null);
            Assert.Equal(IpcConstants.ResponseErr, status);
            Assert.Equal("Unknown command 'Frobnicate'", PayloadSerializer.DeserializeString(answer));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Implementation;
using Cognex.VisionPro.PMAlign;
using CognexIpc;

namespace Examples
{
    /// <summary>
    /// 004 CognexDesignWorker driven the way PriraTor's CognexDesignIpcClient drives it once its Cognex licence gate
    /// lets it (the gate refuses here): create the pipe, start &lt;PriraTor folder&gt;/CognexDesignWorker/CognexDesignWorker.exe
    /// with the pipe suffix, send one command and its arguments. Args: [command] [png path]. An Edit… command opens
    /// the editor form on a new tool: close it to get the tool back.
    /// </summary>
    public static class CognexDesignWorkerExample
    {
        public static void Run(string[] args)
        {
            string command = args.Length > 0 ? args[0] : IpcConstants.CmdGetTrainingBmp;
            var image = new CogImage8Grey(64, 48);
            for (int i = 0; i < image.Pixels.Length; i++)
                image.Pixels[i] = (byte)(i % 64 * 4);
            var circle = new CogCircle { CenterX = 32, CenterY = 24, Radius = 15, Color = CogColorConstants.Red };
            var results = new CogCompositeShape();
            results.Shapes.Add(circle);
            var arguments = new Dictionary<string, object[]>
            {
                [IpcConstants.CmdEditPM] = new object[] { new CogPMAlignTool() },
                [IpcConstants.CmdEditCaliper] = new object[] { new CogCaliperTool() },
                [IpcConstants.CmdEditBlob] = new object[] { new CogBlobTool() },
                [IpcConstants.CmdEditFindLine] = new object[] { new CogFindLineTool() },
                [IpcConstants.CmdEditFindCircle] = new object[] { new CogFindCircleTool() },
                [IpcConstants.CmdEditFindEllipse] = new object[] { new CogFindEllipseTool() },
                [IpcConstants.CmdGetTrainingBmp] = new object[] { image, new CogGraphicCollection { circle } },
                [IpcConstants.CmdGetResultBmp] = new object[] { image, results },
            };

            string exe = Path.Combine(Path.GetDirectoryName(typeof(PriraTor.Scanner).Assembly.Location), "CognexDesignWorker", IpcConstants.CognexDesignHostExeName);
            string suffix = Guid.NewGuid().ToString("N");
            using (var pipe = PipeTransport.CreateServerPipe(suffix))
            using (var worker = Process.Start(new ProcessStartInfo(exe, suffix) { UseShellExecute = false }))
            {
                pipe.WaitForConnection();
                PipeTransport.WriteStr(pipe, command);
                string status = PayloadSerializer.DeserializeString(PipeTransport.ReadMessage(pipe));
                foreach (object argument in arguments.TryGetValue(command, out var sent) ? sent : new object[0])
                {
                    if (status != IpcConstants.ResponseOk)
                        break;
                    PipeTransport.WriteMessage(pipe, PayloadSerializer.SerializeVpObject(argument));
                    status = PayloadSerializer.DeserializeString(PipeTransport.ReadMessage(pipe));
                }
                byte[] answer = PipeTransport.ReadMessage(pipe);
                if (status != IpcConstants.ResponseOk)
                    Console.WriteLine("{0}: {1}", status, PayloadSerializer.DeserializeString(answer));
                else if (command.StartsWith("Get"))
                {
                    string path = args.Length > 1 ? args[1] : command + ".png";
                    File.WriteAllBytes(path, answer);
                    using (var bmp = PayloadSerializer.DeserializeBitmap(answer))
                        Console.WriteLine("{0}: {1}x{2} PNG written to {3}", command, bmp.Width, bmp.Height, path);
                }
                else
                    Console.WriteLine("{0}: edited tool back: {1}", command, PayloadSerializer.DeserializeVpObject<CogToolBase>(answer).GetType().Name);
                worker.WaitForExit();
            }
        }
    }
}

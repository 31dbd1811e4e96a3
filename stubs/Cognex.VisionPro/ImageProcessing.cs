/*
 * Stand-in for Cognex.VisionPro.ImageProcessing: the image-convert tool, which really converts its
 * input to an 8-bit grey image.
 */
using System;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro.ImageProcessing
{
    public enum CogImageConvertRunModeConstants { Grey, Intensity }

    [Serializable]
    public class CogImageConvertRunParams : CogObjectBase
    {
        public CogImageConvertRunModeConstants RunMode { get; set; }
    }

    [Serializable]
    public class CogImageConvertTool : CogToolBase
    {
        public ICogImage InputImage { get; set; }
        public CogImageConvertRunParams RunParams { get; } = new CogImageConvertRunParams();
        public ICogImage OutputImage { get; private set; }

        public override void Run()
        {
            OutputImage = InputImage is CogImage8Grey grey ? grey.Copy() : InputImage == null ? null : new CogImage8Grey(InputImage.ToBitmap());
            RunStatus = new CogRunStatus { Result = OutputImage == null ? CogToolResultConstants.Error : CogToolResultConstants.Accept };
        }
    }
}

/*
 * Stand-in for Cognex.VisionPro.Blob: the blob tool and its results. Run needs the licensed vision
 * engine, which does not exist here: a run yields no blobs (no invented results).
 */
using System;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro.Blob
{
    [Flags]
    public enum CogBlobResultGraphicConstants { None = 0, Boundary = 1, CenterOfMass = 2, All = 3 }

    [Serializable]
    public class CogBlobResult : CogObjectBase
    {
        public int ID { get; set; }
        public double Area { get; set; }
        public double CenterOfMassX { get; set; }
        public double CenterOfMassY { get; set; }
        public double Angle { get; set; }

        public CogCompositeShape CreateResultGraphics(CogBlobResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogBlobResultCollection : CogResultsCollection<CogBlobResult>
    {
        internal CogBlobResultCollection() { }
    }

    [Serializable]
    public class CogBlobResults : CogObjectBase
    {
        private readonly CogBlobResultCollection _blobs = new CogBlobResultCollection();

        public int[] GetBlobIDs(bool topLevelOnly) => new int[_blobs.Count];

        public CogBlobResultCollection GetBlobs(bool topLevelOnly) => _blobs;

        public CogCompositeShape CreateResultGraphics(CogBlobResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogBlob : CogObjectBase
    {
        public int ConnectivityMinPixels { get; set; } = 10;
    }

    [Serializable]
    public class CogBlobTool : CogToolBase
    {
        public ICogImage InputImage { get; set; }
        public ICogRegion Region { get; set; }
        public CogBlob RunParams { get; set; } = new CogBlob();
        public CogBlobResults Results { get; private set; }

        public override void Run()
        {
            Results = new CogBlobResults();
            RunStatus = new CogRunStatus { Result = CogToolResultConstants.Error, Message = "No vision engine" };
        }
    }
}

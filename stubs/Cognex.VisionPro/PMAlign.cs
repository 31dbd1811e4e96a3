/*
 * Stand-in for Cognex.VisionPro.PMAlign: the pattern-match tool, pattern and results. Training and
 * searching need the licensed vision engine, which does not exist here: Train leaves the pattern
 * untrained and Run yields an empty result list (no invented results).
 */
using System;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro.PMAlign
{
    [Flags]
    public enum CogPMAlignResultGraphicConstants { None = 0, MatchRegion = 1, Origin = 2, MatchFeatures = 4, All = 7 }

    [Serializable]
    public class CogPMAlignPattern : CogObjectBase
    {
        public bool Trained { get; private set; }
        public ICogImage TrainImage { get; set; }
        public ICogRegion TrainRegion { get; set; }
        public CogTransform2DLinear Origin { get; set; } = new CogTransform2DLinear();

        public void Train() => Trained = false;

        public CogGraphicCollection CreateGraphicsCoarse(CogColorConstants color) => new CogGraphicCollection();

        public CogGraphicCollection CreateGraphicsFine(CogColorConstants color) => new CogGraphicCollection();
    }

    [Serializable]
    public class CogPMAlignRunParams : CogObjectBase
    {
        public int ApproximateNumberToFind { get; set; } = 1;
        public double AcceptThreshold { get; set; } = 0.5;
    }

    [Serializable]
    public class CogPMAlignResult : CogObjectBase
    {
        public double Score { get; set; }
        public CogTransform2DLinear Pose { get; set; } = new CogTransform2DLinear();

        public CogTransform2DLinear GetPose() => Pose;

        public CogCompositeShape CreateResultGraphics(CogPMAlignResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogPMAlignResults : CogResultsCollection<CogPMAlignResult>
    {
        public CogCompositeShape CreateResultGraphics(CogPMAlignResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogPMAlignTool : CogToolBase
    {
        public ICogImage InputImage { get; set; }
        public ICogRegion SearchRegion { get; set; }
        public CogPMAlignPattern Pattern { get; set; } = new CogPMAlignPattern();
        public CogPMAlignRunParams RunParams { get; set; } = new CogPMAlignRunParams();
        public CogPMAlignResults Results { get; private set; }

        public override void Run()
        {
            Results = new CogPMAlignResults();
            RunStatus = new CogRunStatus { Result = CogToolResultConstants.Error, Message = Pattern.Trained ? "No vision engine" : "Pattern not trained" };
        }
    }
}

/*
 * Stand-in for Cognex.VisionPro.Caliper: the caliper and the find-line/circle/ellipse tools with their
 * run parameters and results. Run needs a licensed vision engine, which does not exist here: a run
 * keeps the parameters, records an error status and yields an empty result list (no invented results).
 */
using System;
using System.Collections.Generic;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro.Caliper
{
    public enum CogCaliperResultGraphicConstants { None = 0, Edges = 1, Region = 2, All = 3 }

    [Flags]
    public enum CogFindLineResultGraphicConstants { None = 0, DataPoints = 1, CaliperRegion = 2, All = 3 }

    [Flags]
    public enum CogFindCircleResultGraphicConstants { None = 0, DataPoints = 1, CaliperRegion = 2, All = 3 }

    [Flags]
    public enum CogFindEllipseResultGraphicConstants { None = 0, DataPoints = 1, CaliperRegion = 2, All = 3 }

    [Flags]
    public enum CogFindEllipseFitConstraintConstants { None = 0, XYOnly = 1 }

    /// <summary>Scores an edge by its contrast, with the piecewise-linear parameters x0, y0, x1, y1 and sigma.</summary>
    [Serializable]
    public class CogCaliperScorerContrast : CogObjectBase
    {
        private double _x0, _y0, _x1 = 1, _y1 = 1, _sigma;

        public void GetXYParameters(out double x0, out double y0, out double x1, out double y1, out double sigma)
        {
            x0 = _x0; y0 = _y0; x1 = _x1; y1 = _y1; sigma = _sigma;
        }

        public void SetXYParameters(double x0, double y0, double x1, double y1, double sigma)
        {
            _x0 = x0; _y0 = y0; _x1 = x1; _y1 = y1; _sigma = sigma;
        }
    }

    [Serializable]
    public class CogCaliper : CogObjectBase
    {
        public List<CogObjectBase> SingleEdgeScorers { get; } = new List<CogObjectBase> { new CogCaliperScorerContrast() };
        public double ContrastThreshold { get; set; } = 5;
    }

    [Serializable]
    public class CogCaliperEdge : CogObjectBase
    {
        public double Contrast { get; set; }
        public double Position { get; set; }
    }

    [Serializable]
    public class CogCaliperResult : CogObjectBase
    {
        public double Score { get; set; }
        public double PositionX { get; set; }
        public double PositionY { get; set; }
        public CogCaliperEdge Edge0 { get; set; }
        public CogCaliperEdge Edge1 { get; set; }

        public CogCompositeShape CreateResultGraphics(CogCaliperResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogCaliperResults : CogResultsCollection<CogCaliperResult>
    {
        public CogCompositeShape CreateResultGraphics(CogCaliperResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogCaliperTool : CogToolBase
    {
        public ICogImage InputImage { get; set; }
        public CogRectangleAffine Region { get; set; }
        public CogCaliper RunParams { get; set; } = new CogCaliper();
        public CogCaliperResults Results { get; private set; }

        public override void Run()
        {
            Results = new CogCaliperResults();
            RunStatus = new CogRunStatus { Result = CogToolResultConstants.Error, Message = "No vision engine" };
        }
    }

    /// <summary>Base of the find-line/circle/ellipse sub-results: one caliper each.</summary>
    [Serializable]
    public class CogFindResultBase : CogObjectBase
    {
        public bool Found { get; set; }
        public bool Used { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public CogCaliperResults CaliperResults { get; set; } = new CogCaliperResults();
    }

    [Serializable]
    public class CogFindLineResult : CogFindResultBase
    {
        public CogCompositeShape CreateResultGraphics(CogFindLineResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogFindCircleResult : CogFindResultBase
    {
        public CogCompositeShape CreateResultGraphics(CogFindCircleResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogFindEllipseResult : CogFindResultBase
    {
        public CogCompositeShape CreateResultGraphics(CogFindEllipseResultGraphicConstants graphics) => new CogCompositeShape();
    }

    [Serializable]
    public class CogFindLineResults : CogResultsCollection<CogFindLineResult>
    {
        public CogLineSegment GetLineSegment() => null;
        public double RMSError { get; set; }
        public int NumPointsUsed => Items.FindAll(r => r.Used).Count;
    }

    [Serializable]
    public class CogFindCircleResults : CogResultsCollection<CogFindCircleResult>
    {
        public CogCircularArc GetCircularArc() => null;
        public CogCircle GetCircle() => null;
        public double RMSError { get; set; }
        public int NumPointsUsed => Items.FindAll(r => r.Used).Count;
    }

    [Serializable]
    public class CogFindEllipseResults : CogResultsCollection<CogFindEllipseResult>
    {
        public CogEllipticalArc GetEllipticalArc() => null;
        public CogEllipse GetEllipse() => null;
        public double RMSError { get; set; }
        public int NumPointsUsed => Items.FindAll(r => r.Used).Count;
    }

    [Serializable]
    public class CogFindLine : CogObjectBase
    {
        public CogCaliper CaliperRunParams { get; set; } = new CogCaliper();
        public CogLineSegment ExpectedLineSegment { get; set; } = new CogLineSegment();
        public int NumCalipers { get; set; } = 6;
    }

    [Serializable]
    public class CogFindCircle : CogObjectBase
    {
        public CogCaliper CaliperRunParams { get; set; } = new CogCaliper();
        public CogCircularArc ExpectedCircularArc { get; set; } = new CogCircularArc();
        public int NumCalipers { get; set; } = 6;
    }

    [Serializable]
    public class CogFindEllipse : CogObjectBase
    {
        public CogCaliper CaliperRunParams { get; set; } = new CogCaliper();
        public CogEllipticalArc ExpectedEllipticalArc { get; set; } = new CogEllipticalArc();
        public CogFindEllipseFitConstraintConstants FitConstraint { get; set; }
        public int NumCalipers { get; set; } = 6;
    }

    /// <summary>Shared shape of the three find tools: image in, run parameters, results out.</summary>
    [Serializable]
    public abstract class CogFindToolBase<TParams, TResults> : CogToolBase where TParams : new() where TResults : new()
    {
        public ICogImage InputImage { get; set; }
        public TParams RunParams { get; set; } = new TParams();
        public TResults Results { get; private set; }

        public override void Run()
        {
            Results = new TResults();
            RunStatus = new CogRunStatus { Result = CogToolResultConstants.Error, Message = "No vision engine" };
        }
    }

    [Serializable]
    public class CogFindLineTool : CogFindToolBase<CogFindLine, CogFindLineResults> { }

    [Serializable]
    public class CogFindCircleTool : CogFindToolBase<CogFindCircle, CogFindCircleResults> { }

    [Serializable]
    public class CogFindEllipseTool : CogFindToolBase<CogFindEllipse, CogFindEllipseResults> { }
}

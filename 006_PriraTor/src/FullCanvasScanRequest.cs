using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor
{
  /// <summary>
  /// What a full canvas scan covers: the rectangle between two corners, captured in tiles of
  /// CaptureWidth x CaptureHeight (mm) that overlap by OverlapFraction.
  /// </summary>
  internal sealed class FullCanvasScanRequest
  {
    public Point3d InitialCorner { get; set; }

    public Point3d FinalCorner { get; set; }

    public double CaptureWidth { get; set; }

    public double CaptureHeight { get; set; }

    public double OverlapFraction { get; set; } = FullCanvasScan.DefaultOverlapFraction;

    public string Name { get; set; }

    public byte FailedCaptureGrayValue { get; set; } = FullCanvasScan.DefaultFailedCaptureGrayValue;
  }
}

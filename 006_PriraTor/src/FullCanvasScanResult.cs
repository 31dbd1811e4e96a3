using PriraTor.AlignmentObjects.AlignmentComponentResults;

namespace PriraTor
{
  /// <summary>The stitched canvas of a full canvas scan, its grid and the scanned rectangle.</summary>
  internal sealed class FullCanvasScanResult
  {
    public FullCanvasScanResult(
      BitmapInfo bitmap,
      int columns,
      int rows,
      int captureCount,
      int failedCaptureCount,
      double minX,
      double maxX,
      double minY,
      double maxY)
    {
      this.Bitmap = bitmap;
      this.Columns = columns;
      this.Rows = rows;
      this.CaptureCount = captureCount;
      this.FailedCaptureCount = failedCaptureCount;
      this.MinX = minX;
      this.MaxX = maxX;
      this.MinY = minY;
      this.MaxY = maxY;
    }

    public BitmapInfo Bitmap { get; }

    public int Columns { get; }

    public int Rows { get; }

    public int CaptureCount { get; }

    public int FailedCaptureCount { get; }

    public double MinX { get; }

    public double MaxX { get; }

    public double MinY { get; }

    public double MaxY { get; }
  }
}

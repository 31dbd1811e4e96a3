using System;

namespace PriraTor
{
  /// <summary>How many of the full canvas scan's captures have completed.</summary>
  internal sealed class FullCanvasScanProgressChangedEventArgs : EventArgs
  {
    public FullCanvasScanProgressChangedEventArgs(int completedCaptures, int totalCaptures)
    {
      this.CompletedCaptures = completedCaptures;
      this.TotalCaptures = totalCaptures;
    }

    public int CompletedCaptures { get; }

    public int TotalCaptures { get; }
  }
}

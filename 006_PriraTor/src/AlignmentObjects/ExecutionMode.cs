namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Execution modes controlling how the alignment state's caches are prepared/used.
    /// </summary>
    internal enum ExecutionMode
    {
        PreloadMode,   // Populate cache lists (demo/prep).
        PrimaryMode    // Ingest cached results/bitmaps with fixed cursors.
    }
}

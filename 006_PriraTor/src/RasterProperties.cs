using System;

namespace PriraTor
{
    /// <summary>Raster marking settings (Scanner.Config); Config(ref ...) reads back what the scanner set.</summary>
    public class RasterProperties
    {
        public float Pitch { get; set; }
        public float Frequency { get; set; }
        public uint PixelCount { get; set; }
        public uint Replication { get; set; }
        public float PulseEnergy { get; set; }
        public float Power { get; set; }
        public float PowerAlt { get; set; }
        public float PulseWidth { get; set; }
    }
}

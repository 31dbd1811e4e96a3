using System;

namespace PriraTor
{
    /// <summary>Wobble of the beam along a weld.</summary>
    public class WobbleProperties
    {
        public WobbleType Type { get; set; } = WobbleType.Off;
        public float Frequency { get; set; }
        public float Amplitude { get; set; }
        public float TimeDelay { get; set; }
    }
}

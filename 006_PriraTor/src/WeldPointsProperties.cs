using System;

namespace PriraTor
{
    /// <summary>Welding settings of a point list (Scanner.Output/Config).</summary>
    public class WeldPointsProperties
    {
        public float Time { get; set; }
        public float LaserPower { get; set; }
        public float LaserPowerAlt { get; set; }
        public float PulseFrequency { get; set; }
        public float PulseWidth { get; set; }
        public WobbleProperties Wobble { get; set; } = new WobbleProperties();
    }
}

using System;

namespace PriraTor
{
    /// <summary>Welding settings of a vector list (Scanner.Output/Config).</summary>
    public class WeldVectorsProperties
    {
        public float Velocity { get; set; }
        public float LaserPower { get; set; }
        public float LaserPowerAlt { get; set; }
        public float PulseFrequency { get; set; }
        public float PulseWidth { get; set; }
        public KeyholeProperties Keyhole { get; set; } = new KeyholeProperties();
        public WobbleProperties Wobble { get; set; } = new WobbleProperties();
    }
}

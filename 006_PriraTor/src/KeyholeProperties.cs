using System;

namespace PriraTor
{
    /// <summary>Keyhole at the start of a weld vector.</summary>
    public class KeyholeProperties
    {
        public float Time { get; set; }
        public float Delay { get; set; }
        public float LaserPower { get; set; }
        public float PulseWidth { get; set; }
        public float PulseFrequency { get; set; }
    }
}

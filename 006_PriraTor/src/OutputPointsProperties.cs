using System;

namespace PriraTor
{
    /// <summary>Marking settings of a point list (Scanner.Output/Config).</summary>
    public class OutputPointsProperties
    {
        public float PulseEnergy { get; set; }
        public Optimization Opt { get; set; } = Optimization.Default;
    }
}

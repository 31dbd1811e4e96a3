using System;

namespace PriraTor
{
    /// <summary>Marking settings of a vector list (Scanner.Output/Config).</summary>
    public class OutputVectorsProperties
    {
        public float PulseEnergy { get; set; }
        public float Pitch { get; set; }
        public float Frequency { get; set; }
        public float PulseWidth { get; set; }
        public Optimization Opt { get; set; } = Optimization.Default;
    }
}

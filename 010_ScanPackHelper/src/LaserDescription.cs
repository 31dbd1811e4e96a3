namespace ScanPackHelper
{
    /* The laser's specification as given by ScanPackLib.GetLaserDescription */
    public struct LaserDescription
    {
        public string Model;
        public string SN;
        public float MaxFreq;
        public float MinFreq;
        public ControlType Control;
        public float MaxPower;
        public float MinPower;
        public float MaxRingPower;
        public float MinRingPower;
    };
}

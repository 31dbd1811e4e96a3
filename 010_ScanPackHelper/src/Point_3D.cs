namespace ScanPackHelper
{
    public struct Point_3D
    {
        public const int Dimension = 3;

        public float X;
        public float Y;
        public float Z;
    };
}

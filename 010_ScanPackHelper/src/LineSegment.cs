namespace ScanPackHelper
{
    public struct LineSegment
    {
        public const int NumPoints = 2;

        public Point_3D Start;
        public Point_3D End;
    };
}

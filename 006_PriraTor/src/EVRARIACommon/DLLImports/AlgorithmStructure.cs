using System.Runtime.InteropServices;

namespace PriraTor.EVRARIACommon.DLLImports
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ConstructionStruct
    {
        public int algo;
        public int rowS;
        public int rowE;
        public int columnS;
        public int columnE;

        public float input_angle;
        [MarshalAs(UnmanagedType.U1)]
        public bool filter_flag;
        [MarshalAs(UnmanagedType.U1)]
        public bool box_color_shape_type;
        public int box_width;

        public int box_height;
        [MarshalAs(UnmanagedType.U1)]
        public bool round_shape_type;
        public int r;
        public int innerRadius;
        public int outerRadius;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RESULT
    {
        public int error_code;

        public float Xc;
        public float Yc;
        public float p1;
        public float q1;
        public float p2;
        public float q2;
        public float LSE;
        public float Xo;

        public float Yo;
        public float RadiusPX;
        public float metric;
        public float innerRadiusPX;
        public float outerRadiusPX;
        public float angle_orthogonal;
        public float distance_orthogonal;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DetectorResult
    {
        public int error_code;
        public float metric;

        public fPoint2D p1;
        public fPoint2D p2;
        public fPoint2D p3;
        public fPoint2D p4;
        public fPoint2D p5;
        public fPoint2D p6;
        public fPoint2D p7;
        public fPoint2D p8;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RingMapParameters
    {
        public float Io;
        public float Jo;
        public int innerRadius;
        public int outerRadius;

        public float p1X;
        public float p1Y;
        public float p2X;
        public float p2Y;
        public float p3X;
        public float p3Y;
    }

    public enum ALGORITHM_TYPE
    {
        ALGORITHM_EDGE,
        ALGORITHM_SEAM,
        ALGORITHM_HOLE,
        ALGORITHM_BOX,
        ALGORITHM_RING,
    };

    // VISION_ECR is built once, from the fuller copy in AlignmentObjects/VISION_ECR.cs
#if false
    public enum VISION_ECR
    {
        VISION_OK,
        VISION_HOLE_TOO_BIG,
        VISION_HOLE_TOO_SMALL,
        VISION_INVALID_AOI = 3,
        VISION_CENTER_OUT_OF_FOV = 6,
        VISION_CENTER_OUT_OF_AOI = 7,
        VISION_TOO_MUCH_IMAGE_NOISE = 8,
        VISION_CANT_ALLOCATE_MEMORY = 10,
        VISION_CORRELATION_PEAK_NOT_FOUND = 11,
        VISION_MATH_DLL_NOT_FOUND = 12,
        VISION_ARRAY_INDEXING_ERROR = 16,
        VISION_CANNOT_CREATE_FILE = 17,
        VISION_CANNOT_OPEN_FILE = 18,
        VISION_NO_IMAGE = 19,
        VISION_TOO_FEW_FITTING_POINTS = 20,
        VISION_TOO_MANY_FITTING_POINTS = 21,
        VISION_NUM_HANDLES_EXCEED_MAX = 22,
        VISION_ALGORITHM_NOT_SPECIFIED = 23,
        VISION_POINT_OUTSIDE_RING = 24,
        VISION_SHIFT_BIGGER_FOV = 25,
        VISION_RECTANGLE_NOT_CORRECT = 26,
        VISION_CIRCLE_OUT_OF_FOV = 27,
        VISION_TEMPLATE_TOO_LARGE = 28,
    }
#endif

    public enum EDGE_CONTROL
    {
        EDGE_DIR_LIGHT_TO_DARK = 0x1,
        EDGE_APPLY_FILT = 0x2,
    };

    public enum CORRELATION_CONTROL
    {
        APPLY_X_WINDOW = 0x01,
        APPLY_Y_WINDOW = 0x02,
        APPLY_NEGATIVE_CONVOLUTION = 0x04,
        APPLY_HIGH_PASS_FILTER = 0x08,
        ROTATE_TOP_ALPHA = 0x10
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct fPoint2D
    {
        public float x;
        public float y;
    }
}

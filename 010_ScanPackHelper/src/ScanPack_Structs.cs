using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ScanPackHelper
{
    /* This is for the 808 diode only */
    public struct Laser_params_type
    {
        public float OutRiseTime;
        public float OutFallTime;
        public float OutRiseAltTime; // used for 715 and 784 only
        public float OutFallAltTime; // used for 715 and 784 only
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    public struct Laser_setting_type
    {
        public float PWMFrequency;
        public float PWMWidth;
        public float Power;
        public float PowerAlt;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    };

    public struct Linesegment_type
    {
        public Point_3d_type Start;
        public Point_3d_type End;
    };

    /* Given to the Motion Compiler to specify a model to use to calculate a nominal path */
    public struct Model_Params_type
    {
        public int Dimensions;
        public int PolyOrder;
        public int PolyOrderZ;
        public int PolyLength;
        private IntPtr Reserved;
    };

    [Serializable]
    [DebuggerDisplay("{x}, {y}, {z}")]
    public struct Point_3d_type
    {
        public float x;
        public float y;
        public float z;
    };

    public struct Point_params_type
    {
        public int Mode;
        public float LinkRate;
        public float LinkError;
        public float LinkSettleTc;
        public int Acknowledge;
        public int AckEvent;
        public float Velocity;
        public int BiasMode;
        public float BiasValue;
        public float LaserOnAdj;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    };

    public struct Pulse_laser_entry_type
    {
        public float Dwell;
        public float Width;
        public float Power;
        public Int32 Count;
        public float PowerAlt;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    };

    public struct Rotary_Xform_type
    {
        public float Xr;
        public float Yr;
        public float Zr;
        public float Dr;
    }

    public struct Vector_laser_entry_type
    {
        public float Velocity;
        public float PWMFrequency;
        public float PWMWidth;
        public float Power;
        public float PowerAlt;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    };

    /// <summary>
    /// Parameters for a UV vector.
    /// </summary>
    public struct Vector_params_type
    {
        public int Mode;
        public float EndVelocity;
        public float MidVelocity;
        public float Accel;
        public float MaxRadialError;
        public float VertexSettleTc;
        public float LinkRate;
        public float LinkSettleTc;
        public float MaxAccelRatio;
        public int Acknowledge;
        public int AckEvent;
        public float LaserOnAdjust;
        public float LaserOffAdjust;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    };

    public struct Wobble_params_type
    {
        public int Type;
        public float Frequency;
        public float Amplitude;
        public float TimeDelay;
        public float LaserOffsetAdj;
        public float LaserForwardAdj;
        public float LaserEdgeAdj;
        public float Offset;
        public float BlankingWidth;
        public float AmplitudeY;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }


    public struct SystemParams
    {
        public float timePeriod;		/* system timing increment in seconds */
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    };

    public struct Correct_3d_outlier
    {
        public int pointNum;   /* used to find outliers that's not covered by the z position feedback (such as, like outliers caused by frequency transition). Not necessarily out of bounds! */
        public double stdeps;  /* assume normalized for 3 sigmas */
    };

    public struct Correct_3d_report_type  /* This structure is returned by the scanpack_cal_check_3d function */
    {
        public int PolyOrderXY;
        public int PolyOrderZ;
        public double modelFitX;
        public double modelFitY;
        public double modelFitZ;
        public int Dimension;
        public int Anomalies; /* anomalies detected ? */
        public float ResvA;
        public float ResvB;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Correct_3d_outlier[] outliers;
    }

    public struct Correct_3d_control_type   /* This coordinates how the cal file is created.  Equivalent to Original  Interface w/ Z added */
    {
        public int Xenable;        /* enable for X dimension */
        public int Yenable;		   /* enable for Y dimension */
        public int Zenable;		   /* enable for Z dimension */
        public float MeasErrorX;   /* an "rms+3sigma" figure of measurement data, param to LSE cal process */
        public float MeasErrorY;   /* an "rms+3sigma" figure of measurement data, param to LSE cal process */
        public float MeasErrorZ;   /* an "rms+3sigma" figure of measurement data, param to LSE cal process */
        public int MaxPolyOrderXY; /* the maximum polynomial order for the X and Y axis can it can go */
        public int MaxPolyOrderZ;  /* the maximum polynomial order for the Z axis can it can go, step size per two orders */
        public int ObsoleteA;
        public int XOutSize; /* the size of X data N x N. Outside this region nothing can be correctly traced, p */
        public int YOutSize;
        public int ZOutSize;
        public float XOutStart; /* the coordinate in user units where the valid region begins, image space */
        public float YOutStart;
        public float ZOutStart;
        public float XOutEnd;  /* same, valid region ends at */
        public float YOutEnd;  /* in the Y dimension */
        public float ZOutEnd;  /* in the Z dimension */
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    };

    public struct Head_Config_type
    {
        public uint Dimensions;
        public uint GuideType;
        public uint FocusType;
        public uint Stages;
        public uint Sensor;
        public uint ResvA;
        public uint ResvB;
        public uint ResvC;
        public uint ResvD;
    }

    public struct HEAD_HW_INFO	/* Scanner Head - used for both get and set */
    {
        public UInt32 Type;
        public UInt32 Revision;
        public UInt32 Status;
        public UInt32 ResvA;
        public UInt32 ResvB;
        public UInt32 ResvC;
        public UInt32 ResvD;
    }

    public struct Rotary_Config_type
    {
        public UInt32 Enable;
        public float Radius;
        public float Width;
        public float CountsPerRev;
        public float Inclination;
        public float AxisHeight;
        public Int32 Flags;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    public struct SCANNER_SPACE
    {
        public uint TotalKilobytes;
        public uint FreeKilobytes;
        public uint ResvA;
        public uint ResvB;
        public uint ResvC;
        public uint ResvD;
    }

    public struct SCANNER_HW_INFO
    {
        public uint Type;
        public uint Revision;
        public uint TotalKilobytes;
        public uint FreeKilobytes;
        public uint ResvA;
        public uint ResvB;
        public uint ResvC;
        public uint ResvD;
    }

    public struct Stage_status_type    /* Used by the Galvo control app to get stages status */
    {
        public uint CmdStatus;
        public uint Initialized;
        public uint HomeSensor;
        public Int32 Count;
        public Int32 PosError;
        public uint ResvA;
        public uint ResvB;
        public uint ResvC;
        public uint ResvD;
    }
}

/*
 * Holds a six-value pose and converts it into two Point_3d_type values, one for position and one
 * for rotation. The ReadOnly attributes only stop editing in property-grid style editors, so code
 * can still set every property. Rotation values are kept in degrees and are turned into radians
 * only during conversion.
 */
using PriraTor.AlignmentObjects.DataConverters;
using ScanPackHelper;
using System.ComponentModel;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// Represents the position and orientation of an object in 6D space: X, Y, Z translations r, and
    /// RX, RY, RZ rotations
    /// </summary>
    public class Pose
    {

        /// <summary>
        /// ReadOnly(true) blocks editing only in a property grid, and DoubleDataConverter converts
        /// the value for display there; the setter stays public.
        /// </summary>
        [ReadOnly(true)]
        [TypeConverter(typeof(DoubleDataConverter))]
        public double X
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [TypeConverter(typeof(DoubleDataConverter))]
        public double Y
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [TypeConverter(typeof(DoubleDataConverter))]
        public double Z
        {
            get;
            set;
        }

        /// <summary>
        /// RX, RY and RZ are in degrees, because ToPoint_3d_type_Rotation converts them to radians.
        /// </summary>
        [ReadOnly(true)]
        [TypeConverter(typeof(DoubleDataConverter))]
        public double RX
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [TypeConverter(typeof(DoubleDataConverter))]
        public double RY
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [TypeConverter(typeof(DoubleDataConverter))]
        public double RZ
        {
            get;
            set;
        }

        /// <summary>
        /// This is a convenience constructor for a pose with no rotation
        /// </summary>
        public Pose() : this(0.0d, 0.0d, 0.0d, 0.0d, 0.0d, 0.0d)
        {
        }

        /// <summary>
        /// Stores each argument as given, with no range check and no normalization of the angles.
        /// </summary>
        public Pose(double x, double y, double z, double rX, double rY, double rZ)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.RX = rX;
            this.RY = rY;
            this.RZ = rZ;
        }

        /// <summary>
        /// Each coordinate is narrowed from double to float, so digits beyond float precision are
        /// lost.
        /// </summary>
        public Point_3d_type ToPoint_3d_type_Position()
        {
            return new Point_3d_type()
            {
                x = (float)this.X,
                y = (float)this.Y,
                z = (float)this.Z
            };
        }

        /// <summary>
        /// Converts each angle from degrees to radians before narrowing to float; for example, RZ =
        /// 90 becomes about 1.5708.
        /// </summary>
        public Point_3d_type ToPoint_3d_type_Rotation()
        {
            return new Point_3d_type()
            {
                x = (float)AngleConverter.DegreesToRadians(this.RX),
                y = (float)AngleConverter.DegreesToRadians(this.RY),
                z = (float)AngleConverter.DegreesToRadians(this.RZ)
            };
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Threading.Tasks;
using ScanPackHelper;
using devDept.Geometry;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using Line = devDept.Geometry.Line;
using Point2d = PriraTor.AlignmentObjects.HelperClasses.Point.Point2d;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.Properties;
using Cognex.VisionPro;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.PMAlign;
using PriraTor.AlignmentObjects.DataInterface;

namespace PriraTor.AlignmentObjects.HelperClasses
{
	public class HelperMethods
	{
		#region static helper methods
		internal static double MaxValue(IEnumerable<double> inputValues)
		{
			double maxValue = inputValues.FirstOrDefault();

			foreach (var item in inputValues)
				if (item > maxValue)
					maxValue = item;

			return maxValue;
		}

		internal static long MaxValue(IEnumerable<long> inputValues)
		{
			long maxValue = inputValues.FirstOrDefault();

			foreach (var item in inputValues)
				if (item > maxValue)
					maxValue = item;

			return maxValue;
		}

		/// <summary>
		/// Returns a set of similar AlignmentComponentTools to a given AlignmentComponentTool (e.g. for a SensorCamera the set would be [SensorCamera, SensorFile]).
		/// </summary>
		/// <param name="input">tool you want similar tools for</param>
		/// <returns></returns>
		internal static List<AlignmentComponentTools> GetSimilarComponentToolsEnum(AlignmentComponentTools input)
		{
			return input switch
			{
				AlignmentComponentTools.SensorCamera or AlignmentComponentTools.SensorBox or AlignmentComponentTools.SensorCircle or AlignmentComponentTools.SensorFile => new List<AlignmentComponentTools> { AlignmentComponentTools.SensorCamera, AlignmentComponentTools.SensorFile },
				AlignmentComponentTools.OperatorAdd or AlignmentComponentTools.OperatorSubtract or AlignmentComponentTools.OperatorShift or AlignmentComponentTools.OperatorMap or AlignmentComponentTools.OperatorScale or AlignmentComponentTools.OperatorCrop or AlignmentComponentTools.OperatorRotate or AlignmentComponentTools.OperatorMirror or AlignmentComponentTools.OperatorHighPass or AlignmentComponentTools.OperatorLowPass => new List<AlignmentComponentTools> { AlignmentComponentTools.OperatorShift, AlignmentComponentTools.OperatorSubtract, AlignmentComponentTools.OperatorMap, AlignmentComponentTools.OperatorAdd, AlignmentComponentTools.OperatorScale, AlignmentComponentTools.OperatorCrop, AlignmentComponentTools.OperatorRotate, AlignmentComponentTools.OperatorMirror, AlignmentComponentTools.OperatorHighPass, AlignmentComponentTools.OperatorLowPass },
				AlignmentComponentTools.DetectorEdge or AlignmentComponentTools.DetectorSeam or AlignmentComponentTools.DetectorCorrelation or AlignmentComponentTools.DetectorCognexPatMax or AlignmentComponentTools.DetectorCognexCaliper or AlignmentComponentTools.DetectorCognexBlob or AlignmentComponentTools.DetectorCognexFindLine or AlignmentComponentTools.DetectorCognexFindCircle or AlignmentComponentTools.DetectorCognexFindEllipse => new List<AlignmentComponentTools> { AlignmentComponentTools.DetectorCognexPatMax, AlignmentComponentTools.DetectorCognexCaliper, AlignmentComponentTools.DetectorCognexBlob, AlignmentComponentTools.DetectorCognexFindLine, AlignmentComponentTools.DetectorCognexFindCircle, AlignmentComponentTools.DetectorCognexFindEllipse },
				_ => new List<AlignmentComponentTools> { },
			};
		}

		/// <summary>
		/// Returns a specific list of operators for a certain OperatorCategories
		/// </summary>
		/// <param name="input">category you want operators for</param>
		/// <returns></returns>
		internal static List<AlignmentComponentTools> GetSimilarComponentToolsForOperatorCategory(OperatorCategories input)
		{
			return input switch
			{
				OperatorCategories.Manipulators => new List<AlignmentComponentTools> { AlignmentComponentTools.OperatorAdd, AlignmentComponentTools.OperatorSubtract, AlignmentComponentTools.OperatorShift },
				OperatorCategories.Editors => new List<AlignmentComponentTools> { AlignmentComponentTools.OperatorCrop, AlignmentComponentTools.OperatorRotate },
				_ => new List<AlignmentComponentTools> { },
			};
		}

		/// <summary>
		/// Creates a transform which is used to shift, scale, and rotate whole Bitmappuffers
		/// </summary>
		/// <param name="pose"></param>
		/// <returns></returns>
		internal static ScanPackHelper.Xform_3d_type CalculateTransform(Pose pose)
		{
			ScanPackHelper.Xform_3d_type xform = BindableTransform.IDENTITY_TRANSFORM;
			ScanPackLib.spk_eul_2_xform_zyx((float)AngleConverter.DegreesToRadians(pose.RZ), (float)AngleConverter.DegreesToRadians(pose.RY), (float)AngleConverter.DegreesToRadians(pose.RX), ref xform);
			xform.Dx = (float)pose.X;
			xform.Dy = (float)pose.Y;
			xform.Dz = (float)pose.Z;
			return xform;
		}

		internal static Pose CalculatePose(ScanPackHelper.Xform_3d_type transform)
		{
			float rx = 0f;
			float ry = 0f;
			float rz = 0f;

			ScanPackLib.spk_xform_2_eul_zyx(ref rz, ref ry, ref rx, ref transform);
			rx *= (float)57.29578;
			ry *= (float)57.29578;
			rz *= (float)57.29578;

			return new Pose(transform.Dx, transform.Dy, transform.Dz, rx, ry, rz);
		}

		public static void EnableDoubleBuffering(System.Windows.Forms.Control control)
		{
			control.GetType().InvokeMember("DoubleBuffered",
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty,
				null, control, new object[] { true });
		}

		/// <summary>
		/// Helper to invoke a task without waiting for its execution to continue.
		/// </summary>
		/// <param name="asyncFunc"></param>
		public static async void SafeFireAndForget(Func<Task> asyncFunc)
		{
			try
			{
				await asyncFunc();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Helper to invoke a task without waiting for its execution to continue.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asyncFunc"></param>
		/// <param name="arg"></param>
		public static async void SafeFireAndForget<T>(Func<T, Task> asyncFunc, T arg)
		{
			try
			{
				await asyncFunc(arg);
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region static inter-machine conversion methods
		internal static Xform_3d_type Transformation_To_Xform_3d_type(Transformation XformIn)
		{
			ScanPackHelper.Xform_3d_type XformOut = new ScanPackHelper.Xform_3d_type()
			{
				Xx = (float)XformIn.Matrix[0, 0],
				Yx = (float)XformIn.Matrix[0, 1],
				Zx = (float)XformIn.Matrix[0, 2],
				Dx = (float)XformIn.Matrix[0, 3],

				Xy = (float)XformIn.Matrix[1, 0],
				Yy = (float)XformIn.Matrix[1, 1],
				Zy = (float)XformIn.Matrix[1, 2],
				Dy = (float)XformIn.Matrix[1, 3],

				Xz = (float)XformIn.Matrix[2, 0],
				Yz = (float)XformIn.Matrix[2, 1],
				Zz = (float)XformIn.Matrix[2, 2],
				Dz = (float)XformIn.Matrix[2, 3]
			};
			return XformOut;
		}

		public static Transformation Xform_3d_type_To_Transformation(Xform_3d_type XformIn)
		{
			Transformation XformOut = new Transformation();

			XformOut.Matrix[0, 0] = (double)XformIn.Xx;
			XformOut.Matrix[0, 1] = (double)XformIn.Yx;
			XformOut.Matrix[0, 2] = (double)XformIn.Zx;
			XformOut.Matrix[0, 3] = (double)XformIn.Dx;

			XformOut.Matrix[1, 0] = (double)XformIn.Xy;
			XformOut.Matrix[1, 1] = (double)XformIn.Yy;
			XformOut.Matrix[1, 2] = (double)XformIn.Zy;
			XformOut.Matrix[1, 3] = (double)XformIn.Dy;

			XformOut.Matrix[2, 0] = (double)XformIn.Xz;
			XformOut.Matrix[2, 1] = (double)XformIn.Yz;
			XformOut.Matrix[2, 2] = (double)XformIn.Zz;
			XformOut.Matrix[2, 3] = (double)XformIn.Dz;

			return XformOut;
		}
		#endregion

		#region static Point2d methods
		/// <summary>
		/// Increments x with shift.X and increments y with shift.Y (see ShiftPoint).
		/// </summary>
		/// <param name="inputPoints">list of points</param>
		/// <param name="shift">amount of shift</param>
		/// <returns></returns>
		public static Point2d[] ShiftPoints(Point2d[] inputPoints, Point2d shift)
		{
			Point2d[] outputPoints = new Point2d[inputPoints.Length];

			for (int i = 0; i < inputPoints.Length; i++)
			{
				outputPoints[i] = ShiftPoint(inputPoints[i], shift);
			}

			return outputPoints;
		}

		/// <summary>
		/// Increments x with shift.X and increments y with shift.Y
		/// </summary>
		/// <param name="inputPoint"></param>
		/// <param name="shift"></param>
		/// <returns></returns>
		public static Point2d ShiftPoint(Point2d inputPoint, Point2d shift)
		{
			return new Point2d(inputPoint.X + shift.X, inputPoint.Y + shift.Y);
		}

		/// <summary>
		/// Multiplies x and y by scale.
		/// </summary>
		/// <param name="inputPoint"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static Point2d ScalePoint(Point2d inputPoint, double scale)
		{
			return new Point2d(inputPoint.X * scale, inputPoint.Y * scale);
		}

		/// <summary>
		/// Used to transfer a number (not a point!) from a specific work coordinate system into the bitmap coordinate system. Used for circle-detection where one Cognex version expects paramters in raw image pixels whereas the other expects params in a work coordinate system.
		/// </summary>
		/// <param name="bitmapObj"></param>
		/// <param name="number"></param>
		/// <returns></returns>
		internal static double WorldToPixANumber(BitmapInfo bitmapObj, float number)
		{
			Transformation XformProcessing = new Transformation(Xform_3d_type_To_Transformation(bitmapObj.Transform).Matrix);
			XformProcessing.Invert();

			return Math.Sqrt(XformProcessing.Matrix[0, 0] * XformProcessing.Matrix[0, 0] + XformProcessing.Matrix[0, 1] * XformProcessing.Matrix[0, 1]) * number;
		}

		/// <summary>
		/// Multiplies x and y by -1.
		/// </summary>
		/// <param name="inputPoints">list of points</param>
		/// <returns></returns>
		internal static Point2d[] NegPoints(Point2d[] inputPoints)
		{
			Point2d[] outputPoints = new Point2d[inputPoints.Length];

			for (int i = 0; i < inputPoints.Length; i++)
			{
				outputPoints[i] = NegPoint(inputPoints[i]);
			}

			return outputPoints;
		}

		/// <summary>
		/// Multiplies x and y by -1.
		/// </summary>
		/// <param name="inputPoint"></param>
		/// <returns></returns>
		public static Point2d NegPoint(Point2d inputPoint)
		{
			return new Point2d(inputPoint.X * -1, inputPoint.Y * -1);
		}

		/// <summary>
		/// Adds x and y.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static Point2d AddPoints(Point2d a, Point2d b)
		{
			return new Point2d(a.X + b.X, a.Y + b.Y);
		}

		/// <summary>
		/// Converts a vector into a unit vector (with 1 length but same heading).
		/// </summary>
		/// <param name="a"></param>
		/// <returns></returns>
		public static Point2d UnitVector(Point2d a)
		{
			double length = VectorLength(a);

			if (length > 0)
				return ScalePoint(a, 1 / length);

			return new Point2d(a);
		}

		/// <summary>
		/// Calculates length of a vector.
		/// </summary>
		/// <param name="vector"></param>
		/// <returns></returns>
		internal static double VectorLength(Point2d vector)
		{
			return Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
		}
		#endregion

		#region static points and transformation methods
		/// <summary>
		/// Applies a transformation on a Point2d.
		/// </summary>
		/// <param name="inputPoints"></param>
		/// <param name="Xform"></param>
		/// <returns></returns>
		public static Point2d[] TransformPoints(Point2d[] inputPoints, Transformation Xform)
		{
			Point2d[] outputPoints = new Point2d[inputPoints.Length];

			for (int i = 0; i < inputPoints.Length; i++)
			{
				outputPoints[i] = new Point2d();
				outputPoints[i] = TransformPoint(inputPoints[i], Xform);
			}

			return outputPoints;
		}

		/// <summary>
		/// Applies a transformation on a Point2d.
		/// </summary>
		/// <param name="inputPoint"></param>
		/// <param name="Xform"></param>
		/// <returns></returns>
		public static Point2d TransformPoint(Point2d inputPoint, Transformation Xform)
		{
			return new Point2d(inputPoint.X * Xform.Matrix[0, 0] + inputPoint.Y * Xform.Matrix[0, 1] + Xform.Matrix[0, 3],
				inputPoint.X * Xform.Matrix[1, 0] + inputPoint.Y * Xform.Matrix[1, 1] + Xform.Matrix[1, 3]);
		}

		internal static Point2d TransformPointNoTranslation(Point2d inputPoint, Transformation Xform)
		{
			return new Point2d(inputPoint.X * Xform.Matrix[0, 0] + inputPoint.Y * Xform.Matrix[0, 1], inputPoint.X * Xform.Matrix[1, 0] + inputPoint.Y * Xform.Matrix[1, 1]);
		}

		internal static Point2d TransformPointWithoutRotation(Point2d inputPoint, Transformation xform)
		{
			double pixelSizeX = Math.Sqrt(xform.Matrix[0, 0] * xform.Matrix[0, 0] + xform.Matrix[1, 0] * xform.Matrix[1, 0]);
			double pixelSizeY = Math.Sqrt(xform.Matrix[0, 1] * xform.Matrix[0, 1] + xform.Matrix[1, 1] * xform.Matrix[1, 1]);

			double flipX = Math.Sign(xform.Matrix[0, 0]);
			double flipY = Math.Sign(xform.Matrix[1, 1]);

			double outputX = inputPoint.X * pixelSizeX * flipX + xform.Matrix[0, 3];
			double outputY = inputPoint.Y * pixelSizeY * flipY + xform.Matrix[1, 3];

			return new Point2d(outputX, outputY);
		}

		/// <summary>
		/// Applies a transformation on a Vector2d.
		/// </summary>
		/// <param name="inputPoint"></param>
		/// <param name="Xform"></param>
		/// <returns></returns>
		public static Point2d TransformVector(Point2d inputPoint, Transformation Xform)
		{
			return new Point2d(inputPoint.X * Xform.Matrix[0, 0] + inputPoint.Y * Xform.Matrix[0, 1], inputPoint.X * Xform.Matrix[1, 0] + inputPoint.Y * Xform.Matrix[1, 1]);
		}
		#endregion

		#region other statics
		/// <summary>
		/// Applies the scale of a transformation on a size.
		/// </summary>
		/// <param name="inputSize"></param>
		/// <param name="Xform"></param>
		/// <returns></returns>
		internal static SizeF TransformSizeWithoutRotation(SizeF inputSize, Transformation Xform, bool workToPix)
		{
			double pixelsizeX = Math.Sqrt(Xform.Matrix[0, 0] * Xform.Matrix[0, 0] + Xform.Matrix[0, 1] * Xform.Matrix[0, 1]);
			double pixelsizeY = Math.Sqrt(Xform.Matrix[1, 0] * Xform.Matrix[1, 0] + Xform.Matrix[1, 1] * Xform.Matrix[1, 1]);

			Transformation XformScale = workToPix ? CreatePureScaleTransform(pixelsizeX, pixelsizeY) : CreatePureScaleTransform(1 / pixelsizeX, 1 / pixelsizeY);

			Point2d[] inputPoints =
			[
				new Point2d(0, 0),
				new Point2d(inputSize.Width, inputSize.Height),
			];
			Point2d point1 = TransformPoint(inputPoints[0], XformScale);
			Point2d point2 = TransformPoint(inputPoints[1], XformScale);

			float outputSizeX = (float)(point2.X - point1.X);
			float outputSizeY = (float)(point2.Y - point1.Y);

			return new SizeF(outputSizeX, outputSizeY);
		}

		internal static Transformation CreatePureScaleTransform(double scaleX, double scaleY)
		{
			Transformation Xform = new Transformation();
			Xform.Matrix[0, 0] = scaleX;
			Xform.Matrix[1, 1] = scaleY;
			Xform.Matrix[2, 2] = 1.0;
			Xform.Matrix[3, 3] = 1.0;

			return Xform;
		}

		/// <summary>
		/// Dotproduct between PointA and PointB i.g. v1.X * v2.X + v1.Y * v2.Y
		/// </summary>
		/// <param name="PointA"></param>
		/// <param name="PointB"></param>
		/// <returns></returns>
		internal static double DotProduct(Point2d PointA, Point2d PointB)
		{
			return PointA.X * PointB.X + PointA.Y * PointB.Y;
		}

		/// <summary>
		/// Calculates the minimal distance between a point in 2D and a line through 2 other points in 2D. See https://www.geeksforgeeks.org/perpendicular-distance-between-a-point-and-a-line-in-2-d/
		/// </summary>
		/// <param name="Point">Point for which the distance is evaluated</param>
		/// <param name="VectorStart">First support point of the line</param>
		/// <param name="VectorEnd">Second support point of the line</param>
		/// <returns></returns>
		internal static double DistancePoint2Vect(Point2d Point, Point2d VectorStart, Point2d VectorEnd)
		{
			double dist, magnitude;
			Point2d LineVector = new(VectorEnd.X-VectorStart.X, VectorEnd.Y - VectorStart.Y);
			Point2d PointVector = new(Point.X - VectorStart.X, Point.Y - VectorStart.Y);

			magnitude = Math.Sqrt(LineVector.X * LineVector.X + LineVector.Y * LineVector.Y);

			if (magnitude > 0)
				dist = Math.Abs((LineVector.X * PointVector.Y - LineVector.Y * PointVector.X)) / magnitude;
			else
				dist = Math.Sqrt(PointVector.X * PointVector.X + PointVector.Y * PointVector.Y);

			return dist;
		}

		/// <summary>
		/// Check whether Results are within the defined limits
		/// </summary>
		/// <param name="Result">containing XYZ and RzRyRx</param>
		/// <param name="Limits">containing Limits for XYZ and RzRyRx</param>
		/// <param name="metric">containing calculated metric</param>
		/// <param name="metricThresh">containing metricThreshold</param>
		/// <param name="ecr">returning corresponding error code</param>
		/// <returns></returns>
		internal static bool CheckLimits(Pose Result, Pose Limits, double metric, double metricThresh, ref VISION_ECR ecr)
		{
			if ((metricThresh > 0) && (metric < metricThresh))
			{
				ecr = VISION_ECR.VISION_METRIC_THRESHOLD_NOT_MET;
				return false;
			}

			if ((Limits.X > 0) && (Math.Abs(Result.X) > Limits.X))
			{
				ecr = VISION_ECR.VISION_X_THRESHOLD_EXCEEDED;
				return false;
			}

			if ((Limits.Y > 0) && (Math.Abs(Result.Y) > Limits.Y))
			{
				ecr = VISION_ECR.VISION_Y_THRESHOLD_EXCEEDED;
				return false;
			}

			if ((Limits.Z > 0) && (Math.Abs(Result.Z) > Limits.Z))
			{
				ecr = VISION_ECR.VISION_Z_THRESHOLD_EXCEEDED;
				return false;
			}

			if ((Limits.RX > 0) && (Math.Abs(Result.RX) > Limits.RX))
			{
				ecr = VISION_ECR.VISION_ANGLE_X_THRESHOLD_EXCEEDED;
				return false;
			}

			if ((Limits.RY > 0) && (Math.Abs(Result.RY) > Limits.RY))
			{
				ecr = VISION_ECR.VISION_ANGLE_Y_THRESHOLD_EXCEEDED;
				return false;
			}

			if ((Limits.RZ > 0) && (Math.Abs(Result.RZ) > Limits.RZ))
			{
				ecr = VISION_ECR.VISION_ANGLE_Z_THRESHOLD_EXCEEDED;
				return false;
			}
			return (true);
		}

		/// <summary>
		/// Calculates 4 rotated points for a rectangle with a given center, width, height and angle.
		/// </summary>
		/// <param name="center"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="angleRad"></param>
		/// <returns></returns>
		internal static Point2d[] GetRotatedRectanglePoints(Point2d center, double width, double height, double angleRad)
		{
			double cx =  center.X;
			double cy = center.Y;
			double halfWidth = width/2;
			double halfHeight = height/2;
			double a = angleRad;

            Point2d[] points = [
				new Point2d(cx - halfWidth * Math.Cos(a) + halfHeight * Math.Sin(a), cy - halfWidth * Math.Sin(a) - halfHeight * Math.Cos(a)),
                new Point2d(cx + halfWidth * Math.Cos(a) + halfHeight * Math.Sin(a), cy + halfWidth * Math.Sin(a) - halfHeight * Math.Cos(a)), 
				new Point2d(cx + halfWidth * Math.Cos(a) - halfHeight * Math.Sin(a), cy + halfWidth * Math.Sin(a) + halfHeight * Math.Cos(a)), 
				new Point2d(cx - halfWidth * Math.Cos(a) - halfHeight * Math.Sin(a), cy - halfWidth * Math.Sin(a) + halfHeight * Math.Cos(a))];

            return points;
		}

		public static Point2d[] GetEdgeControlPoints(Point2d center, double width, double height, double angleRad)
		{
			double angle = angleRad;

			Point2d[] points = [
				new Point2d(center.X, center.Y),
				new Point2d(width, height),
				new Point2d(Math.Cos(angle), Math.Sin(angle))];

			return points;
		}

		/// <summary>
		/// Calculates a File path for an accessible file path to the system drive.
		/// </summary>
		/// <returns></returns>
		public static string GetAccessibleFolder()
		{
			// Mono on Linux has no system folder: the root of the file system stands for the system drive there.
			string systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
			return Path.Combine(Path.GetPathRoot(systemFolder.Length > 0 ? systemFolder : Path.GetTempPath()), DataInterface.DataInterface.CompanyNameForAccessiblePathCreationAndImageDatabasePath, DataInterface.DataInterface.ProductNameForAccessiblePathCreationAndImageDatabasePath);
		}

		/// <summary>
		/// Checks whether two paths are equal.
		/// </summary>
		internal static bool PathsEqual(string a, string b)
		{
			if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(b))
				return false;

			string na = Path.GetFullPath(a).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			string nb = Path.GetFullPath(b).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			return string.Equals(na, nb, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Check wether path is a LiteDB and contains a typncal LiteDB-log-extension
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool IsLiteDbLogPath(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
				return false;

			if (!Path.GetExtension(path).Equals(".db", StringComparison.OrdinalIgnoreCase))
				return false;

			string file = Path.GetFileNameWithoutExtension(path);
			return file.EndsWith("-log", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Eliminates duplicate items of a list while preserving their order
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list"></param>
		/// <returns></returns>
		internal static List<T> RemoveDuplicatesPreserveOrder<T>(List<T> list)
		{
			var seen = new HashSet<T>();      // tracks items that have been kept
			var result = new List<T>();       // output list without duplicates

			foreach (var item in list)
			{
				if (seen.Add(item))           // Add returns false if item already exists
					result.Add(item);           // first (and now unique) occurrence
			}

			return result;
		}

		/// <summary>
		/// Helper to calclate AOI-Vertiches in BitmapCoordinates
		/// </summary>
		/// <param name="centerOfBitmap"></param>
		/// <param name="centerPoint"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="expectedRotation"></param>
		/// <param name="work2PixXform"></param>
		/// <returns></returns>
		internal static Point2d[] GetAoiCornersPix(Point2d centerOfBitmap, Point2d centerPoint, double width, double height, double expectedRotation, Transformation work2PixXform)
		{

			SizeF sizeExpectedLinea = TransformSizeWithoutRotation(new SizeF((float)width, (float)height), work2PixXform, true);
			Point2d[] corners = GetRotatedRectanglePoints(TransformPoint(new Point2d(centerPoint.X, centerPoint.Y), work2PixXform),
				sizeExpectedLinea.Width, sizeExpectedLinea.Height, -expectedRotation);
			return ShiftPoints(corners, centerOfBitmap);
		}

		/// <summary>
		/// Return a variable name given a variable
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="expr"></param>
		/// <returns></returns>
		internal static string GetVariableName<T>(System.Linq.Expressions.Expression<Func<T>> expr)
		{
			return ((System.Linq.Expressions.MemberExpression)expr.Body).Member.Name;
		}
		#endregion
	}
}

/*
 * Axis-aligned rectangle with Y pointing up. Building it from a RectangleF swaps Top and Bottom,
 * so Top holds the larger Y. Surround fits the rectangle around polygon points, and Inflate grows
 * it by the same amount on every side. GetIntersection finds where an infinite line through a
 * point crosses the edges strictly inside their extent.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PriraTor
{
	internal class CartesianRectangleF
	{
		const float zeroLimit = 0.000000000001f;

		public float Left { get; private set; }
		public float Bottom { get; private set; }
		public float Right { get; private set; }
		public float Top { get; private set; }

		public CartesianRectangleF(RectangleF rectF)
		{
			Left = rectF.Left;
			Bottom = rectF.Top;
			Right = rectF.Right;
			Top = rectF.Bottom;
		}

		public CartesianRectangleF()
		{
			Left = Right = 0;
			Top = Bottom = 0;
		}

		/// <summary>
		/// Starts from inverted extremes so the first point sets all four edges. With no points,
		/// Left and Bottom stay at float.MaxValue and Right and Top at float.MinValue, which gives
		/// a negative Width and Height.
		/// </summary>
		public void Surround(List<PointF[]> polygonList)
		{
			Left = float.MaxValue;
			Bottom = float.MaxValue;
			Right = float.MinValue;
			Top = float.MinValue;

			foreach (PointF[] polygon in polygonList)
			{
				foreach (PointF point in polygon)
				{
					Left = point.X < this.Left ? point.X : Left;
					Right = point.X > this.Right ? point.X : Right;
					Bottom = point.Y < this.Bottom ? point.Y : Bottom;
					Top = point.Y > this.Top ? point.Y : Top;
				}
			}
		}

		public void Inflate(float amount)
		{
			Left = Left - amount;
			Right = Right + amount;
			Bottom = Bottom - amount;
			Top = Top + amount;
		}

		/// <summary>
		/// Returns true only with exactly two crossings. The comparisons are strict, so a line that
		/// touches only corners fails. Example: y = x on the square 0..2 touches only the corners
		/// and returns false.
		/// </summary>
		public bool GetIntersection(PointF origin, PointF vector, out PointF point1, out PointF point2)
		{
			List<PointF> intersections = new List<PointF>();
			point1 = point2 = PointF.Empty;
			if (System.Math.Abs(vector.X) < zeroLimit)
			{
				if (origin.X > Left && origin.X < Right)
				{
					intersections.Add(new PointF(origin.X, Bottom));
					intersections.Add(new PointF(origin.X, Top));
				}
			}
			else if (System.Math.Abs(vector.Y) < zeroLimit)
			{
				if (origin.Y > Bottom && origin.Y < Top)
				{
					intersections.Add(new PointF(Left, origin.Y));
					intersections.Add(new PointF(Right, origin.Y));
				}
			}
			else
			{
				// The line is written as y = slope·x + yIntercept and tested against Left, Bottom,
				// Right and Top in turn. Example: origin (1,1) and vector (1,2) on the square 0..4
				// give slope 2 and intercept -1. The line hits (0.5,0) and (2.5,4).
				float slope = vector.Y / vector.X;
				float yIntercept = origin.Y - slope * origin.X;

				float testValue = slope * Left + yIntercept;
				if (testValue > Bottom && testValue < Top)
					intersections.Add(new PointF(Left, testValue));

				testValue = (Bottom - yIntercept) / slope;
				if (testValue > Left && testValue < Right)
					intersections.Add(new PointF(testValue, Bottom));

				testValue = slope * Right + yIntercept;
				if (testValue > Bottom && testValue < Top)
					intersections.Add(new PointF(Right, testValue));

				testValue = (Top - yIntercept) / slope;
				if (testValue > Left && testValue < Right)
					intersections.Add(new PointF(testValue, Top));
			}
			if (intersections.Count == 2)
			{
				point1 = intersections[0];
				point2 = intersections[1];
			}

			return intersections.Count == 2;
		}

		public float Width
		{
			get { return Right - Left; }
		}

		public float Height
		{
			get { return Top - Bottom; }
		}

		public PointF TopLeft
		{
			get
			{
				return new PointF(Left, Top);
			}
		}

		public PointF TopRight
		{
			get
			{
				return new PointF(Right, Top);
			}
		}

		public PointF BottomLeft
		{
			get
			{
				return new PointF(Left, Bottom);
			}
		}

		public PointF BottomRight
		{
			get
			{
				return new PointF(Right, Bottom);
			}
		}
	}
}

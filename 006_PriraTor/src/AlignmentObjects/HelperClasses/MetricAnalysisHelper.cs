/*
 * Projects RunData lists onto named axes and summarizes each axis with minimum, maximum, mean and
 * standard deviation; GetAxes supplies label and selector pairs for GetValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriraTor.AlignmentObjects.HelperClasses
{
	internal class MetricAnalysisHelper
	{
		public static double[] GetValues(List<RunData> runs, Func<RunData, double> selector)
			=> runs.Select(selector).ToArray();

		public static double Min(double[] arr)
			=> arr.Min();

		public static double Max(double[] arr)
			=> arr.Max();

		/// <summary>
		/// On an empty array LINQ throws InvalidOperationException here, and in Min, Max and
		/// StdDev.
		/// </summary>
		public static double Avg(double[] arr)
			=> arr.Average();

		public static double StdDev(double[] arr)
		{
			double avg = Avg(arr);
			double sum = arr.Sum(d => Math.Pow(d - avg, 2));
			// Divides by the count, not count minus one: for [1, 3] the mean is 2, squares sum to
			// 2, result 1.
			return Math.Sqrt(sum / arr.Length);
		}

		public static (string Name, Func<RunData, double> Selector)[] GetAxes() => new (string Name, Func<RunData, double> Selector)[]
		{
			("Time[ms]", (RunData r) => Convert.ToDouble(r.ExecutionTime)),
			("X[mm]", (RunData r) => r.X),
			("Y[mm]", (RunData r) => r.Y),
			("Z[mm]", (RunData r) => r.Z),
			("RZ[°]", (RunData r) => r.RZ),
			("Displacement[mm]", (RunData r) => r.Displacement),
		};
	}
}

/*
 * Clamps a value into a range, with matching int, float and double overloads.
 */
using System;
namespace bellalio
{
	public static class FenrevioMath
	{
		/// <summary>
		/// Bound(15, 0, 10) gives 10 and Bound(-3, 0, 10) gives 0; when lower exceeds upper, upper
		/// wins.
		/// </summary>
		public static int Bound (int value, int lower, int upper)
		{
			return Math.Min (Math.Max (value, lower), upper);
		}

		public static float Bound (float value, float lower, float upper)
		{
			return Math.Min (Math.Max (value, lower), upper);
		}

		public static double Bound (double value, double lower, double upper)
		{
			return Math.Min (Math.Max (value, lower), upper);
		}
	}
}

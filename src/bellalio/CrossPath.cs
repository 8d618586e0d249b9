/*
 * Builds an Android Path through the shared path interface and keeps the last point added, so that
 * line segments can continue from it. AddLines and AddLineToPoint both update that point, while
 * MoveTo and AddArc leave it unchanged. Implicit conversions let an Android Path and a CrossPath
 * stand in for each other.
 */
using Android.Graphics;
using Path = Android.Graphics.Path;
using System.Collections.Generic;

namespace bellalio
{
	/// <summary>
	/// Cross path.
	/// </summary>
	public class CrossPath : ICrossPath
	{
		/// <summary>
		/// Null until the first AddLines or AddLineToPoint call.
		/// </summary>
		private CrossPoint lastPoint;
		/// <summary>
		/// Constructor
		/// </summary>
		public CrossPath()
		{
			Path = new Path();
		}

		/// <summary>
		/// Gets the internal Android path.
		/// </summary>
		/// <value>The path.</value>
		public Path Path { get; private set; }

		/// <summary>
		/// Adds the arc.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="radius">Radius.</param>
		/// <param name="startAngle">Start angle.</param>
		/// <param name="endAngle">End angle.</param>
		/// <param name="clockwise">If set to <c>true</c> clockwise.</param>
		public void AddArc(float x, float y, float radius, float startAngle, float endAngle, bool clockwise = true)
		{
			// The bounding square is centred on (x, y): x = 50, y = 50 and radius 10 give (40, 40,
			// 60, 60).
			var oval = new RectF(x - radius, y - radius, x + radius, y + radius);

			Path.MoveTo(x, y);
			Path.AddArc(oval, startAngle, endAngle);
		}

		/// <summary>
		/// Adds the lines.
		/// </summary>
		/// <param name="crossPoints">List of points.</param>
		public void AddLines(CrossPoint[] crossPoints)
		{
			// An empty path is first moved to the first point, so the loop's first LineTo adds a
			// zero-length segment. An empty array reaching this line throws
			// IndexOutOfRangeException.
			if (Path.IsEmpty) {
				Path.MoveTo(crossPoints[0].Point.X, crossPoints[0].Point.Y);
			}

			foreach (var p in crossPoints)
			{
				Path.LineTo(p.Point.X, p.Point.Y);
				lastPoint = p;
			}
		}

		/// <summary>
		/// Moves to a specific point.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void MoveTo(float x, float y)
		{
			Path.MoveTo(x, y);
		}

		public void AddLineToPoint(CrossPoint point) {

			// MoveTo does not touch lastPoint, so a call made after MoveTo first draws a segment
			// back to the previous point before going on to the new one.
			if (lastPoint != null) {
				Path.LineTo (lastPoint.Point.X, lastPoint.Point.Y);
			}

			Path.LineTo (point.Point.X, point.Point.Y);

			lastPoint = point;

		}

		/// <summary>
		/// Path to CrossPath
		/// </summary>
		/// <param name="path">Path.</param>
		public static implicit operator CrossPath(Path path)
		{
			return new CrossPath() { Path = path };
		}

		/// <summary>
		/// CrossPath to Android path.
		/// </summary>
		/// <param name="crossPath">Cross path.</param>
		public static implicit operator Path(CrossPath crossPath)
		{
			return crossPath.Path;
		}
	}
}

/*
 * Holds one screen point that starts at PointF's default, which CreatePoint replaces whole.
 */
using Android.Graphics;

namespace bellalio
{
	public class CrossPoint : ICrossPoint
	{
		public CrossPoint ()
		{
			this.Point = new PointF();
		}

		public PointF Point {get; private set;}

		public void CreatePoint(float x, float y)
		{
			this.Point = new PointF(x, y);
		}
	}
}

/*
 * Holds an Android RectF behind the shared rectangle interface, built either from an existing
 * RectF or from a position and size. Init turns x, y, width and height into Android's left, top,
 * right and bottom edges, and the getters read values back from those edges.
 */
using Android.Graphics;


namespace bellalio
{
	/// <summary>
	/// Cross rect f.
	/// </summary>
	public class CrossRectF : ICrossRectF
	{
	
		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.CrossRectF"/> class.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public CrossRectF(float x, float y, float width, float height)
		{
			Init(x, y, width, height);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.CrossRectF"/> class.
		/// </summary>
		/// <param name="rectf">Rectf.</param>
		public CrossRectF(RectF rectf)
		{
			RectF = rectf;
		}


		/// <summary>
		/// Gets RectF.
		/// </summary>
		/// <value>RectF</value>
		public RectF RectF { get; set; }

		/// <summary>
		/// Init the specified x, y, width and height.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public void Init(float x, float y, float width, float height)
		{
			// Right and bottom are offsets from the origin: (10, 20, 30, 40) becomes RectF(10, 20,
			// 40, 60), whose width is 30, height is 40 and left edge is 10.
			RectF = new RectF(x, y, width + x, height + y);
		}

		/// <summary>
		/// Gets the width.
		/// </summary>
		/// <returns>The width.</returns>
		public float GetWidth()
		{
			// Computed from the edges on each call, so changes made directly to RectF show up
			// here.
			return RectF.Width();
		}


		/// <summary>
		/// Gets the height.
		/// </summary>
		/// <returns>The height.</returns>
		public float GetHeight()
		{
			return RectF.Height();
		}

		/// <summary>
		/// Gets the x coordinate.
		/// </summary>
		/// <returns>The x coordinate.</returns>
		public float GetX()
		{
			return RectF.Left;
		}

		/// <summary>
		/// Gets the y coordinate.
		/// </summary>
		/// <returns>The y.</returns>
		public float GetY()
		{
			return RectF.Top;
		}


	}
}

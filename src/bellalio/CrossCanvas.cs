/*
 * Wraps an Android Canvas and one shared Paint behind the cross-platform canvas interface. Most
 * drawing calls reuse that Paint, so colour, stroke width, style, anti-aliasing and dithering set
 * by one call carry into every later call until changed. Calls such as SetColor, SetLineWidth,
 * SetDrawingMode and DrawRect all change it. Transforms and clips act on the Canvas itself and
 * accumulate, which is why Save and Restore are exposed to bracket them. DrawText alone uses its
 * own Paint and undoes its temporary flip before returning.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace bellalio
{
    public class CrossCanvas : ICrossCanvas
	{
		public CrossCanvas (Canvas canvas)
		{
			Canvas = canvas;
			Paint = new Paint ();
		}

		public Canvas Canvas {
			get;
			set;
		}

		public Paint Paint {
			get;
			set;
		}


		#region ICrossCanvas implementation

		public void DrawBitmap (Bitmap bitmap, float left, float top)
		{
			this.Canvas.DrawBitmap (bitmap, left, top, this.Paint);
		}

		public float GetWidth ()
		{
			return this.Canvas.Width;
		}

		public float GetHeight ()
		{
			return this.Canvas.Height;
		}

		public void Clear (object rect = null)
		{
			this.Canvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
		}

		public void FlipImage (bool x, bool y)
		{
			// https://goo.gl/amWfHV
			if (x && y) {
				// A negative scale mirrors around the current origin, so without a Translate the
				// drawn content lands at negative coordinates. The flip stays in effect until
				// Restore or another flip.
				this.Canvas.Scale (-1, -1);
			} else if (x) {
				this.Canvas.Scale (-1, 1);
			} else if(y) {
				this.Canvas.Scale (1, -1);
			}
		}

		public void Translate (float x, float y)
		{
			this.Canvas.Translate(x, y);

		}

		public void Save ()
		{
			this.Canvas.Save ();
		}

		public void Restore ()
		{
			this.Canvas.Restore ();
		}

		public void ClipRect (float x, float y, float width, float height)
		{
			// Converts width and height to right and bottom edges, so (10, 20, 100, 50) clips to x
			// 10..110 and y 20..70. Clips only narrow until Restore.
			var r = new RectF (x, y, x + width, y + height);
			this.Canvas.ClipRect (r);
		}

		public void DrawImage(CrossImage image, float x, float y, float width, float height)
		{
			Paint.AntiAlias = true;
			Paint.Dither = true;

			// A null source rectangle draws the whole bitmap, scaled to fill the destination
			// rectangle.
			this.Canvas.DrawBitmap (image.Image, null, new RectF (x, y, x + width, y + height), this.Paint);
		}

		public void DrawRect (float left, float top, float right, float bottom, CrossColor color)
		{
			Paint.AntiAlias = true;
			Paint.Dither = true;
			// Leaves the shared Paint set to this colour for later calls.
			Paint.Color = color;
			this.Canvas.DrawRect (left, top, right, bottom, this.Paint);
		}

		#endregion

		#region CrossCanvas implementation

		public void AddPath (CrossPath path, bool shouldClose = true)
		{
			if (path != null) {
				if (shouldClose) {
					// Closing changes the caller's path itself, joining its last point back to its
					// start.
					path.Path.Close ();
				}
				Canvas.DrawPath (path, Paint);
			}
		}

		public void DrawArc (RectF ovalRect, float startAngle, float sweepAngle, bool useCenter)
		{
			Canvas.DrawArc (ovalRect, startAngle, sweepAngle, useCenter, this.Paint);
		}

		public void DrawOval (CrossRectF rect)
		{
			Canvas.DrawOval (rect.RectF, this.Paint);
		}

		public void SetLineWidth (float width)
		{
			this.Paint.StrokeWidth = width;
		}

		public void DrawPath (PathDrawingMode pathDrawingMode)
		{
            switch (pathDrawingMode)
            {
                case PathDrawingMode.FILL_STROKE:
                    this.Paint.SetStyle(Paint.Style.FillAndStroke);
                    break;

                default:
                    break;
            }
		}

		public void SetDrawingMode (PathDrawingMode pathDrawingMode)
		{
			switch (pathDrawingMode) {
			case PathDrawingMode.FILL_STROKE:
				this.Paint.SetStyle (Paint.Style.FillAndStroke);
				break;
			case PathDrawingMode.STROKE:
				this.Paint.SetStyle (Paint.Style.Stroke);
				break;
			}
		}

		public void SetColor (CrossColor color)
		{
			// Copies the colour's channels into the shared Paint, so fill and stroke colour are
			// one setting.
			this.Paint.SetARGB (color.Color.A, color.Color.R, color.Color.G, color.Color.B);
		}

		public void SetCrossFillColor (CrossColor color)
		{
			SetColor (color);
		}

		public void SetStrokeColor (CrossColor color)
		{
			SetColor (color);
		}

		public void DrawCircle (int left, int top, int right, int bottom)
		{
			var drawable = new ShapeDrawable(new OvalShape ());
			// The current Paint is copied into the drawable, so the oval uses the current colour
			// and style and fits the given bounds.
			drawable.Paint.Set (Paint);
			drawable.SetBounds (left, top, right, bottom);
			drawable.Draw (Canvas);
		}

		public void DrawCircle(float x, float y, float radius, CrossColor borderColor, CrossColor fillColor)
		{
			SetColor (borderColor);
			// The fill circle is drawn over the border at 60% of the radius, so radius 10 leaves a
			// 4-unit ring. The Paint stays set to the fill colour afterwards.
			Canvas.DrawCircle (x, y, radius, Paint);

			SetColor (fillColor);
			Canvas.DrawCircle (x, y, radius * 0.6f, Paint);
		}

		#endregion
		public void DrawText (string text, CrossColor textColor, float tx, float ty, float textSize)
		{
			var paint = new Paint () {
				Color = textColor,
				AntiAlias = true,
				TextAlign = Paint.Align.Center,
				TextSize = textSize
			};

			paint.SetTypeface (Typeface.Default);

			// Now we need to flip back over the X axis to draw our text
			// http://goo.gl/O3DZQN
			ty = GetHeight () - (ty + textSize);
			Canvas.Scale (1, -1, GetWidth () / 2, GetHeight () / 2);
			Canvas.DrawText (text, tx, ty, paint);
			Canvas.Scale (1, -1, GetWidth () / 2, GetHeight () / 2);
		}
	}
}

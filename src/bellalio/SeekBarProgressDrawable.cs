/*
 * Progress part of a seek-bar track. This ClipDrawable wraps another drawable and, when drawn with
 * new bounds, narrows its own bounds to a strip of the given dp thickness, centred vertically. It then
 * lets ClipDrawable draw the wrapped drawable clipped to the current level.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace bellalio
{
    public class SeekBarProgressDrawable : ClipDrawable
    {
        Paint _paint = new Paint();
        private float _dimensionY;
        private Rect _rect;
        private int _thickness;

        public SeekBarProgressDrawable(Drawable drawable, 
                                       GravityFlags gravity, 
                                       ClipDrawableOrientation orientation, 
                                       Context context, 
                                       int thickness = 2) 
                                       : base(drawable, gravity, orientation)
        {
            _paint.Color = Color.White;
            _thickness = thickness;
            _dimensionY = context.Resources.DisplayMetrics.Density * _thickness;
        }

        public override void Draw(Canvas canvas)
        {
			// The strip is recomputed whenever the current bounds differ from the last strip,
			// e.g. after a resize.
			if(_rect == null || !_rect.Equals(Bounds))
            {
				// Edges are truncated to whole pixels: with the centre at 50 and a 5.25 px
				// thickness, the strip runs from 47 to 52.
				_rect = new Rect(Bounds.Left, (int)(Bounds.CenterY() - _dimensionY / 2), 
                                 Bounds.Right, (int)(Bounds.CenterY() + _dimensionY / 2));

                // Replacing the bounds makes base.Draw work inside the strip instead of the full
                // area.
                Bounds = _rect;
            }

            base.Draw(canvas);
        }

        public override void SetAlpha(int alpha)
        {
            _paint.Alpha = alpha;
            base.SetAlpha(alpha);
        }

        public override void SetColorFilter(ColorFilter cf)
        {

        }

        public override int Opacity => -3;
    }
}

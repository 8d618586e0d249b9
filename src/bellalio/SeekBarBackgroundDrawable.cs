/*
 * Seek-bar track drawable: a light grey bar spanning the full width of its bounds and centred
 * vertically. Its thickness is given in dp and converted to pixels once, at construction.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace bellalio
{
    public class SeekBarBackgroundDrawable : Drawable
    {
        private Paint _paint = new Paint();
        private float _dimensionY;
        private int _thickness;

        public SeekBarBackgroundDrawable(Context context, Color backgroundColor, int thickness = 2)
        {
            _paint.Color = Color.LightGray;
            _thickness = thickness;
            // Thickness times screen density: 2 dp at density 3.0 is 6 px, drawn 3 px above and 3
            // px below the centre.
            _dimensionY = (context.Resources.DisplayMetrics.Density) * _thickness;
        }

        public override void Draw(Canvas canvas)
        {
			canvas.DrawRect(Bounds.Left,  Bounds.CenterY() - _dimensionY/2, 
                            Bounds.Right, Bounds.CenterY() + _dimensionY/2, _paint);
        }

        public override void SetAlpha(int alpha)
        {
            // The alpha is stored on the paint, so it takes effect on the next draw.
            _paint.Alpha = alpha;
        }

        public override void SetColorFilter(ColorFilter cf)
        {

        }

        public override int Opacity => (int)Format.Translucent;
    }
}

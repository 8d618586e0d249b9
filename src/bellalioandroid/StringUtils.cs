/*
 * Measures the pixel width and height of a string drawn with a given typeface at a given pixel
 * size, using a fresh Paint on each call.
 */
using Android.Graphics;

namespace bellalioandroid
{
    public static class StringUtils
    {
        // Unique to Android - OS specific implementation for a shared method.
        public static System.Drawing.Size MeasureText(string text, Typeface typeface, float size)
        {
            var paint = new Paint();
            Rect bounds = new Rect();
            int textHeight = 0;
            int textWidth = 0;

            paint.SetTypeface(typeface);
            paint.TextSize = size;

            // GetTextBounds gives the tight box around the drawn glyphs, so height depends on
            // which characters occur: "ace" measures shorter than "Ape".
            paint.GetTextBounds(text, 0, text.Length, bounds);
            textHeight = bounds.Height();
            textWidth = bounds.Width();

            return new System.Drawing.Size(textWidth, textHeight);
        }
    }
}

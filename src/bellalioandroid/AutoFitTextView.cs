/*
 * TextView that shrinks its text so it fits the content width within a line limit. The size set
 * through the constructor or SetTextSize is kept as the largest allowed size, and a minimum starts
 * at eight scaled pixels. Any change to sizes, precision, line limits, text or width calls
 * RefitText. It measures the displayed text at the largest size and, if it overflows, bisects with
 * GetTextSize for a smaller one, then clamps that to the minimum and applies it in pixels. Nothing
 * is resized until a positive line limit and a measured width exist.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Debug = System.Diagnostics.Debug;
using TextUtils = Android.Text.TextUtils;

namespace bellalioandroid
{
    /**
	 * Text view that auto adjusts text size to fit within the view.
	 */
    public class AutofitTextView : TextView
    {
        // Minimum text size for this text view
        public float MinTextSize;

        /// <summary>
        /// Largest text size in pixels: the size kept when the text already fits, and the upper
        /// bound of the search.
        /// </summary>
        public float _maxTextSize;

        private const string TAG = "AutoFitTextView";

        // flag for debug. shows text size left
        private const bool SPEW = false;

        // min text size
        private const int DEFAULT_MIN_TEXT_SIZE = 8;

        // precision in computing optimal text size
        private const float PRECISION = .5f;

        // Attributes
        public bool SizeToFit = false;
        /// <summary>
        /// Starts at 0, which makes RefitText do nothing until SetLines or SetMaxLines gives a
        /// positive limit.
        /// </summary>
        public int _maxLines;
        /// <summary>
        /// Scratch paint for measuring; RefitText copies the view's paint into it first so the
        /// view's own paint is never resized while searching.
        /// </summary>
        public TextPaint TextPaint;
        /// <summary>
        /// The search stops once its size range is narrower than this many pixels.
        /// </summary>
        public float Precision;

        /**
         * Constructor.
         * @param context The context of the view.
         */
        public AutofitTextView(Context context) : base(context)
        {
            Initialize(context, null, 0);
        }

        /**
         * Constructor.
         * @param context The context of the view.
         * @param attrs The attributes of the XML tag that is inflating the view.
         */
        public AutofitTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs, 0);
        }

        /**
         * Constructor.
         * @param context The context of the view.
         * @param attrs The attributes of the XML tag that is inflating the view.
         * @param defStyle The default style to apply to this view.
         */
        public AutofitTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, attrs, defStyle);
        }

        private void Initialize(Context context, IAttributeSet attrs, int defStyle)
        {
            var scale = context.Resources.DisplayMetrics.ScaledDensity;
            var sizeToFit = true;
            // The density is multiplied as a float: a scaled density of 2.625 gives 2.625 × 8 = 21 px.
            var minTextSize = scale * DEFAULT_MIN_TEXT_SIZE;
            var precision = PRECISION;
            TextPaint = new TextPaint();

            SizeToFit = sizeToFit;
            // Captures the base TextView's current size as the maximum; the RefitText calls these
            // setters make return early while no line limit or width exists.
            SetRawTextSize(TextSize);
            SetRawMinTextSize(minTextSize);
            Precision = precision;
            // Subscribed last, so every text change from here on triggers a refit.
            TextChanged += OnTextChanged;
        }

        /**
         * @return Whether or not the text will be automatically resized to fit its constraints.
         */
        public bool IsSizeToFit()
        {
            return SizeToFit;
        }

        /**
         * If true, the text will automatically be resized to fit its constraints.
         *
         * @param sizeToFit
         */
        public void SetSizeToFit()
        {
            SetSizeToFit(true);
        }

        /**
         * If true, the text will automatically be resized to fit its constraints; if false, it will
         * act like a normal TextView.
         *
         * @param sizeToFit
         */
        public void SetSizeToFit(bool sizeToFit)
        {
            SizeToFit = sizeToFit;
            RefitText();
        }

        /// <summary>
        /// Converts the unit to pixels and stores the result as the maximum instead of applying it.
        /// The view only changes size through RefitText, so while fitting is off, or no width or
        /// line limit exists, the shown size stays as it was.
        /// </summary>
        public override void SetTextSize(ComplexUnitType unit, float size)
        {
            var res = Android.Content.Res.Resources.System;

            if (Context != null)
                res = Context.Resources;

            SetRawTextSize(TypedValue.ApplyDimension(unit, size, res.DisplayMetrics));
        }

        private void SetRawTextSize(float size)
        {
            // An unchanged value skips the refit.
            if (size != _maxTextSize)
            {
                _maxTextSize = size;
                RefitText();
            }
        }

        /**
         * @return the minimum size (in pixels) of the text in this
         *  <code>AutofitTextView</code>
         * @since 0.7
         */
        public float GetMinTextSize()
        {
            return MinTextSize;
        }

        /**
         * Set the minimum text size to the given value, interpreted as "scaled
         * pixel" units. This size is adjusted based on the current density and
         * user font size preference.
         *
         * @param unit The desired dimension unit.
         * @param minSize The scaled pixel size.
         *
         * @since 0.7
         */
        public void SetMinTextSize(ComplexUnitType unit, float minSize)
        {
            var res = Android.Content.Res.Resources.System;

            if (Context != null)
                res = Context.Resources;

            SetRawMinTextSize(TypedValue.ApplyDimension(unit, minSize, res.DisplayMetrics));
        }

        /// <summary>
        /// Whole-number overload, read as scaled pixels.
        /// </summary>
        public void SetMinTextSize(int minSize)
        {
            SetMinTextSize(ComplexUnitType.Sp, minSize);
        }

        private void SetRawMinTextSize(float minSize)
        {
            if (minSize != MinTextSize)
            {
                MinTextSize = minSize;
                RefitText();
            }
        }

        /**
         * Returns the amount of precision used to calculate the correct text size to fit within its
         * bounds.
         *
         * @return Returns the amount of precision used to calculate the correct text size to fit within its
         * bounds.
         * @see #setPrecision(float)
         */
        public float GetPrecision()
        {
            return Precision;
        }

        /**
         * Set the amount of precision used to calculate the correct text size to fit within its bounds. Lower
         * precision is more precise and takes more time.
         *
         * @param precision The amount of precision.
         */
        public void SetPrecision(float precision)
        {
            if (precision != Precision)
            {
                Precision = precision;
                RefitText();
            }
        }

        /**
         * Set the lines to a given amount. If the lines are different from the current setting, cause
         * a resize to happen.
         */
        public override void SetLines(int lines)
        {
            // Refits even when the count is unchanged, unlike SetMaxLines.
            base.SetLines(lines);
            _maxLines = lines;
            RefitText();
        }

        /// <summary>
        /// Reports the tracked limit, which stays 0 until one of the line setters runs.
        /// </summary>
        public override int MaxLines
        {
            get { return _maxLines; }
        }

        /// <summary>
        /// The base view is always updated; the refit only runs on a real change.
        /// </summary>
        public override void SetMaxLines(int maxlines)
        {
            base.SetMaxLines(maxlines);
            if (maxlines != _maxLines)
            {
                _maxLines = maxlines;
                RefitText();
            }
        }


        /**
         * Re-size text so that it fits within the view. Text will auto-size if needed.
         */
        private void RefitText()
        {
            if (!SizeToFit) return;

            if (_maxLines <= 0)
                return;

            // Get the text view's dimension
            string content = Text;
            // Measures the text as it will be shown after the view's transformation, so the fit
            // matches what is drawn.
            var mTransformation = base.TransformationMethod;

            if (mTransformation != null)
            {
                content = mTransformation.GetTransformation(content, this);
            }

            // This is zero or less before layout, so fitting waits for OnSizeChanged.
            var textWidth = Width - PaddingLeft - PaddingRight;

            if (textWidth <= 0) return;

            // Get the text view's text size
			Android.Content.Res.Resources res = Android.Content.Res.Resources.System;
			DisplayMetrics displayMetrics;
			var textSize = _maxTextSize;
			float currTextSize = textSize;
			// The search's lower bound is 0, not MinTextSize; the minimum is enforced only after
			// the search.
			var minTextSize = 0;

            if (Context != null) {
				res = Context.Resources;
			}
			displayMetrics = res.DisplayMetrics;

            TextPaint.Set(this.Paint);
            TextPaint.TextSize = textSize;

            // At the largest size, a single-line view is checked by measured width, and any view
            // by how many lines a StaticLayout wraps the text into. If both checks pass, the
            // largest size is kept.
            if ((_maxLines == 1 && TextPaint.MeasureText(content, 0, content.Length) > textWidth) || getLineCount(content, TextPaint, textSize, textWidth, displayMetrics) > _maxLines) // All text with current (default) textSize is greater than the maximum allowable height, so we need to scale down text height, and refit lines
            {
                textSize = GetTextSize(content, TextPaint, textWidth, _maxLines, minTextSize, currTextSize, Precision, displayMetrics);
            }

            if (textSize < MinTextSize)
            {
                textSize = MinTextSize;
            }

            // Calls the base setter in pixels; the overridden SetTextSize would instead store the
            // result as the new maximum.
            base.SetTextSize(ComplexUnitType.Px, textSize);
        }

        /// <summary>
        /// Recursive bisection that tests mid on each pass. With several lines allowed, it lays the
        /// text out at the target width and returns as soon as the widest line fits; otherwise it
        /// halves the range by line count, then by widest-line width. For one line with high 40 and
        /// precision 0.5, the range shrinks 40, 20, 10, 5, 2.5, 1.25, 0.625, 0.3125, then low is
        /// returned.
        /// </summary>
        private static float GetTextSize(string text, TextPaint paint,
            float targetWidth, int maxLines, float low, float high, float precision, Android.Util.DisplayMetrics displayMetrics)
        {

            var mid = (low + high) / 2.0f;
            var lineCount = 1;
            StaticLayout layout = null;
            // ApplyDimension with pixel units returns mid unchanged, so the paint is set to mid
            // pixels.
            paint.TextSize = TypedValue.ApplyDimension(ComplexUnitType.Px, mid, displayMetrics);

            if (maxLines != 1)
            {
                layout = new StaticLayout(text, paint, (int)targetWidth, Layout.Alignment.AlignNormal, 1, 0, true);
                lineCount = layout.LineCount;

                var maxLineWidth = 0.0f;

                for (var i = 0; i < lineCount; i++)
                {
                    if (layout.GetLineWidth(i) > maxLineWidth)
                        maxLineWidth = layout.GetLineWidth(i);
                }

                if (lineCount == maxLines && maxLineWidth <= targetWidth)  // If we currently fit the text on the same number of lines as we have, no changes need to happen
                    return paint.TextSize;
            }

            if ((high - low) < precision)  // We've reached our minimum precision without finding a fit, so stop looking for one
            {
                return low;
            }

            // Too many lines: search the smaller half.
            if (lineCount > maxLines)  // If we currently have too many lines, make the font smaller, and run again
            {
                return GetTextSize(text, paint, targetWidth, maxLines, low, mid, precision, displayMetrics);
            }

            // Too few lines: search the larger half.
            if (lineCount < maxLines) // If we currently have too few lines, make the font bigger, and run again
            {
                return GetTextSize(text, paint, targetWidth, maxLines, mid, high, precision, displayMetrics);
            }

            var maxLineWidth2 = 0.0f;
            if (maxLines == 1)
            {
                maxLineWidth2 = paint.MeasureText(text, 0, text.Length);
            }
            else
            {
                for (var i = 0; i < lineCount; i++)
                {
                    if (layout.GetLineWidth(i) > maxLineWidth2)
                        maxLineWidth2 = layout.GetLineWidth(i);
                }

                if (maxLineWidth2 <= targetWidth)  // If we currently fit the text on the same number of lines as we have, no changes need to happen
                    return paint.TextSize;
            }



            // Once the range is narrower than the precision, low is returned: either 0 or a size
            // whose text measured narrower than the target.
            if ((high - low) < precision)  // We've reached our minimum precision without finding a fit, so stop looking for one
            {
                return low;
            }
            else if (maxLineWidth2 > targetWidth)
            {
                return GetTextSize(text, paint, targetWidth, maxLines, low, mid, precision, displayMetrics);
            }
            else if (maxLineWidth2 < targetWidth)
            {
                return GetTextSize(text, paint, targetWidth, maxLines, mid, high, precision, displayMetrics);
            }
            else  // If our textSize === targetWidth
            {
                // An exact width match makes mid the answer.
                return mid;
            }
        }

        /// <summary>
        /// Counts the lines the text wraps into at the given width with the paint set to size
        /// pixels, and leaves the paint at that size.
        /// </summary>
        private static int getLineCount(string text, TextPaint paint, float size, float width, Android.Util.DisplayMetrics displayMetrics) {
            paint.TextSize = TypedValue.ApplyDimension(ComplexUnitType.Px, size, displayMetrics);
			var layout = new StaticLayout(text, paint, (int)width, Layout.Alignment.AlignNormal, 1, 0, true);
			return layout.LineCount;
        }

        /**
         * Resize text after measuring.
         */
        protected void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            RefitText();
        }

        /// <summary>
        /// Height is not used by the fit, so only width changes trigger a refit.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (w != oldw)
            {
                RefitText();
            }
        }
    }
}

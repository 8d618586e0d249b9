/*
 * Text span that replaces the paint's typeface with a bundled font on both the draw and the
 * measure pass, so laid-out width matches what is drawn. The font is chosen from the span's family
 * name on every call. "Martines No11" gives the cached Martines typeface, and any other name gives
 * ProximaNova style 8. The stored context is what the font helpers load their asset fonts through.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Java.IO;

namespace bellalioandroid
{
    public class MartinesNoElevenTypefaceSpan : TypefaceSpan
    {
        private Context context; // This is OS specific, only used on Android. We may have better solution for managing fonts and different OS

        public MartinesNoElevenTypefaceSpan(Context context, string family)
            : base(family)
        {
            this.context = context;
        }

        public override void UpdateDrawState(TextPaint paint)
        {
				ApplyCustomTypeFace(paint, MartinesNoElevenTypefaceSpan.FromName(context, Family));
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
				ApplyCustomTypeFace(paint, MartinesNoElevenTypefaceSpan.FromName(context, Family));
        }


            private static void ApplyCustomTypeFace(Paint paint, Typeface tf)
            {
                paint.SetTypeface(tf);
            }

            private static Typeface FromName(Context context, string family)
            {
                switch (family)
                {
                    case "Martines No11": 
                        return MartinesNoEleven.GetTypeface(context);
                    default:
                    return ProximaNova.GetTypeface(context, 8);
                }
            }
        }
    }

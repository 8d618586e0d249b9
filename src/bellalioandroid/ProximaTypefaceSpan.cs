/*
 * Text span that sets the paint's typeface to a ProximaNova style chosen from its family name, on
 * both the draw and the measure pass so measured and drawn text agree. The context is passed on to
 * ProximaNova for loading.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Java.IO;

namespace bellalioandroid
{
	public class ProximaTypefaceSpan : TypefaceSpan
	{
		private Context context; // This is OS specific, only used on Android. We may have better solution for managing fonts and different OS

		public ProximaTypefaceSpan(Context context, string family)
			: base(family)
		{
			this.context = context;
		}

		public override void UpdateDrawState(TextPaint paint)
		{
			ApplyCustomTypeFace(paint, ProximaTypefaceSpan.FromName(context, Family));
		}

		public override void UpdateMeasureState(TextPaint paint)
		{
			ApplyCustomTypeFace(paint, ProximaTypefaceSpan.FromName(context, Family));
		}


		private static void ApplyCustomTypeFace(Paint paint, Typeface tf)
		{
			paint.SetTypeface(tf);
		}

		/// <summary>
		/// Matching is exact and case-sensitive: "ProximaNova-Bold" gets style 2, while
		/// "proximanova-bold" or any unlisted name gets style 8.
		/// </summary>
		private static Typeface FromName(Context context, string family)
		{
			switch (family)
			{
			case "ProximaNova-Bold":
                return ProximaNova.GetTypeface (context, 2);
                case "ProximaNova-Light":
                return ProximaNova.GetTypeface (context, 6);
                case "ProximaNova-Thin":
                return ProximaNova.GetTypeface (context, 12);
			case "ProximaNova-Semibold":
				return ProximaNova.GetTypeface(context, 10);
			case "ProximaNova-RegularIt":
				return ProximaNova.GetTypeface (context, 9);
				
			default:
				return ProximaNova.GetTypeface(context, 8);
			}
		}
	}
}

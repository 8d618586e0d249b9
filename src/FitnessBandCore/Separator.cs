/*
 * A CrossView subclass that adds no behaviour. Its three constructors only forward to the base,
 * including the context-and-attributes form used when inflating from XML.
 */
using Android.Content;
using Android.Util;
using bellalio;

namespace FitnessBandCore
{
	public class Separator : CrossView
	{
		public Separator (Context context)
			: base (context)
		{
		}

		public Separator (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public Separator (Context context, IAttributeSet attrs, int style) : base (context, attrs, style)
		{
		}
	}
}

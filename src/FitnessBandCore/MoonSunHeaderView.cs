/*
 * A container view whose whole content is the moonSunHeaderView layout. Every constructor inflates
 * it into this view with attachToRoot set, so the layout's views become its children.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	public class MoonSunHeaderView : CrossContainer
	{
		public MoonSunHeaderView (Context context) : base (context)
		{
			Initialize (context);
		}

		public MoonSunHeaderView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		public MoonSunHeaderView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			LayoutInflater.From(context).Inflate (Resource.Layout.moonSunHeaderView, this, true);
		}
	}
}

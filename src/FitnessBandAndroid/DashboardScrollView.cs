/*
 * A ScrollView whose interception of touch events can be switched off at runtime with
 * ShouldInterceptTouches. All three constructors call Initialize, which does nothing.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FitnessBandAndroid
{
	public class DashboardScrollView : ScrollView
	{
		public DashboardScrollView (Context context)
			: base (context)
		{
			Initialize ();
		}

		public DashboardScrollView (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			Initialize ();
		}

		public DashboardScrollView (Context context, IAttributeSet attrs, int defStyle)
			: base (context, attrs, defStyle)
		{
			Initialize ();
		}

		public bool ShouldInterceptTouches {get;set;}

		void Initialize ()
		{
		}

		public override bool OnInterceptTouchEvent (MotionEvent ev)
		{
			// When interception is off, returning false leaves every gesture with the touched
			// child. The flag defaults to false, so interception stays off until a caller sets it.
			if (ShouldInterceptTouches)
				return base.OnInterceptTouchEvent (ev);
			else
				return false;
		}
	}
}

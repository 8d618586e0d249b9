// Stand-in for Android.Support.V4.Widget.SwipeRefreshLayout: a layout whose pull-down gesture asks
// for a refresh. Pulling it (a finger drawn down over it, as the host's pull does, or a test's
// PullToRefresh) shows the spinner (Refreshing) and raises Refresh, when it is enabled; the app sets
// Refreshing back when its data is in.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
	public class SwipeRefreshLayout : Android.Views.ViewGroup
	{
		public SwipeRefreshLayout (Context context) : base (context) { }
		public SwipeRefreshLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public bool Refreshing { get; set; }
		public event EventHandler Refresh;

		/// <summary>The colours of the spinner (resource ids); nothing is drawn.</summary>
		public void SetColorScheme (int colorRes1, int colorRes2, int colorRes3, int colorRes4) { }

		float downY;

		/// <summary>Takes the touch from its list once the finger is drawn down.</summary>
		public override bool OnInterceptTouchEvent (MotionEvent ev)
		{
			if (ev.Action == MotionEventActions.Down)
				downY = ev.GetY ();
			return Enabled && ev.Action == MotionEventActions.Move && ev.GetY () - downY > 8;
		}

		/// <summary>The finger lifted after the pull refreshes.</summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			if (e.Action == MotionEventActions.Up)
				PullToRefresh ();
			return Enabled;
		}

		/// <summary>The user pulls the layout down: it starts refreshing and asks its listener.</summary>
		public bool PullToRefresh ()
		{
			if (!Enabled || Refreshing)
				return false;
			Refreshing = true;
			Refresh?.Invoke (this, EventArgs.Empty);
			return true;
		}
	}
}

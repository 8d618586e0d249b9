/*
 * Draws a horizontal scroll thumb over a light grey track for the heart rate dashboard chart, and
 * reports touch positions to a delegate. The width, centring and relative-move methods each clamp
 * the thumb's X so the whole thumb stays inside the view. The left edge is held at 0 and the right
 * edge at one pixel short of the view width. The thumb's start, as a fraction of the width, can be
 * read back with GetBarStartPercent.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using bellalio;
using System.Drawing;

namespace FitnessBandCore
{
	public class HeartRateDashboardScrollBar :  RelativeLayout, IHeartRateDashboardScrollBar
	{
		View scrollBar;
		RelativeLayout scrollBarBackground;

		readonly CrossColor BACKGROUND_COLOR = CrossColor.FromRGB (238, 238, 238);

		public HeartRateDashboardScrollBar (Context context) : base (context)
		{
			Initialize (context);
		}

		public HeartRateDashboardScrollBar (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}
		        
		public HeartRateDashboardScrollBar (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			Inflate(context, Resource.Layout.heart_rate_dashboard_scroll_bar, this);

			scrollBar = FindViewById<View> (Resource.Id.scroll_bar);
			scrollBarBackground = FindViewById<RelativeLayout>(Resource.Id.scroll_bar_background);

			scrollBarBackground.SetBackgroundColor ((Android.Graphics.Color)BACKGROUND_COLOR);

			this.Touch += (sender, e) => {
				OnTouch(e.Event);
			};
		}

		/// <summary>
		/// Clamps the current X against the new width before applying it, so growing the thumb near
		/// the right end first moves it left, keeping it inside the track.
		/// </summary>
		public void ChangeScrollBarWidth(float width) {
			var currentX = scrollBar.GetX();

			if (currentX < 0) {
				currentX = 0;
			} else if (currentX + width >= Width) {
				currentX = Width - width - 1;
			}

			var parameters = scrollBar.LayoutParameters;

			parameters.Width = (int)width;
			scrollBar.LayoutParameters = parameters;

			scrollBar.SetX (currentX);
		}

		/// <summary>
		/// Integer division halves the thumb width. With a 300 px track and a 101 px thumb, point
		/// 280 gives 230, which overflows, so start becomes 300 - 101 - 1 = 198.
		/// </summary>
		public void CenterOnPoint (float point)
		{
			var start = point - scrollBar.Width / 2;

			if (start < 0) {
				start = 0;
			} else if (start + scrollBar.Width >= Width) {
				start = Width - scrollBar.Width - 1;
			}

			scrollBar.SetX (start);
		}

		/// <summary>
		/// The change is a pixel offset added to the current X. With a 100 px thumb at X 150 on a
		/// 300 px track, a change of +80 gives 230, which is clamped to 199.
		/// </summary>
		public void MoveBar(float change) {
            var newPosition = change + scrollBar.GetX();

			if (newPosition < 0) {
				newPosition = 0;
			} else if (newPosition + scrollBar.Width >= Width) {
				newPosition = Width - scrollBar.Width - 1;
			}

			scrollBar.SetX (newPosition);
		}

		/// <summary>
		/// Float divided by the view width, so a thumb at X 75 on a 300 px track gives 0.25. A view
		/// not yet laid out has width 0 and gives infinity or NaN.
		/// </summary>
		public float GetBarStartPercent ()
		{
			return scrollBar.GetX () / Width;
		}

		public float GetWidth ()
		{
			return Width;
		}

        /// <summary>
        /// Only down and move events are forwarded, with coordinates relative to this view, so a
        /// drag updates the delegate at every step and the lift is not reported.
        /// </summary>
        public void OnTouch(MotionEvent e)
        {
			var result = OnTouchEvent (e);

			switch (e.Action) {
			case MotionEventActions.Down:
				ScrollerDelegate?.UserTouchedScroller (this, new PointF (e.GetX (), e.GetY ()));
				break;
			case MotionEventActions.Move:
				ScrollerDelegate?.UserTouchedScroller (this, new PointF (e.GetX (), e.GetY ()));
				break;
			}

        }

        /// <summary>
        /// Optional, because each call uses a null-conditional.
        /// </summary>
        public ChartScrollerDelegate ScrollerDelegate { get; set; }
    }
}

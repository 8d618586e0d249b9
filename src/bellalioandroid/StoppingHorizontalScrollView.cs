/*
 * Horizontal scroll view that detects when scrolling has come to rest by polling its horizontal
 * offset. StartScrollerTask records ScrollX and posts a check 100 ms later; each check compares
 * the offset with the last one recorded, and while it keeps changing it sets the state to
 * TouchScroll and posts itself again. An unchanged reading calls OnScrollStoppedListener and sets
 * the state back to Idle. Every constructor runs Init, which builds that check and attaches the
 * touch listener.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;

using bellalioandroid;

namespace bellalioandroid
{
	public class StoppingHorizontalScrollView : HorizontalScrollView
	{
		Action mScrollerTask;
		int mInitialPosition;
		const int CHECK_DURATION = 100;// 1 tenth of a second.
		internal Action<Android.Views.View, MotionEvent> mOnTouchListener;

		public StoppingHorizontalScrollView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Init ();
		}

		public StoppingHorizontalScrollView (Context context, IAttributeSet attrs, int style) : base (context, attrs, style)
		{
			Init ();
		}

		public StoppingHorizontalScrollView (Context context) : base (context)
		{
			Init ();
		}

		public IOnScrollStoppedListener OnScrollStoppedListener {
			get;
			set;
		}

		public ScrollState ScrollState {
			get;
			set;
		}

		void Init ()
		{
			ScrollState = ScrollState.Idle;
			// e.g. start at 120 and read 180 after 100 ms: still moving, so 180 is stored and the
			// check repeats; a next reading of 180 counts as stopped.
			mScrollerTask = new Action (() => {
				int newPosition = ScrollX;

				if (mInitialPosition - newPosition == 0) { // has stopped
					if (OnScrollStoppedListener != null) {
						OnScrollStoppedListener.OnScrollStopped (this);
					}
					ScrollState = ScrollState.Idle;
				} else {
					mInitialPosition = ScrollX;
					ScrollState = ScrollState.TouchScroll;
					PostDelayed (mScrollerTask, CHECK_DURATION);
				}
			});

			SetOnTouchListener (new StoppingHorizontalScrollViewTouchListener (this));
	    }

		internal void StartScrollerTask ()
		{
			mInitialPosition = ScrollX;
			PostDelayed (mScrollerTask, CHECK_DURATION);
		}

		/// <summary>
		/// Returning true intercepts every touch, so child views never receive touch events.
		/// </summary>
		public override bool OnInterceptTouchEvent (MotionEvent ev)
		{
			return true;
		}

		/// <summary>
		/// Only stores the delegate in mOnTouchListener; nothing is registered with the view,
		/// unlike the call in Init, which passes a listener object.
		/// </summary>
		public void SetOnTouchListener (Action<Android.Views.View, MotionEvent> touchListener)
		{
			mOnTouchListener = touchListener;
		}
	}
}

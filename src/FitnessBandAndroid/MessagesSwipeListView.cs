/*
 * A swipeable message list that stops intercepting touch events while its data provider reports an
 * update in progress.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

using FitnessBandCore;

namespace FitnessBandAndroid
{
    public class MessagesSwipeListView : SwipeListView 
    {
	    public MessagesSwipeListView(IntPtr ptr, JniHandleOwnership handler) : base(ptr, handler)
	    {
	    }

	    public MessagesSwipeListView(Context context) : base(context, null)
	    {
	    }
	    
	    public MessagesSwipeListView(Context context, IAttributeSet attrs) : base(context, attrs)
	    {
	    }

		public MessagesSwipeListView(Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
	    {
	    }

        public MessagesSwipeListView (Context context, int swipeBackView, int swipeFrontView) : base(context, swipeBackView, swipeFrontView)
	    {
	    }

		/// <summary>
		/// Must be set before the first touch arrives, because interception reads the provider
		/// through it on every event.
		/// </summary>
		public MessagesMainScreenListCallbacks Callbacks {get; set;}

		public override bool OnInterceptTouchEvent (MotionEvent ev)
		{
			// While updating, this returns false without calling the base method, so the base
			// swipe interception never sees those events.
			return !Callbacks.GetProvider().IsUpdating && base.OnInterceptTouchEvent(ev);
		}
       
       
    }
}

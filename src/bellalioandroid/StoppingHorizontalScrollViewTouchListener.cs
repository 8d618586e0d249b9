/*
 * On a finger lift, asks its StoppingHorizontalScrollView to start its scroller task, then
 * forwards every event to that view's touch delegate if one is set; returning false leaves the
 * event unconsumed so the view still scrolls.
 */
using System;
using Android.Views;
using Java.Lang;

namespace bellalioandroid
{
    class StoppingHorizontalScrollViewTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        StoppingHorizontalScrollView mScrollView;

        public StoppingHorizontalScrollViewTouchListener(StoppingHorizontalScrollView scrollView)
        {
            mScrollView = scrollView;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up)
                mScrollView.StartScrollerTask();

            if (mScrollView.mOnTouchListener != null)
                mScrollView.mOnTouchListener(v, e);

            return false;
        }
    }
}

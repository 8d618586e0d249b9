/*
 * Declares a callback contract whose single method receives a StoppingHorizontalScrollView
 * instance.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace bellalioandroid
{
    public interface IOnScrollStoppedListener
    {
        void OnScrollStopped(StoppingHorizontalScrollView scrollView);
    }
}

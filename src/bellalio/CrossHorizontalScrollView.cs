/*
 * Wraps a StoppingHorizontalScrollView for the cross-platform scroll-view interface and forwards
 * offsets, sizes and scrolling to it. The scroll-stopped listener lives on the wrapped view, so
 * setting it through SetDelegate affects every wrapper of that view.
 */
using Android.Content;
using bellalioandroid;

using View = Android.Views.View;

namespace bellalio
{
    public class CrossHorizontalScrollView : ICrossView, ICrossHorizontalScrollView
	{
		public CrossHorizontalScrollView (StoppingHorizontalScrollView scrollView)
		{
			ScrollView = scrollView;
		}

		public StoppingHorizontalScrollView ScrollView { get; private set; }
		public IOnScrollStoppedListener OnScrollStoppedListener {
			get {
				return ScrollView.OnScrollStoppedListener;
			}
			private set {
				ScrollView.OnScrollStoppedListener = value;
			}
		}

		#region ICrossHorizontalScrollView implementation

		public float ContentOffsetX {
			get { return ScrollView.ScrollX; }
		}

		public float ContentOffsetY {
			get { return ScrollView.ScrollY; }
		}

		public float ContentWidth {
			get { return ScrollView.ChildCount > 0 ? ScrollView.GetChildAt (0).MeasuredWidth : 0; }
		}

		public float FrameWidth {
			// Measured sizes stay zero until the view has gone through a measure pass.
			get { return ScrollView.MeasuredWidth; }
		}

		public float FrameHeight {
			get { return ScrollView.MeasuredHeight; }
		}

		public void AddView (ICrossView view)
		{
			// Adds the child's Android view, and a HorizontalScrollView accepts only one direct
			// child.
			ScrollView.AddView (view.GetContainedView ());
		}

		public void SetContentOffset (float x, float y, bool animated = true)
		{
			if (animated) {
				// The casts truncate fractional offsets, so 12.9 scrolls to 12. SmoothScrollTo
				// animates the move, while ScrollTo jumps at once.
				ScrollView.SmoothScrollTo ((int)x, (int)y);
			} else {
				ScrollView.ScrollTo ((int)x, (int)y);
			}
		}

		public void SetDelegate (object scrollDelegate)
		{
			// Any object that is not an IOnScrollStoppedListener, null included, throws and leaves
			// the current listener in place.
			if (scrollDelegate is IOnScrollStoppedListener) {
				OnScrollStoppedListener = scrollDelegate as IOnScrollStoppedListener;
			} else {
				throw new Java.Lang.IllegalArgumentException ("scrollDelegate must implement StoppingHorizontalScrollView.IOnScrollStoppedListener!");
			}
		}

		#endregion

		#region ICrossView implementation

		public View GetContainedView (int index = -1)
		{
			return ScrollView;
		}

		#endregion

		public static implicit operator StoppingHorizontalScrollView (CrossHorizontalScrollView scrollView)
		{
			return scrollView.ScrollView;
		}
		public static implicit operator CrossHorizontalScrollView (StoppingHorizontalScrollView scrollView)
		{
			return new CrossHorizontalScrollView (scrollView);
		}
	}
}

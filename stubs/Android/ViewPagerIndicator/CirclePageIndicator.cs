// Stand-in for ViewPagerIndicator's CirclePageIndicator: a row of dots that follows a view
// pager's page (CurrentPage of PageCount); drawing does nothing.
using Android.Content;
using Android.Util;

namespace DK.Ostebaronen.Droid.ViewPagerIndicator
{
	public class CirclePageIndicator : Android.Views.View
	{
		Android.Support.V4.View.ViewPager pager;

		public CirclePageIndicator (Context context) : base (context) { }
		public CirclePageIndicator (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public int CurrentPage { get { return pager?.CurrentItem ?? 0; } }
		public int PageCount { get { return pager?.Adapter?.Count ?? 0; } }

		public void SetViewPager (Android.Support.V4.View.ViewPager view)
		{
			pager = view;
			pager.PageSelected += (sender, page) => Invalidate ();
		}
	}
}

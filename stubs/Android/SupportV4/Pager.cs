// Stand-in for Android.Support.V4.View.ViewPager, its PagerAdapter and the Support library's
// FragmentStatePagerAdapter: the pager shows its current page in itself, a view the adapter makes
// (InstantiateItem, the old page given back with DestroyItem) or a fragment; moving to another page
// replaces it and tells the page listeners (settling, selected, scrolled to the page, idle).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		Java.Lang.Object shown;
		int shownPosition;

		public abstract int Count { get; }
		public abstract bool IsViewFromObject (Android.Views.View view, Java.Lang.Object obj);
		public virtual Java.Lang.Object InstantiateItem (ViewGroup container, int position) { throw new NotSupportedException ("The adapter makes no pages."); }
		public virtual void DestroyItem (ViewGroup container, int position, Java.Lang.Object obj) { }

		/// <summary>Puts page position into the pager, giving the previous page back.</summary>
		internal virtual void ShowPage (ViewPager pager, int position)
		{
			if (shown != null)
				DestroyItem (pager, shownPosition, shown);
			shown = InstantiateItem (pager, position);
			shownPosition = position;
		}
	}

	public class ViewPager : ViewGroup
	{
		PagerAdapter adapter;
		int current;

		public ViewPager (Context context) : base (context) { }
		public ViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		public event EventHandler<PageScrolledEventArgs> PageScrolled;
		public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

		public const int ScrollStateIdle = 0;
		public const int ScrollStateDragging = 1;
		public const int ScrollStateSettling = 2;

		public PagerAdapter Adapter {
			get { return adapter; }
			set {
				adapter = value;
				current = 0;
				if (adapter != null && adapter.Count > 0)
					adapter.ShowPage (this, 0);
			}
		}

		public int CurrentItem {
			get { return current; }
			set { SetCurrentItem (value, true); }
		}

		public void SetCurrentItem (int item, bool smoothScroll)
		{
			// An out-of-range item is ignored here, while the Support library's ViewPager clamps
			// it to the first or last page.
			if (adapter == null || item < 0 || item >= adapter.Count || item == current)
				return;
			current = item;
			// smoothScroll is ignored: the settling and idle states are reported even for a jump.
			// Only the current page is ever instantiated, with no offscreen neighbours.
			PageScrollStateChanged?.Invoke (this, new PageScrollStateChangedEventArgs (ScrollStateSettling));
			adapter.ShowPage (this, item);
			PageSelected?.Invoke (this, new PageSelectedEventArgs (item));
			PageScrolled?.Invoke (this, new PageScrolledEventArgs (item, 0, 0));
			PageScrollStateChanged?.Invoke (this, new PageScrollStateChangedEventArgs (ScrollStateIdle));
		}

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs (int position) { Position = position; }
			public int Position { get; }
		}

		public class PageScrolledEventArgs : EventArgs
		{
			public PageScrolledEventArgs (int position, float positionOffset, int positionOffsetPixels) { Position = position; PositionOffset = positionOffset; PositionOffsetPixels = positionOffsetPixels; }
			public int Position { get; }
			public float PositionOffset { get; }
			public int PositionOffsetPixels { get; }
		}

		public class PageScrollStateChangedEventArgs : EventArgs
		{
			public PageScrollStateChangedEventArgs (int state) { State = state; }
			public int State { get; }
		}
	}
}

namespace Android.Support.V4.App
{
	public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager manager;

		protected FragmentStatePagerAdapter (FragmentManager fm) { manager = fm; }

		public abstract Fragment GetItem (int position);

		public override bool IsViewFromObject (Android.Views.View view, Java.Lang.Object obj) { return (obj as Fragment)?.View == view; }

		internal override void ShowPage (Android.Support.V4.View.ViewPager pager, int position)
		{
			manager.BeginTransaction ().Replace (pager.Id, GetItem (position)).Commit ();
		}
	}
}

// Stand-in for Android.Support.V4.View.ViewPager and the Support library's FragmentStatePagerAdapter:
// the pager shows its current page, a fragment the adapter makes, in the pager itself; moving to
// another page replaces it and tells the page listeners.
using System;
using Android.Content;
using Android.Util;

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		internal abstract void ShowPage (ViewPager pager, int position);
	}

	public class ViewPager : Android.Views.ViewGroup
	{
		PagerAdapter adapter;
		int current;

		public ViewPager (Context context) : base (context) { }
		public ViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }

		/// <summary>Told the new page's index when the current page changes.</summary>
		public event EventHandler<int> PageSelected;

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
			if (adapter == null || item < 0 || item >= adapter.Count || item == current)
				return;
			current = item;
			adapter.ShowPage (this, item);
			PageSelected?.Invoke (this, item);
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

		internal override void ShowPage (Android.Support.V4.View.ViewPager pager, int position)
		{
			manager.BeginTransaction ().Replace (pager.Id, GetItem (position)).Commit ();
		}
	}
}

/*
 * Shows a swipeable pager of tip images and leaves the tips either by running HomeCommand or by
 * replacing frameLayout1 with StartupSlidesScreen. OnCreateView wires three pager events that
 * share selectedIndex and the local flags mPageEnd and closeTips. The scroll-state handler marks a
 * drag that starts on the last page, and the scroll handler then leaves once the position reaches
 * PositionClose. Tapping an image calls clickScroll, which leaves at PositionClose and then moves
 * one page forward.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.App;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	internal class TipsScreen : Android.Support.V4.App.Fragment
	{
		ViewPager vPager;
		/// <summary>
		/// Page index at which a drag from the last page, or a tap, leaves the tips.
		/// </summary>
		int PositionClose = 4;
		int selectedIndex;
		public DrawerNavigationCommand HomeCommand { get; set; }
		public TipsScreen ()
		{
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.tipsfragment, container, false);

			vPager = v.FindViewById<ViewPager>(Resource.Id.awesomepager);

			ImagePagerAdapter myAdapter = new ImagePagerAdapter(Activity, this);

			vPager.Adapter = myAdapter;

			selectedIndex = 0;

			bool closeTips = false;
			bool mPageEnd = false;

			vPager.PageScrolled += (sender, e) => {

				// closeTips stops repeated PageScrolled events in one drag from running
				// HomeCommand more than once; it resets when an event fails this check.
				if(mPageEnd && e.Position == PositionClose && !closeTips)
				{
					if(HomeCommand != null)
					{
						closeTips = true;
						HomeCommand.Execute();
					}
					else
					{
						StartupSlidesScreen startNav = new StartupSlidesScreen();
						// Clears the whole back stack before showing the startup slides.
						FragmentManager.PopBackStack(null, Android.Support.V4.App.FragmentManager.PopBackStackInclusive);
						FragmentManager.BeginTransaction().Replace(Resource.Id.frameLayout1, startNav).Commit();
					}
				}
				else 
				{
					closeTips = false;
				}
			};

			vPager.PageScrollStateChanged += (sender, e) => {

				// State 1 is ViewPager's dragging state, so mPageEnd is set only when a drag
				// begins on the last page; any other state change clears it.
				if(selectedIndex == myAdapter.Count-1 && e.State == 1)
				{
					mPageEnd = true;
				}
				else
				{
					mPageEnd = false;
				}

			};
			vPager.PageSelected +=  (sender, e) => {
				// Keeps the shown page for clickScroll and the scroll-state check.
				selectedIndex = e.Position;
			};


			return v;
		}

		public void clickScroll()
		{
			if(selectedIndex == PositionClose)
			{
				if(HomeCommand != null)
				{
					HomeCommand.Execute();
				}
				else
				{
					StartupSlidesScreen startNav = new StartupSlidesScreen();
					FragmentManager.PopBackStack(null, Android.Support.V4.App.FragmentManager.PopBackStackInclusive);
					FragmentManager.BeginTransaction().Replace(Resource.Id.frameLayout1, startNav).Commit();
				}
			}
			// Runs even after leaving; from page 2, a tap animates to page 3.
			vPager.SetCurrentItem(selectedIndex+1, true);
		}

		public class ImagePagerAdapter : PagerAdapter
		{
			Context passedInContext;
			TipsScreen parentRef;
			int[] mImages = {};

			public ImagePagerAdapter(Context context, TipsScreen parentRef)
			{
				passedInContext = context;
				this.parentRef = parentRef;
			}

			public override bool IsViewFromObject(View view, Java.Lang.Object obj)
			{
				// InstantiateItem uses the ImageView itself as the page key.
				return view == obj;
			}

			public override int Count
			{
				get { return mImages.Length; }
			}

			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				
				var imageView = new ImageView(passedInContext);

				imageView.Click += (sender, e) => {

					parentRef.clickScroll();

				};

				imageView.SetImageResource(mImages[position]);
				container.AddView(imageView, 0);
				return imageView;
			}

			public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
			{
				container.RemoveView((ImageView) obj);
			}

		}
	}
}

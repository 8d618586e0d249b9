/*
 * The news feed screen lists community feed items, offers a drawer of filter options, and opens a
 * detail screen for a tapped item. OnCreate sets the default filter and builds a profile image
 * cache, and SetupView wires up the action bar, list, filter drawer and item clicks. ReloadTable
 * creates the feed adapter on first use and later swaps new items into it, then releases anyone
 * waiting on SettingUpTableTcs. FilterChangedHandler waits up to 5 seconds for that signal, then
 * applies the new filter and reloads with fresh view models.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
    public class CommunityScreen : BaseHistoryScreen<CommunityViewModel>
    {
        public CommunityFeedAdapter adapter;
        private ImageView _filterButton;

        private DrawerLayout _drawerLayout;
        private ListView _communityFilterDrawerList;

        private ProfileImageCache _profileImageCache;

        private readonly string TITLE = Vernacular.Catalog.GetString("NEWS FEED");

        public CommunityScreen() : base()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The options are flags, so this default combines both MyProfile and MyFitnessTribe.
            _viewModel.FilterOptions = CommunityViewModel.CommunityFilterOptions.MyProfile
                | CommunityViewModel.CommunityFilterOptions.MyFitnessTribe;
            
            // The cache is built once per screen and passed to each new CommunityFeedAdapter, so
            // profile images survive when the adapter is recreated.
            _profileImageCache = new ProfileImageCache(
                new LRUCache<string, CrossImage>(15),
                10,
                new CrossImage(Resource.Drawable.BandSampleHeader, Resources),
                BusinessLayer);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.CommunityScreen, container, false);
        }

        protected async override void SetupView(View view, Bundle savedInstanceState)
        {
            // Set the action bar
            SetupActionBar();

            _listView = view.FindViewById<ListView>(Resource.Id.CommunityScreen_List);
            base.SetupView(view, savedInstanceState);

            _drawerLayout = View.FindViewById<DrawerLayout>(Resource.Id.Management_DrawerLayout);
            _communityFilterDrawerList = View.FindViewById<ListView>(Resource.Id.Management_DrawerList);

            _communityFilterDrawerList.Adapter = new CommunityFilterAdapter(this);

            _listView.ItemClick += FeedItemClicked;
        }

        private void SetupActionBar()
        {
            Activity.ActionBar.SetDisplayShowCustomEnabled(true);
            Activity.ActionBar.SetCustomView(Resource.Layout.BreadcrumbActionBarView);

            var title = Activity.ActionBar.CustomView.FindViewById<ProximaTextView>(Resource.Id.Breadcrumb_Title);
            _filterButton = Activity.ActionBar.CustomView.FindViewById<ImageView>(Resource.Id.Breadcrumb_Filter);
            
            title.Text = TITLE;
            _filterButton.SetImageResource(Resource.Drawable.CommunityFilterIcon);
            _filterButton.Click += ToggleFilterShown;
        }

		// Delegate to this method when updating the table
		public override void ReloadTable(bool resetViewModels = false)
		{
            // With no attached activity there is no UI thread to post to, so the reload is
            // dropped.
            if (Activity == null) 
                return;

			// When called off the UI thread this lambda runs later, so the completion signal below
			// can fire before the adapter is actually updated.
			Activity.RunOnUiThread(() =>
			{
				var viewModels = _viewModel.ViewModelsForFeedItems(resetViewModels);

				if (adapter == null)
				{
					adapter = new CommunityFeedAdapter(Activity, BusinessLayer, viewModels, _viewModel.CanRequestNextFeedPage, OnNextPageRequested, _profileImageCache);
                    _listView.Adapter = adapter;
				}
				else
				{
					// Paging is offered only when items exist; with an empty list the next-page
					// flag is forced to false.
					adapter.SwapFeedItems(viewModels, viewModels.Count > 0 && _viewModel.CanRequestNextFeedPage);
				}
			});

			// The signal is completed once and then cleared, so a later ReloadTable never calls
			// SetResult on an already completed source.
			if (_viewModel.SettingUpTableTcs != null) {
				_viewModel.SettingUpTableTcs.SetResult(true);
				_viewModel.SettingUpTableTcs = null;
			}
        }

        public void ToggleFilterShown(object sender, EventArgs e)
        {
            // The filter drawer opens from the end edge. While it is open, the start-edge drawer
            // is locked closed so it cannot be swiped open over it, and closing the filter drawer
            // unlocks it again.
            if (_drawerLayout.IsDrawerOpen((int)GravityFlags.End))
            {
                _drawerLayout.CloseDrawer((int)GravityFlags.End);
                _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked, (int)GravityFlags.Start);
            }
            else
            {
                _drawerLayout.OpenDrawer((int)GravityFlags.End);
                _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, (int)GravityFlags.Start);
            }
        }

        public async Task FilterChangedHandler(int index)
        {
            ShowProgress();

            if (_viewModel.SettingUpTableTcs != null)
            {
                try
                {
                    // This waits up to 5000 ms for the table setup to finish; on a timeout it logs
                    // the wait and then applies the filter anyway.
                    await _viewModel.SettingUpTableTcs.Task.TimeoutAfter(5 * 1000);
                }
                catch (TimeoutException t)
                {
                    APIRequest.LogTimeout("CommunityScreen / News Feed, SettingUpTableTcs", 5 * 1000);
                }
            }

            await _viewModel.FilterChanged(index);
            HideProgress();
            // Resetting the view models makes the list rebuild them for the newly filtered items
            // rather than reusing stale ones.
            ReloadTable(resetViewModels: true);
        }

        async private void FeedItemClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Positions at or past the item count have no feed item; with 3 items, a click at
            // position 3 is ignored.
            if (_viewModel.FeedItems.Count == 0 || _viewModel.FeedItems.Count <= e.Position)
                return;

            var vm = await CommunityDetailViewModel.Create(BusinessLayer, _viewModel.FeedItems.ElementAt(e.Position));

            // The detail screen gets this screen so it can clear the adapter and refresh this view
            // model after a comment is sent.
            var fragment = new CommunityDetailScreen(this, vm);
            (Activity as NavigationDrawerActivity).SetMainFragment(fragment, true, false);
        }
    }
}

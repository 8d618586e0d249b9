/*
 * Shows one feed item with its comments and lets the user post a new comment. SetupView installs a
 * custom action bar with a back button and a title, and gives the list a CommunityDetailAdapter
 * over the view model. OnAppear creates the profile bitmap caches, turns on the custom action bar
 * and subscribes the back button; OnDisappear undoes those steps and clears the parent screen's
 * adapter. Sending a comment posts it, refreshes the parent CommunityScreen's feed, and then pops
 * back to that screen.
 */
using System;
using System.Collections.Concurrent;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

using bellalio;
using FitnessBandCore;
using System.Threading.Tasks;

namespace FitnessBandAndroid
{
	public class CommunityDetailScreen : FitnessBandFragment
	{
		private ImageButton _backButton;
		private ProximaTextView _titleView;
		private AbsListView _listView;

		private CommunityScreen _parentViewController;

		private CommunityDetailViewModel _viewModel;

		/// <summary>
		/// Both caches are recreated on every OnAppear, so cached bitmaps do not survive leaving
		/// the screen and coming back; the LRU cache holds up to 20 entries.
		/// </summary>
		public LRUCache<string, Bitmap> profileBitmapCache;
		public ConcurrentDictionary<string, TaskCompletionSource<Bitmap>> currentProfileBitmaps;

		public CommunityDetailScreen(CommunityScreen vc, CommunityDetailViewModel vm)
			: base()
		{

			_parentViewController = vc;
			_viewModel = vm;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.CommunityDetailFragment, container, false);
		}

		protected override void OnAppear(bool animated)
		{
			base.OnAppear(animated);

			// Setup Cache
			profileBitmapCache = new LRUCache<string, Bitmap>(20);
			currentProfileBitmaps = new ConcurrentDictionary<string, TaskCompletionSource<Bitmap>>();

			// Set Action Bar
			Activity.ActionBar.SetDisplayShowHomeEnabled(false);
			Activity.ActionBar.SetDisplayHomeAsUpEnabled(false);
			Activity.ActionBar.SetHomeButtonEnabled(false);

			Activity.ActionBar.SetDisplayShowCustomEnabled(true);

			// _backButton is assigned only in SetupView, so SetupView has to have run before this
			// subscription.
			_backButton.Click += BackButtonClicked;
		}

		protected override void OnDisappear(bool animated)
		{
			base.OnDisappear(animated);

			// Nulling the parent's adapter makes its next ReloadTable build a fresh
			// CommunityFeedAdapter instead of swapping items into the old one.
			_parentViewController.adapter = null;

			Activity.ActionBar.SetDisplayShowTitleEnabled(false);

			// This pairs with the subscription in OnAppear, so repeated appearances do not stack
			// duplicate click handlers.
			_backButton.Click -= BackButtonClicked;

			Activity.ActionBar.SetDisplayShowHomeEnabled(true);
			Activity.ActionBar.SetDisplayHomeAsUpEnabled(true);
			Activity.ActionBar.SetHomeButtonEnabled(true);
		}

		protected override void SetupView(View view, Bundle savedInstanceState)
		{
			Activity.ActionBar.SetCustomView(Resource.Layout.CommunityDetailActionBarView);

			_backButton = Activity.ActionBar.CustomView.FindViewById<ImageButton>(Resource.Id.CommunityDetailActionBar_BackButton);
			_titleView = Activity.ActionBar.CustomView.FindViewById<ProximaTextView>(Resource.Id.CommunityDetailActionBar_TitleText);
			_listView = View.FindViewById<AbsListView>(Resource.Id.CommunityDetailFragment_List);

			SetTitle();

			// The adapter is given this screen so the send-comment cell can call
			// SendCommentButtonClicked.
			_listView.Adapter = new CommunityDetailAdapter(BusinessLayer, View.Context, this, _viewModel);

			View.LayoutChange += LayoutChanged;
		}

		private void SetTitle()
		{
			if(_viewModel.FeedItem.ItemType == ProfileHistoryResponse.Item.Type.FoodItem)
			{
				_titleView.Text = Vernacular.Catalog.GetString("FOOD ITEM");
			}
			else if(_viewModel.FeedItem.ItemType == ProfileHistoryResponse.Item.Type.WorkoutItem)
			{
				_titleView.Text = Vernacular.Catalog.GetString("COMPLETED WORKOUT");
			}
		}

		private void BackButtonClicked (object sender, EventArgs e)
		{
			Activity.DismissKeyboardFromAllViews();
            FragmentManager.PopBackStack();
        }

		public async Task SendCommentButtonClicked(string entity, string comment)
		{
			ShowProgress(canDismiss: true);
			Activity.DismissKeyboardFromAllViews();
			var response = await APIRequest.SendCommentAsync(entity, comment);
			
			// Refresh theCommunityScreen feed
			await _parentViewController._viewModel.Refresh();
			HideProgress();
			FragmentManager.PopBackStack();
		}

		public void LayoutChanged(object sender, View.LayoutChangeEventArgs e) {
			// When the view gets shorter, for example when its bottom edge moves from 1800 to
			// 1100, the list scrolls to row 1 to keep the comment-entry cell visible.
			if (e.Bottom < e.OldBottom) {
				_listView.SmoothScrollToPosition (1);
			}
		}
	}
}

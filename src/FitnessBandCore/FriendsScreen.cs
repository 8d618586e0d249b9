/*
 * Drives the friends screen in two modes, tracked by mainFriendScreen: the followed-users list,
 * which the search bar filters locally, and a find-people mode opened by the add button, where
 * typing starts a server search. SetupView inflates and wires the views, and OnAppear and
 * OnDisappear attach and detach the event handlers. DefaultSetup returns the screen to the
 * followed list: it first shows friends stored on the device, then downloads fresh data.
 * Follow-request dialogs use small listener classes that call back into the screen. The shared
 * cancellation source cts lets leaving the screen, or switching modes, abandon work still running.
 */
using System;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Locations;

using Newtonsoft.Json;

using bellalio;
using System.Collections.Concurrent;
using PopupMenu = Android.Widget.PopupMenu;
using Vernacular;
using Android.Content.PM;
using Xamarin.Social;
using Xamarin.Auth;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	public partial class FriendsScreen : FitnessBandFragment, ILoadingBarScreen, IFriendsScreen, FriendsListCallbacks
	{
		#pragma warning disable 414

		private ProgressBar progressIndicator;
		private ImageButton backButton;
		private ImageButton addFriendButton;
		private ProximaTextView actionBarTitle;
		private FriendAdapter friendAdapter;
		private SwipeListView friendListView;
		/// <summary>
		/// Assigned in AssignScreenObjects and read by the refresh and scroll handlers.
		/// </summary>
		public SwipeRefreshLayout Refresher { get; set; }
		public LoadingBar LoadingBar { get; set; }
		public RelativeLayout ContentView { get; set; }
		public View ViewToTranslate { get; set; }

		/// <summary>
		/// Created lazily by GetProfileImageCache, then reused for the life of the screen.
		/// </summary>
		ProfileImageCache _profileImageCache = null;

		/// <summary>
		/// The followed-users model that local filtering and follow-state updates read. Entering
		/// find mode replaces it with an empty model.
		/// </summary>
		protected FriendsModel fModel;
		/// <summary>
		/// True while the followed list is shown and false in find mode. It decides whether search
		/// text filters locally or queries the server, and whether a refresh or follow change
		/// re-downloads the list.
		/// </summary>
		public bool mainFriendScreen;
		/// <summary>
		/// In milliseconds (35 seconds). Every network wait in the screen uses it.
		/// </summary>
		const int TIMEOUT = 35000;

		private CrossTextField friendSearchBarTextField;
		/// <summary>
		/// False while a search indicator is showing; IsEnabled returns it.
		/// </summary>
		private bool _tableEnabled = true;


		public FriendsScreen ()
			: base()
		{
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.FriendsScreen, container, false);
		}

		protected override void SetupView (View view, Bundle savedInstanceState)
		{
			// The custom action bar view is set before AssignScreenObjects, because that method
			// looks up the back button, add button and title inside Activity.ActionBar.CustomView.
			base.SetupView (view, savedInstanceState);
			mainFriendScreen = true;
			friendAdapter = new FriendAdapter (Activity, View.Context, friendListView, Resource.Layout.FriendItem, this);
			Activity.ActionBar.SetCustomView (Resource.Layout.FriendsActionBar);

			AssignScreenObjects ();

			friendSearchBarTextField.Hint = Catalog.GetString ("Search friends");

			this.AddLoadingBar ();
			// Transparent colours hide the pull-to-refresh spinner, but a swipe still raises
			// OnRefresh.
			Refresher.SetColorScheme (Android.Resource.Color.Transparent, Android.Resource.Color.Transparent, Android.Resource.Color.Transparent, Android.Resource.Color.Transparent);
			Refresher.SetBackgroundColor (Color.Transparent);
		}

		protected override void OnAppear (bool animated)
		{
			base.OnAppear (animated);
			// Handlers are attached every time the screen appears and detached in OnDisappear, so
			// edits and clicks are not handled while it is hidden.
			RegisterListeners ();
			Activity.ActionBar.SetDisplayShowCustomEnabled (true);
			Activity.ActionBar.SetDisplayShowTitleEnabled (true);
		}

		protected override void OnDisappear (bool animated)
		{
			base.OnDisappear (animated);
			// Cancelling cts makes pending searches and updates that check its token drop their
			// results instead of touching a screen that is gone.
			if (cts != null)
				cts.Cancel ();
			Activity.ActionBar.SetDisplayShowTitleEnabled (false);
			UnregisterListeners ();
			Activity.ActionBar.SetDisplayShowHomeEnabled (true);
			Activity.ActionBar.SetDisplayHomeAsUpEnabled (true);
			Activity.ActionBar.SetHomeButtonEnabled (true);
		}

		void RegisterListeners()
		{
			friendSearchBarTextField.TextField.EditorAction += SearchBarReturned;
			friendSearchBarTextField.TextField.TextChanged += SearchBarEdited;

			addFriendButton.Click += AddFriendClicked;
			backButton.Click += BackTouched;
			Refresher.Refresh += OnRefresh;
			// Pull-to-refresh is enabled only when the first row is visible, so a downward swipe
			// lower in the list scrolls instead of refreshing.
			friendListView.Scroll += OnListScroll;
		}

		void UnregisterListeners ()
		{
			friendSearchBarTextField.TextField.EditorAction -= SearchBarReturned;
			friendSearchBarTextField.TextField.TextChanged -= SearchBarEdited;

			addFriendButton.Click -= AddFriendClicked;
			backButton.Click -= BackTouched;
			Refresher.Refresh -= OnRefresh;
			friendListView.Scroll -= OnListScroll;
		}

		private void OnListScroll (object sender, AbsListView.ScrollEventArgs e)
		{
			Refresher.Enabled = e.FirstVisibleItem == 0;
		}


		/// <summary>
		/// Restores the followed-users mode. Callers pass a fresh token from ResetCancellation, so
		/// work from the earlier mode is cancelled. Stored friends load synchronously into fModel,
		/// then UpdateData starts the server download without being awaited.
		/// </summary>
		public void DefaultSetup (CancellationToken token)
		{
			mainFriendScreen = true;
			Activity.DismissKeyboardFromAllViews ();
			Activity.ActionBar.SetDisplayShowHomeEnabled (true);
			Activity.ActionBar.SetDisplayHomeAsUpEnabled (true);
			Activity.ActionBar.SetHomeButtonEnabled (true);
            SetTitle (Catalog.GetString ("FRIENDS"), 50);
			backButton.Visibility = ViewStates.Gone;
			addFriendButton.Visibility = ViewStates.Visible;
			// With listeners attached, clearing the text raises TextChanged; since
			// mainFriendScreen is already true, this reloads the unfiltered fModel.
			friendSearchBarTextField.Text = string.Empty;

			GetLocalFriendInfo (token);

			UpdateData ();
		}

		/// <summary>
		/// Converts padding from dp to pixels, rounding to nearest. Example: density 2.0 and
		/// padding 50 gives 100.5, which becomes 100 pixels of right padding.
		/// </summary>
		private void SetTitle (string text, int padding)
		{
			float scale = this.Resources.DisplayMetrics.Density;
			int pixels = (int)(padding * scale + 0.5f);

			actionBarTitle.Text = text;
			actionBarTitle.SetPadding (0, 0, pixels, 0);
		}

		/// <summary>
		/// Needs the inflated view and the custom action bar in place. The search field is cast to
		/// CrossTextField, so the layout must supply that type under friendSearchBar.
		/// </summary>
		private void AssignScreenObjects ()
		{
			View view = this.View;
			LinearLayout header = view.FindViewById<LinearLayout>(Resource.Id.header);
			friendSearchBarTextField = (CrossTextField)view.FindViewById<EditText>(Resource.Id.friendSearchBar);
			friendListView = view.FindViewById<SwipeListView>(Resource.Id.friendList);
			progressIndicator = view.FindViewById<ProgressBar>(Resource.Id.progress_indicator);  

			backButton = Activity.ActionBar.CustomView.FindViewById<ImageButton>(Resource.Id.backFromFriendsButton);
			addFriendButton = Activity.ActionBar.CustomView.FindViewById<ImageButton>(Resource.Id.addFriendButton);
            actionBarTitle = Activity.ActionBar.CustomView.FindViewById<ProximaTextView> (Resource.Id.action_bar_text);

			Refresher = view.FindViewById <SwipeRefreshLayout> (Resource.Id.swipe_container);
			ContentView = view.FindViewById <RelativeLayout>(Resource.Id.friendListLayout);
			ViewToTranslate = view.FindViewById <RelativeLayout>(Resource.Id.friend_layout);
		}

		private void AddFriendClicked(object sender, EventArgs e)
		{
			// Find mode starts with a fresh empty fModel, so the list stays empty until the user
			// types. The back button replaces the action bar's home/up controls.
			RunOnMainThread(() => {
				mainFriendScreen = false;
				Activity.DismissKeyboardFromAllViews ();

				fModel = new FriendsModel ();
				ReloadCurrentView (fModel);

				RefreshCurrentView ();
                SetTitle (Catalog.GetString ("FIND FRIENDS"), 0);
				Activity.ActionBar.SetDisplayShowHomeEnabled (false);
				Activity.ActionBar.SetDisplayHomeAsUpEnabled (false);
				Activity.ActionBar.SetHomeButtonEnabled (false);
				backButton.Visibility = ViewStates.Visible;
				addFriendButton.Visibility = ViewStates.Gone;
				// In find mode this TextChanged goes to FriendSearch with an empty query, which
				// ends with an empty result list.
				friendSearchBarTextField.Text = string.Empty;
			});
		}

		private void BackTouched (object sender, EventArgs e)
		{
			// The token is reset before DefaultSetup so that searches still in flight are
			// abandoned rather than overwriting the followed list.
			CancellationToken token = ResetCancellation();
			ShowUnobtrusiveProgressIndicator (false);
			DefaultSetup(token);
		}

		private void SearchBarReturned (object sender, TextView.EditorActionEventArgs e)
		{
			// Dismisses the keyboard on the Done action, or on the key-up of a key event such as
			// Enter.
			if (e.ActionId == ImeAction.Done || (e.Event != null && e.Event.Action == KeyEventActions.Up))
			{
				Activity.DismissKeyboardFromAllViews();
			}
		}

		private void SearchBarEdited (object sender, TextChangedEventArgs e)
		{
			// Edits are ignored unless a session exists with a non-empty access token.
			string accessToken = BusinessLayer.IsAuthenticated () ? BusinessLayer.UserSession.AccessToken : string.Empty;
			if (accessToken.Length > 0)
				HandleSearchBarEdited(accessToken);
		}

		private void ShowUnobtrusiveProgressIndicator(bool show)
		{
			// While the indicator shows, the list is disabled and IsEnabled reports false.
			progressIndicator.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
			friendListView.Enabled = !show;
			_tableEnabled = !show;
		}

		public void RefreshCurrentView()
		{
			friendAdapter.NotifyDataSetChanged();
		}

		public void ReloadCurrentView(FriendsModel model)
		{
			// Async callbacks can arrive after the view is destroyed; they are ignored here.
			if (this.View == null)
				return;
			// A new provider and adapter are built for each model instead of updating the old
			// ones. The rows are replaced and any swiped-open row is closed.
			friendProvider = new FriendsListProvider (model, FriendsListProvider.SortingTypes.Alphabetical);
			friendAdapter = new FriendAdapter (Activity, View.Context, friendListView, Resource.Layout.FriendItem, this);
			friendListView.Adapter = friendAdapter;
			friendListView.Items = model.Friends.Cast<SwipeListViewItem> ().ToList ();
			friendListView.CloseOpenedItems(null);
			// An empty model produces no rows, so the loading bar is hidden here directly.
			if (model.Friends.Count == 0)
				this.HideLoadingBar ();
		}

		public void OnProfilePicsLoaded()
		{
			// Every row has its picture: the loading bar goes.
			RunOnMainThread (() => this.HideLoadingBar ());
		}

		public ProfileImageCache GetProfileImageCache()
		{
			// Holds up to 15 images in an LRU cache, with profilepic as the fallback image.
			if (_profileImageCache == null)
				_profileImageCache = new ProfileImageCache(new LRUCache<string, CrossImage>(15), 10, 
					new CrossImage(Resource.Drawable.profilepic, Resources), BusinessLayer);

			return _profileImageCache;
		}

		public void OnRefresh(object sender, EventArgs args)
		{
			// The spinner is reset at once. A refresh is ignored while the loading bar shows or in
			// find mode.
			Refresher.Refreshing = false;
			if (LoadingBar.Visibility == ViewStates.Visible || !mainFriendScreen)
				return;
			UpdateData ();
		}

		public void HandleFollowRequest(string id)
		{
			string[] buttons = { Catalog.GetString("Accept"), Catalog.GetString("Decline"), Catalog.GetString("Cancel") };
			var listener = new HandleFollowRequestDialogClickListener(id, this);
			// The listener reacts only to the positive and negative buttons, so choosing Cancel
			// closes the dialog without a request.
			ShowDialog(string.Empty, Catalog.GetString("Accept pending follow request?"), buttons, listener);
		}

		protected class HandleFollowRequestDialogClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
		{
			private string id;
			private FriendsScreen friendsScreen;


			public HandleFollowRequestDialogClickListener (string userId, FriendsScreen screen)
			{
				id = userId;
				friendsScreen = screen;
			}

			/// <summary>
			/// async void because the Android callback cannot be awaited; the accept and decline
			/// methods report their own results through dialogs.
			/// </summary>
			public async void OnClick (IDialogInterface dialog, int which)
			{
				if (which == (int)DialogButtonType.Positive)
				{
					await friendsScreen.AcceptFollowRequest (id);
				}
				else if (which == (int)DialogButtonType.Negative)
				{
					await friendsScreen.DeclineFollowRequest (id);
				}
			}
		}
			
		private void AcceptFollowRequestSuccess(string id)
		{
			// Clears the pending flag in fModel, then offers to follow the user back.
			FriendModel friendModel = fModel.FindUser (id);
			if (friendModel != null)
				friendModel.IsPending = false;

			string[] buttons = { Catalog.GetString("Yes"), Catalog.GetString("No") };
			var listener = new FollowUserDialogClickListener(id, this);
			ShowDialog(Catalog.GetString("Approved"), Catalog.GetString("Would you also like to follow this user?"), buttons, listener);
		}

		protected class FollowUserDialogClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
		{
			private string id;
			private FriendsScreen friendsScreen;


			public FollowUserDialogClickListener (string userId, FriendsScreen screen)
			{
				id = userId;
				friendsScreen = screen;
			}

			public void OnClick (IDialogInterface dialog, int which)
			{
				if (which == (int)DialogButtonType.Positive)
				{
					friendsScreen.FollowUser (id);
				}
				else if (which == (int)DialogButtonType.Negative)
				{
					// Declining the follow-back re-downloads the followed list (in that mode
					// only). It then refreshes the adapter and hides the progress shown by
					// AcceptFollowRequest.
					if (friendsScreen.mainFriendScreen)
						friendsScreen.UpdateData ();
					friendsScreen.RefreshAndHide ();
				}
			}
		}

		/// <summary>
		/// Posts the adapter refresh and the progress hide to the main thread, so a callback from
		/// any thread can call it.
		/// </summary>
		public void RefreshAndHide()
		{
			RunOnMainThread (delegate {
				RefreshCurrentView ();
				this.HideProgress ();
			});
		}

		#pragma warning restore 414

	}


}

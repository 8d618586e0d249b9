/*
 * Shows the current user's history feed. UserHistoryScreen owns the view model and, in
 * ReloadTable, builds or refreshes a UserHistoryFeedAdapter on the UI thread. The adapter puts a
 * profile header at row 0 and a friends summary at row 1, then the feed items, then an optional
 * trailing row that shows progress or a no-history message. Drawing rows near the end asks the
 * screen for the next page. Each item row's delete button calls back into the screen, which
 * confirms, deletes and reloads. Notification counts reach the action bar through a message
 * listener that is registered in OnResume and removed in OnPause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Runtime;

using bellalio;

using FitnessBandCore;


namespace FitnessBandAndroid
{
	public class UserHistoryScreen : BaseHistoryScreen<UserHistoryViewModel>, AdapterView.IOnItemClickListener, Android.Views.View.IOnClickListener, INotificationScreen
	{
		/// <summary>
		/// One cache is created per screen and handed to every adapter and item view built
		/// afterwards, so avatar images are shared across rows.
		/// </summary>
		private ProfileImageCache _profileImageCache;

		public ActionBarSyncStatusView ActionBarView { get; set; }
		int _unviewedNotificationCount;
		public int UnviewedNotificationCount { 
			get{
				return _unviewedNotificationCount;
			}
			// The count is always stored. It reaches the action bar only once ActionBarView has
			// been set; before that it is just kept in the field.
			set
			{
				_unviewedNotificationCount = value;
				if (ActionBarView!=null)
					ActionBarView.SetNotificationCount(value);
			}
		}

		public UserHistoryScreen() : base()
		{ }

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Deletion failures reported by the view model arrive through these events and are
			// shown as messages.
			_viewModel.OnDeleteItemFailed += OnItemDeletionFailed;
			_viewModel.OnDeleteWorkoutFailed += OnWorkoutDeletionFailed;
			_viewModel.OnDeleteFoodFailed += OnFoodDeletionFailed;

			// Built on an LRUCache constructed with 15, and given the DefaultAvatar drawable and
			// the business layer.
			_profileImageCache = new ProfileImageCache(new LRUCache<string, CrossImage>(15), 10, new bellalio.CrossImage(Resource.Drawable.DefaultAvatar, Resources), BusinessLayer);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.UserHistoryScreen, container, false);
			return view;
		}

		protected override void SetupView(View view, Bundle savedInstanceState)
		{
			SetProximaTitleView(null);

			_listView = view.FindViewById<ListView>(Resource.Id.listView);
			_listView.OnItemClickListener = this;

			base.SetupView (view,savedInstanceState);

			SetUpActionBar ();
			BusinessLayer.RefreshNotifications ();
		}

		public override void OnResume ()
		{
			base.OnResume ();
			// The listener exists only while the screen is resumed. OnPause removes it under the
			// same message key, so the two calls must stay paired.
			MessageManager.AddListener (this, obj => OnNewNotificationMessage(obj), SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);
		}

		public override void OnPause ()
		{
			base.OnPause ();
			MessageManager.RemoveListener (this, SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);
		}

		UserHistoryFeedAdapter _adapter;
		protected override void OnDisappear(bool animated)
		{
			base.OnDisappear(animated);
			// Dropping the adapter forces the next ReloadTable to build a new one and attach it to
			// the list, rather than swapping items into the old one.
			_adapter = null;
		}

		public override void ReloadTable(bool resetViewModels = false)
		{
			// A detached fragment has no activity to run on, so the reload is skipped entirely.
			if (Activity == null) return;

            Activity.RunOnUiThread(() =>
            {
                var viewModels = _viewModel.ViewModelsForFeedItems(resetViewModels);
                if (_adapter == null) {
                    // The first load creates the adapter, hooks up the settings request and binds
                    // it to the list. Later loads keep the same adapter and only swap in the items
                    // and the paging flag.
                    _adapter = new UserHistoryFeedAdapter(Activity, BusinessLayer, viewModels, _viewModel.CanRequestNextFeedPage, OnDeletionRequested, OnNextPageRequested, _profileImageCache);
					_adapter.OnUserSettingsRequested += ShowUserSettings;
                    _listView.Adapter = _adapter;
                }
                else
                {
                    _adapter.SwapFeedItems(viewModels, _viewModel.CanRequestNextFeedPage);
                }
            });
		}

		private void ShowUserSettings()
		{
            Activity.SetMainFragment(new SettingsScreen(), true);
		}

        /// <summary>
        /// The index comes from the feed item's view model Index, passed by the row's delete
        /// button. After a confirmed delete, the progress indicator stays up until DeleteItem
        /// finishes. The table then reloads with reset true, so the view models are rebuilt without
        /// the removed item.
        /// </summary>
        private void OnDeletionRequested(int index)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Activity);

            builder.SetTitle(Vernacular.Catalog.GetString("Confirm Delete"));
            builder.SetMessage(Vernacular.Catalog.GetString("Are you sure you want to delete this item?"));
            builder.SetPositiveButton(Vernacular.Catalog.GetString("Delete"), async (object sender, DialogClickEventArgs e) => 
            {
                ShowProgress(Vernacular.Catalog.GetString("Deleting History Item"));
                await _viewModel.DeleteItem(index);
                HideProgress();

                ReloadTable(true);

            });
            // Cancel is given an empty handler so the dialog simply closes.
            builder.SetNegativeButton(Vernacular.Catalog.GetString("Cancel"), (object sender, DialogClickEventArgs e) => {}); // Do nothing if they cancel out of the dialog

            // If the activity is gone or finishing, no dialog is shown and the request is dropped.
            if (Activity != null && !Activity.IsFinishing)
                builder.Create().Show();
        }

		private void OnItemDeletionFailed()
		{
            ShowMessage(Vernacular.Catalog.GetString("Sorry, something went wrong."));
		}

		private void OnWorkoutDeletionFailed()
		{
            ShowMessage(Vernacular.Catalog.GetString("Sorry, something went wrong. This workout cannot be deleted right now."));
		}

		private void OnFoodDeletionFailed()
		{
            ShowMessage(Vernacular.Catalog.GetString("Sorry, something went wrong. This food item cannot be deleted right now."));
		}

		public void OnItemClick(AdapterView parent, View view, int position, long id)
		{
			// Row 1 is the friends summary cell. Tapping it opens FriendsScreen and clears the
			// adapter so the list is rebuilt on return. Taps on other rows do nothing here.
			if (position == 1) {
				FragmentNavigationCommand navigationCommand = new FragmentNavigationCommand (FragmentManager, typeof(FriendsScreen));
				navigationCommand.Execute();
				_adapter = null;
			}
		}

		public void OnClick(View v)
		{
			INotificationScreenExtensions.OnClickImplementation (this);
		}

		public void SetUpActionBar()
		{
			INotificationScreenExtensions.SetUpActionBarImplementation (this);
		}

		public void OnNewNotificationMessage (object obj)
		{
			FitnessBandCore.INotificationScreenExtensions.OnNewNotificationMessageImplementation (this, obj);
		}
	}

	public class UserHistoryFeedAdapter : BaseHistoryFeedAdapter<UserHistoryFeedItemViewModel>
	{
		/// <summary>
		/// Rows 0 and 1 are fixed, so feed item i appears at list position i + 2.
		/// </summary>
		private const int NUM_STATIC_CELLS = 2; // Header and friends cells

		protected Action<int> _deletionRequestedHandler;
		public Action OnUserSettingsRequested;
		private ProfileImageCache _profileImageCache;

		public UserHistoryFeedAdapter (Context context, BusinessLayer businessLayer, List<UserHistoryFeedItemViewModel> feedItems, bool hasMorePages, Action<int> OnDeletionRequestedHandler, Action OnNextPageRequestedHandler, ProfileImageCache profileImageCache) : base(context, businessLayer, feedItems, hasMorePages, OnNextPageRequestedHandler)
		{
			_deletionRequestedHandler = OnDeletionRequestedHandler;
			_profileImageCache = profileImageCache;
		}

		public override int Count
		{
			// The extra row exists when another page may load or the feed is empty. With 5 items
			// and more pages: 5 + 2 + 1 = 8 rows. With 5 items and no more pages: 7 rows. With 0
			// items and no more pages: 3 rows, the last showing no history.
			get { return _feedItemViewModels.Count + NUM_STATIC_CELLS + ((_canRequestNextFeedPage || !_canRequestNextFeedPage && _feedItemViewModels.Count == 0) ? 1 : 0); }
		}

        protected UserHistoryFeedItemViewEmpty _emptyView;
        /// <summary>
        /// A single empty view is created lazily and returned for every trailing row.
        /// </summary>
        protected UserHistoryFeedItemViewEmpty GetEmptyItemView()
        {
            if (_emptyView == null)
            {
                _emptyView = new UserHistoryFeedItemViewEmpty(_context);
            }

            return _emptyView;
        }

		protected View GetHeaderView()
		{
			// The header is built once and cached. Later calls return the same view without
			// re-reading the name, gender or picture.
			if (_headerView == null) {
				_headerView = View.Inflate (_context, Resource.Layout.UserHistoryScreenHeaderView, null);

				// Get Profile Pic

				TextView nameTextView = _headerView.FindViewById<TextView>(Resource.Id.userNameTextView);
				nameTextView.Text = _businessLayer.GetUserFullName ();

				ImageView imgView = _headerView.FindViewById<ImageView> (Resource.Id.profileAvatar);

				// A gender-based placeholder is shown until a profile picture, if any, is
				// downloaded.
				if (_businessLayer.UserIsMale ()) {
					imgView.SetImageResource (Resource.Drawable.big_male_avatar);
				} else {
					imgView.SetImageResource (Resource.Drawable.AvatarImageLightGray);
				}	

				if (_businessLayer.UserSession.User.ProfilePicUrl != null) {
					View innerCircle = _headerView.FindViewById<View>(Resource.Id.avatarInnerCircle);

					// The bitmap conversion needs to be done after the view has actually been laid out, otherwise we don't know how big it is
					EventHandler<View.LayoutChangeEventArgs> layoutChange = null;
					layoutChange = (sender, e) => 
					{
						// The handler removes itself on its first call, so the download happens
						// once per header.
						innerCircle.LayoutChange -= layoutChange;
						Uri picUri = new Uri (_businessLayer.UserSession.User.ProfilePicUrl);
						ImageHelper.GetImageAtUrl (picUri, callback => 
							{
								if (callback != null) {
									CrossImage image = new CrossImage (callback);
									(_context as Activity).RunOnUiThread (() => 
										{
											// Runs on the UI thread because it touches views. The
											// crop uses innerCircle's width, which is only known
											// after layout, hence the LayoutChange trigger.
											Bitmap bmp = ImageHelper.CropBitmapToCircle (image.Image, innerCircle.Width);
											if (bmp != null) {
												// Padding is removed once a real picture replaces
												// the placeholder.
												imgView.SetPadding (0, 0, 0, 0);
												imgView.SetImageBitmap (bmp);
											}
										});
								}
							}
						);
					};
					innerCircle.LayoutChange += layoutChange;
				}
	
				Button settingsButton = _headerView.FindViewById<Button> (Resource.Id.settingsButton);
				settingsButton.Text = Vernacular.Catalog.GetString ("Settings");
				// The button doesn't navigate itself. It raises OnUserSettingsRequested, which the
				// screen sets to open SettingsScreen.
				settingsButton.Click += delegate {
					ShowUserSettings ();
				};
			}

			return _headerView;
		}

		private UserProfileFriendsSummaryCell _friendsView;
		private UserProfileFriendsSummaryCell FriendsView
		{
			get
			{
				// Created on first access and reused for every later draw of row 1.
				if (_friendsView == null)
				{
					_friendsView = new UserProfileFriendsSummaryCell(_context, _businessLayer.UserSession.User, _businessLayer);
				}
				return _friendsView;
			}
		}

		private void ShowUserSettings()
		{
			// No-op when no one has subscribed.
			if (OnUserSettingsRequested != null) 
				OnUserSettingsRequested ();
		}
			
		protected override View GetMainView (int position, View convertView, ViewGroup parent)
		{
			if (position == 0) {
				return GetHeaderView ();
			} else if (position == 1) {
				return FriendsView;
			}
				
			// This prefetches the next page as rows approach the end. With 20 items, position 16
			// gives 16 + 2 + 2 = 20 >= 20, so the handler fires. Positions 2 to 15 do not.
			if (_canRequestNextFeedPage && _feedItemViewModels.Count > 0 && position + NUM_STATIC_CELLS + NUM_STATIC_CELLS >= _feedItemViewModels.Count)
			{
				_onNextPageRequestedHandler();
			}

		    // Past the last item, the trailing row is used. With 20 items that is position 22. It
		    // shows progress while more pages may come, and the no-history message otherwise.
		    if (position >= _feedItemViewModels.Count + NUM_STATIC_CELLS)
		    {
		        UserHistoryFeedItemViewEmpty emptyView = GetEmptyItemView();

                if (!_canRequestNextFeedPage)
                {
					emptyView.ShowNoHistory ();
		        }
		        else
		        {
                    emptyView.ShowProgress();
		        }

                return emptyView;
		    }

			// Only an exact UserHistoryFeedItemView is recycled. Header, friends and empty views
			// are other types, so they are never reused as item rows.
			UserHistoryFeedItemView itemView = convertView != null && convertView.GetType() == typeof(UserHistoryFeedItemView) ? (UserHistoryFeedItemView) convertView : new UserHistoryFeedItemView(_context, _businessLayer, _deletionRequestedHandler, _profileImageCache);

			// Subtracting the static rows maps list position to item index: position 2 is item 0.
			UserHistoryFeedItemViewModel viewModel = _feedItemViewModels[position - NUM_STATIC_CELLS];

			// When the user has a picture URL, each drawn item's view model gets it as
			// ProfilePicture. Otherwise the value is left as it was.
			if (_businessLayer.UserSession.User.ProfilePicUrl != null) {
				viewModel.ProfilePicture = new Uri(_businessLayer.UserSession.User.ProfilePicUrl);
			}

			itemView.ViewModelBase = viewModel;
				
			return itemView;
		}
	}
		
	public class UserHistoryFeedItemView : BaseHistoryFeedItemView<UserHistoryFeedItemViewModel>
	{
		ProfileImageHelper _profileImageHelper;

		protected Action<int> _onDeletionRequested;

		public UserHistoryFeedItemView (Context context, BusinessLayer businessLayer, Action<int> deletionRequestedHandler, ProfileImageCache profileImageCache) : base(context, businessLayer) {
			_onDeletionRequested = deletionRequestedHandler;
			// UserImageAvatar is assigned in Initialize and must already be set here for the
			// helper to wrap the actual image view.
			_profileImageHelper = new ProfileImageHelper(profileImageCache, new CrossImageView(UserImageAvatar), null);
		}
		
		/// <summary>
		/// These constructors leave the deletion handler and image helper unset. Only the
		/// four-argument constructor wires them up.
		/// </summary>
		public UserHistoryFeedItemView (Context context, IAttributeSet attrs) : base(context, attrs) {}
		public UserHistoryFeedItemView (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {}
		
		public Button DeleteButton { get; set; }

		
		protected override void Initialize(Context context)
		{
			View v = Inflate (context, Resource.Layout.UserHistoryFeedItem, this);
			
			UserImageAvatar = v.FindViewById<ImageView> (Resource.Id.userImageAvatar);
			UserActionLabel = v.FindViewById<TextView> (Resource.Id.userActionLabel);
			UserActivityDescriptionLabel = v.FindViewById<TextView> (Resource.Id.userActivityDescriptionLabel);
			ItemDetailImageView = v.FindViewById<ImageView> (Resource.Id.itemDetailImageView);
			LogDateTextView = v.FindViewById<TextView> (Resource.Id.logDateTextView);
			DeleteButton = v.FindViewById<Button> (Resource.Id.deleteButton);

			
            // _viewModel is read at click time, so a recycled row reports the item it currently
            // shows. The screen receives that Index in OnDeletionRequested.
            DeleteButton.Click += (sender, e) => 
                {
                    _onDeletionRequested(_viewModel.Index);
                };
						
			ProgressIndicator = v.FindViewById<ProgressBar> (Resource.Id.progressIndicator);
		}

		/// <summary>
		/// The avatar is resolved by the item's user id through the shared profile image cache.
		/// </summary>
		protected override async Task SetUserImageAvatar()
		{
			await _profileImageHelper.SetImageFromUserId (_viewModel.ItemUserId);
		}
	}

	public static class BusinessLayerExtensions
	{
		/// <summary>
		/// Makes the same gender-based drawable choice as the history header's placeholder.
		/// </summary>
		public static Drawable GenderSpecificAvatar (this BusinessLayer businessLayer, Context context)
		{
			if (businessLayer.UserIsMale ())
				return context.Resources.GetDrawable (Resource.Drawable.big_male_avatar);
			else
				return context.Resources.GetDrawable (Resource.Drawable.AvatarImageLightGray);
		}
	}

    public class UserHistoryFeedItemViewEmpty : BaseHistoryFeedItemViewEmpty
    {
        public UserHistoryFeedItemViewEmpty(Context context) : base(context)
        {
        }
    }
}

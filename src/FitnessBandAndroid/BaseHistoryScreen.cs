/*
 * Provides abstract pieces for a paged history feed on Android: a fragment, a list adapter, a
 * per-item view and an empty-state view. The fragment builds its view model in OnCreate, then in
 * SetupView shows the current list, fetches the first page behind a progress dialog and reloads
 * again. OnNextPageRequested fetches further pages only while the view model reports that more
 * exist. The adapter holds the list of item view models and swaps or appends pages. Each item view
 * binds to one view model and shows its detail image when the view model raises
 * OnDetailImageBytesLoaded.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using bellalio;
using bellalioandroid;

using System.Threading.Tasks;
using FitnessBandCore;
using Android.Util;
using Fragment = Android.Support.V4.App.Fragment;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using Vernacular;

namespace FitnessBandAndroid
{
    public abstract class BaseHistoryScreen<T> : FitnessBandFragment
		where T : BaseHistoryViewModel
    {
        /// <summary>
        /// Both strings are localized through Catalog.GetString once per instance, when the field
        /// is initialized.
        /// </summary>
        private readonly string PROGRESS_TITLE = Catalog.GetString("Loading History");
        private readonly string PROGRESS_MESSAGE = Catalog.GetString("Please Wait");

        protected ListView _listView;
        /// <summary>
        /// Stays null until OnCreate runs, so nothing may touch it before then.
        /// </summary>
        public T _viewModel;

        #region Construction and View Setup
        protected BaseHistoryScreen() : base()
        {
        }

		public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // CreateInstance passes BusinessLayer as the only constructor argument, so T must have
            // a public constructor that accepts it, or the call throws.
            _viewModel = Activator.CreateInstance(typeof(T), BusinessLayer) as T;
        }

		/// <summary>
		/// This is async void, so exceptions from the awaited page fetch cannot reach the caller of
		/// SetupView.
		/// </summary>
		protected override async void SetupView(View view, Bundle savedInstanceState)
        {
            base.SetupView(view, savedInstanceState);

            // Reloads before the fetch so the list shows its current, possibly empty, state while
            // the progress dialog is up.
            ReloadTable(true);

            ShowProgress(PROGRESS_TITLE, PROGRESS_MESSAGE, true);
            await _viewModel.GetNextFeedPage();
            HideProgress();
            // Passes true again after the first page arrives, as the initial load did.
            ReloadTable(true);
        }
#endregion

        #region Helper Methods
        /// <summary>
        /// Nothing is fetched when CanRequestNextFeedPage is false; otherwise the table is reloaded
        /// with resetViewModels left false, unlike the initial load.
        /// </summary>
        protected async void OnNextPageRequested()
        {
            if (_viewModel.CanRequestNextFeedPage)
            {
                var pageLoaded = await _viewModel.GetNextFeedPage();
                ReloadTable();
            }
        }

        /// <summary>
        /// Called with true after the initial load and with the default false after later pages;
        /// the subclass decides what resetting means.
        /// </summary>
        public abstract void ReloadTable(bool resetViewModels = false);
        #endregion
    }

    public abstract class BaseHistoryFeedAdapter<T> : BaseAdapter
		where T : BaseHistoryFeedItemViewModel
    {
        #region Properties
        /// <summary>
        /// Holds the caller's list itself, so SwapFeedItems and AddFeedItems also change that list.
        /// </summary>
        protected readonly List<T> _feedItemViewModels;
        protected readonly Context _context;
        protected BusinessLayer _businessLayer;

        /// <summary>
        /// Set by the constructor and again by every SwapFeedItems or AddFeedItems call.
        /// </summary>
        protected bool _canRequestNextFeedPage;

        protected Action _onNextPageRequestedHandler;
        protected View _headerView;
        #endregion

        #region Construction and View Setup
        public BaseHistoryFeedAdapter(Context context, BusinessLayer businessLayer, List<T> feedItems, bool hasMorePages, Action OnNextPageRequestedHandler) : base()
        {
            _businessLayer = businessLayer;
            _feedItemViewModels = feedItems;
            _context = context;
            _canRequestNextFeedPage = hasMorePages;
            _onNextPageRequestedHandler = OnNextPageRequestedHandler;
        }

        /// <summary>
        /// Wraps an item so that GetItem can return the Java.Lang.Object that BaseAdapter requires.
        /// </summary>
        protected class FeedItemWrapper : Java.Lang.Object
        {
            public T Item { get; set; }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Replaces every item; hasMorePages defaults to true when the caller omits it.
        /// </summary>
        public void SwapFeedItems(List<T> replacementItems, bool hasMorePages = true)
        {
            this._feedItemViewModels.Clear();
            this._feedItemViewModels.AddRange(replacementItems);
            this._canRequestNextFeedPage = hasMorePages;
            // Makes the attached list re-query the adapter and redraw its rows.
            this.NotifyDataSetChanged();
        }

        public void AddFeedItems(List<T> items, bool hasMorePages = true)
        {
            this._feedItemViewModels.AddRange(items);
            this._canRequestNextFeedPage = hasMorePages;
            this.NotifyDataSetChanged();
        }
        #endregion

        #region BaseAdapter Overrides
        public override Java.Lang.Object GetItem(int position)
        {
            // Creates a fresh wrapper on each call; a position outside the list makes the List
            // indexer throw.
            return new FeedItemWrapper() { Item = _feedItemViewModels[position] };
        }

        public override long GetItemId(int position)
        {
            // Every item reports id 0.
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
		{
			return GetMainView (position, convertView, parent);
        }

		protected abstract View GetMainView (int position, View convertView, ViewGroup parent);
        #endregion
    }

	public abstract class BaseHistoryFeedItemView<T> : RelativeLayout
		where T : BaseHistoryFeedItemViewModel
    {
        /// <summary>
        /// Initialize runs before _businessLayer is assigned, so it cannot use it; the other two
        /// constructors never set it at all.
        /// </summary>
        public BaseHistoryFeedItemView(Context context, BusinessLayer businessLayer)
                : base(context)
        {
			Initialize(context);
            _businessLayer = businessLayer;
        }

        public BaseHistoryFeedItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
			Initialize(context);
        }

        public BaseHistoryFeedItemView(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
        {
			Initialize(context);
        }

		/// <summary>
		/// UpdateDataAsync and the image setters dereference the label, image and progress views,
		/// so these must exist before ViewModelBase is set to a non-null value.
		/// </summary>
		protected abstract void Initialize(Context context);

        public T ViewModelBase
        {
            get { return _viewModel; }
            // Unsubscribes from the old view model before subscribing to the new one, so a reused
            // view does not receive a late image belonging to its previous item.
            set
            {
                if (_viewModel != null)
                {
                    _viewModel.OnDetailImageBytesLoaded -= OnDetailImageBytesLoaded;
                }
                _viewModel = value;

                if (_viewModel != null)
                {
                    _viewModel.OnDetailImageBytesLoaded += OnDetailImageBytesLoaded;

                    // Update the view to show and interact with the new view model
                    UpdateDataAsync();
                }
            }
        }

        // Views that are common to all items
        public ImageView UserImageAvatar { get; set; }
        public TextView UserActionLabel { get; set; }
        public TextView UserActivityDescriptionLabel { get; set; }
        public ImageView ItemDetailImageView { get; set; }
        public TextView LogDateTextView { get; set; }

        public ProgressBar ProgressIndicator { get; set; }

        protected T _viewModel;
        protected BusinessLayer _businessLayer;


        /// <summary>
        /// Clears the detail image and shows the spinner before loading, so a reused view never
        /// displays the previous item's picture.
        /// </summary>
        protected async void UpdateDataAsync()
        {
            UserActionLabel.Text = _viewModel.UserActionPrompt;
            UserActivityDescriptionLabel.Text = _viewModel.FeedItemTypeDisplay;
            LogDateTextView.Text = _viewModel.TimestampPretty;
			ItemDetailImageView.SetImageBitmap (null);
            ProgressIndicator.Visibility = ViewStates.Visible;

            await SetUserImageAvatar();
			// The detail bitmap is applied later, when the view model raises
			// OnDetailImageBytesLoaded and the handler below passes it to SetItemDetailImage.
			await _viewModel.LoadDetailImageAsync();
        }

		protected abstract Task SetUserImageAvatar ();

        protected void SetItemDetailImage(Bitmap bitmap)
        {
            ProgressIndicator.Visibility = ViewStates.Gone;
            ItemDetailImageView.SetImageBitmap(bitmap);
        }

        protected void SetUserImage(Bitmap bitmap)
        {
            // A null bitmap falls back to the default_profile drawable.
            if (bitmap == null)
                bitmap = ImageHelper.DecodeResourceCarefully(Resources, Resource.Drawable.default_profile, "BaseHistoryFeed");
            
            ProgressIndicator.Visibility = ViewStates.Gone;
			// The last argument is the width divided by 19; for example, a 190-pixel-wide avatar
			// gives 10.
			UserImageAvatar.SetImageBitmap(ImageHelper.GetCircularProfileBitmap(bitmap, UserImageAvatar.Width, UserImageAvatar.Width / 19f));
        }

        /// <summary>
        /// Ignores the view model argument and shows crossImage.Image.
        /// </summary>
        protected async Task OnDetailImageBytesLoaded(BaseHistoryFeedItemViewModel viewModel, CrossImage crossImage)
        {
            SetItemDetailImage(crossImage.Image);
        }
    }


    /// <summary>
    /// Either a "no history" label or a spinner is shown, and each method hides the other one.
    /// </summary>
    public abstract class BaseHistoryFeedItemViewEmpty : RelativeLayout
    {
		protected TextView _noHistoryLabel;
		protected ProgressBar _progressIndicator;

		public BaseHistoryFeedItemViewEmpty(Context context) : base(context)
        {
            Initialize(context);
        }

        protected void Initialize(Context context)
        {
            // Inflates the layout with this view as its root, so the found children belong to this
            // view.
            View result = View.Inflate(context, Resource.Layout.base_history_feed_item_empty, this);
            _noHistoryLabel = result.FindViewById<TextView>(Resource.Id.HistoryEmptyLabelView);
            _progressIndicator = result.FindViewById<ProgressBar>(Resource.Id.ProgressIndicator);
        }

        public void ShowNoHistory()
        {
            _noHistoryLabel.Visibility = ViewStates.Visible;
            _progressIndicator.Visibility = ViewStates.Gone;
        }

        public void ShowProgress()
        {
            _noHistoryLabel.Visibility = ViewStates.Gone;
            _progressIndicator.Visibility = ViewStates.Visible;
        }
    }
}

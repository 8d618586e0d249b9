/*
 * The rows of the news feed (CommunityScreen): one CommunityFeedItemView per feed item, and at the
 * end a row that shows progress while more pages can come or says there is no history. Nearing the
 * end asks for the next page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Extends the history feed adapter with the community rows, which show other users' avatars
	/// through a shared ProfileImageCache.
	/// </summary>
	public class CommunityFeedAdapter : BaseHistoryFeedAdapter<CommunityFeedItemViewModel>
	{
		private ProfileImageCache _profileImageCache;

		public CommunityFeedAdapter (Context context, BusinessLayer businessLayer, List<CommunityFeedItemViewModel> feedItems, bool hasMorePages, Action OnNextPageRequestedHandler, ProfileImageCache profileImageCache) : base(context, businessLayer, feedItems, hasMorePages, OnNextPageRequestedHandler)
		{
			_profileImageCache = profileImageCache;
		}

		public override int Count
		{
			// Adds one trailing row while another page can come or the list is empty: 10 items
			// with more pages gives 11, 0 items with none gives 1, and 10 items with none gives
			// 10.
			get { return _feedItemViewModels.Count + ((_canRequestNextFeedPage || _feedItemViewModels.Count == 0) ? 1 : 0); }
		}

		/// <summary>
		/// Created on first use and reused for every trailing row, so there is one instance per
		/// adapter.
		/// </summary>
		protected CommunityFeedItemViewEmpty _emptyView;
		protected CommunityFeedItemViewEmpty GetEmptyItemView()
		{
			if (_emptyView == null)
			{
				_emptyView = new CommunityFeedItemViewEmpty(_context);
			}

			return _emptyView;
		}

		protected override View GetMainView (int position, View convertView, ViewGroup parent)
		{
			// Asks for the next page once a row within the last two items is drawn. With 20 items,
			// position 18 triggers it, and it runs again for each such row drawn while more pages
			// can come.
			if (_canRequestNextFeedPage && _feedItemViewModels.Count > 0 && position + 2 >= _feedItemViewModels.Count)
			{
				_onNextPageRequestedHandler();
			}

			// Any position past the items is the trailing row.
			if (position >= _feedItemViewModels.Count)
			{
				CommunityFeedItemViewEmpty emptyView = GetEmptyItemView();

				// Without further pages, the trailing row only exists because the list is empty,
				// so it says there is no history.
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

			// Only an exact CommunityFeedItemView is recycled; a recycled trailing row or any
			// other type gets a fresh item view.
			CommunityFeedItemView itemView = convertView != null && convertView.GetType() == typeof(CommunityFeedItemView) ? (CommunityFeedItemView) convertView : new CommunityFeedItemView(_context, _businessLayer, _profileImageCache);

			itemView.ViewModelBase = _feedItemViewModels[position];

			return itemView;
		}
	}

	/// <summary>
	/// One news feed item: who did what and when, and its picture. It uses the history item's
	/// layout, without the delete button (another user's item cannot be deleted).
	/// </summary>
	public class CommunityFeedItemView : BaseHistoryFeedItemView<CommunityFeedItemViewModel>
	{
		ProfileImageHelper _profileImageHelper;

		public CommunityFeedItemView (Context context, BusinessLayer businessLayer, ProfileImageCache profileImageCache) : base(context, businessLayer)
		{
			// Reads UserImageAvatar, so that field must already be set when this constructor body
			// runs.
			_profileImageHelper = new ProfileImageHelper(profileImageCache, new CrossImageView(UserImageAvatar), null);
		}

		public CommunityFeedItemView (Context context, IAttributeSet attrs) : base(context, attrs) {}
		public CommunityFeedItemView (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {}

		protected override void Initialize(Context context)
		{
			// Inflates the history item layout into this view and keeps the fields that the base
			// class fills from the view model.
			View v = Inflate (context, Resource.Layout.UserHistoryFeedItem, this);

			UserImageAvatar = v.FindViewById<ImageView> (Resource.Id.userImageAvatar);
			UserActionLabel = v.FindViewById<TextView> (Resource.Id.userActionLabel);
			UserActivityDescriptionLabel = v.FindViewById<TextView> (Resource.Id.userActivityDescriptionLabel);
			ItemDetailImageView = v.FindViewById<ImageView> (Resource.Id.itemDetailImageView);
			LogDateTextView = v.FindViewById<TextView> (Resource.Id.logDateTextView);
			ProgressIndicator = v.FindViewById<ProgressBar> (Resource.Id.progressIndicator);

			v.FindViewById<Button> (Resource.Id.deleteButton).Visibility = ViewStates.Gone;
		}

		protected override async Task SetUserImageAvatar()
		{
			// Loads the avatar of the user who made the item, not of the signed-in user.
			await _profileImageHelper.SetImageFromUserId (_viewModel.ItemUserId);
		}
	}

	public class CommunityFeedItemViewEmpty : BaseHistoryFeedItemViewEmpty
	{
		public CommunityFeedItemViewEmpty(Context context) : base(context)
		{
		}
	}
}

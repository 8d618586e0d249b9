using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FitnessBandAndroid;
using bellalio;
using bellalioandroid;
using Vernacular;
using Android.Util;

namespace FitnessBandCore
{
	public class FriendAdapter : SectionalSwipeListBaseAdapter
	{
		const string SECTION_HEADER_TAG = "sectionheadertag";

		Context Context;
		FriendsListCallbacks Callbacks;
		SwipeListView SwipeListView;
		public int LayoutId { get; set; }

		// This variable tracks the number of cells that have STARTED changing profile
		// pictures.  When the first one changes, can remove the screenshot overlay
		// from the user's profile picture box.
		int _numCellsStarted;
		// Similarly for ending. When they are all done, can re-enable the screen.
		int _numCellsFinished;

		public FriendAdapter(Activity activity, Context context, SwipeListView swipeListView, int layoutResourceId, FriendsListCallbacks callbacks) : base(activity, layoutResourceId)
		{
			Context = context;
			Callbacks = callbacks;
			SwipeListView = swipeListView;
		}

		public override int Count
		{
			get {
				int count = 0;
				for (int i = 0; i < Callbacks.GetProvider().GetSectionCount (); i++) {
					count += Callbacks.GetProvider().GetRowCount(i) + 1;
				}
				return count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// could wrap the object in a TextView if you wanted
			return null;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}

		public virtual View GetHeaderView(int section)
		{
			var header = new ProximaTextView (Context);
			header.SetTypeface (ProximaNova.GetTypeface (Context, ProximaNova.Regular), Android.Graphics.TypefaceStyle.Normal);
			header.SetTextSize (ComplexUnitType.Sp, 12);
			header.Text = Callbacks.GetProvider().GetSectionHeaderText(section);
			header.SetBackgroundColor (Context.Resources.GetColor (Resource.Color.darker_gray));
			header.SetTextColor (Context.Resources.GetColor (Resource.Color.dark_gray));

			if (header.Text != null && header.Text.Length > 0) {
					int paddingLeft = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 15, Context.Resources.DisplayMetrics);
					int paddingTop = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 10, Context.Resources.DisplayMetrics);
					int paddingRight = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 10, Context.Resources.DisplayMetrics);
					int paddingBottom = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 8, Context.Resources.DisplayMetrics);

					header.SetPadding (paddingLeft, paddingTop, paddingRight, paddingBottom);
			}

			return header;
		}
			
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var path = ConvertPositionToIndexPath (position);

			// Check if this is a section header.
			if (path.Row == -1) {
				// If it is, make sure we use a new view with the correct layout.
				LinearLayout headerLayout = new LinearLayout (Context);
				headerLayout.Tag = SECTION_HEADER_TAG;
				headerLayout.Orientation = Orientation.Vertical;
				var header = GetHeaderView (path.Section);
				headerLayout.AddView (header);

				var divider = new View (Context);
				divider.SetBackgroundResource (Android.Resource.Color.Black);

				if (header.Visibility != ViewStates.Gone) {
					headerLayout.AddView (divider);
					divider.LayoutParameters.Height = 1;
				}

				return headerLayout;
			}

			// If it's not, then what's below handles all the cell configuration.
			return GetCellView (path, convertView, parent);

		}

		public IndexPath ConvertPositionToIndexPath(int position)
		{
			int adjustedposition = 0;

			for (int section = 0; section < Callbacks.GetProvider ().GetSectionCount (); section++) {
				int rows = Callbacks.GetProvider ().GetRowCount (section);
				if (position < rows + adjustedposition + 1) {
					// position is a row.
					return new IndexPath (section, position - (adjustedposition + 1));
				} else {
					// Fast forward past this section.
					adjustedposition += rows + 1;
				}
			}

			// if we got here, the requested position is outside the range of the cells available.
			return new IndexPath (-1, -1);
		}

		/// <summary>
		/// This method converts a section/row index path into a position that needs to be past to the
		/// adapter's GetItem(position) method.  The GetItem then returns the model for the constructed
		/// model at that position.
		/// </summary>
		/// <returns>The position to call GetItem with.</returns>
		/// <param name="path">Path.</param>
		public int ConvertIndexPathToArrayIndex(IndexPath path)
		{
			int position = path.Row;
			for (int s = 0; s < path.Section; s++) {
				position += Callbacks.GetProvider ().GetRowCount (s);
			}
			return position;
		}

		public override int ConvertPositionToArrayIndex (int position)
		{
			IndexPath path = ConvertPositionToIndexPath (position);
			return ConvertIndexPathToArrayIndex (path);
		}

		/// <summary>
		/// Since the standard GetView does a bunch of extra work to
		/// do section correctly, we've created our own method that
		/// has eliminated all of those.
		/// </summary>
		public View GetCellView(IndexPath path, View convertView, ViewGroup parent)
		{
			var friend = this[ConvertIndexPathToArrayIndex(path)] as FriendModel;
			if (friend == null)
				return null;

			var row = convertView;

			FriendItemView holder;

			if (row == null || row.Tag.Equals(SECTION_HEADER_TAG)) // This fixes an invalid cast exception from too many header rows
			{
				row = context.LayoutInflater.Inflate(layoutResourceId, parent, false);

				holder = new FriendItemView
				{
					FrontLayout = row.FindViewById<RelativeLayout>(Resource.Id.SelectableFriendView),
					BackLayout = row.FindViewById<RelativeLayout>(Resource.Id.BackOptionsView),
					profileImage = row.FindViewById<ImageView> (Resource.Id.UserImageAvatar),
					name = row.FindViewById<ProximaTextView>(Resource.Id.NameDisplay),
					mutualFriends = row.FindViewById<ProximaTextView>(Resource.Id.FriendCountDisplay),
					addFriend = row.FindViewById<ImageView>(Resource.Id.AddFriendIcon)
				};

				var addFriendButton = row.FindViewById<ImageView>(Resource.Id.AddFriendIcon);
				var unfollowButton = row.FindViewById<ImageView>(Resource.Id.DeleteFriendButton);
				var messageButton = row.FindViewById<ImageView>(Resource.Id.MessageFriendButton);

				addFriendButton.Click += (sender, e) =>
				{
					if (Callbacks.IsEnabled() && !((FriendItemView)row.Tag).bindingItem.IsOpened)
					{
						if (((FriendItemView)row.Tag).bindingItem.IsPending)
						{
							Callbacks.HandleFollowRequest(((FriendItemView)row.Tag).bindingItem.Id);
						}
						else if (!((FriendItemView)row.Tag).bindingItem.IsFriend)
						{
							Callbacks.FollowUser(((FriendItemView)row.Tag).bindingItem.Id);
						}
					}
				};

				unfollowButton.Click += (sender, e) =>
				{
					if (Callbacks.IsEnabled() && ((FriendItemView)row.Tag).bindingItem.IsOpened)
					{
						Callbacks.UnfollowUser(((FriendItemView)row.Tag).bindingItem.Id);
					}
				};

				messageButton.Click += (sender, e) => 
				{
					if (Callbacks.IsEnabled() && ((FriendItemView)row.Tag).bindingItem.IsOpened)
					{
						Callbacks.MessageUser(((FriendItemView)row.Tag).bindingItem.Id);
					}
				};

				row.Tag = holder;
			}
			else
			{
				holder = row.Tag as FriendItemView;
			}

			if (holder == null)
				return row;

			var translationOffset = friend.IsOpened ? -SwipeListView.ViewWidth : 0f;
			holder.FrontLayout.TranslationX = translationOffset;
			holder.BindData(Callbacks.GetProvider () ._model.Friends [ConvertIndexPathToArrayIndex (path)], context, path, Callbacks);
			UpdateCellAsync(holder, Callbacks.GetProvider () ._model.Friends [ConvertIndexPathToArrayIndex (path)], Callbacks);
			return row;
		}

		async void UpdateCellAsync(FriendItemView holder, FriendModel item, FriendsListCallbacks Callbacks)
		{
			_numCellsStarted++;
			// Wait for the content to be changed...
			await holder.UpdateData(item, Callbacks);
			int curr = ++_numCellsFinished;
			// Make sure everyone looks satisfied
			await System.Threading.Tasks.Task.Delay(500);

			// See if this is the last one to finish.
			if (curr == _numCellsStarted)
			{
				Callbacks.OnProfilePicsLoaded();
			}
		}

		public void UpdateAdapterView()
		{
			NotifyDataSetChanged();
		}

		public override bool IsEnabled(int position)
		{
			// Convert to the index path...
			var path = ConvertPositionToIndexPath(position);
			if (path.Row == -1)
				return false; // This is a section header.

			position = ConvertPositionToArrayIndex (position);

			var friend = this[position] as FriendModel;

			if (!friend.IsFriend)
				return false;

			return true;
		}

		public override void OnBackViewPressed(View frontView, int position)
		{
		}

		public override void OnFrontViewPressed(int position)
		{
			if (Callbacks.IsEnabled())
			{
				var friend = SwipeListView.Items[position] as FriendModel;
				Callbacks.MessageUser(friend.Id);
			}
		}
	}
}

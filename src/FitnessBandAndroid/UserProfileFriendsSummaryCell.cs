/*
 * The friends row of the user's history (UserHistoryFeedAdapter, row 1; tapping it opens
 * FriendsScreen): how many users follow the user and how many the user follows, and the faces of
 * the first followed users, read through UserProfileFriendsSummaryViewModel.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Builds its labels and faces row in the constructor, then fills them once the view model's
	/// three asynchronous reads have finished.
	/// </summary>
	public class UserProfileFriendsSummaryCell : LinearLayout
	{
		/// <summary>
		/// How many face images are asked of the view model; fewer may come back.
		/// </summary>
		const int NumFriendFaces = 6;

		readonly UserProfileFriendsSummaryViewModel _viewModel;
		readonly ProximaTextView _followersLabel;
		readonly ProximaTextView _followingLabel;
		readonly LinearLayout _facesLayout;

		public UserProfileFriendsSummaryCell (Context context, UserDetailsResponse.User user, BusinessLayer businessLayer) : base(context)
		{
			_viewModel = new UserProfileFriendsSummaryViewModel (user, businessLayer, context.Resources);

			// Converts 10 dip to pixels for the current screen: at a density of 2 this gives 20 px
			// of padding on every side.
			int padding = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 10, context.Resources.DisplayMetrics);
			Orientation = Orientation.Vertical;
			SetPadding (padding, padding, padding, padding);

			var labels = new LinearLayout (context);
			labels.Orientation = Orientation.Horizontal;
			_followersLabel = new ProximaTextView (context);
			_followersLabel.SetTextColor (CrossColor.TableTextColor.Color);
			_followingLabel = new ProximaTextView (context);
			_followingLabel.SetTextColor (CrossColor.TableTextColor.Color);
			labels.AddView (_followersLabel);
			labels.AddView (_followingLabel);
			AddView (labels);

			_facesLayout = new LinearLayout (context);
			_facesLayout.Orientation = Orientation.Horizontal;
			AddView (_facesLayout);

			// Called last, so the labels and faces layout already exist when the results arrive;
			// the constructor does not wait for it.
			UpdateDataAsync ();
		}

		async void UpdateDataAsync ()
		{
			// The three reads run one after another, and the views change only after all three are
			// done.
			var followers = await _viewModel.GetFollowersAsync ();
			var following = await _viewModel.GetFollowingAsync ();
			var faces = await _viewModel.GetFriendFaceImagesAsync (NumFriendFaces);

			(Context as Android.App.Activity).RunOnUiThread (() => {
				// A null result shows as an empty label.
				_followersLabel.Text = followers ?? string.Empty;
				_followingLabel.Text = following ?? string.Empty;

				// Old faces are cleared first, so a repeated update does not add a second set;
				// with null faces the row stays empty.
				_facesLayout.RemoveAllViews ();
				if (faces == null)
					return;
				// Each face is a 40 dip square: 80 px at density 2, with 80 / 19f ≈ 4.21 as the
				// third argument below.
				int size = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 40, Context.Resources.DisplayMetrics);
				foreach (var face in faces)
				{
					var faceView = new ImageView (Context);
					faceView.SetImageBitmap (ImageHelper.GetCircularProfileBitmap (face, size, size / 19f));
					_facesLayout.AddView (faceView, new LinearLayout.LayoutParams (size, size));
				}
			});
		}
	}
}

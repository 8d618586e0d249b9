/*
 * Shows one comment from the view model's Comments list as a row with profile picture, time, name
 * and text, and loads the commenter's picture asynchronously. The constructor picks the comment by
 * index, inflates the layout and calls SetupCell, which fills the text at once and then looks for
 * the picture in three places. It first waits for a load of the same user already in progress in
 * the screen's currentProfileBitmaps, then checks the screen's profileBitmapCache, and only then
 * fetches bytes through the view model. A load started here registers its own pending source and
 * completes it, so other cells showing the same user can wait on it instead of fetching again.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;
using System.Linq;
using System;

namespace FitnessBandAndroid
{
	public class CommunityDetailCommentCell : RelativeLayout
	{
		private CommunityDetailViewModel _viewModel;
		private bellalio.ProfileHistoryResponse.Comment _comment;
		private ImageView _profilePicture;
		private ProximaTextView _timeTextView;
		private ProximaTextView _usernameTextView;
		private ProximaTextView _commentTextView;

		public CommunityDetailCommentCell (Context context, CommunityDetailScreen viewController, CommunityDetailViewModel viewModel, int commentIndex) : base (context)
		{
			_viewModel = viewModel;
			_comment = _viewModel.Comments.ElementAt<bellalio.ProfileHistoryResponse.Comment> (commentIndex);
			// SetupCell is not awaited, so the constructor returns once the text is set and the
			// picture arrives later.
			this.Initialize (context, viewController);
		}
		
		private void Initialize (Context context, CommunityDetailScreen viewController)
		{
			View ourView = View.Inflate (context, Resource.Layout.CommunityDetailCommentCell, this);

			this._profilePicture = ourView.FindViewById<ImageView> (Resource.Id.ProfileImage);
			this._timeTextView = ourView.FindViewById<ProximaTextView> (Resource.Id.TimeTextView);
			this._usernameTextView = ourView.FindViewById<ProximaTextView> (Resource.Id.UsernameTextView);
			this._commentTextView = ourView.FindViewById<ProximaTextView> (Resource.Id.CommentTextView);

			SetupCell (viewController);
		}

		/// <summary>
		/// Sets up the cell.
		/// </summary>
		/// <param name="viewController">View controller.</param>
		/// <param name="commentIndex">Comment index.</param>
		public async Task SetupCell (CommunityDetailScreen viewController, int? commentIndex = null)
		{
			// A reused cell passes a new index to rebind itself to another comment. With no index,
			// it keeps the comment chosen in the constructor.
			if (commentIndex != null) {
				_comment = _viewModel.Comments.ElementAt<bellalio.ProfileHistoryResponse.Comment> ((int)commentIndex);
            }
			// Clears the picture first, so a reused cell does not keep showing the previous user's
			// image while the new one loads.
			this._profilePicture.SetImageBitmap(null);
			
			_timeTextView.Text = _viewModel.GetCommentTime(_comment.time);
			_usernameTextView.SetTypeface(_usernameTextView.Typeface, Android.Graphics.TypefaceStyle.Bold);
			_usernameTextView.Text = _comment.name;
			_commentTextView.Text = _comment.comment;
			
			Bitmap profilePictureBitmap = null;
			// Local snapshot of the comment. _comment can change during the awaits below if the
			// cell is rebound, and the check at the end compares against this copy.
			var comment = _comment;
            #pragma warning disable 4014
			// Another cell is already loading this user's picture. It waits up to 5000 ms for that
			// result; on timeout it only logs, leaving the bitmap null so the load below runs.
			if (viewController.currentProfileBitmaps.ContainsKey(comment.userId))
			{
				try {
					profilePictureBitmap = await viewController.currentProfileBitmaps[comment.userId].Task.TimeoutAfter(5000 /* milliseconds */);
				} catch (TimeoutException e) {
					APIRequest.LogTimeout ("News feed comment - Current profile bitmaps TaskCompletionSource", 5000);
				}
			}
			// Reached when there was no pending load, the wait timed out, or the pending load
			// produced null.
			if (profilePictureBitmap == null)
			{
				// Registers a pending load for this user, replacing any existing entry, so cells
				// set up meanwhile wait here instead of starting their own request.
				viewController.currentProfileBitmaps [comment.userId] = new TaskCompletionSource<Bitmap> (); 
				profilePictureBitmap = viewController.profileBitmapCache.Get (comment.userId) as Bitmap;
				if (profilePictureBitmap == null)
				{
					byte[] imageBytes = await _viewModel.GetProfilePictureBytes(comment.userId, "small");
					if (imageBytes != null) {
                        #pragma warning disable 4014
                        profilePictureBitmap = await ImageHelper.DecodeByteArrayAsyncCarefully(imageBytes, 0, imageBytes.Length, "NewsFeed");
                    } else {
                        // No bytes came back, so the bundled default profile drawable is used
                        // instead.
                        profilePictureBitmap = ImageHelper.DecodeResourceCarefully(this.Resources, Resource.Drawable.Profile_Photo_chlorotrace, "NewsFeed");
                    }
					// Crops using the image view's current Width. The cropped bitmap is what gets
					// cached and shared.
					profilePictureBitmap = ImageHelper.CropBitmapToCircle (profilePictureBitmap, this._profilePicture.Width, 2.0f);
					viewController.profileBitmapCache.Put (comment.userId, profilePictureBitmap);
				}
				TaskCompletionSource<Bitmap> removedSource;
				// Completes the pending source only if it is still registered. Removing it sends
				// later cells to the cache rather than to a finished task.
				if (viewController.currentProfileBitmaps.TryRemove (comment.userId, out removedSource))
					removedSource.SetResult (profilePictureBitmap);
			}
			// Reference check. If the cell was rebound during the awaits, the stale picture is not
			// shown over the newer comment's row.
			if (comment == _comment)
				this._profilePicture.SetImageBitmap(profilePictureBitmap);
		}
	}
}

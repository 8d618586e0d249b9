/*
 * Builds the follower and following counts and the friend face images for a profile summary.
 * Counts come from the current user, fetched once and cached, and from an API following request.
 * Face images load in parallel through callback requests that are wrapped in TaskCompletionSource
 * so they can be awaited, and each failed image becomes a default avatar.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.Content.Res;
using Android.Graphics;

using bellalio;

using Vernacular;


#endregion

namespace FitnessBandCore
{
	public class UserProfileFriendsSummaryViewModel
	{
		const int MaxFriendFaces = 6;

		UserDetailsResponse.User _user;
		BusinessLayer _businessLayer;
		Resources resources;

		public UserProfileFriendsSummaryViewModel (UserDetailsResponse.User user, BusinessLayer businessLayer, Resources resources)
		{
			this.resources = resources;
			_businessLayer = businessLayer;
			_user = user;
		}

		public async Task<UserDetailsResponse> GetFriendUserDetailsWithTimeout(string id)
		{
			var tcs = new TaskCompletionSource<UserDetailsResponse>();

			// The request's callback completes the task; GetImageFromFriendId treats a
			// TimeoutException from this call as no details.
			new UserDetailsRequest(id).Execute(tcs.SetResult);
			return await tcs.Task.TimeoutAfter(10000);
		}

		public async Task<Bitmap> GetFriendPicture(Uri imageUrl)
		{
            var tcs = new TaskCompletionSource<Bitmap>();

			// A null URL returns null at once, which GetFriendFaceImagesAsync swaps for the
			// default avatar.
			if (imageUrl != null)
				ImageHelper.GetImageAtUrl(imageUrl, tcs.SetResult);
            else
                return null;

            return await tcs.Task;
		}

		public async Task<string> GetFollowersAsync()
		{
			var currentUser = await GetCurrentUser();
			if (currentUser == null)
				return null;

			// Gives, for example, "12 Followers", with the word localized through Catalog.
			var response = String.Format ("{0} {1}", currentUser.followers.Count, Catalog.GetString ("Followers"));
			return response;
		}

        /// <summary>
        /// Returns a string in the format "# Following"
        /// </summary>
        /// <returns>"x Following”</returns>
		public async Task<string> GetFollowingAsync()
		{
		    UserFollowingResponse following = null;
			following = await APIRequest.GetUserFollowingAsync ();
			if (following == null)
				return null;

			var response = String.Format ("{0} {1}", following.following.Count, Catalog.GetString ("Following"));
			return response;
		}

		/// <summary>
		/// numFaces is capped at 6: 10 loads at most 6 images, 3 loads at most 3, and fewer
		/// followed users give fewer images. A null following response returns null.
		/// </summary>
		public async Task<List<Bitmap>> GetFriendFaceImagesAsync(int numFaces)
		{
            List<Bitmap> friendImages = new List<Bitmap>();

			// We only want 6 friend faces shown
            int friendsToLoad = Math.Min(numFaces, MaxFriendFaces);

			// Get calls and wait for all friends
			UserFollowingResponse following = null;
			following = await APIRequest.GetUserFollowingAsync ();
			if (following == null)
				return null;

			// Take comes before ToList, so only the first friendsToLoad image tasks are ever
			// started; WhenAll keeps them in order.
			List<Task<Bitmap>> tasks = following.following.Select(GetTaskOfFriendImagesFromUser).Take(friendsToLoad).ToList();
			var friendImagesArray = await Task.WhenAll(tasks);

            foreach (var image in friendImagesArray)
            {
                // Each null result, from a timeout or from a missing user or picture, becomes the
                // avatar drawable.
                friendImages.Add(image ?? GetDefaultFriendImage());
            }

            return friendImages;
		}

		private Task<Bitmap> GetTaskOfFriendImagesFromUser(UserFollowingResponse.Users friendId)
		{
			// Task.Run moves the whole request chain onto the thread pool.
			return Task.Run(() => GetImageFromFriendId(friendId.id));
		}

		async Task<Bitmap> GetImageFromFriendId(string id)
		{
            UserDetailsResponse details = null;
            try
            {
                details = await GetFriendUserDetailsWithTimeout(id);
            }
            catch (TimeoutException) {}

			if (details != null && details.user != null) {
				var uri = await GetFriendProfileImageUri (details.user.UserId);
				var image = await GetFriendPicture (uri);
				return image;
			} else {
				return null;
			}
		}

		Bitmap GetDefaultFriendImage()
		{
            return BitmapFactory.DecodeResource(resources, Resource.Drawable.avatar);
		}

		async Task<Uri> GetFriendProfileImageUri(string userId)
		{
			var tcs = new TaskCompletionSource<Uri>();

			// The "small" size is requested, and the user passed to the callback is ignored.
			_businessLayer.GetUserProfile (userId, "small", (user, uri) => {
                tcs.SetResult(uri);
			});

			return await tcs.Task;
		}


		async Task<UserDetailsResponse.User> GetCurrentUser()
		{
			// The cached user is reused only when its following list is non-empty; otherwise the
			// details are fetched again.
			if (_user != null && _user.following != null && _user.following.Count > 0) 
				return _user;

            var tcs = new TaskCompletionSource<UserDetailsResponse>();
			_businessLayer.GetUserDetails(tcs.SetResult);
			var user = await tcs.Task;
			// Save the fetched user
			if (user != null)
				_user = user.user;
			
			// When the fetch returns null, the previous _user, which may itself be null, is
			// returned unchanged.
			return _user;
		}
	}
}

/*
 * The list of users FriendsScreen shows (followed users, or the results of a search): FriendModel
 * items, filled from the following/lookup responses and completed from each user's details.
 * FriendsListProvider reads it for FriendAdapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
	public class FriendsModel
	{
		public FriendsModel ()
		{
			Friends = new List<FriendModel> ();
		}

		public List<FriendModel> Friends { get; set; }

		/// <summary>
		/// Sorts the friends by full name, ignoring case.
		/// </summary>
		public void SortAlphabetically ()
		{
			Friends = Friends.OrderBy (x => x.FullName ?? string.Empty, StringComparer.CurrentCultureIgnoreCase).ToList ();
		}

		/// <summary>
		/// The friend with a user id, or null.
		/// </summary>
		public FriendModel FindUser (string id)
		{
			return Friends.FirstOrDefault (x => x.Id == id);
		}

		/// <summary>
		/// A new model with the friends whose name or user name contains the text.
		/// </summary>
		public FriendsModel FilterFriends (string text)
		{
			var filtered = new FriendsModel ();
			filtered.Friends = Friends.Where (x =>
				(x.FullName != null && x.FullName.IndexOf (text, StringComparison.CurrentCultureIgnoreCase) >= 0) ||
				(x.UserName != null && x.UserName.IndexOf (text, StringComparison.CurrentCultureIgnoreCase) >= 0)).ToList ();
			return filtered;
		}

		/// <summary>
		/// Completes the friend with a user's details: names, the number of users both follow,
		/// and whether the user waits for the current user to accept a follow request.
		/// </summary>
		public void SetFriendInfoFromResponse (UserDetailsResponse.User user, UserDetailsResponse.User currentUser)
		{
			if (user == null)
				return;
			var friend = FindUser (user.UserId);
			if (friend == null)
				return;

			friend.FirstName = user.FirstName ?? Vernacular.Catalog.GetString ("Undefined");
			friend.LastName = user.LastName ?? Vernacular.Catalog.GetString ("Undefined");
			friend.FullName = string.Format ("{0} {1}", friend.FirstName, friend.LastName);
			if (user.UserName != null)
				friend.UserName = user.UserName;

			if (currentUser != null && currentUser.following != null && user.following != null)
				friend.MutualFriends = user.following.Intersect (currentUser.following).Count ();
			if (currentUser != null && currentUser.followRequests != null)
				friend.IsPending = currentUser.followRequests.Contains (user.UserId);

			friend.UpdatedFromServer = true;
		}
	}
}

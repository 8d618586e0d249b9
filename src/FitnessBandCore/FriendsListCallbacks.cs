/*
 * What FriendAdapter and FriendItemView ask of the screen that shows the friend list
 * (FriendsScreen): its provider and picture cache, whether rows take touches, and the row actions.
 */
namespace FitnessBandCore
{
	public interface FriendsListCallbacks
	{
		FriendsListProvider GetProvider ();
		ProfileImageCache GetProfileImageCache ();
		bool IsEnabled ();
		void FollowUser (string id);
		void UnfollowUser (string id);
		void MessageUser (string id);
		void HandleFollowRequest (string id);
		void OnProfilePicsLoaded ();
	}
}

/*
 * A FriendsItem extended with an IsFollowing flag.
 */
namespace FitnessBandCore
{
	public class FollowersItem : FriendsItem
	{
		public FollowersItem ()
		{
		}

		public bool 	IsFollowing	 	{ get; set; }
	}
}
